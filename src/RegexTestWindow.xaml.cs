/*
 * Lets the user try the regex in its box against a sample message, using the same filter class
 * that selects fix commits. It shows Match or No match, and OK closes the dialog with a true
 * result.
 */
using System;
using System.Windows;

namespace bugspots.net
{
    public partial class RegexTestWindow : Window
    {
        public RegexTestWindow(String a_regex)
        {
            InitializeComponent();
            FilterRegexTbx.Text = a_regex;
        }

        private void TestBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The same rule as Execute's regex filter.
                bool match = new BugSpotsModelRegexFilter(FilterRegexTbx.Text).IsMatch(MessageTbx.Text);
                ResultTbk.Text = match ? "Match" : "No match";
            }
            catch (ArgumentException error)
            {
                // An invalid pattern surfaces here as the filter constructor's ArgumentException
                // and is shown rather than thrown on.
                MessageBox.Show(error.Message, "Filter regex Error");
            }
        }

        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
