using System.Reflection;
using System.Windows;

namespace IxdeLio
{
    /// <summary>
    /// The About box: the product name, the assembly's version and its copyright.
    /// </summary>
    public partial class About : Window
    {
        public About(Window owner)
        {
            InitializeComponent();
            // Owned by the main window, so it opens centred over it and closes with it.
            this.Owner = owner;

            Assembly assembly = Assembly.GetExecutingAssembly();
            this.textBlockVersion.Text = "Version " + assembly.GetName().Version.ToString();

            object[] copyrightAttributes = assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), true);
            if (copyrightAttributes.Length > 0)
            {
                this.textBlockCopyright.Text = ((AssemblyCopyrightAttribute)copyrightAttributes[0]).Copyright;
            }
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
