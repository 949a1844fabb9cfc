using System;
using System.Xml;

namespace LormeDor
{
    public class Settings
    {
        public string LocalizationFile;     // Filename of linguistic/localization file

        // Constructor - Sets to default settings, then reads config file
        public Settings()
        {
            LocalizationFile = "English.xml";
            ReadSettings();
        }

        // Reads settings from configuration file, returns true unless an error occurs
        private bool ReadSettings()
        {
            XmlTextReader h = null;
            try
            {
                h = new XmlTextReader("Settings.xml");
                h.XmlResolver = null;
                h.ReadStartElement("Settings");

                // Loop: Read till the end of the XML file or exception
                while (h.Read())
                {
                    // Localization -- Node found?
                    if ((h.NodeType == XmlNodeType.Element) &&
                        (h.Name == "Localization") &&
                        (h.AttributeCount > 0))
                    {
                        // File -- Attribute?
                        if (h.GetAttribute("File") != null) LocalizationFile = h.GetAttribute("File");
                    }
                }
            }
            // Most likely file does not exist or is invalid: the default is kept
            catch (Exception e)
            {
                Console.WriteLine("Error occured: " + e.Message);
                return false;
            }
            finally
            {
                // Done, close xml file if open
                if (h != null) h.Close();
            }
            return true;
        }
    }
}
