using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections;
using System.Windows.Forms;

namespace POSDemo
{
    public class LocalSettings
    {
        public string CurrencySymbol;       // The Local currency, like $ in the U.S. or E in Germany
        public string TaxName;              // Name of tax on the receipt, like Tax or Vat
        public float TaxRate;               // Rate of the surcharge, in whole percentage format
        public TaxDisplayMode TaxMode;      // Is the tax included in the displayed price, or not

        public string NormalFont;           // Font name of the normal font
        public string MenuFont;             // Font name of the sales screen menu
        public string DisplayFont;          // Font name of the numeric 2 line LED display
        public string TapeFont;             // Font name of the ticker tape display

        public Hashtable lString = new Hashtable();       // array of localized strings

        public string[] MenuTitle;          // Headers/Titles for the menu data
        public MenuItem[,] MenuData;        // Menu data of items to show on the sales screen

        public enum TaxDisplayMode { NotIncluded, Included };   // Tax modes used in TaxMode, above

        private string LocalizationFile = "English.xml";        // File name of localizations
        private string attribute;           // Temporary vars used during file loading/writing
        private string value;

        // Constructor - Sets to default settings
        public LocalSettings()
        {
            UseDefaultSettings();
        }

        // Gets the localized string from the hash
        public string GetLocalString(string strId)
        {
            if (lString.Contains(strId))
                return (string)lString[strId];
            else
                return "Missing";
        }

        // Reads localizatio file into settings
        public bool ReadSettings()
        {
            bool result = true;
            XmlTextReader h = null;

            int menuPage = -1;          // First valid item will be zero (init to -1)
            int menuItem = -1;          // First valid item will be zero (init to -1)

            // Grab local setting if it is not null
            if (Main.settings.LocalizationFile != null)
                LocalizationFile = Main.settings.LocalizationFile;

            try
            {
                // Open file
                h = new XmlTextReader(LocalizationFile);
                h.XmlResolver = null;
                h.ReadStartElement("LocalSettings");

                // Loop: Read till the end of the XML file or exception
                while (h.Read())
                {
                    value = ("--- Not Read ---");

                    // Currency -- Node found?
                    if ((h.NodeType == XmlNodeType.Element) &&
                        (h.Name == "Currency") &&
                        (h.AttributeCount > 0))
                    {
                        // CurrencySymbol -- Attribute?
                        attribute = "CurrencySymbol";
                        if (h.GetAttribute(attribute) != null)
                            this.CurrencySymbol = h.GetAttribute(attribute);

                        // TaxName -- Attribute?
                        attribute = "TaxName";
                        if (h.GetAttribute(attribute) != null)
                            this.TaxName = h.GetAttribute(attribute);

                        // TaxRate -- Attribute?
                        attribute = "TaxRate";
                        if (h.GetAttribute(attribute) != null)
                        {
                            value = h.GetAttribute(attribute);
                            this.TaxRate = float.Parse(value);
                        }

                        // TaxMode -- Attribute?
                        attribute = "TaxMode";
                        if (h.GetAttribute(attribute) != null)
                        {
                            value = h.GetAttribute(attribute);
                            this.TaxMode = (TaxDisplayMode)
                                Enum.Parse(typeof(TaxDisplayMode), value);
                        }
                    }

                    // Fonts -- Node found?
                    if ((h.NodeType == XmlNodeType.Element) &&
                        (h.Name == "Fonts") &&
                        (h.AttributeCount > 0))
                    {
                        // Normal -- Attribute?
                        attribute = "Normal";
                        if (h.GetAttribute(attribute) != null)
                            this.NormalFont = h.GetAttribute(attribute);

                        // Menu -- Attribute?
                        attribute = "Menu";
                        if (h.GetAttribute(attribute) != null)
                            this.MenuFont = h.GetAttribute(attribute);

                        // Display -- Attribute?
                        attribute = "Display";
                        if (h.GetAttribute(attribute) != null)
                            this.DisplayFont = h.GetAttribute(attribute);

                        // Tape -- Attribute?
                        attribute = "Tape";
                        if (h.GetAttribute(attribute) != null)
                            this.TapeFont = h.GetAttribute(attribute);
                    }

                    // String -- Node found?
                    else if ((h.NodeType == XmlNodeType.Element) &&
                        (h.Name == "String") &&
                        (h.AttributeCount > 0))
                    {
                        if (h.GetAttribute("Value") != null)
                        {
                            // Id -- Attribute?
                            attribute = "Id";
                            if (h.GetAttribute(attribute) != null)
                            {
                                string id = h.GetAttribute(attribute);

                                // Value -- Attribute?
                                attribute = "Value";
                                if (h.GetAttribute(attribute) != null)
                                    lString[id] = h.GetAttribute(attribute);
                            }
                        }
                    }

                    // Page -- Node found?
                    else if ((h.NodeType == XmlNodeType.Element) &&
                        (h.Name == "Page") &&
                        (h.AttributeCount > 0))
                    {
                        menuPage++;     // Increment page counter
                        menuItem = -1;  // Re-zero item counter

                        // Only do 4 columns of items, which is all we show
                        // Make sure we don't over run the array!
                        if (menuPage < 4)
                        {
                            // Title -- Attribute?
                            attribute = "Title";
                            if (h.GetAttribute(attribute) != null)
                                this.MenuTitle[menuPage] = h.GetAttribute(attribute);
                        }
                    }

                    // Item -- Node found?
                    else if ((h.NodeType == XmlNodeType.Element) &&
                        (h.Name == "Item") &&
                        (h.AttributeCount > 0))
                    {
                        menuItem++;     // Increment menu item counter

                        // Only do 10 rows of the 4 columns, which is all we show
                        // Make sure we don't over run the array!
                        if ((menuPage >= 0) && (menuPage < 4) && (menuItem < 10))
                        {
                            // Default values for attributes that are not present
                            string name = "";
                            float cost = 0;
                            bool taxable = false;
                            bool sizes = false;

                            // Name -- Attribute?
                            attribute = "Name";
                            if (h.GetAttribute(attribute) != null)
                                name = h.GetAttribute(attribute);

                            // Cost -- Attribute?
                            attribute = "Cost";
                            if (h.GetAttribute(attribute) != null)
                            {
                                value = h.GetAttribute(attribute);
                                cost = float.Parse(value);
                            }

                            // Taxable -- Attribute?
                            attribute = "Taxable";
                            if (h.GetAttribute(attribute) != null)
                            {
                                value = h.GetAttribute(attribute);
                                taxable = bool.Parse(value);
                            }

                            // Sizes -- Attribute?
                            attribute = "Sizes";
                            if (h.GetAttribute(attribute) != null)
                            {
                                value = h.GetAttribute(attribute);
                                sizes = bool.Parse(value);
                            }

                            // Load data into our new menu item
                            this.MenuData[menuPage, menuItem] = new MenuItem(name, cost, taxable, sizes);
                        }
                    }
                }
                // Close the file
                h.Close();
            }
            // XML Exception
            catch (XmlException e)
            {
                // Build message box with exception information
                string s = "Error reading the " + LocalizationFile + " file.\n";
                s = s + "Error: " + e.Message + "\n";
                s = s + "Section: " + h.Name + "\n";
                s = s + "Attribute: " + attribute + "\n";
                s = s + "Value: " + value + "\n\n";
                s = s + "Stack: " + e.StackTrace + "\n";

                MessageBox.Show(s, "POSDemo Exception Occured",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                if (h != null)
                    h.Close();

                // Use defaults settings and re-write file
                UseDefaultSettings();
                // Only re-write if its English.xml file
                if ((Main.settings.LocalizationFile == "English.xml") &&
                    (e.GetType().FullName == "System.IO.FileNotFoundException"))
                    WriteSettings();
                // Set result value
                result = false;
            }
            // System Exception
            catch (Exception e)
            {
                // Build message box with exception information
                string s = "Error reading the " + LocalizationFile + " file.\n";
                s = s + "Error: " + e.Message + "\n";
                s = s + "Section: " + h.Name + "\n";
                s = s + "Attribute: " + attribute + "\n";
                s = s + "Value: " + value + "\n\n";
                s = s + "Stack: " + e.StackTrace + "\n";

                MessageBox.Show(s, "POSDemo Exception Occured",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                if (h != null)
                    h.Close();

                // Use defaults settings and re-write file
                UseDefaultSettings();
                // Only re-write if its English.xml file
                if ((Main.settings.LocalizationFile == "English.xml") &&
                    (e.GetType().FullName == "System.IO.FileNotFoundException"))
                    WriteSettings();
                // Set result value
                result = false;
            }
            finally
            {
                // Done, close xml file if open
                if (h != null)
                    h.Close();
            }
            // Return result value
            return result;
        }

        // Write localization linguistic file
        public bool WriteSettings()
        {
            // Init data strings
            string f = LocalizationFile;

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
                t.WriteComment("String localizations used by the Obsalin POS demo program.");
                t.WriteComment("Only edit what you see on the inside of a pair of quotation marks.");
                t.WriteComment("Do not add or remove any lines from this file.");

                // Open main "LocalSettings" element
                t.WriteStartElement("LocalSettings");

                // Comment
                t.WriteComment("                                            ");
                t.WriteComment("Currency Values:");
                t.WriteComment("    CurrencySymbol - Single character like: $");
                t.WriteComment("    TaxName        - Three characters max like: Tax or VAT");
                t.WriteComment("    TaxRate        - A percentage, like: 7.75 or 15");
                t.WriteComment("    TaxMode        - Is tax included in price? Can be: Included or NotIncluded");
                t.WriteComment("                                            ");

                // Open "Currency" element, and write it as necessary, then close the element
                t.WriteStartElement("Currency");
                t.WriteAttributeString("CurrencySymbol", CurrencySymbol);
                t.WriteAttributeString("TaxName", TaxName);
                t.WriteAttributeString("TaxRate", TaxRate.ToString());
                t.WriteAttributeString("TaxMode", TaxMode.ToString());
                t.WriteEndElement();

                // Comment
                t.WriteComment("                                            ");
                t.WriteComment("Font Values:");
                t.WriteComment("    Normal  - Font for everthing not listed below.");
                t.WriteComment("    Menu    - Font for the menu.");
                t.WriteComment("    Display - Font for the fake 2 line display.");
                t.WriteComment("    Tape    - Font for the fake ticker tape.");
                t.WriteComment("                                            ");

                // Open "Fonts" element, and write it as necessary, then close the element
                t.WriteStartElement("Fonts");
                t.WriteAttributeString("Normal", NormalFont);
                t.WriteAttributeString("Menu", MenuFont);
                t.WriteAttributeString("Display", DisplayFont);
                t.WriteAttributeString("Tape", TapeFont);
                t.WriteEndElement();

                // Comment
                t.WriteComment("String Values:");
                t.WriteComment("    Id - Do not edit this value, it is the key that defines what the string value is to the rest of the program");
                t.WriteComment("    Value - This is the localized verion of the string that shows in the program.");
                t.WriteComment("Note: Unless the string is a single word like 'Total', longer strings are shortened for the 'Id'");
                t.WriteComment("For Example: Id:'Swipe card' Value:'Swipe card or enter amount for cash'");
                t.WriteComment("When translating, translate the Value string itself and leave the Id string as is");
                t.WriteComment("                                            ");

                // Open element
                t.WriteStartElement("Strings");

                // Get collection of strings
                IDictionaryEnumerator dict = lString.GetEnumerator();

                // Loop through all the entries in the hashtable 'lString'
                while (dict.MoveNext())
                {
                    // Write string element
                    t.WriteStartElement("String");
                    t.WriteAttributeString("Id", (string)dict.Key);
                    t.WriteAttributeString("Value", (string)dict.Value);
                    t.WriteEndElement();
                }

                // Close Strings element
                t.WriteEndElement();

                // Comment
                t.WriteComment("                                            ");
                t.WriteComment("Menu Values:");
                t.WriteComment("    Page Title - Text shown on the menu board on the right.");
                t.WriteComment("    Item Name - Name of item displayed on the menu. Leave empty to not show that item on the menu");
                t.WriteComment("    Cost - A value like 1.25 or 9.99");
                t.WriteComment("    Taxable - Can be 'true' or 'false'");
                t.WriteComment("    Sizes - Can be 'true' to show Small, Med, Large modifiers for the item or 'false'");

                // Open element
                t.WriteStartElement("Menu");

                // Comment
                t.WriteComment("                                            ");

                // Write Menu element data
                for (int i = 0; i < 4; i++)
                {
                    t.WriteStartElement("Page");
                    t.WriteAttributeString("Title", MenuTitle[i]);
                    for (int j = 0; j < 10; j++)
                    {
                        t.WriteStartElement("Item");
                        t.WriteAttributeString("Name", MenuData[i, j].Item);
                        t.WriteAttributeString("Cost", MenuData[i, j].Cost.ToString());
                        t.WriteAttributeString("Taxable", MenuData[i, j].Taxable.ToString());
                        t.WriteAttributeString("Sizes", MenuData[i, j].Sizes.ToString());
                        t.WriteEndElement();
                    }
                    t.WriteEndElement();
                }

                t.WriteEndElement();

                // Close main "LocalSettings" element
                t.WriteEndElement();

                // Write footer
                t.WriteEndDocument();

                // Done, close file
                t.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("error occured: " + ex.Message);
                return false;
            }
            return true;
        }

        // Set all hard coded default settings
        public void UseDefaultSettings()
        {
            this.LocalizationFile = "English.xml";

            this.CurrencySymbol = "$";
            this.TaxName = "Tax";
            this.TaxRate = 7.75f;
            this.TaxMode = TaxDisplayMode.NotIncluded;

            this.NormalFont = "Arial";
            this.MenuFont = "Lucida Handwriting";
            this.DisplayFont = "Courier New";
            this.TapeFont = "Lucida Console";

            // Init local string array
            lString.Clear();
            lString.Add("New", "New");
            lString.Add("Pay", "Pay");
            lString.Add("Clear", "Clear");
            lString.Add("Enter", "Enter");
            lString.Add("Tot", "Tot");
            lString.Add("Swipe card", "Swipe card or enter amount for cash");
            lString.Add("Tendered:", "Tendered:");
            lString.Add("Change:", "Change:");
            lString.Add("Authorizing...", "Authorizing...");
            lString.Add("Thank you", "Thank you");
            lString.Add("Top", "Top");
            lString.Add("Bot", "Bot");
            lString.Add("Small", "Small");
            lString.Add("Med", "Med");
            lString.Add("Large", "Large");
            lString.Add("X Large", "X Large");
            lString.Add("Touch menu", "Touch menu to start...");
            lString.Add("Touch selection", "Touch your menu selection");
            lString.Add("S", "S");
            lString.Add("M", "M");
            lString.Add("L", "L");
            lString.Add("X", "X");

            // Initialize menu
            this.MenuTitle = new string[4];
            this.MenuData = new MenuItem[4, 10];

            // Set default menu info

            // Page Names
            this.MenuTitle = new string[]{"Coffee", "Tea", "Food", "Merch"};

            // Items with name, cost, taxable, sizes
            this.MenuData = new MenuItem[,]
            {{    // Col 1 - Coffee
                new MenuItem("Coffee", 1.50f, false, true),
                new MenuItem("Cafe au Lait", 1.85f, false, true),
                new MenuItem("Latte", 1.85f, false, true),
                new MenuItem("Macchiato", 2.00f, false, true),
                new MenuItem("Americano", 2.00f, false, true),
                new MenuItem("Espresso", 1.50f, false, true),
                new MenuItem("", 0f, false, true),
                new MenuItem("Mocha", 1.75f, false, true),
                new MenuItem("White Mocha",  2.25f, false, true),
                new MenuItem("", 0f, false, true)},

            {    // Col 2 - Tea
                new MenuItem("Tea of the Day", 1.50f, false, true),
                new MenuItem("Chai Tea", 1.75f, false, true),
                new MenuItem("Chai Latte", 1.75f, false, true),
                new MenuItem("", 0f, false, true),
                new MenuItem("Hot Chocolate", 1.50f, false, true),
                new MenuItem("Steamed Milk", 1.00f, false, true),
                new MenuItem("Steamed Cider", 1.50f, false, true),
                new MenuItem("", 0f, false, true),
                new MenuItem("Vanilla Creme", 1.75f, false, true),
                new MenuItem("", 0f, false, true)},

            {    // Col 3 - Baked Goods
                new MenuItem("Biscotti", 1.50f, false, false),
                new MenuItem("Tart", 2.25f, false, false),
                new MenuItem("Scone", 1.50f, false, false),
                new MenuItem("Croissant", 1.50f, false, false),
                new MenuItem("Muffin", 2.00f, false, false),
                new MenuItem("Candy", 1.00f, false, false),
                new MenuItem("Giant Cookie", 1.85f, false, false),
                new MenuItem("Cheesecake", 2.50f, false, false),
                new MenuItem("", 0f, false, false),
                new MenuItem("", 0f, false, false)},

            {    // Col 4 - Merchandise
                new MenuItem("Mug - Ceramic", 6.95f, true, false),
                new MenuItem("Mug - Travel", 9.99f, true, false),
                new MenuItem("Shirt", 8.95f, true, false),
                new MenuItem("Coffee Press", 14.95f, true, false),
                new MenuItem("20oz Bag of Beans", 7.95f, true, false),
                new MenuItem("Choc. Espresso Beans", 4.95f, true, false),
                new MenuItem("Mr Espresso", 299.95f, true, false),
                new MenuItem("Coffee Music CD", 16.95f, true, false),
                new MenuItem("", 1.00f, true, false),
                new MenuItem("", 1.00f, true, false)}};
        }
    }
}
