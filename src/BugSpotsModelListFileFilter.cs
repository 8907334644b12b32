using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace bugspots.net
{
    /// <summary>
    /// A fix is a commit whose message names one of the ids in the check file, one a line.
    /// </summary>
    public class BugSpotsModelListFileFilter : IBugSpotsModelFilter
    {
        private readonly Regex _regex;
        private readonly HashSet<String> _ids;

        // A missing file throws FileNotFoundException, an invalid pattern ArgumentException.
        public BugSpotsModelListFileFilter(String a_regex, String a_checkFile)
        {
            _regex = string.IsNullOrEmpty(a_regex) ? null : new Regex(a_regex);
            _ids = new HashSet<String>(File.ReadAllLines(a_checkFile).Select(l => l.Trim()).Where(l => l.Length > 0));
        }

        // With a regex, the id is its first group where it has one, else the whole match.
        public bool IsMatch(String a_message)
        {
            if (_regex == null)
            {
                return _ids.Any(a_message.Contains);
            }
            return _regex.Matches(a_message).Cast<Match>().Any(m => _ids.Contains(m.Groups.Count > 1 ? m.Groups[1].Value : m.Value));
        }
    }
}
