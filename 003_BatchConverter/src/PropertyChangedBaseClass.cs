using System.ComponentModel;

namespace BatchConverter
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged for the bindings.
    /// </summary>
    public class PropertyChangedBaseClass : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
