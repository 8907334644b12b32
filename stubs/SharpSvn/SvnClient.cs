// Stands in for SharpSvn's SvnClient: runs the svn command-line client.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using SharpSvn.Security;

namespace SharpSvn
{
    public class SvnClient : IDisposable
    {
        public SvnClient()
        {
            Authentication = new SvnAuthentication();
        }

        public SvnAuthentication Authentication { get; private set; }

        /// <summary>
        /// Empty in this stub; SharpSvn's client releases the native Subversion context it holds.
        /// </summary>
        public void Dispose()
        {
        }

        public bool GetLog(Uri target, SvnLogArgs args, out Collection<SvnLogEventArgs> logItems)
        {
            var command = new List<string> { "log", "--xml", "-v", "-r", args.Start + ":" + args.End };
            if (args.Limit > 0)
            {
                command.Add("-l");
                command.Add(args.Limit.ToString(CultureInfo.InvariantCulture));
            }
            logItems = new Collection<SvnLogEventArgs>();
            foreach (XElement entry in Run(target, command).Elements("logentry"))
            {
                var item = new SvnLogEventArgs
                {
                    Revision = (long)entry.Attribute("revision"),
                    Author = (string)entry.Element("author"),
                    Time = ((DateTime)entry.Element("date")).ToUniversalTime(),
                    LogMessage = (string)entry.Element("msg"),
                };
                foreach (XElement path in entry.Descendants("path"))
                {
                    item.ChangedPaths.Add(new SvnChangeItem { Path = path.Value, NodeKind = Kind((string)path.Attribute("kind")) });
                }
                logItems.Add(item);
            }
            return true;
        }

        public bool GetList(SvnTarget target, SvnListArgs args, out Collection<SvnListEventArgs> list)
        {
            XElement info = Run(target.Uri, new List<string> { "info", "--xml" }).Element("entry");
            string root = (string)info.Element("repository").Element("root");
            var command = new List<string> { "list", "--xml" };
            if (args.Depth == SvnDepth.Infinity)
            {
                command.Add("-R");
            }
            if (args.IncludeExternals)
            {
                command.Add("--include-externals");
            }
            string targetPath = RepositoryPath(root, (string)info.Element("url"));
            list = new Collection<SvnListEventArgs>();
            foreach (XElement entry in Run(target.Uri, command).Descendants("entry"))
            {
                // Entries of an external stand where the external is defined.
                XElement external = entry.Parent.Name == "external" ? entry.Parent : null;
                string basePath = external == null
                    ? targetPath
                    : RepositoryPath(root, (string)external.Attribute("parent_url")).TrimEnd('/') + "/" + (string)external.Attribute("target");
                list.Add(new SvnListEventArgs
                {
                    Path = (string)entry.Element("name"),
                    BasePath = basePath,
                    Entry = new SvnDirEntry { NodeKind = Kind((string)entry.Attribute("kind")) },
                });
            }
            return true;
        }

        private static string RepositoryPath(string a_root, string a_url)
        {
            string path = Uri.UnescapeDataString(a_url.Substring(a_root.Length));
            return path.Length == 0 ? "/" : path;
        }

        private static SvnNodeKind Kind(string a_kind)
        {
            switch (a_kind)
            {
                case "file":
                    return SvnNodeKind.File;
                case "dir":
                    return SvnNodeKind.Directory;
                case "none":
                    return SvnNodeKind.None;
                default:
                    return SvnNodeKind.Unknown;
            }
        }

        /// <summary>
        /// Unlike SharpSvn, which calls the Subversion libraries in-process, this stub starts the
        /// svn program for every call and passes the user name and password as command-line
        /// arguments.
        /// </summary>
        private XElement Run(Uri a_target, List<string> a_command)
        {
            a_command.Add("--non-interactive");
            NetworkCredential credential = Authentication.DefaultCredentials == null ? null : Authentication.DefaultCredentials.GetCredential(a_target, "Basic");
            if (credential != null)
            {
                a_command.AddRange(new[] { "--username", credential.UserName, "--password", credential.Password, "--no-auth-cache" });
            }
            a_command.Add(a_target.AbsoluteUri);

            // Quoted as the process start parses a command line: backslashes double only before a quote.
            string arguments = string.Join(" ", a_command.Select(a => "\"" + Regex.Replace(Regex.Replace(a ?? "", @"(\\*)""", @"$1$1\"""), @"(\\+)$", "$1$1") + "\""));
            var start = new ProcessStartInfo("svn", arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            using (Process process = Process.Start(start))
            {
                Task<string> error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw Error(error.Result.Trim());
                }
                return XDocument.Parse(output).Root;
            }
        }

        // The exception's kind follows the error codes that svn prints.
        private static SvnException Error(string a_message)
        {
            List<string> codes = Regex.Matches(a_message, @"svn: E(\d{6}):").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            if (codes.Any(c => c == "170001" || c.StartsWith("215")))
            {
                return new SvnAuthenticationException(a_message);
            }
            if (codes.Contains("195012"))
            {
                return new SvnClientUnrelatedResourcesException(a_message);
            }
            if (codes.Any(c => c.StartsWith("160")))
            {
                return new SvnFileSystemException(a_message);
            }
            if (codes.Any(c => c.StartsWith("170") || c.StartsWith("180") || c.StartsWith("210")))
            {
                return new SvnRepositoryIOException(a_message);
            }
            return new SvnException(a_message);
        }
    }
}
