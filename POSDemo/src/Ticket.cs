/*
 * Keeps one order as an ordered list of MenuItem lines and merges an added item into an existing
 * line when its name and size match. Index-based reads and edits ignore out-of-range indexes: they
 * return -1 or an empty string, or do nothing. Lines are changed in place through the stored
 * MenuItem objects. Display strings and totals take the tax rate, tax mode, tax name and local
 * strings from Main.lsettings.
 */
using System;
using System.Windows.Forms;

namespace POSDemo
{
    class Ticket
    {
        System.Collections.Generic.List<MenuItem> ticket =
            new System.Collections.Generic.List<MenuItem>();

        public Ticket()
        {
        }

        public int Count
        {
            get
            {
                return ticket.Count;
            }
        }

        /// <summary>
        /// Returns the index of the line that now holds the item. If Item and ItemSize both match a
        /// line, the incoming Count is added to that line and the passed object is not stored;
        /// otherwise the object itself is appended. Adding 2 of a medium item already at index 1
        /// with count 3 leaves index 1 at count 5.
        /// </summary>
        public int Add( MenuItem item )
        {
            for (int i = 0; i < ticket.Count; ++i)
            {
                if ((ticket[i].Item == item.Item) &&
                    (ticket[i].ItemSize == item.ItemSize))
                {
                    // Found already!
                    ticket[i].Count += item.Count;
                    return i;
                }
            }

            // Not found,
            ticket.Add(item);

            return ticket.Count - 1;
        }

        public void Clear()
        {
            ticket.Clear();
        }

        public void Remove( int index )
        {
            if (index < 0)
                return;

            if (index >= ticket.Count)
                return;

            ticket.RemoveAt(index);
        }

        /// <summary>
        /// The -1 result for a bad index lets callers tell it apart from a real count, which can be
        /// 0 after SetCount.
        /// </summary>
        public int GetCount( int index )
        {
            if (index < 0)
                return (-1);

            if (index >= ticket.Count)
                return (-1);

            return ticket[index].Count;
        }

        /// <summary>
        /// Unlike DecCount, setting a count to zero keeps the line in the list.
        /// </summary>
        public void SetCount( int index, int count )
        {
            if (index < 0)
                return;

            if (index >= ticket.Count)
                return;

            ticket[index].Count = count;
        }

        public void IncCount( int index )
        {
            if (index < 0)
                return;

            if (index >= ticket.Count)
                return;

            ticket[index].Count++;
        }

        /// <summary>
        /// The count never drops below zero. A line that reaches zero, or already was zero, is
        /// removed, so later lines move down one index.
        /// </summary>
        public void DecCount( int index )
        {
            if (index < 0)
                return;

            if (index >= ticket.Count)
                return;

            if (ticket[index].Count > 0)
                ticket[index].Count--;

            if (ticket[index].Count == 0)
                ticket.RemoveAt(index);
        }

        public string GetDisplayString( int index, int chars )
        {
            if (index < 0)
                return "";

            if (index >= ticket.Count)
                return "";

            string text;
            // The first padding + 5 characters hold the count, size and name, followed by a space
            // and a six-wide price. With chars 32 that is 25 + 1 + 6 = 32, while the price fits in
            // six.
            int padding = chars - 12;

            text = ticket[index].Count.ToString();
            // The count takes a three-character column.
            text = text.PadRight(3);

            switch (ticket[index].ItemSize)
            {
                // The no-size case adds two spaces in place of a size letter and its space.
                case MenuItem.ItemSizes.none:
                    text += "  ";
                    break;
                case MenuItem.ItemSizes.small:
                    text += (Main.lsettings.GetLocalString("S") + " ");
                    break;
                case MenuItem.ItemSizes.med:
                    text += (Main.lsettings.GetLocalString("M") + " ");
                    break;
                case MenuItem.ItemSizes.large:
                    text += (Main.lsettings.GetLocalString("L") + " ");
                    break;
                case MenuItem.ItemSizes.x_large:
                    text += (Main.lsettings.GetLocalString("X") + " ");
                    break;
            }

            text += ticket[index].Item;

            // Long names are cut and short ones padded, so the price column lines up.
            if (text.Length > (padding + 5))
                text = text.Remove(padding + 5);
            else
                text = text.PadRight(padding + 5);

            text += " ";

            float cost;

            // Tax is shown in the price only for taxable items when the mode is not NotIncluded.
            // Cost 2.00, count 3 and rate 10 give 6.60.
            if ((Main.lsettings.TaxMode == LocalSettings.TaxDisplayMode.NotIncluded) || !ticket[index].Taxable)
                cost = ticket[index].Cost * ticket[index].Count;
            else
                cost = (ticket[index].Cost + (ticket[index].Cost * (Main.lsettings.TaxRate / 100.0f))) * ticket[index].Count;

            text += cost.ToString("F2").PadLeft(6);

            return text;
        }

        /// <summary>
        /// Taxable lines always add tax here, whatever the display tax mode.
        /// </summary>
        public float GetTotal()
        {
            float taxtotal = 0.0f;
            float total = 0.0f;

            for (int i = 0; i < ticket.Count; ++i)
            {
                float subtotal = ticket[i].Count * ticket[i].Cost;
                float tax = 0.0f;
                
                if (ticket[i].Taxable == true)
                    tax = subtotal * Main.lsettings.TaxRate / 100.0f;

                taxtotal += tax;
                total += (subtotal + tax);
            }

            return total;
        }

        /// <summary>
        /// Totals are worked out as in GetTotal. The result is the tax name cut or padded to three
        /// characters, the tax five wide, the local "Tot" string and the total six wide.
        /// </summary>
        public string  GetTotalString( int chars )
        {
            float taxtotal = 0.0f;
            float total = 0.0f;

            for (int i = 0; i < ticket.Count; ++i)
            {
                float subtotal = ticket[i].Count * ticket[i].Cost;
                float tax = 0.0f;

                if (ticket[i].Taxable == true)
                    tax = subtotal * Main.lsettings.TaxRate / 100.0f;

                taxtotal += tax;
                total += (subtotal + tax);
            }

            string text = Main.lsettings.TaxName;

            if (text.Length > 3)
                text = text.Remove(3);
            else
                text = text.PadRight(3);

            text += " ";
            text += taxtotal.ToString("F2").PadLeft(5);
            text += " " + Main.lsettings.GetLocalString("Tot") + " ";
            text += total.ToString("F2").PadLeft(6);

            return text;
        }
    };
}
