/*
 * Turns one svn log query into a scored model. It keeps the commits whose message passes the
 * filter, or all of them when the filter is null. Each kept commit gets a logistic score from
 * where its time falls between the oldest and newest kept commit, and that score is credited to
 * every non-directory path the commit changed. On request, a recursive listing then adds every
 * file under the URL at score 0, with or without externals. Both queries share one client that is
 * disposed before the model is returned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;

using SharpSvn;

namespace bugspots.net
{
    public static class BugSpotsModelFactory
    {
        /// <summary>
        /// Chooses whether the file listing runs and whether it descends into externals.
        /// </summary>
        public enum BugSpotsGetListViewFiles
        {
            DisableViewFiles,
            EnableViewFiles,
            EnableViewFilesExternals,
        }

        /// <summary>
        /// Reads the log and scores each file the fix commits changed. SharpSvn's exceptions pass on.
        /// </summary>
        public static BugSpotsModel CreateBugSpotsModel(BugSpotsSvnInfo a_info, BugSpotsGetListViewFiles a_listViewFiles, IBugSpotsModelFilter a_filter)
        {
            var model = new BugSpotsModel();
            using (var client = new SvnClient())
            {
                // Credentials are set only for a non-empty user name; otherwise the client goes
                // without them.
                if (!string.IsNullOrEmpty(a_info.UserName))
                {
                    client.Authentication.DefaultCredentials = new NetworkCredential(a_info.UserName, a_info.Password);
                }

                // Newest first, so that the limit keeps the newest commits.
                var logArgs = new SvnLogArgs
                {
                    Start = a_info.EndRevision == 0 ? SvnRevision.Head : new SvnRevision(a_info.EndRevision),
                    End = a_info.StartRevision == 0 ? SvnRevision.Zero : new SvnRevision(a_info.StartRevision),
                    Limit = a_info.Limit,
                };
                // A zero end revision reads from HEAD and a zero start reads down to revision 0,
                // so the range runs from the later revision to the earlier.
                Collection<SvnLogEventArgs> logItems;
                client.GetLog(a_info.Uri, logArgs, out logItems);

                // A commit without a message reaches the filter as an empty string rather than
                // null.
                List<SvnLogEventArgs> fixes = logItems.Where(item => a_filter == null || a_filter.IsMatch(item.LogMessage ?? "")).ToList();
                if (fixes.Count > 0)
                {
                    // Only the kept fixes set the time scale, so the oldest fix gets t = 0 and the
                    // newest t = 1 however long ago they were.
                    long oldest = fixes.Min(item => item.Time.Ticks);
                    long newest = fixes.Max(item => item.Time.Ticks);
                    foreach (SvnLogEventArgs fix in fixes)
                    {
                        // t runs from 0 at the oldest fix to 1 at the newest.
                        double t = newest == oldest ? 1.0 : (double)(fix.Time.Ticks - oldest) / (newest - oldest);
                        // A logistic curve that leaves old fixes near zero. At t = 0 the score is
                        // 1/(1+e^12) ≈ 6e-6, at t = 0.5 it is 1/(1+e^6) ≈ 0.0025 and at t = 1 it
                        // is 0.5. A single fix, or fixes all at one time, gets 0.5.
                        double score = 1.0 / (1.0 + Math.Exp(-12.0 * t + 12.0));
                        var node = new BugSpotsFix(fix.Revision, fix.Author, fix.LogMessage);
                        // Directories are skipped, but items of any other kind, including unknown
                        // ones, are scored.
                        foreach (SvnChangeItem change in fix.ChangedPaths.Where(c => c.NodeKind != SvnNodeKind.Directory))
                        {
                            model.AddFix(change.Path, node, score);
                        }
                    }
                }

                if (a_listViewFiles != BugSpotsGetListViewFiles.DisableViewFiles)
                {
                    var listArgs = new SvnListArgs
                    {
                        Depth = SvnDepth.Infinity,
                        IncludeExternals = a_listViewFiles == BugSpotsGetListViewFiles.EnableViewFilesExternals,
                    };
                    Collection<SvnListEventArgs> list;
                    client.GetList(a_info.Uri, listArgs, out list);
                    foreach (SvnListEventArgs item in list.Where(i => i.Entry.NodeKind == SvnNodeKind.File))
                    {
                        // Builds a repository path in the same form as the log's changed paths,
                        // such as /trunk/a.c. TrimEnd keeps a base path of "/" from producing a
                        // double slash.
                        model.AddFile(item.BasePath.TrimEnd('/') + "/" + item.Path);
                    }
                }
            }
            return model;
        }
    }
}
