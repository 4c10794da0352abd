/*
 * Modal question window for a preset that already exists, binding to its own WindowName and
 * MessageText the same way MessageBoxPopup does. Each of its three buttons stores its answer in
 * ReturnCode and then closes the window, so the caller reads ReturnCode after the dialog has
 * closed.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace BatchConverter
{
    /// <summary>
    /// Interaction logic for PresetExistsPopup.xaml
    /// </summary>
    public partial class PresetExistsPopup : Window, INotifyPropertyChanged
    {
        private string m_messageText;
        private string m_windowName;

        public string WindowName
        {
            get { return m_windowName; }
            set
            {
                m_windowName = value;
                OnPropertyChanged("WindowName");
            }
        }

        public string MessageText
        {
            get { return m_messageText; }
            set
            {
                m_messageText = value;
                OnPropertyChanged("MessageText");
            }
        }

        /// <summary>
        /// Keeps the enum's default value when the window is closed by any means other than the
        /// three buttons, such as from the title bar.
        /// </summary>
        public PresetOverwriteReturnCode ReturnCode
        {
            get;
            set;
        }


        public PresetExistsPopup(string name, string message)
        {
            InitializeComponent();

            WindowName = name;
            MessageText = message;
            DataContext = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            ReturnCode = PresetOverwriteReturnCode.CANCEL;
            this.Close();
        }



        private void OverwriteButton_Click(object sender, RoutedEventArgs e)
        {
            // The answer is set before Close so it is already in place when the caller resumes.
            ReturnCode = PresetOverwriteReturnCode.OVERWRITE;
            
            this.Close();
        }
        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            ReturnCode = PresetOverwriteReturnCode.NO;
            this.Close();
        }
    }
}
