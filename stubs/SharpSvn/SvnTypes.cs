// Stands in for SharpSvn's argument, result and exception types; SvnClient runs the svn command-line client.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Net;

namespace SharpSvn.Security
{
    public class SvnAuthentication
    {
        public ICredentials DefaultCredentials { get; set; }
    }
}

namespace SharpSvn
{
    /// <summary>
    /// This stub lacks SharpSvn's Unknown and Exclude depth members.
    /// </summary>
    public enum SvnDepth
    {
        Empty = 0,
        Files = 1,
        Children = 2,
        Infinity = 3,
    }

    public enum SvnNodeKind
    {
        None,
        File,
        Directory,
        Unknown,
    }

    public class SvnTarget
    {
        internal Uri Uri { get; private set; }

        public static implicit operator SvnTarget(Uri a_uri)
        {
            return new SvnTarget { Uri = a_uri };
        }
    }

    /// <summary>
    /// This stub only has numeric revisions and HEAD; SharpSvn's SvnRevision also takes dates and
    /// other revision kinds.
    /// </summary>
    public class SvnRevision
    {
        private readonly string _text;

        public SvnRevision(long revision)
        {
            _text = revision.ToString(CultureInfo.InvariantCulture);
        }

        private SvnRevision(string a_text)
        {
            _text = a_text;
        }

        public static SvnRevision Head { get; } = new SvnRevision("HEAD");

        public static SvnRevision Zero { get; } = new SvnRevision(0);

        // As svn takes it on its command line.
        public override string ToString()
        {
            return _text;
        }
    }

    public class SvnLogArgs
    {
        public SvnRevision Start { get; set; } = SvnRevision.Head;
        public SvnRevision End { get; set; } = SvnRevision.Zero;
        public int Limit { get; set; }
    }

    public class SvnListArgs
    {
        public SvnDepth Depth { get; set; } = SvnDepth.Children;
        public bool IncludeExternals { get; set; }
    }

    public class SvnChangeItem
    {
        public string Path { get; internal set; }
        public SvnNodeKind NodeKind { get; internal set; }
    }

    public class SvnLogEventArgs : EventArgs
    {
        public long Revision { get; internal set; }
        public string Author { get; internal set; }
        public DateTime Time { get; internal set; }
        public string LogMessage { get; internal set; }
        public Collection<SvnChangeItem> ChangedPaths { get; } = new Collection<SvnChangeItem>();
    }

    public class SvnDirEntry
    {
        public SvnNodeKind NodeKind { get; internal set; }
    }

    public class SvnListEventArgs : EventArgs
    {
        public string Path { get; internal set; }
        public string BasePath { get; internal set; }
        public SvnDirEntry Entry { get; internal set; }
    }

    public class SvnException : Exception
    {
        public SvnException(string message) : base(message)
        {
        }
    }

    public class SvnFileSystemException : SvnException
    {
        public SvnFileSystemException(string message) : base(message)
        {
        }
    }

    public class SvnRepositoryIOException : SvnException
    {
        public SvnRepositoryIOException(string message) : base(message)
        {
        }
    }

    public class SvnAuthenticationException : SvnException
    {
        public SvnAuthenticationException(string message) : base(message)
        {
        }
    }

    public class SvnClientUnrelatedResourcesException : SvnException
    {
        public SvnClientUnrelatedResourcesException(string message) : base(message)
        {
        }
    }
}
