/*
 * Holds what the factory reads: the repository URL, optional credentials, a revision range and a
 * log limit. The factory treats an empty user name as no credentials, a zero end revision as HEAD
 * and a zero start revision as revision 0.
 */
using System;

namespace bugspots.net
{
    /// <summary>
    /// What to read: a revision or limit of 0 means none was given.
    /// </summary>
    public class BugSpotsSvnInfo
    {
        public BugSpotsSvnInfo(Uri a_uri, String a_userName, String a_password, int a_startRevision, int a_endRevision, int a_limit)
        {
            Uri = a_uri;
            UserName = a_userName;
            Password = a_password;
            StartRevision = a_startRevision;
            EndRevision = a_endRevision;
            Limit = a_limit;
        }

        public Uri Uri { get; }
        public String UserName { get; }
        public String Password { get; }
        public int StartRevision { get; }
        public int EndRevision { get; }
        public int Limit { get; }
    }
}
