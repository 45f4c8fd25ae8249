using System.ComponentModel;

namespace IxdeLio
{
    /// <summary>
    /// Base of the model classes. ViewModel subscribes to PropertyChanged and forwards each
    /// property name to the view.
    /// </summary>
    public class ModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
