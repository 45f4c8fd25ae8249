/*
 * Drives a tabbed wizard window that collects file paths and options. Back and Next step through
 * the tabs and skip disabled ones, and each tab change resets the Back, Next and Finish buttons to
 * match the current tab. Each Browse button opens a file dialog that starts from the text in its
 * combo box, then puts the chosen path at the top of that box. Window_Loaded fills six of those
 * combo boxes from saved application settings and Window_Closed writes them back, so the lists
 * carry over between runs. The About button opens a modal dialog.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.IO;
using Microsoft.Win32;
using System.Security.Cryptography;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using IxdeLio.Properties;
using ICSharpCode.SharpZipLib.Zip;
using System.Timers;
using AvailableNetworkCard = System.Collections.Generic.KeyValuePair<System.Net.NetworkInformation.NetworkInterface, System.Net.IPAddress>;
using System.Net;
using System.Diagnostics.Eventing.Reader;
using System.Runtime.InteropServices.ComTypes;
using System.Configuration.Install;
using System.Drawing;

namespace IxdeLio
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        public MainWindow()
        {
            // Loads the XAML and connects the named controls and event handlers, including Loaded
            // and Closed, so it must run before any control field is used.
            InitializeComponent();
        }


        /// <summary>
        /// Steps back to the nearest earlier tab that is enabled.
        /// </summary>
        private void buttonBack_Click(object sender, RoutedEventArgs e)
        {
            int tabIndex = tcWizard.SelectedIndex;
            // On tab 0 there is no earlier tab, so the click does nothing.
            if(tabIndex > 0) {
                TabItem tabItem;
                // Example: from tab 3 with tabs 2 and 1 disabled, the loop checks 2, then 1, then
                // stops at 0 because tabIndex > 0 fails, so tab 0 is selected even if it is
                // disabled.
                do {
                    tabIndex--;
                    tabItem = tcWizard.ItemContainerGenerator.ContainerFromIndex(tabIndex) as TabItem;
                } while (tabIndex > 0 && !tabItem.IsEnabled);
                tcWizard.SelectedIndex = tabIndex;
            }
        }

        /// <summary>
        /// Steps forward to the nearest later tab that is enabled and skips disabled tabs in
        /// between.
        /// </summary>
        private void buttonNext_Click(object sender, RoutedEventArgs e)
        {
            int tabIndex = tcWizard.SelectedIndex ;
            // On the last tab Next does nothing, and like tab 0 for Back the last tab is taken even
            // if disabled, so the index never moves past the end.
            if(tabIndex < tcWizard.Items.Count-1) {
                TabItem tabItem;
                // Example: with six tabs (last index 5), from tab 2 with tab 3 disabled, index 3
                // is skipped and tab 4 is chosen if it is enabled; if tabs 3 and 4 are both
                // disabled, the loop stops at 5.
                do {
                    tabIndex++;
                    tabItem = tcWizard.ItemContainerGenerator.ContainerFromIndex(tabIndex) as TabItem;
                } while (tabIndex < tcWizard.Items.Count - 1 && !tabItem.IsEnabled);
                tcWizard.SelectedIndex = tabIndex;
            }
        }

        /// <summary>
        /// Runs on every tab change, whether from Back, Next, Finish or a click on a tab header,
        /// and sets the navigation buttons to match the new index.
        /// </summary>
        private void tcWizard_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

            // The tab control is connected before the buttons, so a selection change raised while
            // the XAML is still loading can arrive while buttonBack is still null; this check
            // skips that case.
            if (buttonBack != null)
            {
                buttonBack.IsEnabled = tcWizard.SelectedIndex == 0 ? false : true;
                // Next is on only below the last index, so with six tabs it turns off on index 5.
                buttonNext.IsEnabled = tcWizard.SelectedIndex < tcWizard.Items.Count - 1 ;
                // Finish is turned on once the last tab is reached, and nothing here turns it off,
                // so it stays on after the user goes Back.
                if (tcWizard.SelectedIndex >= tcWizard.Items.Count - 1) {
                        buttonFinish.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Copies the selected item into SelectedValue on each keypad change, so both properties
        /// return the same object.
        /// </summary>
        private void comboBoxKeypad_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            comboBoxKeypad.SelectedValue = comboBoxKeypad.SelectedItem;
        }

        /// <summary>
        /// Lets the user pick a .quamerel application file, starting from the path or folder
        /// already typed in the combo box.
        /// </summary>
        private void buttonBrowsePrebuiltApp_Click(object sender, RoutedEventArgs e)
        {
            // Create OpenFileDialog 
            OpenFileDialog dlg = new OpenFileDialog();


            dlg.FileName = cbPrebuiltAppPath.Text; // Default file name
            
            // With CheckPathExists set, the dialog refuses a path whose folder does not exist.
            dlg.CheckPathExists = true;


            // Set filter for file extension and default file extension 
            dlg.DefaultExt = ".quamerel";

            dlg.Filter = "QUAMEREL Application (.quamerel file)|*.quamerel";

            // If the text names a folder, the dialog opens in it. Otherwise it opens in the folder
            // of the file path, so C:\apps\demo.quamerel opens in C:\apps.
            if (!String.IsNullOrEmpty(cbPrebuiltAppPath.Text)) {
                if (System.IO.Directory.Exists(cbPrebuiltAppPath.Text)) {
                    dlg.InitialDirectory = cbPrebuiltAppPath.Text;
                }
                else {
                    dlg.InitialDirectory = System.IO.Path.GetDirectoryName(cbPrebuiltAppPath.Text);
                }
            }


            // Display OpenFileDialog by calling ShowDialog method 
            bool ? result = dlg.ShowDialog();
            
            // Get the selected file name and display in the ComboBox 
            if (result == true && result.HasValue) {
                // The new path goes in at index 0 and is selected, so the latest choice is on top;
                // existing entries are not removed, so picking the same file twice lists it twice.
                cbPrebuiltAppPath.Items.Insert(0, dlg.FileName);
                cbPrebuiltAppPath.SelectedIndex = 0;
            }


        }
        /// <summary>
        /// Uses the same steps as the prebuilt app picker, but for a .gapp file; this combo box's
        /// list is what Window_Closed stores as CrankHistory.
        /// </summary>
        private void buttonBrowseCrankApp_Click(object sender, RoutedEventArgs e) {
            // Create OpenFileDialog 
            OpenFileDialog dlg = new OpenFileDialog();


            dlg.FileName = cbCrankAppPath.Text; // Default file name

            dlg.CheckPathExists = true;

            // Set filter for file extension and default file extension 
            dlg.DefaultExt = ".gapp";
            
            dlg.Filter = "Storyboard Embedded Application (.gapp file)|*.gapp";

            if (!String.IsNullOrEmpty(cbCrankAppPath.Text)) {
                if (System.IO.Directory.Exists(cbCrankAppPath.Text)) {
                    dlg.InitialDirectory = cbCrankAppPath.Text;
                }
                else {
                    // A bare file name such as demo.gapp has no folder part, so GetDirectoryName
                    // returns an empty string and no starting folder is set.
                    dlg.InitialDirectory = System.IO.Path.GetDirectoryName(cbCrankAppPath.Text);
                }
            }

            // Display OpenFileDialog by calling ShowDialog method 
            bool? result = dlg.ShowDialog();

            // Get the selected file name and display in the ComboBox 
            if (result == true && result.HasValue) {
                cbCrankAppPath.Items.Insert(0,dlg.FileName);
                cbCrankAppPath.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Picks where the output .quamerel package is written; SaveFileDialog accepts a file name
        /// that does not exist yet.
        /// </summary>
        private void buttonBrowseDest_Click(object sender, RoutedEventArgs e) {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            // The user is asked before an existing package file is replaced, and .quamerel is added
            // when no extension is typed.
            dlg.OverwritePrompt = true;
            dlg.AddExtension = true;
            dlg.DefaultExt = ".quamerel";
            dlg.Filter = "QUAMEREL Package (*.quamerel)|*.quamerel";
            if (!String.IsNullOrEmpty(cbDestination.Text)) {
                if (System.IO.Directory.Exists(cbDestination.Text)) {
                    dlg.InitialDirectory = cbDestination.Text;
                }
                else {
                    dlg.InitialDirectory = System.IO.Path.GetDirectoryName(cbDestination.Text);
                }
            }

            bool? result = dlg.ShowDialog();
            // Only OK (result true) changes the combo box; Cancel returns false and leaves the box
            // unchanged.
            if (result == true && result.HasValue) {
                cbDestination.Items.Insert(0, dlg.FileName);
                cbDestination.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Picks a software update file; the pattern *.quamerel.gpg matches only names that end in
        /// both extensions, e.g. update.quamerel.gpg but not update.gpg.
        /// </summary>
        private void buttonBrowseSystemFiles_Click(object sender, RoutedEventArgs e) {
            // Create OpenFileDialog 
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.FileName = cbSystemFile.Text; // Default file name

            dlg.CheckPathExists = true;
            // Set filter for file extension and default file extension 
            dlg.DefaultExt = ".quamerel.gpg";
            dlg.Filter = "QUAMEREL Software Update File|*.quamerel.gpg";

            if (!String.IsNullOrEmpty(cbSystemFile.Text)) {
                if (System.IO.Directory.Exists(cbSystemFile.Text)) {
                    dlg.InitialDirectory = cbSystemFile.Text;
                }
                else {
                    dlg.InitialDirectory = System.IO.Path.GetDirectoryName(cbSystemFile.Text);
                }
            }

            // Display OpenFileDialog by calling ShowDialog method 
            bool? result = dlg.ShowDialog();

            // Get the selected file name and display in the ComboBox 
            if (result == true && result.HasValue) {
                cbSystemFile.Items.Insert(0, dlg.FileName);
                cbSystemFile.SelectedIndex = 0;
            }
        }




        /// <summary>
        /// Verify acceptable bitmap 
        ///  Between 1 and 1000 pixels
        /// </summary>
        private void inspectBitmapFile(string filename) {
            // Decodes the file with System.Drawing, reads its width and height, and writes the
            // size and pixel format to the console before checking the limits.
            System.Drawing.Bitmap bmi;
            bool isOk = true;
            // A file that does not exist is skipped with no message.
            if (File.Exists(filename)) {
                try {
                    // The Bitmap constructor throws ArgumentException when the file is not a
                    // readable image, and the catch below turns that into a silent return.
                    bmi = new System.Drawing.Bitmap(filename);

                    int w = bmi.Width;
                    int h = bmi.Height;

                    string info = String.Format("Bitmap: {0} x {1} {2}", w, h, bmi.PixelFormat.ToString());
                    Console.WriteLine(info);

                    // Example: 1024 x 600 fails the width limit, 1000 x 1000 passes, and an image
                    // with a zero side fails.
                    if(w == 0 || h == 0) {
                        isOk = false;
                    }
                    else if(w > 1000 || h > 1000) {
                        isOk = false;
                    }
                    bmi.Dispose();


                }
                catch (System.ArgumentException) {
                    return;
                }


            }
        }

        /// <summary>
        /// Picks a .bmp splash screen image; the dialog starts from the combo box text the same way
        /// as the other pickers.
        /// </summary>
        private void buttonBrowseSplashScreen_Click(object sender, RoutedEventArgs e) {
            // Create OpenFileDialog 
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.FileName = cbSplashScreen.Text; // Default file name

            dlg.CheckPathExists = true;
            // Set filter for file extension and default file extension 
            dlg.DefaultExt = ".bmp";
            dlg.Filter = "Bitmap (.bmp file)|*.bmp";

            if (!String.IsNullOrEmpty(cbSplashScreen.Text)) {
                if (System.IO.Directory.Exists(cbSplashScreen.Text)) {
                    dlg.InitialDirectory = cbSplashScreen.Text;
                }
                else {
                    dlg.InitialDirectory = System.IO.Path.GetDirectoryName(cbSplashScreen.Text);
                }
            }

            // Display OpenFileDialog by calling ShowDialog method 
            bool? result = dlg.ShowDialog();

            // Get the selected file name and display in the ComboBox 
            if (result == true && result.HasValue) {
                cbSplashScreen.Items.Insert(0, dlg.FileName);
                cbSplashScreen.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Picks the CANopen .eds file; its list is saved as CANopenHistory on close.
        /// </summary>
        private void buttonBrowseCanopen_Click(object sender, RoutedEventArgs e) {
            // Create OpenFileDialog 
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.FileName = cbCanopenFile.Text; // Default file name

            dlg.CheckPathExists = true;
            // Set filter for file extension and default file extension 
            dlg.DefaultExt = ".eds";
            dlg.Filter = "CANopen EDS file (.eds file)|*.eds";

            if (!String.IsNullOrEmpty(cbCanopenFile.Text)) {
                if (System.IO.Directory.Exists(cbCanopenFile.Text)) {
                    dlg.InitialDirectory = cbCanopenFile.Text;
                }
                else {
                    dlg.InitialDirectory = System.IO.Path.GetDirectoryName(cbCanopenFile.Text);
                }
            }

            // Display OpenFileDialog by calling ShowDialog method 
            bool? result = dlg.ShowDialog();

            // Get the selected file name and display in the ComboBox 
            if (result == true && result.HasValue) {
                cbCanopenFile.Items.Insert(0, dlg.FileName);
                cbCanopenFile.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Picks the JSON file for the generic CAN option.
        /// </summary>
        private void buttonBrowseGenericCAN_Click(object sender, RoutedEventArgs e) {
            // Create OpenFileDialog 
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.FileName = cbGenericCANFile.Text; // Default file name

            dlg.CheckPathExists = true;
            // Set filter for file extension and default file extension 
            dlg.DefaultExt = ".json";
            dlg.Filter = "JSON file (.json file)|*.json";

            if (!String.IsNullOrEmpty(cbGenericCANFile.Text)) {
                if (System.IO.Directory.Exists(cbGenericCANFile.Text)) {
                    dlg.InitialDirectory = cbGenericCANFile.Text;
                }
                else {
                    dlg.InitialDirectory = System.IO.Path.GetDirectoryName(cbGenericCANFile.Text);
                }
            }

            // Display OpenFileDialog by calling ShowDialog method 
            bool? result = dlg.ShowDialog();

            // Get the selected file name and display in the ComboBox 
            if (result == true && result.HasValue) {
                cbGenericCANFile.Items.Insert(0, dlg.FileName);
                cbGenericCANFile.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Picks the J1939 JSON file; it uses the same .json extension as the generic CAN picker
        /// and differs only in the filter label.
        /// </summary>
        private void buttonBrowseJ1939_Click(object sender, RoutedEventArgs e) {
            // Create OpenFileDialog 
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.FileName = cbJ1939File.Text; // Default file name

            dlg.CheckPathExists = true;
            // Set filter for file extension and default file extension 
            dlg.DefaultExt = ".json";
            dlg.Filter = "J1939 JSON file (.json file)|*.json";

            if (!String.IsNullOrEmpty(cbJ1939File.Text)) {
                if (System.IO.Directory.Exists(cbJ1939File.Text)) {
                    dlg.InitialDirectory = cbJ1939File.Text;
                }
                else {
                    dlg.InitialDirectory = System.IO.Path.GetDirectoryName(cbJ1939File.Text);
                }
            }

            // Display OpenFileDialog by calling ShowDialog method 
            bool? result = dlg.ShowDialog();

            // Get the selected file name and display in the ComboBox 
            if (result == true && result.HasValue) {
                cbJ1939File.Items.Insert(0, dlg.FileName);
                cbJ1939File.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Stores the combo box lists in the user settings when the window closes, so Window_Loaded
        /// can restore them on the next run.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e) {
            // If the XAML never connected the controls, the fields are null and nothing is saved.
            if (cbCrankAppPath != null) {

                // A list is copied only when it has entries, so an empty box leaves the history
                // saved earlier in place instead of clearing it.
                if (cbCrankAppPath.Items.Count > 0) {
                    string[] crankAppPaths = new string[cbCrankAppPath.Items.Count];
                    // Only path strings are added to these boxes, so the copy into a string array
                    // works; Clear then AddRange replaces the stored list and keeps the
                    // newest-first order.
                    this.cbCrankAppPath.Items.CopyTo(crankAppPaths, 0);
                    Properties.Settings.Default.CrankHistory.Clear();
                    Properties.Settings.Default.CrankHistory.AddRange(crankAppPaths);
                }
                if (cbDestination.Items.Count > 0) {
                    string[] destHistory = new string[cbDestination.Items.Count];
                    this.cbDestination.Items.CopyTo(destHistory, 0);
                    Properties.Settings.Default.DestinationHistory.Clear();
                    Properties.Settings.Default.DestinationHistory.AddRange(destHistory);
                }

                
                if (cbSystemFile.Items.Count > 0) {
                    string[] systemFileHistory = new string[cbSystemFile.Items.Count];
                    this.cbSystemFile.Items.CopyTo(systemFileHistory, 0);
                    Properties.Settings.Default.SystemFileHistory.Clear();
                    Properties.Settings.Default.SystemFileHistory.AddRange(systemFileHistory);
                }

                if (cbSplashScreen.Items.Count > 0) {
                    string[] splashScreenHistory = new string[cbSplashScreen.Items.Count];
                    this.cbSplashScreen.Items.CopyTo(splashScreenHistory, 0);
                    Properties.Settings.Default.SplashScreenHistory.Clear();
                    Properties.Settings.Default.SplashScreenHistory.AddRange(splashScreenHistory);
                }

                if (cbCanopenFile.Items.Count > 0) {
                    string[] canopenFileHistory = new string[cbCanopenFile.Items.Count];
                    this.cbCanopenFile.Items.CopyTo(canopenFileHistory, 0);
                    Properties.Settings.Default.CANopenHistory.Clear();
                    Properties.Settings.Default.CANopenHistory.AddRange(canopenFileHistory);
                }

                if (cbJ1939File.Items.Count > 0) {
                    string[] j1939FileHistory = new string[cbJ1939File.Items.Count];
                    this.cbJ1939File.Items.CopyTo(j1939FileHistory, 0);
                    Properties.Settings.Default.J1939History.Clear();
                    Properties.Settings.Default.J1939History.AddRange(j1939FileHistory);
                }

                // Save writes the settings even when no list was copied.
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Refills the combo boxes from saved settings after the window loads, in stored order, so
        /// the most recent pick is first again.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // A history setting that was never saved may be null, so each one is checked before
            // its loop.
            if (Properties.Settings.Default.CrankHistory != null) {
                foreach (string item in Properties.Settings.Default.CrankHistory) {
                    cbCrankAppPath.Items.Add(item);
                }
            }

            if (Properties.Settings.Default.SplashScreenHistory != null) {
                foreach (string item in Properties.Settings.Default.SplashScreenHistory) {
                    cbSplashScreen.Items.Add(item);
                }
            }

            if (Properties.Settings.Default.DestinationHistory != null) {
                foreach (string item in Properties.Settings.Default.DestinationHistory) {
                    cbDestination.Items.Add(item);
                }
            }

            if (Properties.Settings.Default.SystemFileHistory != null) {
                foreach (string item in Properties.Settings.Default.SystemFileHistory) {
                    cbSystemFile.Items.Add(item);
                }
            }

            if (Properties.Settings.Default.CANopenHistory != null) {
                foreach (string item in Properties.Settings.Default.CANopenHistory) {
                    cbCanopenFile.Items.Add(item);
                }
            }

            if (Properties.Settings.Default.J1939History != null) {
                foreach (string item in Properties.Settings.Default.J1939History) {
                    cbJ1939File.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Handler for the About button; ShowDialog blocks this window until the About window,
        /// which is given this window, is closed.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e) {
            About about = new About(this);
            about.ShowDialog();
        }

        private void cbSplashScreen_SelectionChanged(object sender, SelectionChangedEventArgs e) {

        }

        /// <summary>
        /// Jumps straight to the last tab and skips every tab in between; tcWizard_SelectionChanged
        /// then updates Back, Next and Finish. On the last tab the click does nothing.
        /// </summary>
        private void buttonFinish_Click(object sender, RoutedEventArgs e) {
            if(tcWizard.SelectedIndex < tcWizard.Items.Count-1) {
                tcWizard.SelectedIndex = tcWizard.Items.Count - 1;
            }
        }
    }
}
