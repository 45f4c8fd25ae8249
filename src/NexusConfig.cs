using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Linq;
using System.Reflection;
using System.Windows.Media.Effects;
using System.Xml;

namespace IxdeLio
{
    /// <summary>
    /// Writes device configuration files into the destination folder, either by editing a template
    /// from the source folder or, for keypad files, from scratch. Each Generate method returns true
    /// only once its file is saved, and appends the written path to fileList when one is given.
    /// </summary>
    public class NexusConfig
    {
        /// <summary>
        /// Loop bound in the QUAMEREL70 and QUAMEREL100 generators; both input tables and the wakeups list
        /// must have at least this many entries.
        /// </summary>
        public const int NUM_QUAMEREL_WAKEUP_INPUTS = 13;

        /// <summary>
        /// Values run 0 to 12, so Count equals NUM_QUAMEREL_WAKEUP_INPUTS.
        /// </summary>
        public enum WakeupSourceNames
        {
            GPIO1 = 0,
            GPIO2,
            GPIO3,
            GPIO4,
            GPIO5,
            GPIO6,
            GPIO7,
            GPIO8,
            GPIO9,
            GPIO10,
            Touch,
            CAN1,
            CAN2,
            Count, // always last
        };

        /// <summary>
        /// Element names for the six columns of QUAMEREL70_Inputs; position k names column k.
        /// </summary>
        private static readonly string[] QUAMEREL70_KeyNames = new string[]{
            "index",
            "bit_def",
            "enabled",
            "maskable",
            "rising",
            "falling",
        };

        private static readonly string[] QUAMEREL100_KeyNames = new string[]{
            "index",
            "bit_def",
            "enabled",
            "maskable",
            "rising",
            "falling",
        };

        /// <summary>
        /// Rows are read by wakeup position i. Bit Def holds each power of two from 1 to 4096
        /// exactly once, so the 13 values share no bits and sum to 8191. The index column is 0 to
        /// 12 with rows 10 and 11 swapped; enabled is always 1 and maskable always 0.
        /// </summary>
        private static readonly int[,] QUAMEREL70_Inputs = 
        { 
            // Index    Bit Def     enabled     maskable    Rising  Falling
            { 0,    32,     1,          0,          1,      1},     //GPIO1
            { 1,     2,     1,          0,          1,      1},     //GPIO2
            { 2,     4,     1,          0,          1,      1},     //GPIO3
            { 3,     8,     1,          0,          1,      1},     //GPIO4
            { 4,    16,     1,          0,          1,      1},     //GPIO5
            { 5,     1,     1,          0,          1,      1},     //GPIO6
            { 6,    64,     1,          0,          1,      1},     //GPIO7
            { 7,   128,     1,          0,          1,      1},     //GPIO8
            { 8,   256,     1,          0,          1,      1},     //GPIO9
            { 9,  4096,     1,          0,          1,      1},     //GPIO10
           {11,   512,     1,          0,          1,      1},     //AVR CAN 1
           {10,  1024,     1,          0,          1,      1},     //AVR CAN 2
           {12,  2048,     1,          0,          1,      1}      //Touch Screen
        };

        /// <summary>
        /// Same values as QUAMEREL70_Inputs; it must keep at least NUM_QUAMEREL_WAKEUP_INPUTS rows, since the
        /// QUAMEREL100 loop reads rows 0 to 12.
        /// </summary>
        private static readonly int[,] QUAMEREL100_Inputs = 
        { 
            // Index    Bit Def     enabled     maskable    Rising  Falling
            { 0,    32,     1,          0,          1,      1},     //GPIO1
            { 1,     2,     1,          0,          1,      1},     //GPIO2
            { 2,     4,     1,          0,          1,      1},     //GPIO3
            { 3,     8,     1,          0,          1,      1},     //GPIO4
            { 4,    16,     1,          0,          1,      1},     //GPIO5
            { 5,     1,     1,          0,          1,      1},     //GPIO6
            { 6,    64,     1,          0,          1,      1},     //GPIO7
            { 7,   128,     1,          0,          1,      1},     //GPIO8
            { 8,   256,     1,          0,          1,      1},     //GPIO9
            { 9,  4096,     1,          0,          1,      1},     //GPIO10
           {11,   512,     1,          0,          1,      1},     //AVR CAN 1
           {10,  1024,     1,          0,          1,      1},     //AVR CAN 2
           {12,  2048,     1,          0,          1,      1}      //Touch Screen
        };

        /// <summary>
        /// Column 1 is matched against the wkup_id text in the QUAMEREL28, QUAMEREL50 and PF2 templates;
        /// column 0 is not read by this class. Each source ID 0 to 12 appears once, so at most one
        /// position edits a given entry.
        /// </summary>
        private static readonly int[,] QUAMEREL50_Inputs =
        { 
            // Index    Wakeup Source ID
            { 0,    2},     //GPIO1
            { 1,    3},     //GPIO2
            { 2,    4},     //GPIO3
            { 3,    5},     //GPIO4
            { 4,    6},     //GPIO5
            { 5,    7},     //GPIO6
            { 6,    8},     //GPIO7
            { 7,    9},     //GPIO8
            { 8,    11},     //GPIO9
            { 9,   12},     //GPIO10
            {11,   10},     //AVR CAN 1
            {10,   0},      //AVR CAN 2
            {12,   1},      // Touch screen
        };

        /// <summary>
        /// Text form used in the QUAMEREL28, QUAMEREL50 and PF2 files; the QUAMEREL70 and QUAMEREL100 files use 1 and 0
        /// instead.
        /// </summary>
        private static readonly string WAKEUP_ENABLED = "true";
        private static readonly string WAKEUP_DISABLED = "false";
        // the config file used by the QUAMEREL28
        private static readonly string QUAMEREL28_ORIG_CONFIG_FILE = "sk_config_quamerel28.xml";
        // the config file used by the QUAMEREL50
        private static readonly string QUAMEREL50_ORIG_CONFIG_FILE = "sk_config_quamerel50.xml";
        // the config file for the PF2
        private static readonly string PF2_ORIG_CONFIG_FILE = "sk_config_pf2.xml";
        // the config file for the QUAMEREL70, sent from this script to the user manipulated file name
        private static readonly string QUAMEREL70_ORIG_CONFIG_FILE = "nx_config_quamerel70.xml";
        // the config file for the QUAMEREL100, sent from this script to the user manipulated file name
        private static readonly string QUAMEREL100_ORIG_CONFIG_FILE = "nx_config_quamerel100.xml";
        // the config file used by the QUAMEREL28
        private static readonly string QUAMEREL28_DEST_CONFIG_FILE = "sk_config_quamerel28.xml";
        // the config file used by the QUAMEREL50
        private static readonly string QUAMEREL50_DEST_CONFIG_FILE = "sk_config_quamerel50.xml";
        // the config file for the PF2
        private static readonly string PF2_DEST_CONFIG_FILE = "sk_config_pf2.xml";
        // the config file for the QUAMEREL70, sent from this script to the user manipulated file name
        private static readonly string QUAMEREL70_DEST_CONFIG_FILE = "nx_config_quamerel70.xml";
        // the keypad config file for the QUAMEREL70, sent from this script to the user manipulated file name
        private static readonly string QUAMEREL70_DEST_KEYPAD_FILE = "kp_config_quamerel70.xml";
        // the config file for the QUAMEREL100, sent from this script to the user manipulated file name
        private static readonly string QUAMEREL100_DEST_CONFIG_FILE = "nx_config_quamerel100.xml";
        // the keypad config file for the QUAMEREL100, sent from this script to the user manipulated file name
        private static readonly string QUAMEREL100_DEST_KEYPAD_FILE = "kp_config_quamerel100.xml";
        // string used to denote an fin encoder
        private static readonly string QUAMEREL_FIN_KEY = "fin";

        /// <summary>
        /// mappings of GUI encoder names to config file quadrature definition
        /// NOTE: not bidirectional since strings are case sensitive.
        /// </summary>
        public static Dictionary<string, string> EncoderLookup = new Dictionary<string, string>()
        {
            { "Encoder X1 GPIO9/10", "one" },
            { "one", "Encoder X1 GPIO9/10"},
            { "X2", "two"},
            { "two", "X2"},
            { "Encoder X4 GPIO9/10", "four" },
            { "four", "Encoder X4 GPIO9/10" },
            { "None", "none" },
            { "none", "None" },
            { "Frequency Input GPIO9", QUAMEREL_FIN_KEY },
            { QUAMEREL_FIN_KEY, "Frequency Input GPIO9" }
        };
        
        private string m_sourcePath = string.Empty;
        private string m_destPath = string.Empty;

        private Version m_appVersion;

        /// <summary>
        /// NexusConfig
        /// 
        /// the constructor for the NexusConfig class.  takes the source(orig) and destination
        /// paths of the configuration files
        /// 
        /// </summary>
        /// <param name="SourcePath"></param>
        /// <param name="DestPath"></param>
        public NexusConfig( string SourcePath, string DestPath )
        {
            m_sourcePath = SourcePath;
            m_destPath = DestPath;
            // Paths are joined by plain concatenation, so a trailing backslash is forced. A null
            // path throws here, outside any catch; an empty one becomes "\", the root of the
            // current drive.
            if (!m_sourcePath.EndsWith("\\"))
            {
                m_sourcePath += "\\";
            }
            if (!m_destPath.EndsWith("\\"))
            {
                m_destPath += "\\";
            }

            // Version of the executing assembly, stamped into each modified template as an XML
            // comment.
            Assembly assembly = Assembly.GetExecutingAssembly();
            m_appVersion = assembly.GetName().Version;
        }

        /// <summary>
        /// GenerateQUAMEREL28Files
        /// 
        /// Generate the configuration file for the QUAMEREL28 based on a file pulled from the
        /// common source list
        /// 
        /// </summary>
        /// <param name="wakeups"></param>
        /// <param name="sampleRate"></param>
        /// <param name="fileList"></param>
        /// <returns></returns>
        public bool GenerateQUAMEREL28Files( WakeupSourceList wakeups, int sampleRate, List<string> fileList )
        {
            // Edits the QUAMEREL28 template's wakeup entries in place and adds the sample rate, written
            // as given with no range check.
            bool bRetVal = false;
            try
            {
                XDocument xmlDoc = XDocument.Load(m_sourcePath + QUAMEREL28_ORIG_CONFIG_FILE);
                XComment xmlComment = new XComment("This file was modified by the QUAMEREL Packager Tool version " + m_appVersion.ToString());
                // Added before the edits; they change existing entries only, so the comment stays
                // the last child of Root.
                xmlDoc.Root.Add(xmlComment);
                // update this with the new data obtained from the meta data
                for (int i = 0; (i < wakeups.Count); i++)
                {
						WakeupSourceItem item = wakeups.ElementAt( i );
                    // Position i is tied to a device entry through column 1 of QUAMEREL50_Inputs,
                    // compared as text with wkup_id; for i = 8 the entry with wkup_id "11" is
                    // edited. Single throws InvalidOperationException when no entry or more than
                    // one matches, and only that position is then skipped. A wakeups list longer
                    // than the 13 table rows raises a different exception that this catch does not
                    // take, so the whole file fails.
                    try
                    {
                        // use the wakeup_id to find the array entry
                        XElement item_xml = xmlDoc.Root.Elements("PowerManagementEntries").Elements("Entry").
                            Where( ( XElement e ) => e.Element("wkup_id").Value == QUAMEREL50_Inputs[i, 1].ToString() ).Single();

                        // Bit i of wakeups.bitfield decides the state here, not item.enabled; with
                        // bitfield 5 (binary 101), positions 0 and 2 are enabled and all others
                        // disabled.
                        if ( ( 1 << i ) == ( wakeups.bitfield & ( 1 << i ) ) )
                        {
                            item_xml.Element("enabled").Value = WAKEUP_ENABLED;
                            item_xml.Element("rising").Value = ( item.isRising ? "true" : "false" );
                            item_xml.Element("falling").Value = ( item.isFalling ? "true" : "false" );
                        }
                        else
                        {
                            // A disabled entry is always written with both edges false, whatever
                            // the item holds.
                            item_xml.Element("enabled").Value = WAKEUP_DISABLED;
                            item_xml.Element("rising").Value = "false";
                            item_xml.Element("falling").Value = "false";
                        }
                    }
                    catch (System.InvalidOperationException)
                    {
                        // Do nothing
                    }
                }

                // update the sample rate info
                XElement adc_xml = xmlDoc.Root.Elements("AdcEntries").Single();
                // Appends rather than replaces. A missing or duplicated AdcEntries makes Single
                // throw and the method return false.
                adc_xml.Add( new XElement( "SampleRate", sampleRate.ToString() ) );

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.OmitXmlDeclaration = true;
		// Output uses LF line endings and no XML declaration, whatever the Windows default newline
		// is.
		settings.NewLineChars = "\n";
                settings.Indent = true;
                // Source and destination names are the same, so when both paths are equal the
                // template itself is overwritten.
                using (XmlWriter writer = XmlWriter.Create(m_destPath + QUAMEREL28_DEST_CONFIG_FILE, settings))
                {
                    xmlDoc.Save(writer);
                    if (fileList != null)
                    {
                        fileList.Add(m_destPath + QUAMEREL28_DEST_CONFIG_FILE);
                    }
                    // fileList may be null; the path is recorded only after Save returns without
                    // throwing.
                    bRetVal = true;
                }

            }
            catch (Exception ex)
            {
                // Every failure, from a missing template to a missing element, ends here; the
                // caller sees only false.
                Console.WriteLine("ERROR: while modifying the QUAMEREL28 xml configuration file. [{0}]", ex.ToString());
            }
            return bRetVal;
        }

        /// <summary>
        /// GenerateQUAMEREL50Files
        /// 
        /// Generate the configuration file for the QUAMEREL50 based on a file pulled from the
        /// common source list
        /// 
        /// </summary>
        /// <param name="wakeups"></param>
        /// <param name="sampleRate"></param>
        /// <param name="fileList"></param>
        /// <returns></returns>
        public bool GenerateQUAMEREL50Files(Package.Device deviceType, WakeupSourceList wakeups, int sampleRate, string encoderType, int sleepModeTimeout, List<string> fileList)
        {
            bool bRetVal = false;
            string configToLoad;
            string configToSave;
            // PF2 shares this generator with the QUAMEREL50; any device value other than PF2 uses the
            // QUAMEREL50 files.
            if (deviceType == Package.Device.PF2)
            {
                configToLoad = PF2_ORIG_CONFIG_FILE;
                configToSave = PF2_DEST_CONFIG_FILE;
            }
            else
            {
                configToLoad = QUAMEREL50_ORIG_CONFIG_FILE;
                configToSave = QUAMEREL50_DEST_CONFIG_FILE;
            }
            try
            {
                XDocument xmlDoc = XDocument.Load(m_sourcePath + configToLoad);
                XComment xmlComment = new XComment("This file was modified by the QUAMEREL Packager Tool version " + m_appVersion.ToString());
                xmlDoc.Root.Add(xmlComment);
                // update this with the new data obtained from the meta data
                for (int i = 0; (i < wakeups.Count) ; i++)
                {
						WakeupSourceItem item = wakeups.ElementAt( i );
                    // Same lookup as the QUAMEREL28 path, through the QUAMEREL50_Inputs table; a missing or
                    // duplicated wkup_id skips only this position.
                    try
                    {
                        // use the wakeup_id to find the array entry
                        XElement item_xml = xmlDoc.Root.Elements( "PowerManagementEntries" ).Elements( "Entry" ).
                            Where( ( XElement e ) => e.Element( "wkup_id" ).Value == QUAMEREL50_Inputs[i, 1].ToString() ).Single();
                        
                        // Enable state comes from bit i of the bitfield, as in the QUAMEREL28 path.
                        if ((1 << i) == (wakeups.bitfield & (1 << i)))
                        {
                            item_xml.Element("enabled").Value = WAKEUP_ENABLED;
                            item_xml.Element("rising").Value = (item.isRising ? "true" : "false");
                            item_xml.Element("falling").Value = (item.isFalling ? "true" : "false");
                        }
                        else
                        {
                            item_xml.Element("enabled").Value = WAKEUP_DISABLED;
                            item_xml.Element("rising").Value = "false";
                            item_xml.Element("falling").Value = "false";
                        }
                    }
                    catch (System.InvalidOperationException)
                    {
                        // Do nothing
                    }
                }

                // update the sample rate info
                XElement adc_xml = xmlDoc.Root.Elements("AdcEntries").Single();
                // Add appends a new SampleRate child; one already in the template is left
                // alongside it.
                adc_xml.Add(new XElement("SampleRate", sampleRate.ToString()));

                // if a type is passed in, validate the type and set it accordingly
                // also add to the file list
                if (EncoderLookup.ContainsKey(encoderType) && 
                    string.Compare(EncoderLookup[encoderType],EncoderLookup["None"]) != 0)
                {
                    // look up config file type
                    string encoderValue = EncoderLookup[encoderType];
                    // Only names that map to something other than "none" reach here; an unknown
                    // name or "None" takes the else branch and drops EncoderEntries. A null
                    // encoderType throws from ContainsKey and fails the whole file.
                    if (encoderValue.Equals(QUAMEREL_FIN_KEY))
                    {
                        // remove encoder strings and replace on gpio 10, din 0!
                        adc_xml = xmlDoc.Root.Elements("DinEntries").Elements("Entry").
                            Where(e => e.Element("din_id").Value == "0").Single();
                        // The frequency input goes on the DIN entry with din_id "0"; the template
                        // must hold exactly one such entry, or Single throws and no file is
                        // written. The quadrature node is then removed, so this mode leaves no
                        // quadrature setting in the file.
                        adc_xml.Add(new XElement(QUAMEREL_FIN_KEY, "true"));

                        // also, gotta remove encoder quadrature node
                        xmlDoc.Root.Elements("EncoderEntries").Single().Remove();
                    }
                    else
                    {
                        // get the existing encoder list
                        adc_xml = xmlDoc.Root.Elements("EncoderEntries").Single().Elements("EncoderQuadrature").Single();
                        // Writes the mapped quadrature word, so "Encoder X4 GPIO9/10" becomes
                        // "four". adc_xml is reused here for a different element.
                        adc_xml.Value = encoderValue;
                    }
                }
                else
                {
                    // remove the node, "none" is indicated by the node removal
                    xmlDoc.Root.Elements("EncoderEntries").Single().Remove();
                }

                // set sleep mode timeout for PF2
                if (deviceType == Package.Device.PF2)
                {
                    // Only the PF2 path looks for standby_delay, so the QUAMEREL50 template need not
                    // have one. The timeout is written as a plain decimal integer.
                    adc_xml = xmlDoc.Root.Elements( "PowerManagementEntries" ).Elements( "standby_delay" ).Single();
                    adc_xml.Value = sleepModeTimeout.ToString();
                }

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.OmitXmlDeclaration = true;
                settings.NewLineChars = "\n";
                settings.Indent = true;
                using (XmlWriter writer = XmlWriter.Create(m_destPath + configToSave, settings))
                {
                    xmlDoc.Save(writer);
                    if( fileList != null )
                    {
                        fileList.Add(m_destPath + configToSave );
                    }
                    bRetVal = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ERROR: while modifying the QUAMEREL50 xml configuration file. [{0}]", ex.ToString());
            }
            return bRetVal;

        }

        /// <summary>
        /// GenerateQUAMEREL70Files
        /// 
        /// Generate the configuration file for the QUAMEREL70 based on a file pulled from the
        /// common source list
        /// 
        /// </summary>
        /// <param name="wakeups"></param>
        /// <param name="fileList"></param>
        /// <returns></returns>
        public bool GenerateQUAMEREL70Files(WakeupSourceList wakeups, List<string> fileList)
        {
            bool bRetVal = false;
            try
            {
                XDocument xmlDoc = XDocument.Load(m_sourcePath + QUAMEREL70_ORIG_CONFIG_FILE);
                // update this with the new data obtained from the meta data
                for (int i = 0; (i < NUM_QUAMEREL_WAKEUP_INPUTS); i++)
                {
						// Positions 0 to 12 are read regardless of wakeups.Count, so wakeups must
						// hold at least 13 items; otherwise the exception reaches the outer catch
						// and no file is written.
						WakeupSourceItem item = wakeups.ElementAt( i );
                    // only need to be concerned with the entries that are set
                    if (item.enabled)
                    {
                        int rising = item.isRising ? 1 : 0;
                        int falling = item.isFalling ? 1 : 0;

                        // Disabled items produce no element at all. Table values come from row i,
                        // and edges are written as 1 or 0 rather than the true/false text of the
                        // QUAMEREL28 and QUAMEREL50 files. For i = 10 this writes index 11 and bit_def 512.
                        XElement xmlWakeup = new XElement("WakeupSource",
                            new XElement(QUAMEREL70_KeyNames[0], QUAMEREL70_Inputs[i, 0].ToString()),
                            new XElement(QUAMEREL70_KeyNames[1], QUAMEREL70_Inputs[i, 1].ToString()),
                            new XElement(QUAMEREL70_KeyNames[2], QUAMEREL70_Inputs[i, 2].ToString()),
                            new XElement(QUAMEREL70_KeyNames[3], QUAMEREL70_Inputs[i, 3].ToString()),
                            new XElement(QUAMEREL70_KeyNames[4], rising.ToString()),
                            new XElement(QUAMEREL70_KeyNames[5], falling.ToString()));

                        xmlDoc.Root.Add(xmlWakeup);
                    }
                }
                // Added after the wakeup elements, so the version comment is the last child of
                // Root.
                XComment xmlComment = new XComment("This file was modified by the QUAMEREL Packager Tool version " + m_appVersion.ToString());
                xmlDoc.Root.Add(xmlComment);

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.OmitXmlDeclaration = true;
                settings.NewLineChars = "\n";
                settings.Indent = true;
                using (XmlWriter writer = XmlWriter.Create(m_destPath + QUAMEREL70_DEST_CONFIG_FILE, settings))
                {
                    xmlDoc.Save(writer);
                    if (fileList != null)
                    {
                        fileList.Add(m_destPath + QUAMEREL70_DEST_CONFIG_FILE);
                    }
                    bRetVal = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ERROR: while modifying the QUAMEREL70 xml configuration file. [{0}]", ex.ToString());
            }
            return bRetVal;
        }

        /// <summary>
        /// GenerateDefaultQUAMEREL70KeypadConfig
        /// 
        /// the QUAMEREL70 keypad config file contains only the encoder settings.  to decouple
        /// it from this script, we simply dump an xml text file, and add it to the list of
        /// files. Actual object values are hard coded
        /// 
        /// </summary>
        /// <param name="fileList"></param>
        /// <returns></returns>
        public bool GenerateDefaultQUAMEREL70KeypadConfig(List<string> fileList, string encoder)
        {
            bool bRetVal = false;
            try
            {
                // An encoder name missing from EncoderLookup throws KeyNotFoundException, so no
                // keypad file is written and false is returned.
                string encVal = EncoderLookup[encoder];
                XDocument xmlDoc = new XDocument();
                // UseEncoder is false only for the exact, case-sensitive name "None". For "Encoder
                // X4 GPIO9/10" the file holds UseEncoder true and EncoderQuadrature four; for
                // "None", false and none.
                XElement root = new XElement("Root", new XElement("Encoder",
                    new XElement("UseEncoder", ((String.Compare(encoder, "None") != 0) ? "true" : "false" )),
                    new XElement("EncoderQuadrature", encVal)));
                xmlDoc.Add(root);

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.OmitXmlDeclaration = true;
                settings.NewLineChars = "\n";
                settings.Indent = true;
                using (XmlWriter writer = XmlWriter.Create(m_destPath + QUAMEREL70_DEST_KEYPAD_FILE, settings))
                {
                    xmlDoc.Save(writer);
                    if (fileList != null)
                    {
                        fileList.Add(m_destPath + QUAMEREL70_DEST_KEYPAD_FILE);
                    }
                    bRetVal = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ERROR: while generating a default QUAMEREL70 keypad xml configuration file. [{0}]", ex.ToString());
            }
            return bRetVal;

        }

        /// <summary>
        /// GenerateQUAMEREL100Files
        /// 
        /// Generate the configuration file for the QUAMEREL100 based on a file pulled from the
        /// common source list
        /// 
        /// </summary>
        /// <param name="wakeups"></param>
        /// <param name="fileList"></param>
        /// <returns></returns>
        public bool GenerateQUAMEREL100Files(WakeupSourceList wakeups, List<string> fileList)
        {
            bool bRetVal = false;
            try
            {
                XDocument xmlDoc = XDocument.Load(m_sourcePath + QUAMEREL100_ORIG_CONFIG_FILE);
                // update this with the new data obtained from the meta data
                for (int i = 0; (i < NUM_QUAMEREL_WAKEUP_INPUTS); i++)
                {
						// Same 13-item requirement as the QUAMEREL70 path.
						WakeupSourceItem item = wakeups.ElementAt( i );
                    // only need to be concerned with the entries that are set
                    if (item.enabled)
                    {
                        int rising = item.isRising ? 1 : 0;
                        int falling = item.isFalling ? 1 : 0;

                        XElement xmlWakeup = new XElement("WakeupSource",
                            new XElement(QUAMEREL100_KeyNames[0], QUAMEREL100_Inputs[i, 0].ToString()),
                            new XElement(QUAMEREL100_KeyNames[1], QUAMEREL100_Inputs[i, 1].ToString()),
                            new XElement(QUAMEREL100_KeyNames[2], QUAMEREL100_Inputs[i, 2].ToString()),
                            new XElement(QUAMEREL100_KeyNames[3], QUAMEREL100_Inputs[i, 3].ToString()),
                            new XElement(QUAMEREL100_KeyNames[4], rising.ToString()),
                            new XElement(QUAMEREL100_KeyNames[5], falling.ToString()));

                        xmlDoc.Root.Add(xmlWakeup);
                    }
                }
                XComment xmlComment = new XComment("This file was modified by the QUAMEREL Packager Tool version " + m_appVersion.ToString());
                xmlDoc.Root.Add(xmlComment);

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.OmitXmlDeclaration = true;
                settings.NewLineChars = "\n";
                settings.Indent = true;
                using (XmlWriter writer = XmlWriter.Create(m_destPath + QUAMEREL100_DEST_CONFIG_FILE, settings))
                {
                    xmlDoc.Save(writer);
                    if (fileList != null)
                    {
                        fileList.Add(m_destPath + QUAMEREL100_DEST_CONFIG_FILE);
                    }
                    bRetVal = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ERROR: while modifying the QUAMEREL100 xml configuration file. [{0}]", ex.ToString());
            }
            return bRetVal;
        }

        /// <summary>
        /// GenerateDefaultQUAMEREL100KeypadConfig
        /// 
        /// the QUAMEREL100 keypad config file contains only the encoder settings.  to decouple
        /// it from this script, we simply dump an xml text file, and add it to the list of
        /// files. Actual object values are hard coded
        /// 
        /// </summary>
        /// <param name="fileList"></param>
        /// <returns></returns>
        public bool GenerateDefaultQUAMEREL100KeypadConfig(List<string> fileList, string encoder)
        {
            bool bRetVal = false;
            try
            {
                // Same as the QUAMEREL70 keypad file apart from the destination name; an unknown
                // encoder name makes this lookup throw and the method return false.
                string encVal = EncoderLookup[encoder];
                XDocument xmlDoc = new XDocument();
                XElement root = new XElement("Root", new XElement("Encoder",
                    new XElement("UseEncoder", ((String.Compare(encoder, "None") != 0) ? "true" : "false")),
                    new XElement("EncoderQuadrature", encVal)));
                xmlDoc.Add(root);

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.OmitXmlDeclaration = true;
                settings.NewLineChars = "\n";
                settings.Indent = true;
                using (XmlWriter writer = XmlWriter.Create(m_destPath + QUAMEREL100_DEST_KEYPAD_FILE, settings))
                {
                    xmlDoc.Save(writer);
                    if (fileList != null)
                    {
                        fileList.Add(m_destPath + QUAMEREL100_DEST_KEYPAD_FILE);
                    }
                    bRetVal = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ERROR: while generating a default QUAMEREL100 keypad xml configuration file. [{0}]", ex.ToString());
            }
            return bRetVal;
        }
    }
}
