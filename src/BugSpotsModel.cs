/*
 * Collects, for each repository path, a summed score and the fix commits that touched it, and
 * serves the same data three ways. The ranked file sequence, a two-level tree for the tree list
 * (files as roots, their fixes as children) and a CSV text all read from one dictionary. Entries
 * are created lazily, so a path can exist with score 0 and no fixes when only the file listing
 * added it. Scores only ever grow, because each fix adds to them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Aga.Controls.Tree;

namespace bugspots.net
{
    /// <summary>
    /// The files ranked by score, each with the fix commits that scored it.
    /// </summary>
    public class BugSpotsModel : ITreeModel
    {
        /// <summary>
        /// Keyed by the exact path string with the default comparer, so paths differing only in
        /// case are separate files.
        /// </summary>
        private readonly Dictionary<String, BugSpotsFile> _files = new Dictionary<String, BugSpotsFile>();

        /// <summary>
        /// Returns the existing entry untouched, so adding a listed file after its fixes keeps its
        /// score; a new path starts at score 0.
        /// </summary>
        internal BugSpotsFile AddFile(String a_path)
        {
            BugSpotsFile file;
            if (!_files.TryGetValue(a_path, out file))
            {
                file = new BugSpotsFile(a_path);
                _files.Add(a_path, file);
            }
            return file;
        }

        /// <summary>
        /// One fix object may be added to many files, once per path its commit changed. Example:
        /// a.c fixed at the oldest fix (score 1/(1+e^12)) and at the newest (0.5) ends at 0.5 +
        /// 1/(1+e^12).
        /// </summary>
        internal void AddFix(String a_path, BugSpotsFix a_fix, double a_score)
        {
            BugSpotsFile file = AddFile(a_path);
            file.Score += a_score;
            file.Fixes.Add(a_fix);
        }

        public IEnumerable<BugSpotsFile> Files
        {
            get
            {
                // Sorted anew on each enumeration; equal scores, such as many files at 0, fall
                // back to ordinal path order so the ranking is repeatable.
                return _files.Values.OrderByDescending(f => f.Score).ThenBy(f => f.Path, StringComparer.Ordinal);
            }
        }

        public IEnumerable GetChildren(object parent)
        {
            var file = parent as BugSpotsFile;
            // The tree has only two levels: a null parent gives the ranked files, a file gives its
            // fixes, and a fix or any other object gives nothing.
            return parent == null ? (IEnumerable)Files : file != null ? file.Fixes : Enumerable.Empty<object>();
        }

        public bool HasChildren(object parent)
        {
            var file = parent as BugSpotsFile;
            return file != null && file.Fixes.Count > 0;
        }

        // The CSV body.
        public override string ToString()
        {
            var csv = new StringBuilder();
            csv.AppendLine("File,Score");
            foreach (BugSpotsFile file in Files)
            {
                // The invariant culture keeps the decimal separator a dot, so it never collides
                // with the comma between columns.
                csv.AppendLine(file.Path + "," + file.Score.ToString(CultureInfo.InvariantCulture));
            }
            return csv.ToString();
        }
    }

    public class BugSpotsFile
    {
        public BugSpotsFile(String a_path)
        {
            Path = a_path;
        }

        public String Path { get; }
        public double Score { get; internal set; }

        // Newest first, as the log is read.
        public List<BugSpotsFix> Fixes { get; } = new List<BugSpotsFix>();

        public override string ToString()
        {
            return Path + "  " + Score.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class BugSpotsFix
    {
        public BugSpotsFix(long a_revision, String a_author, String a_message)
        {
            Revision = a_revision;
            Author = a_author;
            Message = a_message;
        }

        public long Revision { get; }
        public String Author { get; }
        public String Message { get; }

        public override string ToString()
        {
            return "    r" + Revision + "  " + Author + "  " + Message;
        }
    }
}
