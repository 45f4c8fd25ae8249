namespace IxdeLio {
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        
        #line 55 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabControl tcWizard;
        
        #line default
        #line hidden
        
        
        #line 56 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItem1;
        
        #line default
        #line hidden
        
        
        #line 59 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock1;
        
        #line default
        #line hidden
        
        
        #line 66 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock16;
        
        #line default
        #line hidden
        
        
        #line 68 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Image image1;
        
        #line default
        #line hidden
        
        
        #line 75 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox cbDevice;
        
        #line default
        #line hidden
        
        
        #line 98 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItem2;
        
        #line default
        #line hidden
        
        
        #line 101 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox cbInstallPrebuiltApp;
        
        #line default
        #line hidden
        
        
        #line 108 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonBrowsePrebuiltApp;
        
        #line default
        #line hidden
        
        
        #line 113 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox cbPrebuiltAppPath;
        
        #line default
        #line hidden
        
        
        #line 117 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock2;
        
        #line default
        #line hidden
        
        
        #line 125 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonBrowseCrankApp;
        
        #line default
        #line hidden
        
        
        #line 130 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox cbCrankAppPath;
        
        #line default
        #line hidden
        
        
        #line 134 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonBrowseDest;
        
        #line default
        #line hidden
        
        
        #line 141 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox cbDestination;
        
        #line default
        #line hidden
        
        
        #line 143 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock3;
        
        #line default
        #line hidden
        
        
        #line 148 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox cbRecovery;
        
        #line default
        #line hidden
        
        
        #line 153 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock14;
        
        #line default
        #line hidden
        
        
        #line 158 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox cbIncludeSystemFile;
        
        #line default
        #line hidden
        
        
        #line 166 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonBrowseSystemFiles;
        
        #line default
        #line hidden
        
        
        #line 172 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox cbSystemFile;
        
        #line default
        #line hidden
        
        
        #line 179 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItem3;
        
        #line default
        #line hidden
        
        
        #line 185 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox cbIncludeSplashScreen;
        
        #line default
        #line hidden
        
        
        #line 193 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonBrowseSplashScreen;
        
        #line default
        #line hidden
        
        
        #line 199 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox cbSplashScreen;
        
        #line default
        #line hidden
        
        
        #line 204 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox comboBoxKeypad;
        
        #line default
        #line hidden
        
        
        #line 205 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock4;
        
        #line default
        #line hidden
        
        
        #line 211 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox comboBoxOrientation;
        
        #line default
        #line hidden
        
        
        #line 214 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock8;
        
        #line default
        #line hidden
        
        
        #line 219 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox comboBoxEncoder;
        
        #line default
        #line hidden
        
        
        #line 223 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock15;
        
        #line default
        #line hidden
        
        
        #line 224 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxBitmapInfo;
        
        #line default
        #line hidden
        
        
        #line 229 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxSbengine;
        
        #line default
        #line hidden
        
        
        #line 234 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock12;
        
        #line default
        #line hidden
        
        
        #line 240 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox comboBoxADCSampleRate;
        
        #line default
        #line hidden
        
        
        #line 245 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock11;
        
        #line default
        #line hidden
        
        
        #line 253 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItem6;
        
        #line default
        #line hidden
        
        
        #line 256 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox cbModifyWakeups;
        
        #line default
        #line hidden
        
        
        #line 262 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.GroupBox groupBox1;
        
        #line default
        #line hidden
        
        
        #line 265 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock13;
        
        #line default
        #line hidden
        
        
        #line 272 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItem4;
        
        #line default
        #line hidden
        
        
        #line 275 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox cbEnableCanopen;
        
        #line default
        #line hidden
        
        
        #line 280 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox cbEnableGenericCAN;
        
        #line default
        #line hidden
        
        
        #line 285 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox cbEnableJ1939;
        
        #line default
        #line hidden
        
        
        #line 293 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonBrowseCanopen;
        
        #line default
        #line hidden
        
        
        #line 299 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox cbCanopenFile;
        
        #line default
        #line hidden
        
        
        #line 306 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonBrowseGenericCAN;
        
        #line default
        #line hidden
        
        
        #line 312 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox cbGenericCANFile;
        
        #line default
        #line hidden
        
        
        #line 317 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonBrowseJ1939;
        
        #line default
        #line hidden
        
        
        #line 323 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox cbJ1939File;
        
        #line default
        #line hidden
        
        
        #line 329 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox cbCAN1;
        
        #line default
        #line hidden
        
        
        #line 334 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox cbCAN2;
        
        #line default
        #line hidden
        
        
        #line 339 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox cbBitrate1;
        
        #line default
        #line hidden
        
        
        #line 346 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox cbBitrate2;
        
        #line default
        #line hidden
        
        
        #line 349 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock5;
        
        #line default
        #line hidden
        
        
        #line 350 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock7;
        
        #line default
        #line hidden
        
        
        #line 355 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxUSBMode;
        
        #line default
        #line hidden
        
        
        #line 360 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox comboBoxUSBMode;
        
        #line default
        #line hidden
        
        
        #line 368 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock9;
        
        #line default
        #line hidden
        
        
        #line 379 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItem5;
        
        #line default
        #line hidden
        
        
        #line 382 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox cbTransferFile;
        
        #line default
        #line hidden
        
        
        #line 389 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxIPAddress;
        
        #line default
        #line hidden
        
        
        #line 393 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock6;
        
        #line default
        #line hidden
        
        
        #line 403 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.GroupBox gbWorking;
        
        #line default
        #line hidden
        
        
        #line 404 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ProgressBar progressBar1;
        
        #line default
        #line hidden
        
        
        #line 415 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock tbStatus;
        
        #line default
        #line hidden
        
        
        #line 418 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox cbOpenFolder;
        
        #line default
        #line hidden
        
        
        #line 424 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox cbKeys;
        
        #line default
        #line hidden
        
        
        #line 425 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock10;
        
        #line default
        #line hidden
        
        
        #line 432 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonFinish;
        
        #line default
        #line hidden
        
        
        #line 435 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonNext;
        
        #line default
        #line hidden
        
        
        #line 438 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonBack;
        
        #line default
        #line hidden
        
        
        #line 441 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonAbout;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/IxdeLio;component/mainwindow.xaml", System.UriKind.Relative);
            
        #line 1 "..\..\MainWindow.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
        #line default
        #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            
            #line 48 "..\..\MainWindow.xaml"
            ((IxdeLio.MainWindow)(target)).Closed += new System.EventHandler(this.Window_Closed);
            
            #line default
            #line hidden
            
            #line 51 "..\..\MainWindow.xaml"
            ((IxdeLio.MainWindow)(target)).Loaded += new System.Windows.RoutedEventHandler(this.Window_Loaded);
            
            #line default
            #line hidden
            return;
            case 2:
            this.tcWizard = ((System.Windows.Controls.TabControl)(target));
            
            #line 55 "..\..\MainWindow.xaml"
            this.tcWizard.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.tcWizard_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 3:
            this.tabItem1 = ((System.Windows.Controls.TabItem)(target));
            return;
            case 4:
            this.textBlock1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 5:
            this.textBlock16 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 6:
            this.image1 = ((System.Windows.Controls.Image)(target));
            return;
            case 7:
            this.cbDevice = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 8:
            this.tabItem2 = ((System.Windows.Controls.TabItem)(target));
            return;
            case 9:
            this.cbInstallPrebuiltApp = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 10:
            this.buttonBrowsePrebuiltApp = ((System.Windows.Controls.Button)(target));
            
            #line 108 "..\..\MainWindow.xaml"
            this.buttonBrowsePrebuiltApp.Click += new System.Windows.RoutedEventHandler(this.buttonBrowsePrebuiltApp_Click);
            
            #line default
            #line hidden
            return;
            case 11:
            this.cbPrebuiltAppPath = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 12:
            this.textBlock2 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 13:
            this.buttonBrowseCrankApp = ((System.Windows.Controls.Button)(target));
            
            #line 125 "..\..\MainWindow.xaml"
            this.buttonBrowseCrankApp.Click += new System.Windows.RoutedEventHandler(this.buttonBrowseCrankApp_Click);
            
            #line default
            #line hidden
            return;
            case 14:
            this.cbCrankAppPath = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 15:
            this.buttonBrowseDest = ((System.Windows.Controls.Button)(target));
            
            #line 134 "..\..\MainWindow.xaml"
            this.buttonBrowseDest.Click += new System.Windows.RoutedEventHandler(this.buttonBrowseDest_Click);
            
            #line default
            #line hidden
            return;
            case 16:
            this.cbDestination = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 17:
            this.textBlock3 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 18:
            this.cbRecovery = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 19:
            this.textBlock14 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 20:
            this.cbIncludeSystemFile = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 21:
            this.buttonBrowseSystemFiles = ((System.Windows.Controls.Button)(target));
            
            #line 166 "..\..\MainWindow.xaml"
            this.buttonBrowseSystemFiles.Click += new System.Windows.RoutedEventHandler(this.buttonBrowseSystemFiles_Click);
            
            #line default
            #line hidden
            return;
            case 22:
            this.cbSystemFile = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 23:
            this.tabItem3 = ((System.Windows.Controls.TabItem)(target));
            return;
            case 24:
            this.cbIncludeSplashScreen = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 25:
            this.buttonBrowseSplashScreen = ((System.Windows.Controls.Button)(target));
            
            #line 193 "..\..\MainWindow.xaml"
            this.buttonBrowseSplashScreen.Click += new System.Windows.RoutedEventHandler(this.buttonBrowseSplashScreen_Click);
            
            #line default
            #line hidden
            return;
            case 26:
            this.cbSplashScreen = ((System.Windows.Controls.ComboBox)(target));
            
            #line 199 "..\..\MainWindow.xaml"
            this.cbSplashScreen.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.cbSplashScreen_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 27:
            this.comboBoxKeypad = ((System.Windows.Controls.ComboBox)(target));
            
            #line 204 "..\..\MainWindow.xaml"
            this.comboBoxKeypad.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.comboBoxKeypad_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 28:
            this.textBlock4 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 29:
            this.comboBoxOrientation = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 30:
            this.textBlock8 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 31:
            this.comboBoxEncoder = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 32:
            this.textBlock15 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 33:
            this.textBoxBitmapInfo = ((System.Windows.Controls.TextBox)(target));
            return;
            case 34:
            this.textBoxSbengine = ((System.Windows.Controls.TextBox)(target));
            return;
            case 35:
            this.textBlock12 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 36:
            this.comboBoxADCSampleRate = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 37:
            this.textBlock11 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 38:
            this.tabItem6 = ((System.Windows.Controls.TabItem)(target));
            return;
            case 39:
            this.cbModifyWakeups = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 40:
            this.groupBox1 = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 41:
            this.textBlock13 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 42:
            this.tabItem4 = ((System.Windows.Controls.TabItem)(target));
            return;
            case 43:
            this.cbEnableCanopen = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 44:
            this.cbEnableGenericCAN = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 45:
            this.cbEnableJ1939 = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 46:
            this.buttonBrowseCanopen = ((System.Windows.Controls.Button)(target));
            
            #line 293 "..\..\MainWindow.xaml"
            this.buttonBrowseCanopen.Click += new System.Windows.RoutedEventHandler(this.buttonBrowseCanopen_Click);
            
            #line default
            #line hidden
            return;
            case 47:
            this.cbCanopenFile = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 48:
            this.buttonBrowseGenericCAN = ((System.Windows.Controls.Button)(target));
            
            #line 306 "..\..\MainWindow.xaml"
            this.buttonBrowseGenericCAN.Click += new System.Windows.RoutedEventHandler(this.buttonBrowseGenericCAN_Click);
            
            #line default
            #line hidden
            return;
            case 49:
            this.cbGenericCANFile = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 50:
            this.buttonBrowseJ1939 = ((System.Windows.Controls.Button)(target));
            
            #line 317 "..\..\MainWindow.xaml"
            this.buttonBrowseJ1939.Click += new System.Windows.RoutedEventHandler(this.buttonBrowseJ1939_Click);
            
            #line default
            #line hidden
            return;
            case 51:
            this.cbJ1939File = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 52:
            this.cbCAN1 = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 53:
            this.cbCAN2 = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 54:
            this.cbBitrate1 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 55:
            this.cbBitrate2 = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 56:
            this.textBlock5 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 57:
            this.textBlock7 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 58:
            this.checkBoxUSBMode = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 59:
            this.comboBoxUSBMode = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 60:
            this.textBlock9 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 61:
            this.tabItem5 = ((System.Windows.Controls.TabItem)(target));
            return;
            case 62:
            this.cbTransferFile = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 63:
            this.textBoxIPAddress = ((System.Windows.Controls.TextBox)(target));
            return;
            case 64:
            this.textBlock6 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 65:
            this.gbWorking = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 66:
            this.progressBar1 = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 67:
            this.tbStatus = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 68:
            this.cbOpenFolder = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 69:
            this.cbKeys = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 70:
            this.textBlock10 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 71:
            this.buttonFinish = ((System.Windows.Controls.Button)(target));
            
            #line 432 "..\..\MainWindow.xaml"
            this.buttonFinish.Click += new System.Windows.RoutedEventHandler(this.buttonFinish_Click);
            
            #line default
            #line hidden
            return;
            case 72:
            this.buttonNext = ((System.Windows.Controls.Button)(target));
            
            #line 435 "..\..\MainWindow.xaml"
            this.buttonNext.Click += new System.Windows.RoutedEventHandler(this.buttonNext_Click);
            
            #line default
            #line hidden
            return;
            case 73:
            this.buttonBack = ((System.Windows.Controls.Button)(target));
            
            #line 438 "..\..\MainWindow.xaml"
            this.buttonBack.Click += new System.Windows.RoutedEventHandler(this.buttonBack_Click);
            
            #line default
            #line hidden
            return;
            case 74:
            this.buttonAbout = ((System.Windows.Controls.Button)(target));
            
            #line 441 "..\..\MainWindow.xaml"
            this.buttonAbout.Click += new System.Windows.RoutedEventHandler(this.button1_Click);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}
