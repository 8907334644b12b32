using System;
using System.Text.RegularExpressions;

namespace bugspots.net
{
    /// <summary>
    /// A fix is a commit whose message the regex matches anywhere.
    /// </summary>
    public class BugSpotsModelRegexFilter : IBugSpotsModelFilter
    {
        private readonly Regex _regex;

        // An invalid pattern throws ArgumentException.
        public BugSpotsModelRegexFilter(String a_regex)
        {
            _regex = new Regex(a_regex);
        }

        public bool IsMatch(String a_message)
        {
            return _regex.IsMatch(a_message);
        }
    }
}
