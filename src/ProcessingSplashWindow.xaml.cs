using System;
using System.Windows;

namespace bugspots.net
{
    public partial class ProcessingSplashWindow : Window
    {
        private readonly Action _action;

        public ProcessingSplashWindow(String a_message, Action a_action)
        {
            InitializeComponent();
            MessageTbk.Text = a_message;
            _action = a_action;
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Runs on the window's thread: the action reads the password box and shows message boxes.
            _action();
            Close();
        }
    }
}
