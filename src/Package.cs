/*
 * Holds the settings for packaging a .gapp application for one of several display devices. It
 * loads and saves those settings as an XML .packinglist beside the application and builds the
 * deliverable package. Assigning crankAppSourcePath locates the .gapp file and calls
 * LoadPackingList at once, so stored settings replace the defaults. BuildPackageFile saves the
 * packing list and scans the source folder for count and size. It then writes app.tar.gz, the
 * NexusConfig files and the shell scripts into the local write folder, tars them into package.tar
 * and passes that to GnuPG.Encrypt. Finally it wraps the result with the vybrid and imx6 folders
 * into a gzip tar, raising progress through property changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.TextFormatting;

using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using ICSharpCode.SharpZipLib.Checksum;

using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml;

namespace IxdeLio
{
    /// <summary>
    /// Notifications go through ModelBase's OnPropertyChanged, and several use a name other than
    /// the property's own: device raises selectedDevice and encryptionKey raises encryptKey, so
    /// bindings must use those names.
    /// </summary>
    public class Package : ModelBase
    {
        /// <summary>
        /// Member names are what SavePackingList stores under DeviceType through ToString and what
        /// LoadPackingList parses back with Enum.TryParse, so renaming a member stops older packing
        /// lists from restoring their device.
        /// </summary>
        public enum Device { QUAMEREL28, QUAMEREL50, PF2, QUAMEREL70_256MB, QUAMEREL70_1GB, QUAMEREL100 };

        /// <summary>
        /// Compared as strings with the CAN1 and CAN2 element text before conversion, so only these
        /// exact spellings load; "250000" is accepted, "250k" or "250000.0" is not.
        /// </summary>
        public static readonly List<string> validCANBitrates = new List<string> { "500000", "250000", "125000" };
        /// <summary>
        /// Limit for the summed raw size of the application files reported by ScanAppSourcePath;
        /// BuildPackageFile only warns when it is exceeded. The lookup indexes the dictionary
        /// directly, so every Device member needs an entry or the build throws
        /// KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<Device, ulong> DeviceToMaxAppBytes = new Dictionary<Device, ulong>()
        {
            { Device.QUAMEREL28, 4718592 }, // 4.5 MB
            { Device.QUAMEREL50, 9437184 }, // 9 MB
            { Device.PF2, 9437184 },   // 9 MB
            { Device.QUAMEREL70_256MB, 149946368 }, // 143 MB
            { Device.QUAMEREL70_1GB, 805306368 },   // 768 MB
            { Device.QUAMEREL100, 805306368 }       // 768 MB
        };

        // Fields
        private Dictionary<string, string> m_args = new Dictionary<string, string>();
        /// <summary>
        /// Turned on in the constructor when an NUnit assembly is loaded, or through
        /// suppressDialogs; where it is checked, questions take their non-interactive answer and
        /// messages go to the console.
        /// </summary>
        private bool m_suppressDialogs = false;

        // Private fields
        private NexusConfig m_nexus = null;
        /// <summary>
        /// Status line shown during a build; IncrementProgress replaces it with "Packaging " plus
        /// the current name.
        /// </summary>
        private string m_statusText = string.Empty;
        /// <summary>
        /// Percentage computed by IncrementProgress with integer division; only written directly by
        /// the build methods.
        /// </summary>
        private int m_buildProgress = 0;
        /// <summary>
        /// Byte total of the counted application files, filled by ScanAppSourcePath before the size
        /// check against DeviceToMaxAppBytes.
        /// </summary>
        private ulong m_packageSizeRaw = 0;
        /// <summary>
        /// Divisor of the progress percentage; both build methods set it before anything calls
        /// IncrementProgress.
        /// </summary>
        private int m_totalNumFiles = 0;
        /// <summary>
        /// Ticks counted so far in the current build; reset to 0 at the start of each build.
        /// </summary>
        private int m_fileCounter = 0;
        /// <summary>
        /// Version of the executing assembly, written into the generated run scripts and into the
        /// packing list's header comment.
        /// </summary>
        private Version m_appVersion;

        /// <summary>
        /// Set by most property setters; SavePackingList writes the file only while this is true.
        /// </summary>
        private bool m_dataChanged = false;
        /// <summary>
        /// Used until a packing list or the user selects another device.
        /// </summary>
        private Device m_device = Device.QUAMEREL70_256MB;
        private bool m_installPrebuiltApp = false;
        /// <summary>
        /// Folder under LocalApplicationData, created in the constructor. Every intermediate build
        /// file (app.tar.gz, app.sh, install.sh, package.tar, splash.bmp.gz) is written here under
        /// a fixed name, so each build overwrites the previous build's files.
        /// </summary>
        private string m_localWritePath = string.Empty;
        private string m_prebuiltAppSourcePath = string.Empty;
        /// <summary>
        /// Path of the .quamerel file found by the prebuiltAppSourcePath setter.
        /// </summary>
        private string m_quamerelFile = string.Empty;
        /// <summary>
        /// Either a .gapp file path or a folder that contains one; the packing list is saved beside
        /// the file or inside the folder, and the whole folder is archived.
        /// </summary>
        private string m_crankAppSourcePath = string.Empty;
        /// <summary>
        /// Full path of the .gapp file itself; the run scripts start it by bare file name from
        /// /root/app/.
        /// </summary>
        private string m_gappFile = string.Empty;
        /// <summary>
        /// Destination of the final outer container, also stored as OutputFilename in the packing
        /// list.
        /// </summary>
        private string m_packageFilename = string.Empty;
        private bool m_overwriteChecked = false;
        private bool m_autoStartChecked = false;
        /// <summary>
        /// One of the validEncoders strings; the install script treats anything but "None" as a
        /// changed configuration.
        /// </summary>
        private string m_encoder = "None";
        /// <summary>
        /// Keypad name without extension, or "None"; resolved to Keypad\&lt;name&gt;.xml under the
        /// program folder by AddExtraFiles and the install script writers.
        /// </summary>
        private string m_keypad = "None";
        /// <summary>
        /// Sample interval in microseconds, at least 10000 through the property; 1000000 counts as
        /// the default when the install script decides whether to replace sk_config.xml.
        /// </summary>
        private int m_analogSampleRate = 1000000;
        /// <summary>
        /// Rotation in degrees; the run script writers give 0, 90, 180 and 270 their own handling.
        /// </summary>
        private int m_portrait = 0;
        /// <summary>
        /// Options for sbengine, split on whitespace and quoted word by word by ShellQuoteWords
        /// when written into the run script.
        /// </summary>
        private string m_sbengineOptions = string.Empty;
        private bool m_modifyWakeups = false;
        /// <summary>
        /// The wakeups setter copies into this object instead of replacing it, so the instance
        /// handed out by the getter stays the same one.
        /// </summary>
        private WakeupSourceList m_wakeups;
        /// <summary>
        /// Seconds; LoadPackingList raises stored values below 1 to 1.
        /// </summary>
        private int m_sleepModeTimeout = 7200;
        private bool m_includeSplashScreen = false;
        private string m_splashScreenFilename;
        private bool m_includeSystemFile = false;
        private string m_systemUpdateFilename;
        private bool m_enableCAN1 = false;
        private bool m_enableCAN2 = false;
        /// <summary>
        /// Bits per second; the CANopen start line also uses this value divided by 1000, so 250000
        /// gives "cos -b 250".
        /// </summary>
        private int m_bitrateCAN1 = 250000;
        private int m_bitrateCAN2 = 250000;
        private bool m_enableCANopen = false;
        private string m_CANopenFilename;
        private bool m_enableGenericCAN = false;
        private string m_GenericCANFilename;
        private bool m_enableJ1939 = false;
        private string m_J1939Filename;
        private bool m_enableUSBChange = false;
        private bool m_setUSBHostMode = false;
        /// <summary>
        /// Must be one of ViewModel.getKeyList() when loaded from a packing list; saved under
        /// Build/KeyName.
        /// </summary>
        private string m_encryptionKey = string.Empty;

        // Constructors
        public Package()
        {
            // Index 0 of GetCommandLineArgs is the program path, so the scan starts at 1.
            int i = 1;

            this.m_dataChanged = false;
            this.m_portrait = 0;
            this.m_bitrateCAN1 = 250000;
            this.m_bitrateCAN2 = 250000;
            this.m_crankAppSourcePath = string.Empty;
            // Fixed wakeup defaults handed to WakeupSourceList; a loaded packing list may replace
            // them.
            m_wakeups = new WakeupSourceList();
            m_wakeups.bitfield = 3075;
            m_wakeups.DeserializeEdges(23068672);

            m_appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

            // A loaded NUnit assembly means a test run. Dialogs are turned off here, before the
            // command-line --gapp is applied below, because applying it loads a packing list that
            // could otherwise ask the device question.
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.FullName.ToLowerInvariant().StartsWith("nunit.framework"))
                {
                    this.m_suppressDialogs = true;
                    break;
                }
            }

            // Created before anything writes into it; NexusConfig is handed the same folder at the
            // end of the constructor.
            this.m_localWritePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            this.m_localWritePath += "\\QUAMEREL";
            if (!System.IO.Directory.Exists(m_localWritePath))
            {
                System.IO.Directory.CreateDirectory(m_localWritePath);
            }

            // Recognises "--gapp <path>" and "-g <path>"; other options are skipped one argument
            // at a time, and a trailing --gapp or -g with no value is dropped. A second occurrence
            // makes Dictionary.Add throw ArgumentException.
            string[] args = System.Environment.GetCommandLineArgs();

            while (i < args.Length)
            {
                if (args[i].StartsWith("--"))
                {
                    // Replace strips every "--" in the argument, so only the rest is compared:
                    // "--gapp" gives "gapp", while "--g" gives "g" and is skipped because it is in
                    // the double-dash branch.
                    string str = args[i].Replace("--", "");
                    if (str.Equals("gapp"))
                    {
                        if (i + 1 < args.Length)
                        {
                            m_args.Add("gapp", args[i + 1]);
                            i = i + 2;
                        }
                        else
                        {
                            i++;
                        }
                        continue;
                    }

                    i++;
                    continue;
                }

                if (args[i].StartsWith("-"))
                {
                    // Single-dash form: "-g" becomes "g". Arguments starting with "--" never reach
                    // this branch.
                    string str = args[i].Replace("-", "");
                    if (str.Equals("g"))
                    {
                        if (i + 1 < args.Length)
                        {
                            m_args.Add("gapp", args[i + 1]);
                            i = i + 2;
                        }
                        else
                        {
                            i++;
                        }
                        continue;
                    }

                    i++;
                    continue;
                }

                // A bare argument that is not the value of an option is ignored.
                i++;
            }

            if (m_args.ContainsKey("gapp"))
            {
                // Under Windows command-line parsing, a quoted path ending in a backslash, such as
                // "C:\app\", arrives as C:\app" with a literal quote at the end; that quote is cut
                // off here.
                if (m_args["gapp"].EndsWith("\""))
                {
                    m_args["gapp"] = m_args["gapp"].Remove(m_args["gapp"].Length - 1);
                }

                // Assigned through the property, so the .gapp file is located and its .packinglist
                // loaded during construction.
                crankAppSourcePath = m_args["gapp"];
            }

            // Built after the packing list load triggered above; the build methods use it to
            // generate the per-device configuration files.
            m_nexus = new NexusConfig(AppDomain.CurrentDomain.BaseDirectory, m_localWritePath);
        }

        // Methods
        public void LoadPackingList(string filename)
        {
            // initialize the project fields

            if (System.IO.File.Exists(filename))
            {
                // A missing file leaves every setting unchanged. Each value is read through a
                // chain of Element calls and, when present and valid, applied through its property
                // so change events fire and m_dataChanged is set; an invalid value prints a
                // warning and the current setting is kept.
                String value = "";

                // Only IOException is caught here; other exceptions thrown while loading or
                // reading the XML propagate to the caller.
                try
                {
                    XDocument project = XDocument.Load(filename);

                    // A blank OutputFilename keeps the current package name.
                    value = project.Root.Element("Application").Element("OutputFilename").ElementValueNull();
                    if (!string.IsNullOrWhiteSpace(value))
                        this.packageFilename = value;

                    value = project.Root.Element("AppOptions").Element("DeviceType").ElementValueNull();
                    Device newDevice;
                    // Device is read before EncoderType because validEncoders depends on the
                    // current device: "Frequency Input GPIO9" is accepted only once the device is
                    // QUAMEREL50 or PF2. Devices are stored by enum name.
                    if (!string.IsNullOrWhiteSpace(value) && Enum.TryParse<Device>(value, out newDevice))
                    {
                        // When the stored device differs, the user is asked whether to keep the
                        // current one; answering No adopts the stored device, and with dialogs
                        // suppressed the stored device is always adopted.
                        if (this.device != newDevice)
                        {
                            Device oldDevice = this.device;
                            // The converter turns both devices into display names for the
                            // question.
                            DeviceToStringConverter converter = new DeviceToStringConverter();

                            string newDeviceName = (string)converter.Convert(newDevice, null, null, null);
                            string oldDeviceName = (string)converter.Convert(oldDevice, null, null, null);

                            if (this.m_suppressDialogs || System.Windows.MessageBox.Show("This application's .gapp file was previously configured for " + newDeviceName + ". Do you want to continue with the device type set to " + oldDeviceName + "?",
                                "Information", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.No)
                            {
                                this.device = newDevice;
                            }
                        }
                    }

                    // Older boolean key: true gives 90 degrees and false gives 0.
                    // PortraitOrientation is read afterwards and overrides this when present.
                    value = project.Root.Element("AppOptions").Element("Orientation").ElementValueNull();
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        bool portrait;
                        try
                        {
                            // XmlConvert.ToBoolean accepts only true, false, 1 and 0; anything
                            // else throws FormatException and leaves the orientation as it was.
                            portrait = XmlConvert.ToBoolean(value);
                            if (portrait)
                            {
                                this.portrait = 90;
                            }
                            else
                            {
                                this.portrait = 0;
                            }
                        }
                        catch (FormatException)
                        {
                            System.Console.WriteLine("Warning: Invalid value for \"Orientation\" found in packinglist.");
                        }
                    }

                    // Tried first as a boolean, then as degrees. Because 1 and 0 parse as
                    // booleans, "1" gives 90 and "0" gives 0, while "180" fails the boolean parse
                    // and is stored as 180.
                    value = project.Root.Element("AppOptions").Element("PortraitOrientation").ElementValueNull();
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        bool portraitBool;
                        try
                        {
                            portraitBool = XmlConvert.ToBoolean(value);
                            if (portraitBool)
                            {
                                this.portrait = 90;
                            }
                            else
                            {
                                this.portrait = 0;
                            }
                        }
                        catch (FormatException)
                        {
                            try
                            {
                                // No range check: any integer is stored as degrees.
                                this.portrait = XmlConvert.ToInt32(value);
                            }
                            catch (FormatException)
                            {
                                System.Console.WriteLine("Warning: Invalid value for \"PortraitOrientation\" found in packinglist.");
                            }
                        }
                    }

                    // Read after DeviceType because validEncoders depends on the device just
                    // applied.
                    value = project.Root.Element("AppOptions").Element("EncoderType").ElementValueNull();
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        if (this.validEncoders.Contains(value))
                        {
                            this.encoder = value;
                        }
                        else if (value.Equals("X4"))
                        {
                            // Short names X4 and X1 map to the full encoder strings; the full
                            // string is what SavePackingList writes back.
                            this.encoder = "Encoder X4 GPIO9/10";
                        }
                        else if (value.Equals("X1"))
                        {
                            this.encoder = "Encoder X1 GPIO9/10";
                        }
                        else
                        {
                            System.Console.WriteLine("Warning: Invalid value for \"Encoder\" found in packinglist.");
                        }
                    }

                    value = project.Root.Element("AppOptions").Element("KeypadFile").ElementValueNull();
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        // "None" needs no check; any other name must pass
                        // ViewModel.InspectKeypadFile, which also receives this package.
                        if (value.Equals("None") || ViewModel.InspectKeypadFile(this, value))
                            this.keypad = value;
                        else
                            System.Console.WriteLine("Warning: Invalid value for \"KeypadFile\" found in packinglist.");
                    }

                    value = project.Root.Element("AppOptions").Element("AnalogSampleRate").ElementValueNull();
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        int sampleRate;
                        try
                        {
                            sampleRate = XmlConvert.ToInt32(value);
                            // Example: 5000 is below the 10000 minimum, so a warning is printed
                            // and 10000 stored; 20000 is stored unchanged.
                            if (sampleRate >= 10000)
                            {
                                this.analogSampleRate_us = sampleRate;
                            }
                            else
                            {
                                System.Console.WriteLine("Warning: Value for \"AnalogSampleRate\" is too low. The minimum value ("
                                    + 10000 + " microseconds) will be used instead.");
                                this.analogSampleRate_us = 10000;
                            }
                        }
                        catch (FormatException)
                        {
                            System.Console.WriteLine("Warning: Invalid value for \"AnalogSampleRate\" found in packinglist.");
                        }
                    }

                    // Unlike most entries, a blank SBengineOptions clears the current options
                    // instead of keeping them.
                    value = project.Root.Element("AppOptions").Element("SBengineOptions").ElementValueNull();
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        this.sbengineOptions = value;
                    }
                    else
                    {
                        this.sbengineOptions = string.Empty;
                    }

                    // First wakeup pass: the Enabled and Edges attributes of WakeupSources plus
                    // its text as the bitfield. A missing attribute defaults to the current value,
                    // so it round-trips unchanged.
                    value = project.Root.Element("AppOptions").Element("WakeupSources").AttributeValueOrDefault("Enabled", this.modifyWakeups.ToString());
                    try
                    {
                        this.modifyWakeups = XmlConvert.ToBoolean(value);
                        // Changes go to tempWakeupList, which replaces wakeups only after all
                        // conversions in this block succeed.
                        WakeupSourceList tempWakeupList = new WakeupSourceList(this.wakeups);
                        value = project.Root.Element("AppOptions").Element("WakeupSources").AttributeValueOrDefault("Edges", this.wakeups.SerializeEdges().ToString());
                        tempWakeupList.DeserializeEdges(XmlConvert.ToUInt64(value));
                        value = project.Root.Element("AppOptions").Element("WakeupSources").ElementValueNull();
                        // The text is blank when WakeupSources holds only Source children, the
                        // form SavePackingList writes, so the bitfield then stays as it was.
                        if (!string.IsNullOrWhiteSpace(value))
                            tempWakeupList.bitfield = XmlConvert.ToUInt32(value);
                        this.wakeups = tempWakeupList;
                    }
                    catch (FormatException)
                    {
                        // do nothing.  If the Attribute wasn't found or didn't convert properly, then the new wakeup settings won't be imported.
                    }

                    // Second pass: a ModifyWakeupSources element overrides the Enabled attribute
                    // read above.
                    value = project.Root.Element("AppOptions").Element("ModifyWakeupSources").ElementValueNull();
                    try
                    {
                        this.modifyWakeups = XmlConvert.ToBoolean(value);
                    }
                    catch (FormatException)
                    {
                        System.Console.WriteLine("Warning: Invalid value(s) for \"ModifyWakeupSources\" found in packinglist.");
                    }

                    // Wakeup sources, one element per source
                    try
                    {
                        // Third pass: one Source element per wakeup with Name, Enabled and Edge
                        // attributes, as SavePackingList writes them. The list starts from
                        // WakeupSourceList's defaults, not from the current settings.
                        WakeupSourceList tempWakeupSources = new WakeupSourceList();
                        IEnumerable<XElement> wakeupSourceElements = project.Root.Element("AppOptions").Element("WakeupSources").Elements("Source");
                        bool gotSomeSources = false;
                        foreach (XElement next in wakeupSourceElements)
                        {
                            gotSomeSources = true;
                            String sourceName = next.AttributeValueOrDefault("Name", "");
                            String sourceEnabled = next.AttributeValueOrDefault("Enabled", "");
                            String sourceEdge = next.AttributeValueOrDefault("Edge", "");

                            // A name that is not a WakeupSourceNames member makes Enum.Parse throw
                            // ArgumentException, which abandons the whole third pass with one
                            // warning; the index check below skips only members whose index lies
                            // at or beyond the list's Count.
                            NexusConfig.WakeupSourceNames wsName = (NexusConfig.WakeupSourceNames)Enum.Parse(typeof(NexusConfig.WakeupSourceNames), sourceName);
                            bool wsEnabled = XmlConvert.ToBoolean(sourceEnabled);
                            WakeupSourceItem.WakeupEdge wsEdge = (WakeupSourceItem.WakeupEdge)Enum.Parse(typeof(WakeupSourceItem.WakeupEdge), sourceEdge);

                            // only edit the sources that we have, unknown sources are skipped
                            if ((int)wsName < tempWakeupSources.Count)
                            {
                                tempWakeupSources[(int)wsName].enabled = wsEnabled;
                                tempWakeupSources[(int)wsName].edge = wsEdge;
                            }
                        }
                        // run the edges through the serializer so that they comply with the wakeup source logic
                        if (gotSomeSources)
                        {
                            // Skipped when WakeupSources has no Source children, so the first
                            // pass's result stays in place.
                            tempWakeupSources.DeserializeEdges(tempWakeupSources.SerializeEdges());
                            this.wakeups = tempWakeupSources;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Format and argument errors become one warning; any other exception
                        // propagates.
                        if (ex is FormatException || ex is ArgumentException)
                        {
                            System.Console.WriteLine("Warning: Invalid value(s) for \"WakeupSources\" found in packinglist.");
                        }
                        else
                            throw;
                    }

                    // Example: 0 or -5 prints a warning and stores 1; 3600 is stored as is.
                    value = project.Root.Element("AppOptions").Element("SleepModeTimeout").ElementValueNull();
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        int sleepModeTimeout;
                        try
                        {
                            sleepModeTimeout = XmlConvert.ToInt32(value);
                            if (sleepModeTimeout >= 1)
                            {
                                this.sleepModeTimeout = sleepModeTimeout;
                            }
                            else
                            {
                                System.Console.WriteLine("Warning: Value for \"SleepModeTimeout\" is too low. The minimum value (1 second) will be used instead.");
                                this.sleepModeTimeout = 1;
                            }
                        }
                        catch (FormatException)
                        {
                            System.Console.WriteLine("Warning: Invalid value for \"SleepModeTimeout\" found in packinglist.");
                        }
                    }

                    // Here enabled records whether the SplashScreen entry was valid, not whether
                    // the splash is included; it only decides whether to warn.
                    bool enabled = true;  // attribute "Enabled" on element SplashScreen
                    value = project.Root.Element("AppOptions").Element("SplashScreen").AttributeValueOrDefault("Enabled", this.includeSplashScreen.ToString());
                    try
                    {
                        this.includeSplashScreen = XmlConvert.ToBoolean(value);
                    }
                    catch (FormatException)
                    {
                        enabled = false;
                    }

                    // A path that does not exist is not applied and is reported, leaving the
                    // previous filename; the build checks File.Exists again before using it.
                    value = project.Root.Element("AppOptions").Element("SplashScreen").ElementValueNull();
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        if (File.Exists(value))
                            this.splashScreenFilename = value;
                        else
                            enabled = false;
                    }

                    if (!enabled)
                    {
                        System.Console.WriteLine("Warning: Invalid value(s) for \"SplashScreen\" found in packinglist.");
                    }

                    // Same pattern for the system update file, which BuildOuterContainer adds only
                    // when it is enabled and present.
                    enabled = true;
                    value = project.Root.Element("AppOptions").Element("SystemFile").AttributeValueOrDefault("Enabled", this.includeSystemFile.ToString());
                    try
                    {
                        this.includeSystemFile = XmlConvert.ToBoolean(value);
                    }
                    catch (FormatException)
                    {
                        enabled = false;
                    }

                    value = project.Root.Element("AppOptions").Element("SystemFile").ElementValueNull();
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        if (File.Exists(value))
                            this.systemUpdateFilename = value;
                        else
                            enabled = false;
                    }

                    if (!enabled)
                    {
                        System.Console.WriteLine("Warning: Invalid value(s) for \"SystemFile\" found in packinglist.");
                    }

                    enabled = true;
                    // A bitrate outside validCANBitrates keeps the old rate and warns, but the
                    // Enabled value read just before is still applied.
                    value = project.Root.Element("Communications").Element("CAN1").AttributeValueOrDefault("Enabled", this.enableCAN1.ToString());
                    try
                    {
                        this.enableCAN1 = XmlConvert.ToBoolean(value);
                        value = project.Root.Element("Communications").Element("CAN1").ElementValueNull();
                        if (!string.IsNullOrWhiteSpace(value))
                        {
                            if (validCANBitrates.Contains(value))
                            {
                                this.bitrateCAN1 = XmlConvert.ToInt32(value);
                            }
                            else
                            {
                                enabled = false;
                            }
                        }
                    }
                    catch (FormatException)
                    {
                        enabled = false;
                    }

                    if (!enabled)
                    {
                        System.Console.WriteLine("Warning: Invalid value(s) for \"CAN1\" found in packinglist.");
                    }

                    enabled = true;
                    value = project.Root.Element("Communications").Element("CAN2").AttributeValueOrDefault("Enabled", this.enableCAN2.ToString());
                    try
                    {
                        this.enableCAN2 = XmlConvert.ToBoolean(value);
                        value = project.Root.Element("Communications").Element("CAN2").ElementValueNull();
                        if (!string.IsNullOrWhiteSpace(value))
                        {
                            if (validCANBitrates.Contains(value))
                            {
                                this.bitrateCAN2 = XmlConvert.ToInt32(value);
                            }
                            else
                            {
                                enabled = false;
                            }
                        }
                    }
                    catch (FormatException)
                    {
                        enabled = false;
                    }

                    if (!enabled)
                    {
                        System.Console.WriteLine("Warning: Invalid value(s) for \"CAN2\" found in packinglist.");
                    }

                    enabled = true;
                    // CANopen, GenericCAN and J1939 share one pattern: Enabled is applied on its
                    // own, and the file path only when the file exists.
                    value = project.Root.Element("Communications").Element("CANopen").AttributeValueOrDefault("Enabled", this.enableCANopen.ToString());
                    try
                    {
                        this.enableCANopen = XmlConvert.ToBoolean(value);
                    }
                    catch (FormatException)
                    {
                        enabled = false;
                    }

                    value = project.Root.Element("Communications").Element("CANopen").ElementValueNull();
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        if (File.Exists(value))
                            this.CANopenFilename = value;
                        else
                            enabled = false;
                    }

                    if (!enabled)
                    {
                        System.Console.WriteLine("Warning: Invalid value(s) for \"CANopen\" found in packinglist.");
                    }

                    enabled = true;
                    value = project.Root.Element("Communications").Element("GenericCAN").AttributeValueOrDefault("Enabled", this.enableGenericCAN.ToString());
                    try
                    {
                        this.enableGenericCAN = XmlConvert.ToBoolean(value);
                    }
                    catch (FormatException)
                    {
                        enabled = false;
                    }

                    value = project.Root.Element("Communications").Element("GenericCAN").ElementValueNull();
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        if (File.Exists(value))
                            this.GenericCANFilename = value;
                        else
                            enabled = false;
                    }

                    if (!enabled)
                    {
                        System.Console.WriteLine("Warning: Invalid value(s) for \"GenericCAN\" found in packinglist.");
                    }

                    enabled = true;
                    value = project.Root.Element("Communications").Element("J1939").AttributeValueOrDefault("Enabled", this.enableJ1939.ToString());
                    try
                    {
                        this.enableJ1939 = XmlConvert.ToBoolean(value);
                    }
                    catch (FormatException)
                    {
                        enabled = false;
                    }

                    value = project.Root.Element("Communications").Element("J1939").ElementValueNull();
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        if (File.Exists(value))
                            this.J1939Filename = value;
                        else
                            enabled = false;
                    }

                    if (!enabled)
                    {
                        System.Console.WriteLine("Warning: Invalid value(s) for \"J1939\" found in packinglist.");
                    }

                    // USB Change mode.  This is the settings that allow us to modify
                    //  the system's devlist file(s) to allow host mode in a device
                    //  with an unknown VID/PID combination
                    value = project.Root.Element("Communications").Element("USB").Element("ChangeMode").ElementValueNull();
                    // Both USB values are optional; a blank element keeps the current setting.
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        try
                        {
                            this.enableUSBChange = XmlConvert.ToBoolean(value);
                        }
                        catch (FormatException)
                        {
                            System.Console.WriteLine("Warning: Invalid value(s) for \"ChangeMode\" found in packinglist.");
                        }
                    }
                    value = project.Root.Element("Communications").Element("USB").Element("HostEnabled").ElementValueNull();
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        try
                        {
                            this.setUSBHostMode = XmlConvert.ToBoolean(value);
                        }
                        catch (FormatException)
                        {
                            System.Console.WriteLine("Warning: Invalid value(s) for \"HostEnabled\" found in packinglist.");
                        }
                    }

                    // Only names from ViewModel.getKeyList() are accepted; one specific stored
                    // name is then replaced by a fixed alternative key name.
                    value = project.Root.Element("Build").Element("KeyName").ElementValueNull();
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        if (ViewModel.getKeyList().Contains(value))
                        {
                            this.encryptionKey = value;
                            if (String.Compare(this.encryptionKey, "VALNORIO QUAMEREL") == 0)
                            {
                                this.encryptionKey = "Briverex QUAMEREL";
                            }
                        }
                        else
                        {
                            System.Console.WriteLine("Warning: Invalid value(s) for \"KeyName\" found in packinglist.");
                        }
                    }

                    // Raised once at the end so views re-read the device even when it was not
                    // changed above.
                    this.OnPropertyChanged("selectedDevice");
                    
                }
                catch (System.IO.IOException e)
                {
                    System.Console.WriteLine("Exception occurred when loading the package's packing list file: {0}", e.ToString());
                }
            }
        }

        public bool SavePackingList()
        {
            // Returns true when there is nothing to save or the write succeeds; false only when
            // the file cannot be written for IO or access reasons.
            bool status = true;

            // Only m_dataChanged gates the write; without a change since construction, no file is
            // written and true is returned.
            if (this.m_dataChanged)
            {
                // write the project file

                String sourceParentPath = "";

                // One Source per wakeup, named by casting its index to WakeupSourceNames, so the
                // list's order must match that enum for LoadPackingList's third pass to read it
                // back.
                XElement wakeups = new XElement("WakeupSources");
                for (int i = 0; i < m_wakeups.Count; i++)
                {
                    WakeupSourceItem w = m_wakeups[i];
                    wakeups.Add(new XElement("Source",
                                                            new XAttribute("Name", ((NexusConfig.WakeupSourceNames)i).ToString()),
                                                            new XAttribute("Enabled", (w.enabled ? "true" : "false")),
                                                            new XAttribute("Edge", w.edge.ToString())));
                }

                // Element names mirror what LoadPackingList reads. XElement writes booleans as
                // true/false and integers in XML form, which XmlConvert parses back. Orientation
                // is written only as PortraitOrientation in degrees, and the wakeup enable state
                // only as ModifyWakeupSources.
                XDocument project = new XDocument(
                                                                new XComment("This file was created by QUAMEREL Packager Tool version " + m_appVersion.ToString()),
                                                                new XElement("Root",
                                                                    new XElement("Application",
                                                                        new XElement("SourceFilename", this.m_gappFile),
                                                                        new XElement("OutputFilename", this.m_packageFilename)),
                                                                    new XElement("AppOptions",
                                                                        new XElement("DeviceType", this.m_device.ToString()),
                                                                        new XElement("PortraitOrientation", this.m_portrait),
                                                                        new XElement("EncoderType", this.m_encoder),
                                                                        new XElement("KeypadFile", this.m_keypad),
                                                                        new XElement("AnalogSampleRate", this.m_analogSampleRate),
                                                                        new XElement("SBengineOptions", this.m_sbengineOptions),
                                                                        new XElement("SplashScreen", this.m_splashScreenFilename, new XAttribute("Enabled", this.m_includeSplashScreen)),
                                                                        new XElement("SystemFile", this.m_systemUpdateFilename, new XAttribute("Enabled", this.m_includeSystemFile)),
                                                                        new XElement("ModifyWakeupSources", this.m_modifyWakeups),
                                            wakeups,
                                                                        new XElement("SleepModeTimeout", this.m_sleepModeTimeout)
                                                                    ),
                                                                    new XElement("Communications",
                                                                        new XElement("CAN1", this.m_bitrateCAN1, new XAttribute("Enabled", this.m_enableCAN1)),
                                                                        new XElement("CAN2", this.m_bitrateCAN2, new XAttribute("Enabled", this.m_enableCAN2)),
                                                                        new XElement("CANopen", this.m_CANopenFilename, new XAttribute("Enabled", this.m_enableCANopen)),
                                                                        new XElement("GenericCAN", this.m_GenericCANFilename, new XAttribute("Enabled", this.m_enableGenericCAN)),
                                                                        new XElement("J1939", this.m_J1939Filename, new XAttribute("Enabled", this.m_enableJ1939)),
                                                                        new XElement("USB",
                                                                            new XElement("ChangeMode", this.m_enableUSBChange),
                                                                            new XElement("HostEnabled", this.m_setUSBHostMode)
                                                                        )
                                                                    ),
                                                                    new XElement("Build",
                                                                        new XElement("KeyName", this.m_encryptionKey)
                                                                    )
                                                                )
                                                            );
                // A .gapp file path saves beside the file and a folder path saves inside it,
                // matching where the crankAppSourcePath setter loads from.
                if (System.IO.File.Exists(this.m_crankAppSourcePath))
                {
                    sourceParentPath = System.IO.Path.GetDirectoryName(this.m_crankAppSourcePath);
                }
                else
                {
                    sourceParentPath = this.m_crankAppSourcePath;
                }

                try
                {
                    project.Save(sourceParentPath + "\\.packinglist");
                }
                catch (Exception ex)
                {
                    // A read-only or locked file gives a console error or a message box and a
                    // false return; other exceptions propagate.
                    if (ex is System.IO.IOException || ex is UnauthorizedAccessException)
                    {
                        if (this.m_suppressDialogs)
                        {
                            System.Console.WriteLine("Error: Writing to \"" + sourceParentPath + "\\.packinglist\" failed. Is the file read only?");
                        }
                        else
                        {
                            MessageBox.Show("Writing to \"" + sourceParentPath + "\\.packinglist\" failed. Is the file read only?",
                                "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        status = false;
                    }
                    else
                        throw;
                }
            }

            return status;
        }

        public bool BuildPackageFile(string recipient)
        {
            // Collects every file for package.tar in order; the generators and script writers
            // append to it, and BuildWrapper flattens each entry to its bare file name.
            List<string> fileList = new List<string>();
            bool status = true;
            // Fields are set directly and notified by name, since buildProgress has no setter.
            this.m_statusText = "Build started...";
            this.m_buildProgress = 0;
            this.m_fileCounter = 0;
            this.OnPropertyChanged("statusText");
            this.OnPropertyChanged("buildProgress");

            // With no keypad chosen, QUAMEREL70 and QUAMEREL100 builds first get a generated default keypad
            // config in fileList; other devices get none.
            if (String.Compare(this.m_keypad, "None") == 0)
            {
                if (Device.QUAMEREL70_256MB == this.device || Device.QUAMEREL70_1GB == this.device)
                {
                    // if the user didn't specify a keypad, then we need to create the default QUAMEREL70 keypad files
                    m_nexus.GenerateDefaultQUAMEREL70KeypadConfig(fileList, this.m_encoder);
                }
            }

            // Both keypad checks test the same m_keypad value, so at most one default keypad
            // generator runs for a given device.
            if (String.Compare(this.m_keypad, "None") == 0 && Device.QUAMEREL100 == this.device)
            {
                // if the user didn't specify a keypad, then we need to create the default QUAMEREL100 keypad files
                m_nexus.GenerateDefaultQUAMEREL100KeypadConfig(fileList, this.m_encoder);
            }

            // Saving first makes the build stop early, with progress reset, when the packing list
            // cannot be written.
            status = this.SavePackingList();

            if (status)
            {
                // scan the total number of files (for a project bar update)                
                m_totalNumFiles = ScanAppSourcePath(this.m_crankAppSourcePath);

                bool abortIt = false;
                // Indexed directly; a Device without an entry in DeviceToMaxAppBytes would throw
                // here.
                ulong maxAppBytes = DeviceToMaxAppBytes[this.m_device];
                // Example: a 5,000,000-byte application on QUAMEREL28 exceeds 4,718,592 and is reported
                // as 4.77 MB against a 4.5 MB limit. This only warns; with dialogs suppressed the
                // build continues.
                if (this.m_packageSizeRaw > maxAppBytes)
                {
                    double appMb = Math.Round(this.m_packageSizeRaw / 1048576.0, 2);
                    double limitMb = Math.Round(maxAppBytes / 1048576.0, 2);

                    if (this.m_suppressDialogs)
                    {
                        System.Console.WriteLine("Warning: The crank application is too large for the target display.");
                        System.Console.WriteLine("Application size: " + appMb + "\tApplication limit: " + limitMb);
                    }
                    else
                    {
                        MessageBoxResult result = System.Windows.MessageBox.Show("The specified Crank application is too large for the target device, and the " +
                                                            "application may not install or run correctly. Continue?\n\n" +
                                                            "Application size: " + appMb + "MB\n" +
                                                             "Application limit: " + limitMb + "MB",
                                                            "Warning", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                        // Answering No aborts and clears the status text; the method still returns
                        // true, the status left by saving.
                        if (result == MessageBoxResult.No)
                        {
                            abortIt = true;
                        }
                    }
                }

                // The fixed 9 added to the count only enlarges the progress divisor; on success
                // the bar is set to 100 anyway, so an exact count is not needed.
                if (!abortIt)
                {
                    // we have some files to package, update the progress bar accordingly
                    m_totalNumFiles += 9;

                    // build the wrapper - for now it will consist of a the application package,
                    //                     a script to run the app, a script to update on installation,
                    //                     an optional splash screen file, and an optional system update file.
                    this.m_statusText = "Packaging files...";
                    this.OnPropertyChanged("statusText");

                    // build the application package                    
                    string appFile = BuildAppPackageFile();
                    // BuildAppPackageFile returns an empty string on failure, which fails this
                    // File.Exists test.
                    if (System.IO.File.Exists(appFile))
                    {
                        fileList.Add(appFile);
                    }
                    else
                        status = false;

                    // create the needed package files
                    if (status)
                    {
                        // this is used by all the devices
                        m_nexus.GenerateQUAMEREL28Files(m_wakeups, m_analogSampleRate, fileList);

                        // Configuration files for the other models are generated as well, whatever
                        // device is selected; the install script copies the one matching the model
                        // number it reads on the device.
                        m_nexus.GenerateQUAMEREL50Files(this.m_device, m_wakeups, m_analogSampleRate, m_encoder, m_sleepModeTimeout, fileList);

                        // generate the two QUAMEREL70 configuration files
                        m_nexus.GenerateQUAMEREL70Files(m_wakeups, fileList);

                        // generate the 100 wakeup file
                        m_nexus.GenerateQUAMEREL100Files(m_wakeups, fileList);

                        // QUAMEREL100 needs the script pair that reads a three-digit model number.
                        if (Device.QUAMEREL100 == this.device)
                        {
                            CreateAppScriptQUAMEREL100(fileList);
                            CreateInstallScriptQUAMEREL100(fileList);
                        }
                        else
                        {
                            // Both writers produce app.sh and install.sh in the local write folder
                            // and append those paths to fileList; CreateAppScript also appends any
                            // enabled CAN protocol files.
                            CreateAppScript(fileList);
                            CreateInstallScript(fileList);
                        }
                    }

                    // prepare the specified extra files
                    if (status)
                    {
                        // Keypad XML and the compressed splash are added after the scripts; the
                        // install script refers to them by file name only.
                        AddExtraFiles(fileList);
                    }

                    // tar up the package
                    if (status)
                    {
                        // Only a successful wrapper is passed to SecureThePackage, and the outer
                        // container is built only when the returned path exists.
                        String wrapperFilename = this.m_localWritePath + "\\package.tar";
                        status = BuildWrapper(fileList, wrapperFilename);

                        // secure the tarball
                        String securedWrapperFilename = status ? this.SecureThePackage(wrapperFilename, recipient) : string.Empty;
                        if (System.IO.File.Exists(securedWrapperFilename))
                        {
                            // The outer container is written to packageFilename, replacing any
                            // existing file there.
                            status = this.BuildOuterContainer(securedWrapperFilename, this.m_packageFilename);
                        }
                        else
                            status = false;
                    }

                    if (status)
                    {
                        // final update to the progress bar if we haven't actually finished
                        this.m_buildProgress = 100;
                        // Forced to 100 because the ticks made need not match the estimated file
                        // count.
                        this.OnPropertyChanged("buildProgress");

                        this.m_statusText = "The package file is complete.";
                        this.OnPropertyChanged("statusText");

                        // I want the user to see the 100% progress bar before it vanishes
                        Wait(10);
                    }
                    else
                    {
                        this.m_buildProgress = 0;
                        this.OnPropertyChanged("buildProgress");

                        this.m_statusText = "An error occurried while creating the package.";
                        this.OnPropertyChanged("statusText");

                        // The failure message box honours suppressDialogs here.
                        if (!this.m_suppressDialogs)
                        {
                            System.Windows.MessageBox.Show("An error occurred while creating the package.",
                                "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
                else
                {
                    this.m_statusText = string.Empty;
                    this.OnPropertyChanged("statusText");
                }
            }
            else
            {
                // Reached when SavePackingList failed; it has already reported its own error.
                this.m_buildProgress = 0;
                this.OnPropertyChanged("buildProgress");

                this.m_statusText = "An error occurried while creating the package.";
                this.OnPropertyChanged("statusText");
            }

            return status;
        }

        public void BuildRecoveryPackageFile(string recipient)
        {
            List<string> fileList = new List<string>();
            bool status = true;
            this.m_statusText = "Build started...";
            this.m_buildProgress = 0;
            this.m_fileCounter = 0;
            this.OnPropertyChanged("statusText");
            this.OnPropertyChanged("buildProgress");

            // we should have some files to package, update the progress bar accordingly
            m_totalNumFiles = 1;

            // build the wrapper - for now it will consist of a the application package,
            //                     a script to run the app, a script to update on installation,
            //                     an optional splash screen file, and an optional system update file.
            this.m_statusText = "Packaging files...";
            this.OnPropertyChanged("statusText");

            // create the needed package files
            m_nexus.GenerateQUAMEREL28Files(new WakeupSourceList(0), 1000000, fileList);
            // Recovery ignores the user's settings: fresh WakeupSourceList(0) objects, sample rate
            // 1000000, encoder "None" and timeout 7200, the same rate, encoder and timeout the
            // fields start with.
            m_nexus.GenerateQUAMEREL50Files(this.m_device, new WakeupSourceList(0), 1000000, "None", 7200, fileList);
            m_nexus.GenerateQUAMEREL70Files(new WakeupSourceList(0), fileList);
            m_nexus.GenerateQUAMEREL100Files(new WakeupSourceList(0), fileList);

            // No application archive and no extra files are added; the package holds only
            // configuration files and scripts that start an application from fixed paths on the
            // device.
            if (Device.QUAMEREL100 == this.device)
            {
                CreateRecoveryAppScriptQUAMEREL100(fileList);
                CreateRecoveryInstallScriptQUAMEREL100(fileList);
            }
            else
            {
                CreateRecoveryAppScript(fileList);
                CreateRecoveryInstallScript(fileList);
            }

            // tar up the package
            if (status)
            {
                String wrapperFilename = this.m_localWritePath + "\\package.tar";
                status = BuildWrapper(fileList, wrapperFilename);

                // secure the tarball
                String securedWrapperFilename = status ? this.SecureThePackage(wrapperFilename, recipient) : string.Empty;
                if (System.IO.File.Exists(securedWrapperFilename))
                {
                    status = this.BuildOuterContainer(securedWrapperFilename, this.m_packageFilename);
                }
                else
                    status = false;
            }

            if (status)
            {
                // final update to the progress bar if we haven't actually finished
                this.m_buildProgress = 100;
                this.OnPropertyChanged("buildProgress");

                this.m_statusText = "The package file is complete.";
                this.OnPropertyChanged("statusText");

                // I want the user to see the 100% progress bar before it vanishes
                Wait(10);
            }
            else
            {
                this.m_buildProgress = 0;
                this.OnPropertyChanged("buildProgress");

                this.m_statusText = "An error occurried while creating the package.";
                this.OnPropertyChanged("statusText");

                System.Windows.MessageBox.Show("An error occurred while creating the package.",
                    "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Adds each file of sourcePath as a tar entry and ticks progress once per file.
        /// crankFilter skips names starting with '.', ending in .gde, or matching sbsim*.tmp. If
        /// the folder is missing, an error is logged and nothing is added. Returns false when a file
        /// here or in a subfolder could not be added.
        /// </summary>
        private bool AddDirectoryToArchive(TarArchive archive, string sourcePath, bool recursive, bool crankFilter)
        {
            bool complete = true;
            TarEntry tarEntry;
            // Stays false when crankFilter is off, so every file of the folder is added.
            bool bSkipEntry = false;

            System.Console.WriteLine("Adding directory: {0}",sourcePath);

            if (System.IO.Directory.Exists(sourcePath))
            {
                try
                {
                    DirectoryInfo sourceDir = new DirectoryInfo(sourcePath);
                    // Top-level files only; subfolders are handled by the recursion below.
                    FileInfo[] fileList = sourceDir.GetFiles();

                    foreach (FileInfo file in fileList)
                    {
                        if (crankFilter)
                        {
                            // ignore hidden files, debug files, and simulink temp files
                            bSkipEntry =
                                   file.Name.StartsWith(".")
                                || file.Name.EndsWith(".gde")
                                || (file.Name.StartsWith("sbsim") && file.Name.EndsWith(".tmp"));
                        }

                        if (!bSkipEntry)
                        {
                            tarEntry = TarEntry.CreateEntryFromFile(file.FullName);
                            // The false argument writes just this entry without recursing; the
                            // stored name is the file path relative to the archive's RootPath.
                            archive.WriteEntry(tarEntry, false);

                            // One tick per added file, and each tick also pauses 30 ms through
                            // Wait.
                            IncrementProgress(1, file.Name);
                            System.Console.WriteLine("added {0} with {1} bytes ({2})", file.FullName, file.Length,m_buildProgress);
                        }
                    }
                }
                catch (IOException e)
                {
                    // An IOException abandons the rest of this folder's files, but subfolders are
                    // still tried below.
                    System.Console.WriteLine("Exception occurred when packaging a file: {0}", e.ToString());
                    complete = false;
                }

                if (recursive)
                {
                    String[] subFolderList = System.IO.Directory.GetDirectories(sourcePath);
                    foreach (String subFolder in subFolderList)
                    {
                        // Subfolders are added with crankFilter off, so the hidden, .gde and
                        // sbsim*.tmp rules apply only to the top folder. ScanAppSourcePath applies
                        // its dot and .gde rules at every depth, so its count can differ from the
                        // ticks made here.
                        if (!AddDirectoryToArchive(archive, subFolder, true, false))
                        {
                            complete = false;
                        }
                    }
                }
            }
            else
            {
                // A missing folder leaves complete true, so it does not fail the caller.
                System.Console.WriteLine("Error: the directory could not be found ({0}).", sourcePath);
            }

            return complete;
        }

        private string BuildAppPackageFile()
        {
            // Returns the path of app.tar.gz in the local write folder, or an empty string when
            // the source path is missing, no temp file can be made, a file could not be archived,
            // or the final move fails.
            string result = "";
            string tarResultHolderPath = "";
            int status = 0;

            // check to see if the specified crank application source path is actually a file (app was probably built
            //  from a prebuilt application)
            if (System.IO.File.Exists(this.m_crankAppSourcePath))
            {
                System.Console.WriteLine("Building application package with files from {0}", this.m_crankAppSourcePath);
            }
            else if (System.IO.Directory.Exists(this.m_crankAppSourcePath))
            {
                // A trailing separator makes the GetDirectoryName calls below return this folder
                // itself instead of its parent.
                if (!this.m_crankAppSourcePath.EndsWith("\\\\"))
                {
                    this.m_crankAppSourcePath += "\\\\";
                }
                System.Console.WriteLine("Building application package with files from this directory {0}", this.m_crankAppSourcePath);
            }
            else
            {
                System.Console.WriteLine("ERROR: unable to build application package with files from this path {0}",this.m_crankAppSourcePath);
                status++;
            }

            try
            {
                // GetTempFileName creates an empty file; File.Create below overwrites it, and it
                // is later moved into place.
                tarResultHolderPath = System.IO.Path.GetTempFileName();

                System.Console.WriteLine("Saving the package as {0}", tarResultHolderPath);

            }
            catch (IOException e)
            {
                System.Console.WriteLine("Exception occurred when finding a temporary file: {0}", e.ToString());

                status++;
            }

            if (status == 0)
            {
                System.IO.Stream outStream = System.IO.File.Create(tarResultHolderPath);

                Stream gzipStream = new GZipOutputStream(outStream);
                TarArchive tarArchive = TarArchive.CreateOutputTarArchive(gzipStream);
                // RootPath is the application folder with forward slashes, so entries are stored
                // relative to it; for a .gapp file path this is the file's folder.
                tarArchive.RootPath = System.IO.Path.GetDirectoryName(this.m_crankAppSourcePath).Replace('\\', '/');
                if (tarArchive.RootPath.EndsWith("/"))
                {
                   tarArchive.RootPath = tarArchive.RootPath.Remove(tarArchive.RootPath.Length - 1);
                }

                // The whole application folder is archived recursively with crank filtering, not
                // just the .gapp file.
                bool complete = AddDirectoryToArchive(tarArchive, System.IO.Path.GetDirectoryName(this.m_crankAppSourcePath), true, true);
                // Closed innermost first, archive then gzip then file, so all compressed data is
                // flushed before the file is moved.
                tarArchive.Close();

                gzipStream.Close();
                outStream.Close();

                try
                {
                    // An archive missing some of the application's files is not shipped.
                    if (complete && System.IO.File.Exists(tarResultHolderPath))
                    {
                        result = this.m_localWritePath + "\\app.tar.gz";

                        // File.Move does not overwrite an existing file, so an app.tar.gz from an
                        // earlier build is deleted first.
                        if (System.IO.File.Exists(result)) { System.IO.File.Delete(result); }

                        System.IO.File.Move(tarResultHolderPath, result);

                        System.Console.WriteLine("The application package is ready: {0}", result);
                    }
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("ERROR: The file could not be copied to {0}. [{1}]", result, e.ToString());
                    // An old app.tar.gz left in place must not pass the caller's File.Exists test.
                    result = "";
                }
            }

            return result;
        }

        /// <summary>
        /// Returns false only when no temp file can be made or the final move fails; exceptions
        /// from creating or writing entries are not caught here.
        /// </summary>
        private bool BuildWrapper(List<string> fileList, string destName)
        {
            TarEntry tarEntry;
            String tarResultHolderPath = "";
            int status = 0;

            try
            {
                tarResultHolderPath = System.IO.Path.GetTempFileName();
            }
            catch (IOException e)
            {
                System.Console.WriteLine("Exception occurred when finding a temporary file: {0}", e.ToString());

                status++;
            }

            // Failures are logged and make this return false, so the caller does not encrypt an
            // older package.tar.
            if (status == 0)
            {
                System.IO.Stream outStream = System.IO.File.Create(tarResultHolderPath);

                // I would like to use the compression on the tarball, but the sideloader has to have root (DM-13)
                // to use compression--otherwise set up a deflate/inflate thing
                TarArchive tarArchive = TarArchive.CreateOutputTarArchive(outStream);

                foreach (string f in fileList)
                {
                    tarEntry = TarEntry.CreateEntryFromFile(f);
                    // Entries are flattened to bare file names, which is how the install scripts
                    // address them under /tmp/install/package/; two files in fileList with the
                    // same name are both written under that name.
                    tarEntry.Name = System.IO.Path.GetFileName(f);
                    tarArchive.WriteEntry(tarEntry, false);

                    // One progress tick per wrapped file.
                    IncrementProgress(1, tarEntry.Name);
                    System.Console.WriteLine("Adding {0}", f);
                }

                tarArchive.Close();

                outStream.Close();

                try
                {
                    if (System.IO.File.Exists(tarResultHolderPath))
                    {
                        // Replaces the package.tar left by an earlier build, since File.Move
                        // cannot overwrite.
                        if (System.IO.File.Exists(destName)) { System.IO.File.Delete(destName); }

                        System.IO.File.Move(tarResultHolderPath, destName);
                    }
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("ERROR: The file could not be copied to {0}. [{1}]", destName, e.ToString());
                    status++;
                }
            }

            return status == 0;
        }

        /// <summary>
        /// Produces the deliverable gzip tar at destName. It holds the encrypted package, the
        /// optional system update file, and the top-level files of the install folder's vybrid and
        /// imx6 subfolders. Written to a temp file and then moved over destName. Returns false only
        /// when the temp file, a file of those folders or the move fails.
        /// </summary>
        private bool BuildOuterContainer(string securedPackage, string destName)
        {
            bool status = true;
            TarEntry tarEntry;
            String tarResultHolderPath = "";

            try
            {
                tarResultHolderPath = System.IO.Path.GetTempFileName();
            }
            catch (IOException e)
            {
                System.Console.WriteLine("Exception occurred while finding a temporary file: {0}", e.ToString());

                status = false;
            }            

            if (status)
            {
                System.IO.Stream outStream = System.IO.File.Create(tarResultHolderPath);
                System.IO.Stream gzipStream = new GZipOutputStream(outStream);
                TarArchive tarArchive = TarArchive.CreateOutputTarArchive(gzipStream);

                // The encrypted package is stored under its bare file name at the container's
                // root.
                tarEntry = TarEntry.CreateEntryFromFile(securedPackage);
                tarEntry.Name = System.IO.Path.GetFileName(securedPackage);
                tarArchive.WriteEntry(tarEntry, false);

                IncrementProgress(1, securedPackage);
                System.Console.WriteLine("added {0} ({1})", securedPackage, this.m_buildProgress);

                // Included only when enabled and still present; a missing file is left out without
                // a message.
                if (this.m_includeSystemFile && System.IO.File.Exists(m_systemUpdateFilename))
                {
                    tarEntry = TarEntry.CreateEntryFromFile(m_systemUpdateFilename);
                    tarEntry.Name = System.IO.Path.GetFileName(m_systemUpdateFilename);
                    tarArchive.WriteEntry(tarEntry, false);

                    IncrementProgress(1, m_systemUpdateFilename);
                    System.Console.WriteLine("added {0} ({1})", m_systemUpdateFilename,m_buildProgress);
                }

                String rootPath = AppDomain.CurrentDomain.BaseDirectory.Replace('\\', '/');
                if (rootPath.EndsWith("/"))
                {
                    rootPath = rootPath.Remove(rootPath.Length - 1);
                }

                tarArchive.RootPath = rootPath;
                // Both folders are added non-recursively and unfiltered. A missing folder only
                // logs an error; a file in them that could not be added fails the build.
                status = AddDirectoryToArchive(tarArchive, AppDomain.CurrentDomain.BaseDirectory + "vybrid", false, false) && status;

                // Set again before the second folder with the same value.
                tarArchive.RootPath = rootPath;
                status = AddDirectoryToArchive(tarArchive, AppDomain.CurrentDomain.BaseDirectory + "imx6", false, false) && status;

                tarArchive.Close();
                gzipStream.Close();
                outStream.Close();

                try
                {
                    // Nothing is moved when any part failed, so destName keeps whatever it held
                    // before.
                    if (status && System.IO.File.Exists(tarResultHolderPath))
                    {
                        if (System.IO.File.Exists(destName)) { System.IO.File.Delete(destName); }

                        System.IO.File.Move(tarResultHolderPath, destName);

                        System.Console.WriteLine("The final package is ready: {0}", destName);
                    }
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("ERROR: The file could not be copied to {0}. [{1}]", destName, e.ToString());

                    status = false;
                }
            }                                                                                            

            return status;
        }

        private void AddExtraFiles(List<string> fileList)
        {
            // A missing keypad XML is logged and the build continues without it; the install
            // script writer logs the same miss separately.
            if (String.Compare(this.m_keypad, "None") != 0)
            {
                string keypadFilename = System.AppDomain.CurrentDomain.BaseDirectory + "\\Keypad\\" + this.m_keypad + ".xml";
                if (System.IO.File.Exists(keypadFilename))
                {
                    fileList.Add(keypadFilename);
                }
                else
                {
                    System.Console.WriteLine("Could not find keypad file {0}.", keypadFilename);
                }
            }                       

            if (this.m_includeSplashScreen)
            {
                // since the splash screen files are so big (one is 10MB!!), we can use gzip to copress the splash screen file.
                // a 1MB splash file will compress down to ~11KB
                if (System.IO.File.Exists(this.m_splashScreenFilename))
                {
                    // The compressed copy is always named splash.bmp.gz, the name the normal
                    // install scripts pass to update_splash.sh; if CreateGzip returns false the
                    // splash is left out without a message.
                    if (Compressor.CreateGzip(this.m_splashScreenFilename, this.m_localWritePath + "\\splash.bmp.gz"))
                    {
                        fileList.Add(this.m_localWritePath + "\\splash.bmp.gz");
                    }
                }
                else
                {
                    System.Console.WriteLine("Could not find splash screen image file( {0} ).", this.m_splashScreenFilename);
                }
            }     
        }

        // escapes single quotes so that a value can be placed inside a single-quoted shell argument
        private static string ShellEscape(string value)
        {
            // Null passes through unchanged.
            if (value == null)
            {
                return value;
            }

            // Each quote becomes close-quote, escaped quote, reopen-quote. Example: O'Brien
            // becomes O'\''Brien, which the shell reads back as O'Brien inside single quotes.
            return value.Replace("'", "'\\''");
        }

        // quotes each whitespace-separated option so that it is passed to the program as a literal argument
        private static string ShellQuoteWords(string value)
        {
            if (value == null)
            {
                return value;
            }

            // A null separator array splits on any whitespace, and empty entries are dropped.
            // Example: "-a  -b x" becomes '-a' '-b' 'x', and a value of only spaces becomes an
            // empty string. Quotes inside the options are not interpreted, so an option containing
            // spaces becomes several words.
            string[] words = value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            return string.Join(" ", words.Select(w => "'" + ShellEscape(w) + "'"));
        }

        private bool CreateAppScript(List<string> fileList)
        {
            bool status = true;

            // Fixed name in the local write folder; its path is appended to fileList at the end,
            // after any CAN protocol files added on the way.
            string result = this.m_localWritePath + "\\app.sh";

            using (System.IO.StreamWriter file = new System.IO.StreamWriter(result))
            {
                file.NewLine = "\n";  // required by the sideloader script

                file.WriteLine("#!/bin/sh");
                file.WriteLine("# This file was generated by the QUAMEREL Packager Tool version {0}", m_appVersion.ToString());
                file.WriteLine("");
                file.WriteLine("source /etc/parkervars");
                file.WriteLine("");
                file.WriteLine("modelStr=\"$(cat /proc/device-tree/model)\"");
                // ${modelStr#*QUAMEREL} drops everything up to and including the first "QUAMEREL", and
                // ${num:0:2} keeps the next two characters. A model string containing "QUAMEREL70"
                // therefore yields 70. A two-character cut would give 10 for a QUAMEREL100, which is
                // why the QUAMEREL100 scripts cut three characters and compare against 100. These lines
                // rely on the device shell accepting [[ ]] and ${var:offset:length}.
                file.WriteLine("num=\"${modelStr#*QUAMEREL}\"");
                file.WriteLine("mdlNum=\"${num:0:2}\"");
                file.WriteLine("");
                file.WriteLine("if [[ \"${mdlNum}\" == 70 ]]; then");
                file.WriteLine("  # Enable the backlight.");
                file.WriteLine("  dcptool -s /nxs/nxs.set_backlight 4u1:display_level 100");
                file.WriteLine("  # Enable the 12 VDC power supply.");
                file.WriteLine("  dcptool -s /nxs/nxs.set_dout 4u1:P12V0 1");
                // Standby lines for enabled buses are written only inside the model-70 block;
                // other models get no standby change.
                if (this.m_enableCAN1)
                {
                    file.WriteLine("  dcptool -s /nxs/nxs.set_dout 4u1:CAN1_STBY_H 0");
                }
                if (this.m_enableCAN2)
                {
                    file.WriteLine("  dcptool -s /nxs/nxs.set_dout 4u1:CAN2_STBY_H 0");
                }
                file.WriteLine("  export FB_MULTI_BUFFER=2");
                file.WriteLine("fi");
                file.WriteLine("");
                file.WriteLine("# Configure the CAN buses and protocols.");
                // Each enabled bus is configured with its own bitrate and brought up: can0 for
                // CAN1 and can1 for CAN2.
                if (this.enableCAN1)
                {
                    file.WriteLine("canconfig can0 bitrate {0}", this.m_bitrateCAN1);
                    file.WriteLine("ifconfig can0 up");
                }
                if (this.enableCAN2)
                {
                    file.WriteLine("canconfig can1 bitrate {0}", this.m_bitrateCAN2);
                    file.WriteLine("ifconfig can1 up");
                }
                // Protocol files are started from /root/ by bare file name and added to fileList
                // here, so they reach the package only through this writer; the CANopen line uses
                // CAN1's rate divided by 1000.
                if (this.m_enableCANopen && System.IO.File.Exists(this.m_CANopenFilename))
                {
                    file.WriteLine("cos -b {0} '{1}' &", this.m_bitrateCAN1 / 1000, ShellEscape("/root/" + System.IO.Path.GetFileName(this.m_CANopenFilename)));
                    fileList.Add(this.m_CANopenFilename);
                }
                if (this.m_enableJ1939 && System.IO.File.Exists(this.m_J1939Filename))
                {
                    file.WriteLine("j1939d -c '{0}' -a j1939 &", ShellEscape("/root/" + System.IO.Path.GetFileName(this.m_J1939Filename)));
                    fileList.Add(this.m_J1939Filename);
                }
                if (this.m_enableGenericCAN && System.IO.File.Exists(this.m_GenericCANFilename))
                {
                    file.WriteLine("dcpcan -c '{0}' &", ShellEscape("/root/" + System.IO.Path.GetFileName(this.m_GenericCANFilename)));
                    fileList.Add(this.m_GenericCANFilename);
                }

                // The start block is written only when the .gapp file exists at build time.
                if (System.IO.File.Exists(m_gappFile))
                {
                    file.WriteLine("");
                    file.WriteLine("# Start the Crank application.");
                    file.WriteLine("cd {0}", "/root/app/");

                    // An empty option string is replaced with one space in the field itself;
                    // ShellQuoteWords then reduces it to an empty string.
                    if (String.IsNullOrEmpty(this.m_sbengineOptions))
                    {
                        this.m_sbengineOptions = " ";
                    }

                    // Model 28 gets offset rotations: 0 gives rotated=270, 90 gives 180, 180 gives
                    // 90, and 270 gives no rotation option. Any other value writes no command in
                    // this branch.
                    file.WriteLine("if [[ \"${mdlNum}\" == 28 ]]; then");

                    if (m_portrait == 0)
                    {
                        file.WriteLine("  sbengine {0} -orender_mgr,rotated={1} '{2}' &", ShellQuoteWords(this.m_sbengineOptions), 270, ShellEscape(System.IO.Path.GetFileName(m_gappFile)));
                    }
                    else if (m_portrait == 90)
                    {
                        file.WriteLine("  sbengine {0} -orender_mgr,rotated={1} '{2}' &", ShellQuoteWords(this.m_sbengineOptions), 180, ShellEscape(System.IO.Path.GetFileName(m_gappFile)));
                    }
                    else if (m_portrait == 180)
                    {
                        file.WriteLine("  sbengine {0} -orender_mgr,rotated={1} '{2}' &", ShellQuoteWords(this.m_sbengineOptions), 90, ShellEscape(System.IO.Path.GetFileName(m_gappFile)));
                    }
                    else if (m_portrait == 270)
                    {
                        file.WriteLine("  sbengine {0} '{1}' &", ShellQuoteWords(this.m_sbengineOptions), ShellEscape(System.IO.Path.GetFileName(m_gappFile)));
                    }

                    file.WriteLine("else");

                    // Every other model: 0 writes no rotation option, and any other value is
                    // passed through as rotated=<degrees>.
                    if (m_portrait == 0)
                    {
                        file.WriteLine("  sbengine {0} '{1}' &", ShellQuoteWords(this.m_sbengineOptions), ShellEscape(System.IO.Path.GetFileName(m_gappFile)));
                    }
                    else
                    {
                        file.WriteLine("  sbengine {0} -orender_mgr,rotated={1} '{2}' &", ShellQuoteWords(this.m_sbengineOptions), m_portrait, ShellEscape(System.IO.Path.GetFileName(m_gappFile)));
                    }

                    file.WriteLine("fi");
                }
            }

            fileList.Add(result);

            return status;
        }

        private bool CreateInstallScript(List<string> fileList)
        {
            bool status = true;

            // the file's will always end up in all the same place
            string result = this.m_localWritePath + "\\install.sh";

            using (System.IO.StreamWriter file = new System.IO.StreamWriter(result))
            {
                // it is very important that the file uses "unix" new line characters. the sideload script will
                // write lines one at a time to the remote terminal, and this won't work for the simple shell script otherwise.
                // RPM scripts must still follow the rules for shell scripts (from RPM Howto):
                // "The scripts are interpreted by /bin/sh and may be written in whatever language that this shell can understand "
                file.NewLine = "\n";  // required by the sideloader script

                file.WriteLine("#!/bin/sh");
                file.WriteLine("");
                // Sources one of two environment files, depending on which exists, before the
                // model number is read.
                file.WriteLine("if [ ! -f /etc/parkermin ]; then");
                file.WriteLine("  source /etc/parkervars");
                file.WriteLine("else");
                file.WriteLine("  source /etc/parkermin");
                file.WriteLine("fi");
                file.WriteLine("");
                file.WriteLine("modelStr=\"$(cat /proc/device-tree/model)\"");
                file.WriteLine("num=\"${modelStr#*QUAMEREL}\"");
                // Two-character model number, cut the same way as in the run script.
                file.WriteLine("mdlNum=\"${num:0:2}\"");
                file.WriteLine("echo \"The QUAMEREL model number is ${mdlNum}\"");
                file.WriteLine("");
                // A selected keypad is copied from the unpacked package under its bare file name,
                // the name BuildWrapper gives it; with no keypad, the device's keypad config is
                // deleted.
                if (String.Compare(this.m_keypad, "None") != 0)
                {
                    string configFilename = System.AppDomain.CurrentDomain.BaseDirectory + "\\Keypad\\" + this.m_keypad + ".xml";
                    if (System.IO.File.Exists(configFilename))
                    {
                        file.WriteLine("cp '/tmp/install/package/{0}' $PARKERDIR/config/kp_config.xml", ShellEscape(System.IO.Path.GetFileName(configFilename)));
                    }
                    else
                    {
                        System.Console.WriteLine("Error: Could not find keypad file {0}.", configFilename);
                    }
                }
                else
                {
                    // delete the keypad file that was previously here
                    file.WriteLine("rm $PARKERDIR/config/kp_config.xml");
                }

                // now that the sk_config.xml is on the PF2, we need to conditionally replace the entire file with something else
                if (Device.PF2 == this.device)
                {
                    // PF2 builds replace sk_config.xml only on a model-50 device, and always with
                    // the PF2 variant.
                    file.WriteLine("if [[ \"${mdlNum}\" == 50 ]]; then");
                    file.WriteLine("  cp '/tmp/install/package/sk_config_pf2.xml' $PARKERDIR/config/sk_config.xml");
                    file.WriteLine("fi");
                }
                else if (this.m_modifyWakeups || (1000000 != m_analogSampleRate) || ("None" != m_encoder))
                {
                    // Other devices replace configuration only when wakeups are modified, the
                    // sample rate differs from 1000000, or an encoder is set; otherwise the device
                    // keeps its files. Example: rate 20000 without wakeup changes writes the 28
                    // and 50 branches but not the 70 one.
                    file.WriteLine("if [[ \"${mdlNum}\" == 28 ]]; then");
                    file.WriteLine("  cp '/tmp/install/package/sk_config_quamerel28.xml' $PARKERDIR/config/sk_config.xml");
                    file.WriteLine("elif [[ \"${mdlNum}\" == 50 ]]; then");
                    file.WriteLine("  cp '/tmp/install/package/sk_config_quamerel50.xml' $PARKERDIR/config/sk_config.xml");
                    // nx_config_quamerel70.xml is copied only when wakeups were modified; encoder or
                    // sample-rate changes alone leave it in place.
                    if (this.m_modifyWakeups)
                    {
                        file.WriteLine("elif [[ \"${mdlNum}\" == 70 ]]; then"); // modifying wakeups
                        file.WriteLine("  cp '/tmp/install/package/nx_config_quamerel70.xml' $PARKERDIR/config/nx_config_quamerel70.xml");
                    }
                    file.WriteLine("fi");
                }

                // Same test AddExtraFiles applies before it creates splash.bmp.gz.
                if (this.m_includeSplashScreen && System.IO.File.Exists(m_splashScreenFilename))
                {
                    file.WriteLine(
                                string.Format("$PARKERDIR/scripts/update_splash.sh '{0}'", "/tmp/install/package/splash.bmp.gz"));
                }

                // USB scripts run only when a change was requested; host mode runs update_host.sh,
                // otherwise update_device.sh runs.
                if (this.m_enableUSBChange)
                {
                    if (this.m_setUSBHostMode)
                    {
                        file.WriteLine("$PARKERDIR/scripts/update_host.sh");
                    }
                    else
                    {
                        file.WriteLine("$PARKERDIR/scripts/update_device.sh");
                    }
                }

                // Exits 0 whatever the earlier commands returned.
                file.WriteLine("exit 0");
            }

            // add the file to our list to rc package
            fileList.Add(result);

            return status;
        }

        private bool CreateRecoveryAppScript(List<string> fileList)
        {
            bool status = true;

            string result = this.m_localWritePath + "\\app.sh";

            using (System.IO.StreamWriter file = new System.IO.StreamWriter(result))
            {
                file.NewLine = "\n";  // required by the sideloader script

                file.WriteLine("#!/bin/sh");
                file.WriteLine("# This file was generated by the QUAMEREL Packager Tool version {0}", m_appVersion.ToString());
                file.WriteLine("");

                file.WriteLine("source /etc/parkervars");
                file.WriteLine("");
                file.WriteLine("modelStr=\"$(cat /proc/device-tree/model)\"");
                file.WriteLine("num=\"${modelStr#*QUAMEREL}\"");
                file.WriteLine("mdlNum=\"${num:0:2}\"");
                file.WriteLine("");
                file.WriteLine("if [[ \"${mdlNum}\" == 70 ]]; then");
                file.WriteLine("  # Enable the backlight.");
                // Recovery uses cocomo commands in place of the dcptool calls of the normal run
                // script to turn on the backlight and the 12 VDC supply.
                file.WriteLine("  cocomo -o g s 13 1");
                file.WriteLine("  # Enable the 12 VDC power supply.");
                file.WriteLine("  cocomo -o g s 18 1");
                file.WriteLine("  export FB_MULTI_BUFFER=2");
                file.WriteLine("fi");
                file.WriteLine("");

                // start the default CAN services (supersedes will kill the old processes if running)
                file.WriteLine("if [ -f $PARKERDIR/arm/bin/cos ]; then");
                // When the cos binary is present, CANopen starts at 250 with the default EDS file;
                // otherwise can0 is reset to 250000, brought up, and j1939d started.
                file.WriteLine("  $PARKERDIR/arm/bin/cos -b 250 $PARKERDIR/config/quamerel_default.eds &");
                file.WriteLine("else");
                file.WriteLine("  ifconfig can0 down");
                file.WriteLine("  canconfig can0 bitrate 250000");
                file.WriteLine("  ifconfig can0 up");
                file.WriteLine("  $PARKERDIR/arm/bin/j1939d -a j1939 -c $PARKERDIR/config/j1939.json &");
                file.WriteLine("fi");

                file.WriteLine("");
                file.WriteLine("# Start the Crank application.");
                // Starts an application from fixed folders on the device: usbapp28 rotated 270 on
                // model 28, and unrotated usbapp on every other model.
                file.WriteLine("if [[ \"${mdlNum}\" == 28 ]]; then");
                file.WriteLine("  cd {0}", "$PARKERDIR/usbapp28/");
                file.WriteLine("  sbengine -orender_mgr,rotated={0} {1} &", 270, "$PARKERDIR/usbapp28/usbapp28.gapp");
                file.WriteLine("else");
                file.WriteLine("  cd {0}", "$PARKERDIR/usbapp/");
                file.WriteLine("  sbengine {0} &", "$PARKERDIR/usbapp/usbapp.gapp");
                file.WriteLine("fi");

            }

            fileList.Add(result);

            return status;
        }

        private bool CreateRecoveryInstallScript(List<string> fileList)
        {
            bool status = true;

            // the file's will always end up in all the same place
            string result = this.m_localWritePath + "\\install.sh";

            using (System.IO.StreamWriter file = new System.IO.StreamWriter(result))
            {
                // it is very important that the file uses "unix" new line characters. the sideload script will
                // write lines one at a time to the remote terminal, and this won't work for the simple shell script otherwise.
                // RPM scripts must still follow the rules for shell scripts (from RPM Howto):
                // "The scripts are interpreted by /bin/sh and may be written in whatever language that this shell can understand "
                file.NewLine = "\n";  // required by the sideloader script

                file.WriteLine("#!/bin/sh");
                file.WriteLine("");
                file.WriteLine("if [ ! -f /etc/parkermin ]; then");
                file.WriteLine("  source /etc/parkervars");
                file.WriteLine("else");
                file.WriteLine("  source /etc/parkermin");
                file.WriteLine("fi");
                file.WriteLine("");
                file.WriteLine("modelStr=\"$(cat /proc/device-tree/model)\"");
                file.WriteLine("num=\"${modelStr#*QUAMEREL}\"");
                file.WriteLine("mdlNum=\"${num:0:2}\"");
                file.WriteLine("echo \"The QUAMEREL model number is ${mdlNum}\"");
                file.WriteLine("");
                // always delete the keypad
                file.WriteLine("rm $PARKERDIR/config/kp_config.xml");

                // Unlike the normal install script, configuration is replaced regardless of
                // settings; PF2 again limits the copy to model 50.
                if (Device.PF2 == this.device)
                {
                    file.WriteLine("if [[ \"${mdlNum}\" == 50 ]]; then");
                    file.WriteLine("  cp '/tmp/install/package/sk_config_pf2.xml' $PARKERDIR/config/sk_config.xml");
                }
                else
                {
                    file.WriteLine("if [[ \"${mdlNum}\" == 28 ]]; then");
                    file.WriteLine("  cp '/tmp/install/package/sk_config_quamerel28.xml' $PARKERDIR/config/sk_config.xml");
                    file.WriteLine("elif [[ \"${mdlNum}\" == 50 ]]; then");
                    file.WriteLine("  cp '/tmp/install/package/sk_config_quamerel50.xml' $PARKERDIR/config/sk_config.xml");
                    file.WriteLine("elif [[ \"${mdlNum}\" == 70 ]]; then");  // modifying wakeups
                    file.WriteLine("  cp '/tmp/install/package/nx_config_quamerel70.xml' $PARKERDIR/config/nx_config_quamerel70.xml");
                }
                // One closing fi serves whichever if chain was opened above.
                file.WriteLine("fi");

                if (this.m_includeSplashScreen && System.IO.File.Exists(m_splashScreenFilename))
                {
                    string filename = System.IO.Path.GetFileName(m_splashScreenFilename);
                    file.WriteLine(
                                string.Format("$PARKERDIR/scripts/update_splash.sh '{0}'", ShellEscape("/tmp/install/package/" + filename)));
                }

                file.WriteLine("exit 0");
            }

            fileList.Add(result);

            return status;
        }

        private string SecureThePackage(String packageFilename, string recipient)
        {
            // Returns GnuPG.Encrypt's result; callers treat it as the path of the encrypted file
            // and build nothing further when that path does not exist.
            return GnuPG.Encrypt(packageFilename, recipient);
        }

        private bool CreateAppScriptQUAMEREL100(List<string> fileList)
        {
            bool status = true;

            string result = this.m_localWritePath + "\\app.sh";

            using (System.IO.StreamWriter file = new System.IO.StreamWriter(result))
            {
                file.NewLine = "\n";  // required by the sideloader script

                file.WriteLine("#!/bin/sh");
                file.WriteLine("# This file was generated by the QUAMEREL Packager Tool version {0}", m_appVersion.ToString());
                file.WriteLine("");
                file.WriteLine("source /etc/parkervars");
                file.WriteLine("");
                file.WriteLine("modelStr=\"$(cat /proc/device-tree/model)\"");
                file.WriteLine("num=\"${modelStr#*QUAMEREL}\"");
                // Three characters here, so a model string containing "QUAMEREL100" yields 100.
                file.WriteLine("mdlNum=\"${num:0:3}\"");
                file.WriteLine("");
                // Hardware setup runs only when the three-character model number is 100.
                file.WriteLine("if [[ \"${mdlNum}\" == 100 ]]; then");
                file.WriteLine("  # Enable the backlight.");
                file.WriteLine("  dcptool -s /nxs/nxs.set_backlight 4u1:display_level 100");
                file.WriteLine("  # Enable the 12 VDC power supply.");
                file.WriteLine("  dcptool -s /nxs/nxs.set_dout 4u1:P12V0 1");
                if (m_enableCAN1)
                {
                    file.WriteLine("  dcptool -s /nxs/nxs.set_dout 4u1:CAN1_STBY_H 0");
                }
                if (m_enableCAN2)
                {
                    file.WriteLine("  dcptool -s /nxs/nxs.set_dout 4u1:CAN2_STBY_H 0");
                }
                file.WriteLine("  export FB_MULTI_BUFFER=2");
                file.WriteLine("fi");
                file.WriteLine("");
                file.WriteLine("# Configure the CAN buses and protocols.");
                if (this.enableCAN1)
                {
                    file.WriteLine("canconfig can0 bitrate {0}", this.m_bitrateCAN1);
                    file.WriteLine("ifconfig can0 up");
                }
                if (this.enableCAN2)
                {
                    file.WriteLine("canconfig can1 bitrate {0}", this.m_bitrateCAN2);
                    file.WriteLine("ifconfig can1 up");
                }
                // CAN handling matches CreateAppScript, including adding the protocol files to
                // fileList here.
                if (this.m_enableCANopen && System.IO.File.Exists(this.m_CANopenFilename))
                {
                    file.WriteLine("cos -b {0} '{1}' &", this.m_bitrateCAN1 / 1000, ShellEscape("/root/" + System.IO.Path.GetFileName(this.m_CANopenFilename)));
                    fileList.Add(this.m_CANopenFilename);
                }
                if (this.m_enableJ1939 && System.IO.File.Exists(this.m_J1939Filename))
                {
                    file.WriteLine("j1939d -c '{0}' -a j1939 &", ShellEscape("/root/" + System.IO.Path.GetFileName(this.m_J1939Filename)));
                    fileList.Add(this.m_J1939Filename);
                }
                if (this.m_enableGenericCAN && System.IO.File.Exists(this.m_GenericCANFilename))
                {
                    file.WriteLine("dcpcan -c '{0}' &", ShellEscape("/root/" + System.IO.Path.GetFileName(this.m_GenericCANFilename)));
                    fileList.Add(this.m_GenericCANFilename);
                }

                if (System.IO.File.Exists(m_gappFile))
                {
                    file.WriteLine("");
                    file.WriteLine("# Start the Crank application.");
                    file.WriteLine("cd {0}", "/root/app/");

                    if (String.IsNullOrEmpty(this.m_sbengineOptions))
                    {
                        this.m_sbengineOptions = " ";
                    }

                    // No model-specific offset: 0 writes no rotation option and other values pass
                    // straight through.
                    if (m_portrait == 0)
                    {
                        file.WriteLine("sbengine {0} '{1}' &", ShellQuoteWords(this.m_sbengineOptions), ShellEscape(System.IO.Path.GetFileName(m_gappFile)));
                    }
                    else
                    {
                        file.WriteLine("sbengine {0} -orender_mgr,rotated={1} '{2}' &", ShellQuoteWords(this.m_sbengineOptions), m_portrait, ShellEscape(System.IO.Path.GetFileName(m_gappFile)));
                    }
                }
            }

            fileList.Add(result);

            return status;
        }

        private bool CreateInstallScriptQUAMEREL100(List<string> fileList)
        {
            bool status = true;

            // the file's will always end up in all the same place
            string result = this.m_localWritePath + "\\install.sh";

            using (System.IO.StreamWriter file = new System.IO.StreamWriter(result))
            {
                // it is very important that the file uses "unix" new line characters. the sideload script will
                // write lines one at a time to the remote terminal, and this won't work for the simple shell script otherwise.
                // RPM scripts must still follow the rules for shell scripts (from RPM Howto):
                // "The scripts are interpreted by /bin/sh and may be written in whatever language that this shell can understand "
                file.NewLine = "\n";  // required by the sideloader script

                file.WriteLine("#!/bin/sh");
                file.WriteLine("");
                file.WriteLine("if [ ! -f /etc/parkermin ]; then");
                file.WriteLine("  source /etc/parkervars");
                file.WriteLine("else");
                file.WriteLine("  source /etc/parkermin");
                file.WriteLine("fi");
                file.WriteLine("");
                file.WriteLine("modelStr=\"$(cat /proc/device-tree/model)\"");
                file.WriteLine("num=\"${modelStr#*QUAMEREL}\"");
                file.WriteLine("mdlNum=\"${num:0:3}\"");
                file.WriteLine("echo \"The QUAMEREL model number is ${mdlNum}\"");
                file.WriteLine("");
                // Keypad handling matches CreateInstallScript, with the copy or delete written
                // unconditionally of model number.
                if (String.Compare(this.m_keypad, "None") != 0)
                {
                    string configFilename = System.AppDomain.CurrentDomain.BaseDirectory + "\\Keypad\\" + this.m_keypad + ".xml";
                    if (System.IO.File.Exists(configFilename))
                    {
                        file.WriteLine("cp '/tmp/install/package/{0}' $PARKERDIR/config/kp_config.xml", ShellEscape(System.IO.Path.GetFileName(configFilename)));
                    }
                    else
                    {
                        System.Console.WriteLine("Error: Could not find keypad file {0}.", configFilename);
                    }
                }
                else
                {
                    // delete the keypad file that was previously here
                    file.WriteLine("rm $PARKERDIR/config/kp_config.xml");
                }

                // On QUAMEREL100 only nx_config_quamerel100.xml is copied, and only when wakeups were
                // modified; no sk_config.xml is replaced.
                if (this.m_modifyWakeups)
                {
                    file.WriteLine("if [[ \"${mdlNum}\" == 100 ]]; then");
                    file.WriteLine("  cp '/tmp/install/package/nx_config_quamerel100.xml' $PARKERDIR/config/nx_config_quamerel100.xml");
                    file.WriteLine("fi");
                }

                // Refers to splash.bmp.gz, the compressed name AddExtraFiles produces.
                if (this.m_includeSplashScreen && System.IO.File.Exists(m_splashScreenFilename))
                {
                    file.WriteLine(
                                string.Format("$PARKERDIR/scripts/update_splash.sh '{0}'", "/tmp/install/package/splash.bmp.gz"));
                }

                if (this.m_enableUSBChange)
                {
                    if (this.m_setUSBHostMode)
                    {
                        file.WriteLine("$PARKERDIR/scripts/update_host.sh");
                    }
                    else
                    {
                        file.WriteLine("$PARKERDIR/scripts/update_device.sh");
                    }
                }

                file.WriteLine("exit 0");
            }

            fileList.Add(result);

            return status;
        }

        private bool CreateRecoveryAppScriptQUAMEREL100(List<string> fileList)
        {
            bool status = true;

            string result = this.m_localWritePath + "\\app.sh";

            using (System.IO.StreamWriter file = new System.IO.StreamWriter(result))
            {
                file.NewLine = "\n";  // required by the sideloader script

                file.WriteLine("#!/bin/sh");
                file.WriteLine("# This file was generated by the QUAMEREL Packager Tool version {0}", m_appVersion.ToString());
                file.WriteLine("");

                file.WriteLine("source /etc/parkervars");
                file.WriteLine("");
                file.WriteLine("modelStr=\"$(cat /proc/device-tree/model)\"");
                file.WriteLine("num=\"${modelStr#*QUAMEREL}\"");
                file.WriteLine("mdlNum=\"${num:0:3}\"");
                file.WriteLine("");
                // Same cocomo setup as the other recovery run script, gated on model 100.
                file.WriteLine("if [[ \"${mdlNum}\" == 100 ]]; then");
                file.WriteLine("  # Enable the backlight.");
                file.WriteLine("  cocomo -o g s 13 1");
                file.WriteLine("  # Enable the 12 VDC power supply.");
                file.WriteLine("  cocomo -o g s 18 1");
                file.WriteLine("  export FB_MULTI_BUFFER=2");
                file.WriteLine("fi");
                file.WriteLine("");

                // start the default CAN services (supersedes will kill the old processes if running)
                file.WriteLine("if [ -f $PARKERDIR/arm/bin/cos ]; then");
                file.WriteLine("  $PARKERDIR/arm/bin/cos -b 250 $PARKERDIR/config/quamerel_default.eds &");
                file.WriteLine("else");
                file.WriteLine("  ifconfig can0 down");
                file.WriteLine("  canconfig can0 bitrate 250000");
                file.WriteLine("  ifconfig can0 up");
                file.WriteLine("  $PARKERDIR/arm/bin/j1939d -a j1939 -c $PARKERDIR/config/j1939.json &");
                file.WriteLine("fi");

                file.WriteLine("");
                file.WriteLine("# Start the Crank application.");
                // Always the unrotated usbapp; there is no model-28 branch here.
                file.WriteLine("cd {0}", "$PARKERDIR/usbapp/");
                file.WriteLine("sbengine {0} &", "$PARKERDIR/usbapp/usbapp.gapp");

            }

            fileList.Add(result);

            return status;
        }

        private bool CreateRecoveryInstallScriptQUAMEREL100(List<string> fileList)
        {
            bool status = true;

            // the file's will always end up in all the same place
            string result = this.m_localWritePath + "\\install.sh";

            using (System.IO.StreamWriter file = new System.IO.StreamWriter(result))
            {
                // it is very important that the file uses "unix" new line characters. the sideload script will
                // write lines one at a time to the remote terminal, and this won't work for the simple shell script otherwise.
                // RPM scripts must still follow the rules for shell scripts (from RPM Howto):
                // "The scripts are interpreted by /bin/sh and may be written in whatever language that this shell can understand "
                file.NewLine = "\n";  // required by the sideloader script

                file.WriteLine("#!/bin/sh");
                file.WriteLine("");
                file.WriteLine("if [ ! -f /etc/parkermin ]; then");
                file.WriteLine("  source /etc/parkervars");
                file.WriteLine("else");
                file.WriteLine("  source /etc/parkermin");
                file.WriteLine("fi");
                file.WriteLine("");
                file.WriteLine("modelStr=\"$(cat /proc/device-tree/model)\"");
                file.WriteLine("num=\"${modelStr#*QUAMEREL}\"");
                file.WriteLine("mdlNum=\"${num:0:3}\"");
                file.WriteLine("echo \"The QUAMEREL model number is ${mdlNum}\"");
                file.WriteLine("");
                // always delete the keypad
                file.WriteLine("rm $PARKERDIR/config/kp_config.xml");

                // Replaced regardless of settings in recovery, unlike the wakeup-gated copy in
                // CreateInstallScriptQUAMEREL100.
                file.WriteLine("if [[ \"${mdlNum}\" == 100 ]]; then");
                file.WriteLine("  cp '/tmp/install/package/nx_config_quamerel100.xml' $PARKERDIR/config/nx_config_quamerel100.xml");
                file.WriteLine("fi");

                if (this.m_includeSplashScreen && System.IO.File.Exists(m_splashScreenFilename))
                {
                    string filename = System.IO.Path.GetFileName(m_splashScreenFilename);
                    file.WriteLine(
                                string.Format("$PARKERDIR/scripts/update_splash.sh '{0}'", ShellEscape("/tmp/install/package/" + filename)));
                }

                file.WriteLine("exit 0");
            }

            fileList.Add(result);

            return status;
        }

        // Private methods
        private void IncrementProgress(int progress, string status)
        {
            m_fileCounter += progress;
            // Integer percent. Example: with 29 files expected and 10 ticked, 10*100/29 gives 34.
            m_buildProgress = ((m_fileCounter * 100) / m_totalNumFiles);

            OnPropertyChanged("buildProgress");
            // An empty name updates only the bar, not the status text.
            if (!status.Equals(""))
            {
                this.m_statusText = "Packaging " + status;
                OnPropertyChanged("statusText");
            }

            // I don't want the progress bar to simply fly to 100%... but slowly...
            Wait(30);
        }

        private int ScanAppSourcePath(string path)
        {
            bool status = true;
            int num = 0;
            // Reset first so a missing path reports 0 bytes rather than the previous scan's size.
            this.m_packageSizeRaw = 0;

            // check to see if the specified crank application source path is actually a file (app was probably built
            //  from a prebuilt application)
            if (System.IO.File.Exists(path))
            {
                // A file path is replaced by its folder, so the count covers the whole application
                // folder.
                path = System.IO.Path.GetDirectoryName(path);

                System.Console.WriteLine("Scanning application files from {0}", path);
            }
            else if (System.IO.Directory.Exists(path))
            {
                System.Console.WriteLine("Scanning application files from {0}", path);
            }
            else
            {
                status = false;
            }

            if (status)
            {
                DirectoryInfo sourceDir = new DirectoryInfo(path);
                FileInfo[] fileList;

                // Searches every depth; the filter below applies to each file found.
                fileList = sourceDir.GetFiles("*", System.IO.SearchOption.AllDirectories);

                foreach (FileInfo file in fileList)
                {
                    // ignore hidden files and debug files
                    if (!file.Name.StartsWith(".") && !file.Name.EndsWith(".gde"))
                    {
                        num++;
                        m_packageSizeRaw = m_packageSizeRaw + (ulong)file.Length;
                    }
                }
            }

            System.Console.WriteLine("Found {0} files using {1} bytes", num, m_packageSizeRaw);

            return num;
        }

        // Static methods
        public static void Wait(int interval)
        {
            // Sleeps on a pool thread while ExecuteWait keeps the UI dispatcher running, so bound
            // progress and status changes are drawn during the pause.
            ExecuteWait(() => System.Threading.Thread.Sleep(interval));
        }

        public static void ExecuteWait(Action action)
        {
            // The nested frame runs the dispatcher's message loop until its Continue flag is
            // cleared.
            DispatcherFrame waitFrame = new DispatcherFrame();

            // Delegate BeginInvoke runs the action on a thread pool thread; the completion
            // callback ends the frame from that thread.
            var asyncResult = action.BeginInvoke(dummy =>
            {
                waitFrame.Continue = false;
            }, null);

            // Blocks here, still processing dispatcher work, until the callback clears Continue.
            Dispatcher.PushFrame(waitFrame);
            // EndInvoke completes the call and rethrows any exception the action raised.
            action.EndInvoke(asyncResult);
        }

        // Properties
        public string statusText
        {
            get { return this.m_statusText; }
            set
            {
                this.m_statusText = value;
                this.OnPropertyChanged("statusText");
            }
        }

        /// <summary>
        /// Read-only; the build methods set the field directly and raise the notification
        /// themselves.
        /// </summary>
        public int buildProgress
        {
            get { return this.m_buildProgress; }
        }

        /// <summary>
        /// The setter always notifies, under selectedDevice, even for an unchanged value, and does
        /// not set m_dataChanged.
        /// </summary>
        public Device device
        {
            get { return this.m_device; }
            set
            {
                this.m_device = value;
                this.OnPropertyChanged("selectedDevice");
            }
        }

        public bool installPrebuiltApp
        {
            get { return this.m_installPrebuiltApp; }
            set
            {
                this.m_installPrebuiltApp = value;
            }
        }

        public string prebuiltAppSourcePath
        {
            get { return this.m_prebuiltAppSourcePath; }
            set
            {
                // Accepts a .quamerel file, or a folder holding one (the first .quamerel that GetFiles
                // returns). Any other value is ignored without a message.
                if (this.m_prebuiltAppSourcePath != value)
                {
                    if (System.IO.File.Exists(value))
                    {
                        if (String.Compare(System.IO.Path.GetExtension(value), ".quamerel", true) == 0)
                        {
                            this.m_prebuiltAppSourcePath = value;
                            // For a file, the source path and the .quamerel file are the same; for
                            // a folder, the folder is kept and m_quamerelFile names the file found
                            // in it.
                            this.m_quamerelFile = this.m_prebuiltAppSourcePath;
                            this.m_dataChanged = true;
                        }
                    }
                    // user wants to load a directory
                    else if (System.IO.Directory.Exists(value))
                    {
                        try
                        {
                            DirectoryInfo sourceDir = new DirectoryInfo(value);
                            FileInfo[] fileList = sourceDir.GetFiles();

                            foreach (FileInfo file in fileList)
                            {
                                if (String.Compare(System.IO.Path.GetExtension(file.Name), ".quamerel", true) == 0)
                                {
                                    this.m_prebuiltAppSourcePath = value;
                                    this.m_dataChanged = true;

                                    this.m_quamerelFile = file.FullName;
                                    System.Console.WriteLine("Found quamerel file: {0}", this.m_quamerelFile);

                                    break;
                                }
                            }
                        }
                        catch (IOException e)
                        {
                            System.Console.WriteLine("Exception occurred when searching for a quamerel file: {0}", e.ToString());
                        }
                    }                    
                }
            }
        }

        public string crankAppSourcePath
        {
            get { return this.m_crankAppSourcePath; }
            set
            {
                // Only a .gapp file or a folder holding one is accepted; anything else is ignored
                // and the old path stays. Acceptance loads that location's .packinglist at once,
                // so stored settings overwrite current ones.
                if (this.m_crankAppSourcePath != value)
                {
                    //check if this.crank_src_folder contains more than full paths to gapp file
                    if (System.IO.File.Exists(value))
                    {
                        //check if passed value is a gapp file
                        if (String.Compare(System.IO.Path.GetExtension(value), ".gapp", true) == 0)
                        {
                            this.m_crankAppSourcePath = value;
                            this.m_gappFile = this.m_crankAppSourcePath;
                            this.m_dataChanged = true;

                            this.LoadPackingList(System.IO.Path.GetDirectoryName(this.m_crankAppSourcePath) + "\\.packinglist");
                        }
                    }
                    // the crank source path is not a file, so see if its a directory
                    else if (System.IO.Directory.Exists(value))
                    {
                        try
                        {
                            DirectoryInfo sourceDir = new DirectoryInfo(value);
                            FileInfo[] fileList = sourceDir.GetFiles();

                            foreach (FileInfo file in fileList)
                            {
                                // The first .gapp file GetFiles returns is used; GetFiles
                                // guarantees no particular order.
                                if (String.Compare(System.IO.Path.GetExtension(file.Name), ".gapp", true) == 0)
                                {
                                    this.m_crankAppSourcePath = value;
                                    this.m_dataChanged = true;

                                    this.m_gappFile = file.FullName;
                                    System.Console.WriteLine("Found gapp file: {0}", this.m_gappFile);

                                    // look for the project file
                                    this.LoadPackingList(this.m_crankAppSourcePath + "\\.packinglist");
                                    break;
                                }
                            }
                        }
                        catch (IOException e)
                        {
                            System.Console.WriteLine("Exception occurred when searching for a gapp file: {0}", e.ToString());
                        }
                    }
                }
            }
        }

        public string packageFilename
        {
            get { return this.m_packageFilename; }
            set
            {
                if (this.m_packageFilename != value)
                {
                    this.m_packageFilename = value;

                    this.m_dataChanged = true;

                    this.OnPropertyChanged("packageFilename");
                }
            }
        }

        /// <summary>
        /// Only stored and marked as changed; SavePackingList does not write it.
        /// </summary>
        public bool overwriteChecked
        {
            get { return this.m_overwriteChecked; }
            set
            {
                if (this.m_overwriteChecked != value)
                {
                    this.m_overwriteChecked = value;

                    this.m_dataChanged = true;
                }
            }
        }

        /// <summary>
        /// Like overwriteChecked, kept in memory only and not written to the packing list.
        /// </summary>
        public bool autoStartChecked
        {
            get { return this.m_autoStartChecked; }
            set
            {
                if (this.m_autoStartChecked != value)
                {
                    this.m_autoStartChecked = value;

                    this.m_dataChanged = true;
                }
            }
        }

        public string keypad
        {
            get { return this.m_keypad; }
            set
            {
                if (this.m_keypad != value)
                {
                    this.m_keypad = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("keypad");
                }
            }
        }

        public int analogSampleRate_us
        {
            get { return this.m_analogSampleRate; }
            set
            {
                if (this.m_analogSampleRate != value)
                {
                    // Clamped to the 10000 minimum, but only when the value differs from the
                    // current one. Example: setting 5000 while 1000000 is held stores 10000.
                    if (value < 10000)
                    {
                        value = 10000;
                    }
                    this.m_analogSampleRate = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("analogSampleRate_us");
                    // Also raised under analogSampleRate for views bound to that name.
                    OnPropertyChanged("analogSampleRate");
                }
            }
        }

        public int portrait
        {
            get { return this.m_portrait; }
            set
            {
                if (this.m_portrait != value)
                {
                    this.m_portrait = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("portrait");
                    OnPropertyChanged("orientation");
                }
            }
        }

        public string encoder
        {
            get { return this.m_encoder; }
            set
            {
                if (this.m_encoder != value)
                {
                    this.m_encoder = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("encoder");
                }
            }
        }

        public List<string> validEncoders
        {
            get
            {
                // A new list on every read. "Frequency Input GPIO9" is offered only for QUAMEREL50 and
                // PF2, so changing the device can leave the current encoder outside this list.
                List<string> encoderOptions = new List<string>();

                encoderOptions.Add("None");
                encoderOptions.Add("Encoder X4 GPIO9/10");
                encoderOptions.Add("Encoder X1 GPIO9/10");

                switch (this.m_device)
                {
                    case Device.QUAMEREL50:
                    case Device.PF2:
                        encoderOptions.Add("Frequency Input GPIO9");
                        break;
                }

                return encoderOptions;
            }
        }

        public string sbengineOptions
        {
            get { return this.m_sbengineOptions; }
            set
            {
                if (this.m_sbengineOptions != value)
                {
                    this.m_sbengineOptions = value;
                    this.m_dataChanged = true;
                    this.OnPropertyChanged("sbengineOptions");
                }
            }
        }

        public bool modifyWakeups
        {
            get { return this.m_modifyWakeups; }
            set
            {
                if (this.m_modifyWakeups != value)
                {
                    this.m_modifyWakeups = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("modifyWakeups");
                    OnPropertyChanged("wakeupList");
                }
            }
        }

        public WakeupSourceList wakeups
        {
            get { return this.m_wakeups; }
            set
            {
                // Compares bitfield and serialized edges, then copies both into the existing list
                // instead of keeping value, so later changes to value do not reach this package.
                if (m_wakeups.bitfield != value.bitfield || m_wakeups.SerializeEdges() != value.SerializeEdges())
                {
                    m_wakeups.bitfield = value.bitfield;
                    m_wakeups.DeserializeEdges(value.SerializeEdges());
                    this.m_dataChanged = true;
                    OnPropertyChanged("wakeupList");
                    OnPropertyChanged("wakeups");
                }
            }
        }

        public int sleepModeTimeout
        {
            get { return this.m_sleepModeTimeout; }
            // Unlike most setters, this neither compares nor sets m_dataChanged, so a timeout
            // change alone does not make SavePackingList write.
            set
            {
                this.m_sleepModeTimeout = value;
                OnPropertyChanged("sleepModeTimeout");
            }
        }

        public bool includeSplashScreen
        {
            get { return this.m_includeSplashScreen; }
            set
            {
                if (this.m_includeSplashScreen != value)
                {
                    this.m_includeSplashScreen = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("includeSplashScreen");
                }
            }
        }

        public string splashScreenFilename
        {
            get { return this.m_splashScreenFilename; }
            set
            {
                if (this.m_splashScreenFilename != value)
                {
                    this.m_splashScreenFilename = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("splashScreenFilename");
                }
            }
        }

        public bool includeSystemFile
        {
            get { return this.m_includeSystemFile; }
            set
            {
                if (this.m_includeSystemFile != value)
                {
                    this.m_includeSystemFile = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("includeSystemFile");
                }
            }
        }

        public string systemUpdateFilename
        {
            get { return this.m_systemUpdateFilename; }
            set
            {
                if (this.m_systemUpdateFilename != value)
                {
                    this.m_systemUpdateFilename = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("systemUpdateFilename");
                }
            }
        }

        public bool enableCAN1
        {
            get { return this.m_enableCAN1; }
            set
            {
                if (this.m_enableCAN1 != value)
                {
                    this.m_enableCAN1 = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("enableCAN1");
                }
            }
        }

        public bool enableCAN2
        {
            get { return this.m_enableCAN2; }
            set
            {
                if (this.m_enableCAN2 != value)
                {
                    this.m_enableCAN2 = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("enableCAN2");
                }
            }
        }

        /// <summary>
        /// Not checked against validCANBitrates here; only LoadPackingList applies that list.
        /// </summary>
        public int bitrateCAN1
        {
            get { return this.m_bitrateCAN1; }
            set
            {
                if (this.m_bitrateCAN1 != value)
                {
                    this.m_bitrateCAN1 = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("bitrateCAN1");
                }
            }
        }

        public int bitrateCAN2
        {
            get { return this.m_bitrateCAN2; }
            set
            {
                if (this.m_bitrateCAN2 != value)
                {
                    this.m_bitrateCAN2 = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("bitrateCAN2");
                }
            }
        }

        public bool enableCANopen
        {
            get { return this.m_enableCANopen; }
            set
            {
                if (this.m_enableCANopen != value)
                {
                    this.m_enableCANopen = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("enableCANopen");
                }
            }
        }

        public string CANopenFilename
        {
            get { return this.m_CANopenFilename; }
            set
            {
                if (this.m_CANopenFilename != value)
                {
                    this.m_CANopenFilename = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("CANopenFilename");
                }
            }
        }

        public bool enableGenericCAN
        {
            get { return this.m_enableGenericCAN; }
            set
            {
                if (this.m_enableGenericCAN != value)
                {
                    this.m_enableGenericCAN = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("enableGenericCAN");
                }
            }
        }

        public string GenericCANFilename
        {
            get { return this.m_GenericCANFilename; }
            set
            {
                if (this.m_GenericCANFilename != value)
                {
                    this.m_GenericCANFilename = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("GenericCANFilename");
                }
            }
        }

        public bool enableJ1939
        {
            get { return this.m_enableJ1939; }
            set
            {
                if (this.m_enableJ1939 != value)
                {
                    this.m_enableJ1939 = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("enableJ1939");
                }
            }
        }

        public string J1939Filename
        {
            get { return this.m_J1939Filename; }
            set
            {
                if (this.m_J1939Filename != value)
                {
                    this.m_J1939Filename = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("J1939Filename");
                }
            }
        }

        public bool enableUSBChange
        {
            get { return this.m_enableUSBChange; }
            set
            {
                if (this.m_enableUSBChange != value)
                {
                    this.m_enableUSBChange = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("enableUSBChange");
                    OnPropertyChanged("changeUSBMode");
                }
            }
        }

        public bool setUSBHostMode
        {
            get { return this.m_setUSBHostMode; }
            set
            {
                if (this.m_setUSBHostMode != value)
                {
                    this.m_setUSBHostMode = value;
                    this.m_dataChanged = true;
                    OnPropertyChanged("setUSBHostMode");
                    OnPropertyChanged("newUSBMode");
                }
            }
        }

        /// <summary>
        /// Overrides the NUnit detection made in the constructor.
        /// </summary>
        public bool suppressDialogs
        {
            get { return this.m_suppressDialogs; }
            set
            {
                this.m_suppressDialogs = value;
            }
        }

        public string encryptionKey
        {
            get { return this.m_encryptionKey; }
            // Always marks the data changed and notifies, even for an unchanged value; the
            // notification name is encryptKey.
            set
            {
                this.m_encryptionKey = value;
                this.m_dataChanged = true;
                OnPropertyChanged("encryptKey");
            }
        }
    }
}
