/*
 * Modal message window that binds to its own WindowName and MessageText; each setter raises
 * PropertyChanged, so text changed after construction, as BaseWindow does when it appends a
 * closing notice, still reaches the view. The OK button simply closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace BatchConverter
{
    /// <summary>
    /// Interaction logic for MessageBoxPopup.xaml
    /// </summary>
    public partial class MessageBoxPopup : Window, INotifyPropertyChanged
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


        public MessageBoxPopup(string name, string message)
        {
            InitializeComponent();

            WindowName = name;
            MessageText = message;
            // DataContext is assigned after both values are set, so the bindings read them when it
            // is assigned.
            DataContext = this;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
