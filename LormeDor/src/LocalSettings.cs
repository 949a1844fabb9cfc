using System;
using System.Xml;
using System.Collections;

namespace LormeDor
{
    public class LocalSettings
    {
        public string NormalFont = "Arial";                 // Font name of the normal font
        public string FancyFont = "Times New Roman";        // Font name of the titles

        private Hashtable lString = new Hashtable();        // array of localized strings

        // Gets the localized string from the hash
        public string GetLocalString(string strId)
        {
            if (lString.Contains(strId))
                return (string)lString[strId];
            else
                return "Missing";
        }

        // Reads localization file into settings, returns true unless an error occurs
        public bool ReadSettings(string localizationFile)
        {
            XmlTextReader h = null;
            try
            {
                // Open file
                h = new XmlTextReader(localizationFile);
                h.XmlResolver = null;
                h.ReadStartElement("LocalSettings");

                // Loop: Read till the end of the XML file or exception
                while (h.Read())
                {
                    // Fonts -- Node found?
                    if ((h.NodeType == XmlNodeType.Element) &&
                        (h.Name == "Fonts") &&
                        (h.AttributeCount > 0))
                    {
                        if (h.GetAttribute("Normal") != null) this.NormalFont = h.GetAttribute("Normal");
                        if (h.GetAttribute("Fancy") != null) this.FancyFont = h.GetAttribute("Fancy");
                    }

                    // String -- Node found?
                    else if ((h.NodeType == XmlNodeType.Element) &&
                        (h.Name == "String") &&
                        (h.GetAttribute("Id") != null) &&
                        (h.GetAttribute("Value") != null))
                    {
                        lString[h.GetAttribute("Id")] = h.GetAttribute("Value");
                    }
                }
            }
            // Most likely file does not exist or is invalid: what was read is kept
            catch (Exception e)
            {
                Console.WriteLine("Error reading the " + localizationFile + " file: " + e.Message);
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
