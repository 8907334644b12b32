/*
 * Tests both message filters against a temp check file listing ids 12 and 40. They cover ids taken
 * from the first group or from the whole match, substring matching without a regex, and the
 * exceptions thrown for a missing file or an invalid pattern.
 */
using System;
using System.IO;
using Xunit;

namespace bugspots.net.Tests
{
    public class FilterTests
    {
        private static string CheckFile()
        {
            string path = Path.GetTempFileName();
            // The surrounding spaces and the empty lines test that ids are trimmed and blank lines
            // dropped.
            File.WriteAllText(path, "12\n  40 \n\n");
            return path;
        }

        [Fact]
        public void ListFileFilter_WithRegex_MatchesIdsOfGroupOrWholeMatch()
        {
            var filter = new BugSpotsModelListFileFilter(@"#(\d+)", CheckFile());
            Assert.True(filter.IsMatch("fix #12"));
            Assert.False(filter.IsMatch("fix #13"));
            Assert.True(filter.IsMatch("fix #13 and #40"));
            // Without a '#' the regex finds no match, so the listed 12 is never looked up.
            Assert.False(filter.IsMatch("fix 12"));

            var whole = new BugSpotsModelListFileFilter(@"\d+", CheckFile());
            Assert.True(whole.IsMatch("fix 40"));
            // With no group the whole match "412" is the id, and ids are compared exactly, so 40
            // does not match.
            Assert.False(whole.IsMatch("fix 412"));
        }

        [Fact]
        public void ListFileFilter_WithoutRegex_MatchesMessagesThatContainAnId()
        {
            var filter = new BugSpotsModelListFileFilter("", CheckFile());
            Assert.True(filter.IsMatch("bug40 fixed"));
            // Without a regex, a message matches when it contains a listed id as a substring, so
            // "bug40" matches while "41" contains neither 12 nor 40.
            Assert.False(filter.IsMatch("bug 41 fixed"));
        }

        [Fact]
        public void ListFileFilter_MissingFileOrBadRegex_Throws()
        {
            Assert.Throws<FileNotFoundException>(() => new BugSpotsModelListFileFilter("", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt")));
            Assert.Throws<ArgumentException>(() => new BugSpotsModelListFileFilter("(", CheckFile()));
        }

        [Fact]
        public void RegexFilter_MatchesAnywhereAndRejectsInvalidPattern()
        {
            var filter = new BugSpotsModelRegexFilter(@"[Ff]ix(ed)?");
            Assert.True(filter.IsMatch("Bug fixed in parser"));
            Assert.False(filter.IsMatch("add feature"));
            Assert.Throws<ArgumentException>(() => new BugSpotsModelRegexFilter("["));
        }
    }
}
