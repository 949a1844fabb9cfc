using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;

namespace POSDemo
{
    public class POSSettings
    {
        public int ComPort;                 // COM1 - COM8
        public string LocalizationFile;     // Filename of linguistic/localization file

        // Constructor - Sets to default settings, then reads config file to set most
        //   of the settings.
        public POSSettings()
        {
            UseDefaultSettings();
            ReadSettings();
        }

        // Reads settings from configuration file, returns true unless an error occurs
        public bool ReadSettings()
        {
            bool result = true;
            XmlTextReader h = null;

            // Open file
            try
            {
                h = new XmlTextReader("Settings.xml");
                h.XmlResolver = null;
                h.ReadStartElement("Settings");

                // Loop: Read till the end of the XML file or exception
                while (h.Read())
                {
                    // CustomerDisplay -- Node found?
                    if ((h.NodeType == XmlNodeType.Element) &&
                        (h.Name == "CustomerDisplay") &&
                        (h.AttributeCount > 0))
                    {
                        // COMPort -- Attribute?
                        if (h.GetAttribute("COMPort") != null) ComPort = int.Parse(h.GetAttribute("COMPort"));
                    }

                    // Localization -- Node found?
                    if ((h.NodeType == XmlNodeType.Element) &&
                        (h.Name == "Localization") &&
                        (h.AttributeCount > 0))
                    {
                        // File -- Attribute?
                        if (h.GetAttribute("File") != null) LocalizationFile = h.GetAttribute("File");
                    }
                }
                // Close the file
                h.Close();
            }
            // Most likely file does not exist or is invalid
            catch (Exception e)
            {
                if (h != null) h.Close();

                // Build message box with exception information
                string s = e.Message + "\n";
                s += "Default settings being used... \n";
                s = s + "Module: " + e.Source + "\n";
                s = s + "Stack: " + e.StackTrace + "\n";

                MessageBox.Show(s, "Exception Occured",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                Console.WriteLine("Error occured: " + e.Message);
                // Use defaults settings and re-write file
                UseDefaultSettings();
                WriteSettings();
                // Set result value
                result = false;
            }
            finally
            {
                // Done, close xml file if open
                if (h != null) h.Close();
            }
            // Return result value
            return result;
        }

        // Writes settings to configuration file, returns true unless an error occurs
        public bool WriteSettings()
        {
            // Init data strings
            string f = "Settings.xml";
            
            // Open file for writing
            try
            {
                // New XML writer
                XmlTextWriter t = new XmlTextWriter(f, System.Text.Encoding.UTF8);
                // Indent element children
                t.Formatting = Formatting.Indented;

                // Write header
                t.WriteStartDocument();

                // Write header comments
                t.WriteComment("Settings used by the Obsalin POS demo. Can be edited by hand.");
                t.WriteComment("Only edit what you see on the inside of a pair of quotation marks.");
                t.WriteComment("Do not add or remove any lines from this file.");
                t.WriteComment("Customer Display Values:");
                t.WriteComment("    COMPort     - Serial port for the customer display: COM1 through COM8");
                t.WriteComment("Localization Values:");
                t.WriteComment("    File        - Name of the localization file, like 'English.xml' or 'Deutsch.xml'");

                // Open main "Settings" element
                t.WriteStartElement("Settings");

                    // Open "CustomerDisplay" element, and write it as necessary, then close the element
                    t.WriteStartElement("CustomerDisplay");
                    t.WriteAttributeString("COMPort", ComPort.ToString());
                    t.WriteEndElement();

                    // Open "Localization" element, and write it as necessary, then close the element
                    t.WriteStartElement("Localization");
                    t.WriteAttributeString("File", LocalizationFile);
                    t.WriteEndElement();

                // Close main "Settings" element
                t.WriteEndElement();

                // Write footer
                t.WriteEndDocument();

                // Done, close file
                t.Close();
            }
            catch (Exception e)
            {
                // Build message box with exception information
                string s = e.Message + "\n";
                s = s + "Module: " + e.Source + "\n";
                s = s + "Stack: " + e.StackTrace + "\n";

                MessageBox.Show(s, "Exception Occured",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                Console.WriteLine("Error occured: " + e.Message);
                return false;
            }
            return true;
        }

        // Set all hard coded default settings
        public void UseDefaultSettings()
        {
            this.ComPort = 4; // Customer display on COM4
            this.LocalizationFile = "English.xml";
        }
    }
}
