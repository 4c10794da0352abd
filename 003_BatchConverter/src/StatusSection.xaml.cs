/*
 * Backs a status panel with a list of status records that its XAML shows, and Reset empties that
 * list.
 */
using static ZaltaRen.BatchConverter.Engine;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace BatchConverter
{
    public partial class StatusSection : UserControl
    {
        public ObservableCollection<StatusEventArgs> StatusList { get; set; }

        public StatusSection()
        {
            InitializeComponent();
            StatusList = new ObservableCollection<StatusEventArgs>();
            // StatusList raises no change notice of its own, so it is created before the control
            // becomes its own data context and the first binding finds it filled in.
            DataContext = this;
        }

        public void Reset()
        {
            StatusList.Clear();
        }

    }
}
