namespace IxdeLio
{
    /// <summary>
    /// Base of the classes the view binds to. It raises the same PropertyChanged event as
    /// ModelBase, under the name the view-model code calls.
    /// </summary>
    public class ViewModelBase : ModelBase
    {
        protected void RaisePropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(propertyName);
        }
    }
}
