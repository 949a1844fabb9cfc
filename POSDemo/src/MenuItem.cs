// This class is used by the sales screen to store and work with menu items
// This is not to be confused with the int NextItemMenu in Main, which is
// an object that shows a row of items on the left or right side of the
// touch monitor.
namespace POSDemo
{
    public class MenuItem
    {
        public string Item = "";            // Name of menu item the Taxes/Core use
        public float Cost = 0;              // Cost of this item, formated when read into variable
        public bool Taxable = false;        // Item can be taxed or not
        public bool Sizes = false;          // Do we show small, med, large sizes, or not
        public ItemSizes ItemSize = ItemSizes.none;   // Currently selected item size (enum below)
        public int Count = 0;               // Number of this item on the current sale

        // Copy constructor
        public MenuItem(MenuItem item)
        {
            this.Item = item.Item;
            this.Cost = item.Cost;
            this.Taxable = item.Taxable;
            this.Sizes = item.Sizes;
            this.ItemSize = ItemSizes.none;
            this.Count = item.Count;
        }

        // Full constructor
        public MenuItem(string item, float cost, bool taxable, bool sizes)
        {
            this.Item = item;
            this.Cost = cost;
            this.Taxable = taxable;
            this.Sizes = sizes;
            this.ItemSize = ItemSizes.none;
            this.Count = 1;
        }

        public enum ItemSizes { none, small, med, large, x_large };
    }
}
