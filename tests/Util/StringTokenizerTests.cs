using pelvabex.map;
using pelvabex.util;
using Xunit;

namespace Tests.Util
{
    public class StringTokenizerTests
    {
        [Fact]
        public void SplitsTheMapGroupListIntoMapToGroup()
        {
            // "group,map,map;group,map" as the net properties give the map groups
            var hash = MapManagementDialog.fillMap2GroupHash("Alps,A,B;;Coast,C;Empty", null);
            Assert.Equal("Alps", hash.get("A"));
            Assert.Equal("Alps", hash.get("B"));
            Assert.Equal("Coast", hash.get("C"));
            Assert.Equal(3, hash.size());
        }

        [Fact]
        public void ReturnsDelimitersAndRewindsToAMark()
        {
            // the word wrapper's delimiters, kept as tokens
            var st = new StringTokenizer("ab-cd, e", " -,\n", true);
            var tokens = new System.Collections.Generic.List<string>();
            while (st.hasMoreTokens())
                tokens.Add(st.nextToken());
            Assert.Equal(new[] { "ab", "-", "cd", ",", " ", "e" }, tokens);

            // the document pages mark where a page starts and go back there
            var t = new StringTokenizer("<b> one two", "<> ", true);
            t.nextToken();
            t.nextToken();
            int mark = t.getTokenPos();
            t.nextToken();
            t.nextToken();
            Assert.Equal("one", t.nextToken());
            t.markToken(mark);
            t.resetToken();
            Assert.Equal(">", t.nextToken());
            // without returnDelims runs of delimiters are skipped
            var plain = new StringTokenizer("@@a@b@", "@");
            Assert.Equal("a", plain.nextToken());
            Assert.Equal("b", plain.nextToken());
            Assert.False(plain.hasMoreTokens());
        }
    }
}
