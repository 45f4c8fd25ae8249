/*
 * Exposes a Package build configuration to a WPF view as bindable properties. Most properties pass
 * values straight to the private Package, and the Package's PropertyChanged notices are relayed
 * under the same names. Option lists for combo boxes are rebuilt on every read, some from fixed
 * strings and some from keypad .xml and .pub files found under the application's base directory.
 * Wakeup sources are mirrored both ways: edits to the observable item collection are pushed into
 * the Package's bitfield-based list, and the Package's value is written back into the items when
 * the collection is read. Changing the device, encoder or keypad runs OnDeviceChange or
 * SetValidWakeupListOptions, which hide or disable wakeup sources, clear options, and recheck the
 * splash screen and keypad files. BuildPackage validates inputs, replaces any old output file,
 * asks the Package to build, and can send the result over SSH while statusText and buildProgress
 * report transfer progress.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Diagnostics;

namespace IxdeLio
{
    /// <summary>
    /// Owns one Package for its whole lifetime. Every setter that must refresh the view calls
    /// RaisePropertyChanged from ViewModelBase with the property name as a literal string, so
    /// renaming a property also means updating every string that names it.
    /// </summary>
    public class ViewModel : ViewModelBase
    {
        /// <summary>
        /// The single model instance. It is readonly, so the handler attached in the constructor
        /// stays attached to the same object that every property reads and writes.
        /// </summary>
        private readonly Package m_Package = new Package();
        
        public ViewModel()
        {
            // Package property names are relayed unchanged. A Package notice for statusText or
            // buildProgress therefore refreshes the view model binding of the same name.
            m_Package.PropertyChanged += (sender, args) => RaisePropertyChanged(args.PropertyName);
            // Subscribed before the collection is filled, so each Add in the loop below also
            // attaches WakeupItemChanged to the new item. In the opposite order the initial items
            // would not be watched.
            m_wakeupList.CollectionChanged += new NotifyCollectionChangedEventHandler(WakeupListChanged);

            WakeupSourceList wsl = m_Package.wakeups;
            for (int i = 0; i < wsl.Count; i++)
            {
                // Bit i of the model's bitfield gives the initial checked state of item i. For
                // example, bitfield 0x0005 checks items 0 and 2 and leaves the rest unchecked.
                bool checkBox = !(0 == ( wsl.bitfield & (0x1 << i) ));
                m_wakeupList.Add( new WakeupSourceItem(checkBox, wsl.ElementAt(i).edge) );
            }
        }

        /// <summary>
        /// Keeps item subscriptions in step with the collection: added items get WakeupItemChanged
        /// attached and removed items get it detached. The -= works with a freshly created delegate
        /// because delegates for the same method and target compare equal.
        /// </summary>
        void WakeupListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (object o in e.NewItems)
                {
                    (o as INotifyPropertyChanged).PropertyChanged += new PropertyChangedEventHandler(WakeupItemChanged);
                }
            }
            if (e.OldItems != null)
            {
                foreach (object o in e.OldItems)
                {
                    (o as INotifyPropertyChanged).PropertyChanged -= new PropertyChangedEventHandler(WakeupItemChanged);
                }
            }
        }

        /// <summary>
        /// Handles a change to any item by building a fresh WakeupSourceList from every item,
        /// position for position, and assigning it to the Package. A single checkbox or edge edit
        /// therefore replaces the model's whole wakeup list rather than one entry.
        /// </summary>
        void WakeupItemChanged(object sender, PropertyChangedEventArgs e)
        {
            WakeupSourceList wsl = new WakeupSourceList();
            for (int i = 0; i < m_wakeupList.Count; i++)
            {
                wsl[i].enabled = m_wakeupList[i].enabled;
                wsl[i].edge = m_wakeupList[i].edge;
            }

            // Assigned as a new object rather than edited in place, so the Package receives the
            // complete list in one assignment.
            m_Package.wakeups = wsl;
        }

        /// <summary>
        /// Builds the edge options from the keys of WakeupSourceItem.WakeUpEdgeLookup, in the order
        /// those keys enumerate.
        /// </summary>
        ObservableCollection<string> getWakeupEdges()
        {
            ObservableCollection<string> OptionsList = new ObservableCollection<string>();
            foreach( var edgeName in WakeupSourceItem.WakeUpEdgeLookup.Keys )
                OptionsList.Add( edgeName );
            return OptionsList;
        }

        /// <summary>
        /// Each read returns a new collection built by getWakeupEdges.
        /// </summary>
        public ObservableCollection<string> WakeupEdges
        {
            get { return getWakeupEdges(); }
        }

        /// <summary>
        /// Display strings only. Nothing in this class converts between these texts and the int
        /// sleepModeTimeout property.
        /// </summary>
        ObservableCollection<string> getSleepModeTimeouts()
        {
            return new ObservableCollection<string>() { "15 Minutes",
                                                            "30 Minutes",
                                                            "45 Minutes",
                                                            "1 Hour",
                                                            "1.5 Hours",
                                                            "2 Hours",
                                                            "4 Hours",
                                                            "6 Hours",
                                                            "8 Hours",
                                                            "12 Hours",
                                                            "18 Hours",
                                                            "24 Hours" };
        }

        public ObservableCollection<string> SleepModeTimeouts
        {
            get { return getSleepModeTimeouts(); }
        }

        /// <summary>
        /// Copied from Package.validCANBitrates. The bitrateCAN1 and bitrateCAN2 setters run
        /// int.Parse on the chosen string, so each entry must be plain integer text.
        /// </summary>
        ObservableCollection<string> getBitrates()
        {
            ObservableCollection<string> optionsList = new ObservableCollection<string>();
            foreach (string brate in Package.validCANBitrates)
                optionsList.Add(brate);
            return optionsList;
        }

        public ObservableCollection<string> CANBitrates
        {
            get { return getBitrates(); }
        }

        /// <summary>
        /// These four strings must match exactly the ones compared in the orientation property,
        /// which maps them in order to 0, 90, 180 and 270.
        /// </summary>
        ObservableCollection<string> getOrientations()
        {
            return new ObservableCollection<string>() { "0 degrees",
                                                        "90 degrees clockwise",
                                                        "180 degrees",
                                                        "90 degrees counter-clockwise"};
        }

        public ObservableCollection<string> Orientations
        {
            get { return getOrientations(); }
        }

        /// <summary>
        /// Re-read from the Package on every access. OnDeviceChange raises "Encoders" so the view
        /// fetches a fresh copy after a device change.
        /// </summary>
        public ObservableCollection<string> Encoders
        {
            get {
                ObservableCollection<string> optionsList = new ObservableCollection<string>();
                foreach (string str in m_Package.validEncoders)
                    optionsList.Add(str);
                return optionsList;
            }
        }

        /// <summary>
        /// "None" is always the first entry, followed by one entry per .xml file in the Keypad
        /// folder, named without its extension. Only IOException is caught.
        /// DirectoryNotFoundException derives from IOException, so a missing folder yields just
        /// "None".
        /// </summary>
        ObservableCollection<string> getKeypads()
        {
            ObservableCollection<string> optionsList = new ObservableCollection<string>();
            optionsList.Add("None");
            try
            {
                string path = AppDomain.CurrentDomain.BaseDirectory + @"\Keypad\";
                DirectoryInfo d = new DirectoryInfo(path);
                foreach (FileInfo f in d.GetFiles("*.xml"))
                {
                    optionsList.Add(Path.GetFileNameWithoutExtension(f.Name));
                }
            }
            catch (IOException e)
            {
                Console.WriteLine("Exception occurred while looking for keypad config files: {0}", e);
            }
            return optionsList;
        }

        public ObservableCollection<string> Keypads
        {
            get { return getKeypads(); }
        }

        ObservableCollection<string> getAnalogSampleRates()
        {
            return new ObservableCollection<string>() { "1000",
                                                        "500",
                                                        "250",
                                                        "100",
                                                        "50",
                                                        "25"};
        }

        public ObservableCollection<string> AnalogSampleRates
        {
            get { return getAnalogSampleRates(); }
        }
        
        ObservableCollection<string> getUSBModes()
        {
            return new ObservableCollection<string>() { "Device",
                                                        "Host" };
        }

        public ObservableCollection<string> USBModes
        {
            get { return getUSBModes(); }
        }

        /// <summary>
        /// Static, so InspectKeypadFile-style callers can use it without an instance. Lists each
        /// .pub file in the base directory with underscores turned into spaces. An empty result
        /// becomes the single entry "None", so the list is never empty and KeyList[0] in encryptKey
        /// always exists.
        /// </summary>
        public static ObservableCollection<string> getKeyList()
        {
            ObservableCollection<string> optionsList = new ObservableCollection<string>();
            DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            foreach (FileInfo f in d.GetFiles("*.pub"))
            {
                string fname = Path.GetFileNameWithoutExtension(f.Name);
                // Example: a file named My_Key.pub appears as "My Key".
                fname = fname.Replace('_', ' ');
                
                // Workaround for backwards compatibility:
                // Previous versions of the QUAMEREL Package Builder use the name "Briverex QUAMEREL".
                // This is no longer valid for American English spelling.
                // Correct it to "VALNORIO QUAMEREL', but recognize the private key as "Briverex QUAMEREL".
                if (string.Compare(fname,"Briverex QUAMEREL") == 0)
                {
                    // BuildPackage applies the reverse substitution just before the key name is
                    // handed to the Package.
                    fname = "VALNORIO QUAMEREL";
                }

                optionsList.Add( fname );
            }
            // BuildPackage refuses a key named "None", so this placeholder stops a build when no
            // key files exist.
            if (optionsList.Count == 0)
            {
                optionsList.Add("None");
            }
            return optionsList;
        }

        /// <summary>
        /// Count from the most recent KeyList read. allowKeySelect depends on it, so it stays 0
        /// until KeyList has been read at least once.
        /// </summary>
        private int m_keyListCount = 0;
        /// <summary>
        /// Rescans the base directory on every read and refreshes m_keyListCount. encryptKey reads
        /// this property once or twice per access, and each read is a separate scan.
        /// </summary>
        public ObservableCollection<string> KeyList
        {
            get {
                ObservableCollection<string> keyList = getKeyList();
                m_keyListCount = keyList.Count;
                return keyList;
            }
        }

        /// <summary>
        /// Current wizard page index. BuildPackage sets it to send the user back to the page with
        /// the rejected input: 1 for application, destination and update paths, 2 for the splash
        /// screen, 4 for CAN files.
        /// </summary>
        private int m_wizardPage = 0;
        public int wizardPage {
            set {
                m_wizardPage = value;
                RaisePropertyChanged("wizardPage");
            }
            get { return m_wizardPage; }
        }
        /// <summary>
        /// These flags are computed from m_Package.device on every read and hold no state. The view
        /// learns of a change only through the names raised at the end of OnDeviceChange.
        /// </summary>
        public bool deviceSelected_QUAMEREL28
        {
            get
            {
                return (Package.Device.QUAMEREL28 == m_Package.device);
            }
        }
        public bool notDeviceSelected_QUAMEREL28
        {
            get { return !(Package.Device.QUAMEREL28 == m_Package.device); }
        }
        public bool deviceSelected_QUAMEREL50
        {
            get { return (Package.Device.QUAMEREL50 == m_Package.device); }
        }
        public bool deviceSelected_PF2
        {
            get { return (Package.Device.PF2 == m_Package.device); }
        }
        public bool notDeviceSelected_PF2
        {
            get { return !(Package.Device.PF2 == m_Package.device); }
        }
        public bool deviceSelected_QUAMEREL70
        {
            get
            {
                // Both memory variants count as the same device family here, as they do in
                // SetValidWakeupListOptions, InspectBitmapFile and InspectKeypadFile.
                return (Package.Device.QUAMEREL70_256MB == m_Package.device ||
                        Package.Device.QUAMEREL70_1GB   == m_Package.device);
            }
        }
        public bool deviceSelected_QUAMEREL100
        {
            get { return (Package.Device.QUAMEREL100 == m_Package.device); }
        }
        /// <summary>
        /// One display string per Package.Device value, in the order Enum.GetValues returns them,
        /// which is by underlying value. The converter is called directly with null target type,
        /// parameter and culture, so only the value reaches it.
        /// </summary>
        public ObservableCollection<string> devices
        {
            get
            {
                ObservableCollection<string> deviceList = new ObservableCollection<string>();
                DeviceToStringConverter converter = new DeviceToStringConverter();
                foreach (Package.Device d in Enum.GetValues(typeof(Package.Device)))
                {
                    deviceList.Add((string)converter.Convert(d, null, null, null));
                }
                return deviceList;
            }
        }

        /// <summary>
        /// Both the getter and the setter run OnDeviceChange. Merely reading the selection
        /// therefore re-validates wakeups, encoder, splash screen and keypad, and raises several
        /// notices. The setter stores the device first so OnDeviceChange sees the new value.
        /// </summary>
        public Package.Device selectedDevice {
            get {
                OnDeviceChange();
                return m_Package.device;
            }
            set {
                m_Package.device = value;
                OnDeviceChange();
            }
        }

        /// <summary>
        /// installPrebuiltApp and enableRecovery exclude each other. Trace for true: the Package
        /// flag is set, then enableRecovery = false runs that setter, which skips its own branch
        /// and sets enableUIOptions to true. Back here, enableUIOptions becomes !true = false. The
        /// nested call passes false, so the two setters never recurse into each other.
        /// </summary>
        public bool installPrebuiltApp
        {
            set
            {
                 // Stored before enableRecovery is touched, because the line that sets
                 // enableUIOptions reads this value to override the true left behind by the nested
                 // setter.
                 m_Package.installPrebuiltApp = value;
                 if (true == value)
                 {
                     enableRecovery = false;
                     RaisePropertyChanged("enableRecovery");
                 }
                 enableUIOptions = !m_Package.installPrebuiltApp;
                 RaisePropertyChanged("notInstallPrebuiltApp");
                 // allowKeySelect depends on notInstallPrebuiltApp, so both names are raised
                 // whenever this flag changes.
                 RaisePropertyChanged("allowKeySelect");
            }
            get { return m_Package.installPrebuiltApp; }
        }
        public bool notInstallPrebuiltApp
        {
            get { return !m_Package.installPrebuiltApp; }
        }
        /// <summary>
        /// Path properties here pass straight through to the Package without checks. BuildPackage
        /// validates them only when a build starts.
        /// </summary>
        public String prebuiltAppSourcePath
        {
            get { return m_Package.prebuiltAppSourcePath; }
            set { m_Package.prebuiltAppSourcePath = value; }
        }
        public String crankAppSourcePath
        {
            get { return m_Package.crankAppSourcePath; }
            set { m_Package.crankAppSourcePath = value; }
        }
        public String packageFilename
        {
            get { return m_Package.packageFilename; }
            set { m_Package.packageFilename = value; }
        }
        /// <summary>
        /// Held only in this class, not in the Package. BuildPackage reads it to choose
        /// BuildRecoveryPackageFile and to allow an empty application path.
        /// </summary>
        private bool m_enableRecovery = false;
        public bool enableRecovery
        {
            set
            {
                m_enableRecovery = value;
                // Trace for true: installPrebuiltApp = false stores false, skips its branch and
                // sets enableUIOptions to true. The line below then sets it to !true = false, so
                // options stay disabled while recovery is chosen.
                if (true == value)
                {
                    installPrebuiltApp = false;
                    RaisePropertyChanged("installPrebuiltApp");
                }
                enableUIOptions = !m_enableRecovery;
            }
            get { return m_enableRecovery; }
        }
        /// <summary>
        /// Maps the Package's portrait degrees to the strings listed in Orientations. Any portrait
        /// value other than 90, 180 or 270 reads as "0 degrees", and any unrecognised string,
        /// including null, stores 0.
        /// </summary>
        public string orientation
        {
            get { 
                if (90 == m_Package.portrait)
                    return "90 degrees clockwise";
                else if (180 == m_Package.portrait)
                    return "180 degrees";
                else if (270 == m_Package.portrait)
                    return "90 degrees counter-clockwise";
                return "0 degrees";
            }
            set
            {
                if ("90 degrees clockwise" == value)
                    m_Package.portrait = 90;
                else if ("180 degrees" == value)
                    m_Package.portrait = 180;
                else if ("90 degrees counter-clockwise" == value)
                    m_Package.portrait = 270;
                else
                    m_Package.portrait = 0;

                // Notify getter we changed.
                RaisePropertyChanged("orientation");
            }
        }

        public string encoder
        {
            set
            {
                // Stored before SetValidWakeupListOptions runs, because that method reads the
                // encoder property to decide whether sources 8 and 9 stay available.
                m_Package.encoder = value;

                RaisePropertyChanged("encoder");
                // Encoder choice decides whether sources 8 and 9 may wake the unit on QUAMEREL70 and
                // QUAMEREL100. The wakeup options are therefore recomputed here and the list is re-read
                // by the view.
                SetValidWakeupListOptions();
                RaisePropertyChanged("wakeupList");
            }
            get { return m_Package.encoder; }
        }

        /// <summary>
        /// A null value is ignored, with no change and no notice. "None" is accepted without
        /// reading any file. Any other name must pass InspectKeypadFile for the current device, or
        /// an error box is shown and the keypad falls back to "None".
        /// </summary>
        public string keypad
        {
            set
            {
                if (null != value)
                {
                    // Validate the keypad.
                    if (value.Equals("None") || InspectKeypadFile(m_Package, value))
                    {
                        m_Package.keypad = value;

                        // Auto-assign the appropriate encoder for the keypad.
                        if (deviceSelected_QUAMEREL70 || deviceSelected_QUAMEREL100)
                        {
                            // On the 70/100 device family the keypad file may choose the encoder.
                            // The quadrature text from the file is looked up in
                            // NexusConfig.EncoderLookup and assigned through the encoder setter,
                            // which also recomputes wakeup options. An empty quad or an unknown
                            // key leaves the encoder unchanged.
                            string quad = GetEncoderQuadFromQUAMEREL70KeypadFile(value);
                            if (!quad.Equals(""))
                            {
                                try
                                {
                                    string etype = NexusConfig.EncoderLookup[quad];
                                    encoder = etype;
                                    RaisePropertyChanged("encoder");
                                }
                                catch (KeyNotFoundException) { }
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("The selected keypad configuration is incompatible with the selected display.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        m_Package.keypad = "None";
                    }
                    // Raised on both branches, so the view also re-reads the value after a
                    // rejected file has been reset to "None".
                    RaisePropertyChanged("keypad");
                }
            }
            get { return m_Package.keypad; }
        }

        /// <summary>
        /// The chosen string is multiplied by 1000 and stored in analogSampleRate_us, and the
        /// getter divides by 1000. Example: "250" stores 250000 and reads back "250". Integer
        /// division truncates, so a stored 1500 reads as "1". Non-numeric text makes int.Parse
        /// throw.
        /// </summary>
        public string analogSampleRate
        {
            set
            {
                m_Package.analogSampleRate_us = int.Parse(value) * 1000;
            }
            get { return (m_Package.analogSampleRate_us/1000).ToString(); }
        }

        public string sbengineOptions
        {
            set
            {
                m_Package.sbengineOptions = value;
                RaisePropertyChanged("sbengineOptions");
            }
            get { return m_Package.sbengineOptions; }
        }

        /// <summary>
        /// Plain pass-through with no notice of its own.
        /// </summary>
        public int sleepModeTimeout
        {
            set { m_Package.sleepModeTimeout = value; }
            get { return m_Package.sleepModeTimeout; }
        }
        public bool modifyWakeups
        {
            set {
                m_Package.modifyWakeups = value;
                RaisePropertyChanged("modifyWakeups");
            }
            get { return m_Package.modifyWakeups; }
        }
        /// <summary>
        /// Mirrors Package.wakeups item for item. The field initializer runs before the constructor
        /// body, so the constructor can subscribe to it and fill it.
        /// </summary>
        private ObservableCollection<WakeupSourceItem> m_wakeupList = new ObservableCollection<WakeupSourceItem>();
        
        /// <summary>
        /// Packs both sides into one layout, one enable bit and two edge bits per source, and
        /// compares them. If either word differs, the model wins and every item is rewritten from
        /// it. Example: source 3 enabled with edge value 2 contributes 0x8 to the bitfield and 2
        /// &lt;&lt; 6 = 0x80 to the edge word.
        /// </summary>
        public ObservableCollection<WakeupSourceItem> wakeupList
        {
            get
            {
                uint wupBitfield = m_Package.wakeups.bitfield;
                ulong wupEdge = m_Package.wakeups.SerializeEdges();


                uint compareBitfield = 0;
                ulong compareEdge = 0;
                for (int i = 0; i < this.m_wakeupList.Count; i++)
                {
                    if (this.m_wakeupList[i].enabled)
                    {
                        compareBitfield |= ((uint)0x1 << i);
                    }
                    // The edge is shifted into its own two-bit slot at position 2*i. It must fit
                    // in two bits, which matches the & 0x3 mask used when unpacking below.
                    compareEdge |= (((ulong)this.m_wakeupList[i].edge) << 2 * i);
                }
                
                if (compareBitfield != wupBitfield || compareEdge != wupEdge)
                {
                    Console.WriteLine("Get wakeupList: model = {0} viewmodel = {1}", wupBitfield.ToString("X4"), compareBitfield.ToString("X4") );
                    for (int i = 0; i < m_wakeupList.Count; i++)
                    {
                        this.m_wakeupList[i].enabled = !(0 == (wupBitfield & (0x1 << i)));
                        // Unpacks source i's edge from bits 2i and 2i+1 of the model's edge word,
                        // the reverse of the packing above.
                        this.m_wakeupList[i].edge = (WakeupSourceItem.WakeupEdge)((wupEdge >> (i * 2)) & 0x3);
                    }
                }
                return m_wakeupList;
            }
            set
            {

            }
        }
        public bool includeSplashScreen
        {
            set {
                m_Package.includeSplashScreen = value;
            }
            get { return m_Package.includeSplashScreen; }
        }
        /// <summary>
        /// Setting a filename re-inspects the bitmap against the current device and refreshes
        /// splashScreenTextColor. InspectBitmapFile also rewrites splashScreenDetails when the file
        /// exists.
        /// </summary>
        public string splashScreenFilename
        {
            set {
                m_Package.splashScreenFilename = value;
                m_splashScreenImageValid = InspectBitmapFile(value);
                RaisePropertyChanged("splashScreenTextColor");
            }
            get { return m_Package.splashScreenFilename; }
        }
        /// <summary>
        /// Summary of the last inspected bitmap, such as "800 x 480 24bpp", or "Invalid file". It
        /// is left unchanged when the named file does not exist.
        /// </summary>
        private string m_splashScreenDetails = "";
        public string splashScreenDetails
        {
            set
            {
                m_splashScreenDetails = value;
                RaisePropertyChanged("splashScreenDetails");
            }
            get { return m_splashScreenDetails; }
        }
        /// <summary>
        /// Set by InspectBitmapFile whenever the filename or the device changes. It starts false,
        /// so the text shows red until a file passes.
        /// </summary>
        private bool m_splashScreenImageValid = false;
        public Brush splashScreenTextColor
        {
            get
            {
                return m_splashScreenImageValid ? Brushes.Black : Brushes.Red;
            }
        }
        public bool includeSystemFile
        {
            set
            {
                m_Package.includeSystemFile = value;
            }
            get { return m_Package.includeSystemFile; }
        }
        public string systemUpdateFilename
        {
            set {
                m_Package.systemUpdateFilename = value;
            }
            get { return m_Package.systemUpdateFilename; }
        }
        public bool enableCAN1
        {
            set { m_Package.enableCAN1 = value; }
            get { return m_Package.enableCAN1; }
        }
        /// <summary>
        /// int.Parse throws FormatException for text that is not an integer, such as an empty
        /// string. The getter always returns the stored int as decimal text.
        /// </summary>
        public string bitrateCAN1
        {
            set {
                m_Package.bitrateCAN1 = int.Parse(value);
            }
            get { return m_Package.bitrateCAN1.ToString(); }
        }

        public bool enableCAN2
        {
            set { m_Package.enableCAN2 = value; }
            get { return m_Package.enableCAN2; }
        }
        public string bitrateCAN2
        {
            set
            {
                 m_Package.bitrateCAN2 = int.Parse(value);
            }
            get { return m_Package.bitrateCAN2.ToString(); }
        }
        public bool enableCANopen
        {
            set { m_Package.enableCANopen = value; }
            get { return m_Package.enableCANopen; }
        }
        public string CANopenFilename
        {
            set { m_Package.CANopenFilename = value; }
            get { return m_Package.CANopenFilename; }
        }
        public bool enableGenericCAN
        {
            set { m_Package.enableGenericCAN = value; }
            get { return m_Package.enableGenericCAN; }
        }
        public string GenericCANFilename
        {
            set { m_Package.GenericCANFilename = value; }
            get { return m_Package.GenericCANFilename; }
        }
        public bool enableJ1939
        {
            set { m_Package.enableJ1939 = value; }
            get { return m_Package.enableJ1939; }
        }
        public string J1939Filename
        {
            set { m_Package.J1939Filename = value; }
            get { return m_Package.J1939Filename; }
        }
        /// <summary>
        /// Stored in the Package under a different name, enableUSBChange.
        /// </summary>
        public bool changeUSBMode
        {
            set { m_Package.enableUSBChange = value; }
            get { return m_Package.enableUSBChange; }
        }
        public string newUSBMode
        {
            set
            {
                // Only the exact string "Host" selects host mode. Any other value, null included,
                // selects device mode.
                m_Package.setUSBHostMode = ("Host" == value);
            }
            get {
                if (false == m_Package.setUSBHostMode)
                    return "Device";
                else
                    return "Host";
            }
        }
        /// <summary>
        /// The setter ignores any name not in a fresh key list. The getter replaces a stored name
        /// that is no longer on disk with the first entry, which is "None" when no .pub files
        /// exist. Each access rescans the folder one or two times.
        /// </summary>
        public string encryptKey
        {
            set {
                // Accept the value if it is valid.
                if (KeyList.Contains(value))
                    m_Package.encryptionKey = value;
            }
            get {
                // If the latest saved value in our encryption key isn't in the list, grab the default one.
                if (!KeyList.Contains(m_Package.encryptionKey))
                {
                    m_Package.encryptionKey = KeyList[0];
                }
                return m_Package.encryptionKey;
            }
        }
        public bool allowKeySelect
        {
            // True only when more than one key exists and no prebuilt app is selected. It reflects
            // the count from the last KeyList read, not a fresh scan.
            get { return (m_keyListCount > 1 && notInstallPrebuiltApp); }
        }

        public string statusText
        {
            // While an SSH transfer runs, status and progress come from the transfer fields.
            // Otherwise they come from the Package, whose notices under these names are relayed by
            // the constructor's handler.
            get { return m_busyTransferring ? m_transferText : m_Package.statusText; }
        }
        public int buildProgress
        {
            get { return m_busyTransferring ? m_transferProgress : m_Package.buildProgress; }
        }
        private bool m_openContainingFolder = false;
        public bool openContainingFolder
        {
            set { m_openContainingFolder = value; }
            get { return m_openContainingFolder; }
        }
        private bool m_enableSCPTransfer = false;
        public bool enableSCPTransfer
        {
            set { m_enableSCPTransfer = value; }
            get { return m_enableSCPTransfer; }
        }
        private string m_address = "10.0.1.2"; // Default IP for the QUAMEREL.
        public string address
        {
            set { m_address = value; }
            get { return m_address; }
        }
        /// <summary>
        /// enableUI stores its inverse here. BuildPackage writes m_busyWorking directly and raises
        /// "enableUI" itself instead of going through the setter.
        /// </summary>
        private bool m_busyWorking = false;
        public bool enableUI
        {
            set
            {
                m_busyWorking = !value;
                RaisePropertyChanged("enableUI");
            }
            get { return !m_busyWorking; }
        }
        /// <summary>
        /// Turned off by the installPrebuiltApp and enableRecovery setters, and turned back on when
        /// both are false.
        /// </summary>
        private bool m_enableUIOptions = true;
        public bool enableUIOptions
        {
            set
            {
                m_enableUIOptions = value;
                RaisePropertyChanged("enableUIOptions");
            }
            get { return m_enableUIOptions; }
        }
        /// <summary>
        /// Transfer state read by statusText and buildProgress while m_busyTransferring is true.
        /// SshTransferFile and its progress callback are the only writers.
        /// </summary>
        private bool m_busyTransferring = false;
        private int m_transferProgress = 0;
        private string m_transferText = string.Empty;
        
        public ICommand BuildPackageCommand
        {
            // Each read wraps BuildPackage in a new DelegateCommand.
            get { return new DelegateCommand(BuildPackage); }
        }

        /// <summary>
        /// Resets every item to Visible, then hides and unchecks, per device, the sources that
        /// device does not offer. The fixed indices need m_wakeupList to hold at least 13 items.
        /// Only visibility is reset at the start; available is written only in the 70/100 branch.
        /// </summary>
        private void SetValidWakeupListOptions()
        {
            // Start with all checkboxes visible.
            foreach (WakeupSourceItem nextItem in m_wakeupList)
            {
                nextItem.visibility = Visibility.Visible;
            }

            switch (m_Package.device)
            {
                case Package.Device.QUAMEREL28:
                    m_wakeupList[12].visibility = Visibility.Collapsed;
                    m_wakeupList[12].enabled = false;
                    m_wakeupList[7].visibility = Visibility.Collapsed;
                    m_wakeupList[7].enabled = false;
                    m_wakeupList[8].visibility = Visibility.Collapsed;
                    m_wakeupList[8].enabled = false;
                    m_wakeupList[9].visibility = Visibility.Collapsed;
                    m_wakeupList[9].enabled = false;
                    break;
                case Package.Device.QUAMEREL50:
                    m_wakeupList[8].visibility = Visibility.Collapsed;
                    m_wakeupList[8].enabled = false;
                    m_wakeupList[9].visibility = Visibility.Collapsed;
                    m_wakeupList[9].enabled = false;
                    m_wakeupList[12].visibility = Visibility.Collapsed;
                    m_wakeupList[12].enabled = false;
                    break;
                // PF2 keeps only the GPIO1 source. It is forced on with a rising edge, and every
                // other source is unchecked and hidden.
                case Package.Device.PF2:
                    foreach (WakeupSourceItem nextItem in m_wakeupList)
                    {
                        nextItem.enabled = false;
                        nextItem.visibility = Visibility.Collapsed;
                    }
                    m_wakeupList[WakeupSourceList.GPIO1_INDEX].visibility = Visibility.Visible;
                    m_wakeupList[WakeupSourceList.GPIO1_INDEX].enabled = true;
                    m_wakeupList[WakeupSourceList.GPIO1_INDEX].edge = WakeupSourceItem.WakeupEdge.Rising;
                    break;
                case Package.Device.QUAMEREL70_256MB:
                case Package.Device.QUAMEREL70_1GB:
                // For this family, sources 8 and 9 are marked unavailable and unchecked, but stay
                // visible, while any encoder other than "None" is chosen.
                case Package.Device.QUAMEREL100:
                    // If a quadrature encoder is present, prevent the use of encoder as a wakeup.
                    if (encoder != "None")
                    {
                        m_wakeupList[8].available = false;
                        m_wakeupList[8].enabled = false;
                        m_wakeupList[9].available = false;
                        m_wakeupList[9].enabled = false;
                    }
                    else
                    {
                        m_wakeupList[8].available = true;
                        m_wakeupList[9].available = true;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs in a fixed order: wakeup options first, then the encoder list refresh, then
        /// device-specific clears, then splash screen and keypad rechecks, and finally the device
        /// flag notices.
        /// </summary>
        private void OnDeviceChange()
        {
            SetValidWakeupListOptions();

            // Refresh the list of encoder options.
            string enc = this.encoder;
            // The encoder is saved, "Encoders" is raised so the view repopulates its list, and the
            // saved value is assigned back through the setter. That assignment raises "encoder"
            // and recomputes wakeup options again.
            RaisePropertyChanged("Encoders");
            this.encoder = enc;

            switch (m_Package.device)
            {
                case Package.Device.QUAMEREL28:
                    // Clear quadrature encoder and 2nd CAN controller field.
                    encoder = "None";
                    RaisePropertyChanged("encoder");
                    m_Package.enableCAN2 = false;
                    break;
                case Package.Device.QUAMEREL50:
                    // Clear 2nd CAN controller field.
                    m_Package.enableCAN2 = false;
                    break;
                case Package.Device.PF2:
                    // Goes through the property so the "modifyWakeups" notice is raised.
                    modifyWakeups = false;
                    break;
                default: // All other hardware have lots of fun options.
                    break;
            }

            // The size and bit-depth limits depend on the device, so a splash file that passed
            // before may fail now, and the reverse.
            m_splashScreenImageValid = InspectBitmapFile(splashScreenFilename);
            RaisePropertyChanged("splashScreenTextColor");
            
            // Verify that this won't make the keypad file specified above contain invalid keys for this display.
            bool valid = InspectKeypadFile(m_Package, this.keypad);
            // When the keypad is "None" or null, the lookup finds no matching .xml file unless one
            // exists by that name, so this branch runs and the setter stores "None" again and
            // raises "keypad".
            if (!valid)
            {
                this.keypad = "None";
            }

            // Only these names are raised here. deviceSelected_QUAMEREL28 and
            // deviceSelected_QUAMEREL50 are not among them.
            RaisePropertyChanged("notDeviceSelected_QUAMEREL28");
            RaisePropertyChanged("deviceSelected_PF2");
            RaisePropertyChanged("notDeviceSelected_PF2");
            RaisePropertyChanged("deviceSelected_QUAMEREL70");
            RaisePropertyChanged("deviceSelected_QUAMEREL100");
        }

        /// <summary>
        /// Has two paths. With a prebuilt app it only sends the chosen file. Otherwise inputs are
        /// checked in order, and each failure shows a message, sets wizardPage and returns before
        /// any file is touched.
        /// </summary>
        private void BuildPackage()
        {
            bool deleteOK = true;

            // Nothing is built in this mode. The file is sent only when SCP transfer is on and the
            // file exists; otherwise the method just toggles enableUI and returns.
            if (m_Package.installPrebuiltApp)
            {
                // Disable the UI while performing build actions.
                m_busyWorking = true;
                RaisePropertyChanged("enableUI");

                // Build such a package only for transfer.
                if (true == m_enableSCPTransfer && File.Exists(prebuiltAppSourcePath))
                {
                    try
                    {
                        // Ensure the address is properly formed.  Exception otherwise.
                        System.Net.IPAddress.Parse(this.address);
                        // Send the selected software update package to the QUAMEREL.
                        SshTransferFile(prebuiltAppSourcePath, this.address);
                    }
                    catch (Exception e)
                    {
                        // IPAddress.Parse throws FormatException on malformed text. That
                        // exception, and any failure raised while sending, land here and are
                        // reported as a connection error.
                        Console.WriteLine("The IP address is not valid -- {0}", e.Message);
                        MessageBox.Show("Error: Unable to connect to address (" +
                            this.address + ").", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }

                // Enable the UI.
                m_busyWorking = false;
                RaisePropertyChanged("enableUI");
                return;
            }

            // Check for valid user inputs.
            string keyName = m_Package.encryptionKey;

            // Validate crank app.
            if ( (null == crankAppSourcePath || crankAppSourcePath.Equals("")) && (false == this.enableRecovery))
            {
                // The application path may be empty only when a recovery package is being built.
                MessageBox.Show("Please provide a valid application path and file name.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                wizardPage = 1;
                return;
            }

            // Validate package path.
            if (String.IsNullOrEmpty(packageFilename) || !Directory.Exists(Path.GetDirectoryName(packageFilename)))
            {
                // Path.GetDirectoryName of a bare file name returns an empty string, and
                // Directory.Exists of that is false, so a destination without a folder is
                // rejected.
                MessageBox.Show("Please provide a valid destination path and file name.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                wizardPage = 1;
                return;
            }

            // Validate system file.
            if ( true == this.includeSystemFile )
            {
                // Checked only when the system file is included; otherwise its path may be
                // anything.
                if ( String.IsNullOrEmpty(systemUpdateFilename) || !File.Exists(systemUpdateFilename))
                {
                    MessageBox.Show("Please provide a valid software update path and file name.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    wizardPage = 1;
                    return;
                }
            }

            // Validate splash screen.
            if ( true == this.includeSplashScreen )
            {
                // A missing splash file fails here even though InspectBitmapFile may already show
                // it in red. A present but unsuitable bitmap is not rejected by this check.
                if ( String.IsNullOrEmpty(splashScreenFilename) || !File.Exists(splashScreenFilename))
                {
                    MessageBox.Show("Please provide a valid splash screen path and file name.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    wizardPage = 2;
                    return;
                }
            }

            // Validate CAN configuration files.
            if (enableCANopen)
            {
                // Each enabled CAN option needs an existing file, and all of them send the user
                // back to page 4.
                if (string.IsNullOrEmpty(CANopenFilename) || !File.Exists(CANopenFilename))
                {
                    MessageBox.Show("Please provide a valid EDS file path and file name.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    wizardPage = 4;
                    return;
                }
            }
            if (enableGenericCAN)
            {
                if (string.IsNullOrEmpty(GenericCANFilename) || !File.Exists(GenericCANFilename))
                {
                    MessageBox.Show("Please provide a valid CAN file path and file name.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    wizardPage = 4;
                    return;
                }
            }
            if (enableJ1939)
            {
                if (string.IsNullOrEmpty(J1939Filename) || !File.Exists(J1939Filename))
                {
                    MessageBox.Show("Please provide a valid J1939 file path and file name.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    wizardPage = 4;
                    return;
                }
            }

            // Remove a previous package if one exists; stop if it cannot be replaced.
            try
            {
                // Yes, these two operations are intentionally separate, because only the
                // delete operation can throw an exception we want to catch.
                if (File.Exists(packageFilename))
                    File.Delete(packageFilename);
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR: The file could not be deleted. [{0}]", e.ToString());
                MessageBox.Show("The destination file could not be replaced. Is it open in another program?", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                // The only way deleteOK becomes false, and in that case nothing else happens after
                // the message.
                deleteOK = false;
            }

            if (false != deleteOK)
            {
                // Valid keys should not be "empty" or "None".
                if (!String.IsNullOrEmpty(keyName) && ("None" != keyName))
                {
                    // Disable the UI while performing build actions.
                    m_busyWorking = true;
                    RaisePropertyChanged("enableUI");

                    // UI cannot accommodate characters that would typically form a filesystem, so transcode to
                    // VALNORIO QUAMEREL and Briverex QUAMEREL respectively.
                    if (0 == string.Compare(keyName, "VALNORIO QUAMEREL"))
                    {
                        // Reverses the display-name substitution made in getKeyList, so the
                        // Package receives the name derived from the .pub file.
                        keyName = "Briverex QUAMEREL";
                    }

                    // The recovery flag lives in this class, not in the Package, so the choice
                    // between the two build calls is made here.
                    if (true == m_enableRecovery)
                    {
                        m_Package.BuildRecoveryPackageFile(keyName);
                    }
                    else
                    {
                        // Build the package.
                        m_Package.BuildPackageFile(keyName);
                    }
                    
                    // Open the containing folder to the output file, if so instructed.
                    if (true == m_openContainingFolder && File.Exists(packageFilename))
                    {
                        // Using the "/select" argument helps the OS locate and focus the explorer
                        // window already open with that location.
                        string cmd = "/select, \"" + packageFilename + "\"";
                        Process.Start("explorer.exe", cmd);
                    }

                    // Send the file to the QUAMEREL with SSH if the checkbox is checked.
                    if (true == m_enableSCPTransfer && File.Exists(packageFilename))
                    {
                        // Uses the same parse-then-send sequence as the prebuilt path, and gives
                        // the same error message on any failure.
                        try
                        {
                            // Ensure the address is properly formed.  Exception otherwise.
                            System.Net.IPAddress.Parse(this.address);

                            // Send the file to the QUAMEREL.
                            SshTransferFile(packageFilename, this.address);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("The IP address is not valid -- {0}", e.Message);
                            MessageBox.Show("Error: Unable to connect to address (" +
                                this.address + ").", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }

                    // If we're going to allow the user to take more actions, reenable the UI.
                    m_busyWorking = false;
                    RaisePropertyChanged("enableUI");
                }
                else
                {
                    MessageBox.Show("A key for encrypting the package was not found.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
        }
        /// <summary>
        /// Switches statusText and buildProgress over to the transfer fields for the duration of
        /// the send. Connect is called outside the try block, so a connection failure propagates to
        /// BuildPackage's catch. Success is judged only by the last percentage the progress
        /// callback reported.
        /// </summary>
        private void SshTransferFile(string filename, string ipAddr)
        {
            Console.WriteLine("Starting the file transfer...");
            
            // Overload the normal status update action to give status info about the SCP activity.
            m_busyTransferring = true;
            m_transferProgress = 0;
            m_transferText = "Connecting to the QUAMEREL...";
            RaisePropertyChanged("buildProgress");
            RaisePropertyChanged("statusText");

            Ssh ssh = new Ssh();

            // Connect to the target QUAMEREL.
            ssh.Connect(ipAddr);

            m_transferText = "Transferring the package...";
            RaisePropertyChanged("statusText");
            try
            {
                // Perform the file transfer.
                ssh.TransferFile(filename, "/tmp/usb_archive.file", SshTransferProgressCallback);
            }
            catch (Exception)
            {
                // A failed transfer, such as a dropped connection, resets progress to 0, so the
                // check below reports a failure and the transfer state is left.
                m_transferProgress = 0;
                RaisePropertyChanged("buildProgress");
            }

            // Example: a final callback of 100 reports completion, while an exception resets
            // progress to 0 and reports failure.
            if (m_transferProgress >= 100)
            {
                m_transferText = "File transfer completed.";
                RaisePropertyChanged("statusText");
                Console.WriteLine("File transfer completed.");
            }
            else
            {
                m_transferText = "File transfer failed.";
                RaisePropertyChanged("statusText");
                Console.WriteLine("File transfer failed.");
            }

            // Return the status mechanism to report from the Package.
            m_busyTransferring = false;
        }
        /// <summary>
        /// Progress callback passed to ssh.TransferFile. It stores the percentage that decides
        /// success and shows the message after a fixed prefix.
        /// </summary>
        private void SshTransferProgressCallback(int progressPercent, string statusMsg)
        {
            m_transferProgress = progressPercent;
            RaisePropertyChanged("buildProgress");
            m_transferText = "Transferring the package... " + statusMsg;
            RaisePropertyChanged("statusText");
        }

        /// <summary>
        /// Returns true only when the file exists, its header is valid, and the size and bit depth
        /// suit the current device. It also writes splashScreenDetails. Only IOException is caught
        /// here.
        /// </summary>
        private bool InspectBitmapFile(string filename)
        {
            bool ok = false;

            // Find the bitmap file header and pull out the image dimensions.
            try
            {
                if (File.Exists(filename))
                {
                    BmpProperties header = new BmpProperties(filename);
                    long width = header.bmpWidth;
                    long height = header.bmpHeight;
                    long bpp = header.bmpBitsPerPixel;

                    if (header.IsValid())
                    {
                        string output = string.Format("{0} x {1} {2}bpp", width, height, bpp);
                        splashScreenDetails = output;
                        Console.WriteLine(output);

                        // Is the file suitable for the chosen device display type?
                        int maxWidth = m_Package.device == Package.Device.QUAMEREL28 ? 240 : 800;
                        int maxHeight = m_Package.device == Package.Device.QUAMEREL28 ? 320 : 480;
                        int reqbpp = (m_Package.device == Package.Device.QUAMEREL70_256MB ||
                                      m_Package.device == Package.Device.QUAMEREL70_1GB ||
                                      m_Package.device == Package.Device.QUAMEREL100) ? 24 : 16;

                        // Example: an 800x480 24bpp image passes on QUAMEREL70 or QUAMEREL100, but fails on
                        // QUAMEREL50, which requires 16bpp.
                        if (width <= maxWidth && height <= maxHeight && bpp == reqbpp)
                        {
                            ok = true;
                        }
                    }
                    else
                    {
                        splashScreenDetails = "Invalid file";
                    }
                }
            }
            catch (IOException e)
            {
                Console.WriteLine("Exception occurred when inspecting the bitmap file: {0}", e.ToString());
                splashScreenDetails = "Invalid file";
            }

            return ok;
        }

        /// <summary>
        /// Static; it reads only p.device. It returns false when the file is missing, fails to
        /// parse, or does not suit the device. Any exception while reading is logged and also
        /// yields false.
        /// </summary>
        public static bool InspectKeypadFile(Package p, string keypad)
        {
            bool ok = false;

            // Find the keypad file and open it, then parse for the number of keys specified.
            string path = AppDomain.CurrentDomain.BaseDirectory + @"\Keypad\" + keypad + ".xml";
            if (File.Exists(path))
            {
                try
                {
                    XDocument xdoc = XDocument.Load(path);
                    XElement root = xdoc.Root;
                    // We've grandfathered in a bunch of old keypad files with insufficient information to determine their function.
                    // If the selected device is device is QUAMEREL70, we should see an encoder quadrature setting.  Older files
                    // allow so few keys that they will fit on a QUAMEREL50 or a QUAMEREL28, also.
                    // You can't fit more than 8 keys on a QUAMEREL50 or QUAMEREL28, because that's the smallest display supported.
                    // You can't fit more than 10 keys on a QUAMEREL50 because the bottom half is used for the display.
                    // Bail to FALSE if the checks fail.
                    if (p.device == Package.Device.QUAMEREL70_256MB ||
                        p.device == Package.Device.QUAMEREL70_1GB ||
                        p.device == Package.Device.QUAMEREL100)
                    {
                        // On QUAMEREL70 and QUAMEREL100 a file is accepted only if it has an Encoder
                        // element. On other devices a file is accepted only if it has none.
                        if (null != root.Element("Encoder"))
                        {
                            ok = true;
                        }
                    }
                    else
                    {
                        // Only certain keypad files have device and encoder info.
                        if (null == root.Element("Encoder"))
                        {
                            // If KeyPadEntries is absent, Element returns null and this call
                            // throws, which the catch below turns into false.
                            int numKeys = root.Element("KeyPadEntries").Elements("Entry").Count();
                            // Example: a file with 10 entries passes on QUAMEREL50 but fails on QUAMEREL28
                            // and PF2. A file with 8 or fewer entries passes on all three.
                            if (numKeys <= 8 || ((numKeys <= 10) && p.device == Package.Device.QUAMEREL50))
                                ok = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception occurred when inspecting the keypad file: {0}", e.ToString());
                }
            }
            return ok;
        }
        /// <summary>
        /// Accepts a name with or without .xml. It returns an empty string when the file is missing
        /// or unreadable, or when the Encoder or EncoderQuadrature element is absent: the null
        /// access throws and is caught. The keypad setter treats an empty result as leaving the
        /// encoder unchanged.
        /// </summary>
        public static string GetEncoderQuadFromQUAMEREL70KeypadFile(string keypad)
        {
            string quad = string.Empty;
            string path = AppDomain.CurrentDomain.BaseDirectory + @"\Keypad\" + keypad;
            if (false == path.EndsWith(".xml"))
                path += ".xml";
            if (File.Exists(path))
            {
                try
                {
                    XDocument xdoc = XDocument.Load(path);
                    XElement root = xdoc.Root;
                    quad = root.Element("Encoder").Element("EncoderQuadrature").Value;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception occurred when inspecting the keypad file: {0}", e.ToString());
                }
            }
            return quad;
        }

        /// <summary>
        /// Runs SetIP.exe from the base directory with all three standard streams redirected. It
        /// blocks until the process closes standard output and then standard error, writes both to
        /// the console, and disposes the Process. Nothing is written to its input apart from the
        /// flush.
        /// </summary>
        public void ConfigIP()
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("SetIP.exe", "");
            startInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            startInfo.CreateNoWindow = false;
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            startInfo.RedirectStandardInput = true;

            Process proc = new Process();
            proc.StartInfo = startInfo;
            proc.Start();

            proc.StandardInput.Flush();

            string output = proc.StandardOutput.ReadToEnd();
            string err = proc.StandardError.ReadToEnd();
            Console.WriteLine(output);
            Console.WriteLine(err);
            proc.Dispose();
        }
    }
}
