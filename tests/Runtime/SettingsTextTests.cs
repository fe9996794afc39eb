using System.IO;
using System.Linq;
using System.Reflection;
using pelvabex.lang;
using pelvabex.util;
using Tests.Util;
using Xunit;

namespace Tests.Runtime
{
    /// The program's language tables and its ini text, over the Java runtime replacement.
    public class SettingsTextTests
    {
        [Fact]
        public void LanguageTablesSwitchTheTextsAndBack()
        {
            // Saved before any switch, so finally restores the texts as they were when the test
            // began.
            FieldInfo[] fields = typeof(StringTable).GetFields(BindingFlags.Public | BindingFlags.Static);
            object[] saved = fields.Select(f => f.GetValue(null)).ToArray();
            // The using wraps the try, so the fixture is disposed only after the texts are
            // restored.
            using (new FilesFixture())
            try
            {
                Assert.True(StringTableManager.switchLanguage("it"));
                Assert.Equal("Interrompere", StringTable.mCancel);
                Assert.True(StringTableManager.switchLanguage("EN"));
                Assert.Equal("Break off", StringTable.mCancel);
                // an unknown language falls back to English
                Assert.True(StringTableManager.switchLanguage("it"));
                // The unknown code still returns true, and the English texts are back.
                Assert.True(StringTableManager.switchLanguage("XX"));
                Assert.Equal("Break off", StringTable.mCancel);
            }
            finally
            {
                // Constants and readonly fields are skipped because SetValue cannot write them.
                for (int i = 0; i < fields.Length; i++) if (!fields[i].IsLiteral && !fields[i].IsInitOnly) fields[i].SetValue(null, saved[i]);
            }
        }

        [Fact]
        public void InifileParserReadsSectionsAndPairs()
        {
            using (var f = new FilesFixture())
            {
                // The input covers a pair before any section, a section name with spaces around
                // it, a value containing "=", an empty key, a line without "=", and both CRLF and
                // LF line endings.
                File.WriteAllText(Path.Combine(f.Files, "map.ini"),
                    "orphan=1\r\n [gps] \r\nport=7\r\nurl=a=b\r\n=x\r\nnoequals\r\n[map]\nscale= 2.5\n");
                var ini = new InifileParser("file:///root1/map.ini");
                InifileParser.IniSection gps = ini.getSection("gps");
                Assert.Equal(7, gps.getValueInt("port", 0));
                // Only the first "=" splits, so "url=a=b" gives "a=b".
                Assert.Equal("a=b", gps.getValue("url", null));
                // Two values means "=x" and "noequals" were not kept.
                Assert.Equal(2, gps.Values.size());
                Assert.Equal(2.5, ini.getSection("map").getValueDouble("scale", 0), 3);
                Assert.Equal(9, ini.getSection("map").getValueInt("missing", 9));
                // Only gps and map count, so the pair before the first section makes no section of
                // its own.
                Assert.Equal(2, ini.Sections.size());
            }
        }
    }
}
