/*
 * Handles the main window's buttons, using Properties.Settings.Default as the shared state that
 * each handler reads or writes. Execute first validates the repository URI. It then hands a splash
 * window an action that parses revisions, builds an optional filter, picks a file-list mode and
 * asks BugSpotsModelFactory for a model, which is then assigned to the tree through the
 * dispatcher. Any failure along that path shows a message box and ends the action, leaving the
 * tree as it was. Export writes the current settings and the tree model's text to a CSV file, and
 * closing the window saves the settings.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using SharpSvn;
using Aga.Controls.Tree;

namespace bugspots.net
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void ExecuteBtn_Click(object sender, RoutedEventArgs e)
        {
            // Uri
            Uri uri;
            // The URI is checked before the splash window opens, so a malformed RepositoryURL is
            // reported without starting any Subversion work; both catches show the same title and
            // return.
            try
            {
                uri = new Uri(Properties.Settings.Default.RepositoryURL);
            }
            catch (ArgumentException error)
            {
                MessageBox.Show(error.Message, "URI Error");
                return;
            }
            catch (UriFormatException error)
            {
                MessageBox.Show(error.Message, "URI Error");
                return;
            }

            // Function
            Action action = () =>
            {
                // BugSpotsSvnInfo
                int sr = -1;
                // int.TryParse writes 0 when the text is empty or not a number, so an empty
                // StartRevision, EndRevision or Limit reaches BugSpotsSvnInfo as 0 rather than the
                // -1 set above; the Limit default "500" gives li = 500.
                int.TryParse(Properties.Settings.Default.StartRevision, out sr);
                int er = -1;
                int.TryParse(Properties.Settings.Default.EndRevision, out er);
                int li = -1;
                int.TryParse(Properties.Settings.Default.Limit, out li);

                var info = new BugSpotsSvnInfo(uri, Properties.Settings.Default.UserName, passwordBox.Password, sr, er, li);

                IBugSpotsModelFilter filter = null;
                // A check file takes precedence over a regex: when FilterCheckFile is set, the
                // list-file filter is built from both FilterRegex and the file. The regex-only
                // branch runs only when no file is given, and with neither set the filter stays
                // null.
                if (!string.IsNullOrEmpty(Properties.Settings.Default.FilterCheckFile))
                {
                    try
                    {
                        filter = new BugSpotsModelListFileFilter(Properties.Settings.Default.FilterRegex, Properties.Settings.Default.FilterCheckFile);
                    }
                    catch (FileNotFoundException error)
                    {
                        // Returning here ends only the action, so no model is built and the tree
                        // keeps its previous model.
                        MessageBox.Show(error.Message, "Filter check file Error");
                        return;
                    }
                    catch (ArgumentException error)
                    {
                        MessageBox.Show(error.Message, "Filter check file Error");
                        return;
                    }
                }
                else if (!string.IsNullOrEmpty(Properties.Settings.Default.FilterRegex))
                {
                    try
                    {
                        filter = new BugSpotsModelRegexFilter(Properties.Settings.Default.FilterRegex);
                    }
                    catch (ArgumentException error)
                    {
                        MessageBox.Show(error.Message, "Filter regex Error");
                        return;
                    }
                }

                BugSpotsModelFactory.BugSpotsGetListViewFiles listViewFiles;
                // ViewFileListDisable wins over ViewFileListAllFiles, and when both are false the
                // mode including externals is chosen.
                if (Properties.Settings.Default.ViewFileListDisable)
                {
                    listViewFiles = BugSpotsModelFactory.BugSpotsGetListViewFiles.DisableViewFiles;
                }
                else if (Properties.Settings.Default.ViewFileListAllFiles)
                {
                    listViewFiles = BugSpotsModelFactory.BugSpotsGetListViewFiles.EnableViewFiles;
                }
                else
                {
                    listViewFiles = BugSpotsModelFactory.BugSpotsGetListViewFiles.EnableViewFilesExternals;
                }

                BugSpotsModel bsm = null;
                // The Subversion-specific catches come before the general Exception catch, so each
                // known failure gets its own title (for example, an authentication failure shows
                // "Username/Password Error"), and anything else falls through to "Unknown Error".
                try
                {
                    bsm = BugSpotsModelFactory.CreateBugSpotsModel(info, listViewFiles, filter);
                }
                catch (SvnFileSystemException error)
                {
                    MessageBox.Show(error.Message, "URI Error");
                    return;
                }
                catch (SvnRepositoryIOException error)
                {
                    MessageBox.Show(error.Message, "URI Error");
                    return;
                }
                catch (SvnAuthenticationException error)
                {
                    MessageBox.Show(error.Message, "Username/Password Error");
                    return;
                }
                catch (SvnClientUnrelatedResourcesException error)
                {
                    MessageBox.Show(error.Message, "Start revision/End revision");
                    return;
                }
                catch (Exception error)
                {
                    MessageBox.Show(error.Message, "Unknown Error");
                    return;
                }

                // Dispatcher 
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The assignment goes through the window's dispatcher so _tree is updated on
                    // its UI thread whichever thread runs the action; BeginInvoke queues it
                    // without waiting.
                    _tree.Model = bsm;
                }));
            };

            // The action is handed to the splash window together with its caption, and ShowDialog
            // blocks this handler until that window closes.
            ProcessingSplashWindow processing = new ProcessingSplashWindow("Bug Spots Processing...", action);
            processing.ShowDialog();
        }
        
        private void BrowseBtn_Click(object sender, RoutedEventArgs e)
        {
            // Create OpenFileDialog 
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            dlg.FileName = "";
            dlg.DefaultExt = "*.*"; 

            // Display OpenFileDialog by calling ShowDialog method 
            Nullable<bool> result = dlg.ShowDialog();

            // ShowDialog returns a nullable bool, so comparing with true treats both false and
            // null as cancel and leaves FilterCheckFile unchanged; a chosen path makes the next
            // Execute use the list-file filter.
            if (result == true)
            {
                Properties.Settings.Default.FilterCheckFile = dlg.FileName;
            }
        }

        private void ExportCsvBtn_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();

            sfd.FileName = "result.csv";
            sfd.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
            sfd.Filter = "CSV File (*.csv)|*.csv|All files (*.*)|*.*";
            sfd.FilterIndex = 1;
            sfd.Title = "Save a Result File";
            sfd.RestoreDirectory = true;

            // Cancelling the dialog exits before any file is opened or created.
            if (sfd.ShowDialog() == false)
            {
                return;
            }

            Stream outputStream = sfd.OpenFile();
            if (outputStream == null)
            {
                return;
            }

            StreamWriter writer = new StreamWriter(outputStream);

            // This uses the same precedence as Execute, so the exported mode label matches the
            // mode a run with these settings would use.
            string listViewFilesStr;
            if (Properties.Settings.Default.ViewFileListDisable)
            {
                listViewFilesStr = "Disable";
            }
            else if (Properties.Settings.Default.ViewFileListAllFiles)
            {
                listViewFilesStr = "All files";
            }
            else
            {
                listViewFilesStr = "All files (including externals)";
            }
            // Header rows are written as "name,value" pairs with the values as stored in the
            // settings, followed by one blank line.
            writer.WriteLine("Export Date," + DateTime.Now.ToString());
            writer.WriteLine("URL," + Properties.Settings.Default.RepositoryURL);
            writer.WriteLine("UserName," + Properties.Settings.Default.UserName);
            writer.WriteLine("View file list," + listViewFilesStr);
            writer.WriteLine("Start revision," + Properties.Settings.Default.StartRevision);
            writer.WriteLine("End revision," + Properties.Settings.Default.EndRevision);
            writer.WriteLine("Limit," + Properties.Settings.Default.Limit);
            writer.WriteLine("Filter regex," + Properties.Settings.Default.FilterRegex);
            writer.WriteLine("Filter check file," + Properties.Settings.Default.FilterCheckFile);
            writer.WriteLine("");

            // Before any successful run the tree model is null and the file holds only the header
            // rows; otherwise the model's ToString text follows them.
            if (_tree.Model != null)
            {
                writer.Write(_tree.Model.ToString());
            }

            writer.Close();
            outputStream.Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Saving here keeps the user-scoped settings, including values changed by Browse and
            // Test, for the next start.
            Properties.Settings.Default.Save();
        }

        private void TestBtn_Click(object sender, RoutedEventArgs e)
        {
            // The test window starts from the current regex, and only an OK result (true) copies
            // its text box back into FilterRegex, so cancelling keeps the old pattern.
            RegexTestWindow regexTestWindow = new RegexTestWindow(Properties.Settings.Default.FilterRegex);

            Nullable<bool> ret = regexTestWindow.ShowDialog();
            if (ret == true)
            {
                Properties.Settings.Default.FilterRegex = regexTestWindow.FilterRegexTbx.Text;
            }
        }

    }
}
