/*
 * Reads an INI-style file into a table of named sections, each holding its key/value pairs as
 * strings. The constructor hands the file name to a FileIo subclass, whose process override passes
 * the opened stream to fill, and fill builds Sections. Lookups go through getSection and the
 * IniSection getters, which return a caller-supplied default when a key is absent.
 */
using System;
using java.io;
using java.util;
using pelvabex.io;

namespace pelvabex.util
{
    public class InifileParser : java.lang.ObjectJava
    {
        /// <summary>
        /// Maps section names to IniSection objects; fill creates the table, so it stays null until
        /// a file has been read.
        /// </summary>
        public Hashtable Sections;

        public InifileParser(string fileName)
        {
            new FileIo__1(fileName, this).process();
        }

        public virtual InifileParser.IniSection getSection(string sectionName)
        {
            // Returns null for an unknown section name.
            return (InifileParser.IniSection)((Hashtable)Sections).get((object)sectionName);
        }

        public virtual void fill(InputStream istr)
        {
            // Each call starts a fresh table and drops the sections from any earlier read.
            Sections = new Hashtable();
            BufferedReader2 reader = new BufferedReader2((java.io.Reader)new InputStreamReader((InputStream)istr));
            InifileParser.IniSection iniSection = (InifileParser.IniSection)null;
            while (true)
            {
                String line = reader.readLine();
                // End of stream is the only way out of the loop.
                if (line == null)
                    return;
                string s = line.trim();
                string key;
                // A trimmed line like "[main]" opens section "main". A later header with the same
                // name replaces the earlier section in the table, and "[]" gives an empty name.
                if (s.startsWith("[") && s.endsWith("]"))
                {
                    key = s.substring(1);
                    string name = key.substring(0, key.Length - 1);
                    iniSection = new InifileParser.IniSection(name);
                    ((Hashtable)Sections).put((object)iniSection.SectionName, (object)iniSection);
                }
                else if (iniSection != null)
                {
                    // Skips lines before the first header, lines without '=' and lines that start
                    // with '='. The split is at the first '=', so "a=b=c" stores key "a" with
                    // value "b=c", and spaces around '=' are kept.
                    int index = s.indexOf('=');
                    if (index > 0)
                    {
                        string valueKey = s.substring(0, index);
                        string value = s.substring(index + 1);
                        ((Hashtable)iniSection.Values).put((object)valueKey, (object)value);
                    }
                }
            }
        }

        public class IniSection : java.lang.ObjectJava
        {
            public string SectionName;
            public Hashtable Values;

            public IniSection(string name)
            {
                this.SectionName = name;
                this.Values = new Hashtable();
            }

            public virtual string getValue(string key, string defaultValue)
            {
                string str = (string)((Hashtable)this.Values).get((object)key);
                if (str != null)
                    return str;
                return defaultValue;
            }

            public virtual int getValueInt(string key, int defaultValue)
            {
                // The default goes through its string form so both paths share one parse; a stored
                // value that is not an integer makes Integer.valueOf throw.
                string str = this.getValue(key, java.lang.StringJava.valueOf(defaultValue));
                return java.lang.IntegerJava.valueOf(str).intValue();
            }

            public virtual double getValueDouble(string key, double defaultValue)
            {
                // Same pattern as getValueInt; a stored value that is not a number makes
                // Double.valueOf throw.
                string str = this.getValue(key, java.lang.StringJava.valueOf(defaultValue));
                return java.lang.DoubleJava.valueOf(str).doubleValue();
            }
        }

        public class FileIo__1 : FileIo
        {
            private InifileParser mParser;

            public FileIo__1(string p0, InifileParser parser)
            : base(p0)
            {
                this.mParser = parser;
            }
            public FileIo__1(string p0, int p1, InifileParser parser)
            : base(p0, p1)
            {
                this.mParser = parser;
            }
            public FileIo__1(string p0, int p1, int p2, InifileParser parser)
            : base(p0, p1, p2)
            {
                this.mParser = parser;
            }
            public FileIo__1(string p0, int p1, object p2, InifileParser parser)
            : base(p0, p1, p2)
            {
                this.mParser = parser;
            }

            /// <summary>
            /// Called with the opened file stream and passes it to fill.
            /// </summary>
            public override void process(InputStream istream, OutputStream os, object context)
            {
                this.mParser.fill(istream);
            }
        }

        /// <summary>
        /// Behaves the same as FileIo__1: process passes the stream to fill.
        /// </summary>
        public class FileIo__2 : FileIo
        {
            private InifileParser mParser;

            public FileIo__2(string p0, InifileParser parser)
            : base(p0)
            {
                this.mParser = parser;
            }
            public FileIo__2(string p0, int p1, InifileParser parser)
            : base(p0, p1)
            {
                this.mParser = parser;
            }
            public FileIo__2(string p0, int p1, int p2, InifileParser parser)
            : base(p0, p1, p2)
            {
                this.mParser = parser;
            }
            public FileIo__2(string p0, int p1, object p2, InifileParser parser)
            : base(p0, p1, p2)
            {
                this.mParser = parser;
            }

            public override void process(InputStream istream, OutputStream os, object context)
            {
                this.mParser.fill(istream);
            }
        }
    }
}
