/*
 * Declares a single delegate type that takes no arguments and returns nothing.
 */
using System.Xml.Serialization;
using System.Windows.Forms;

namespace POSDemo
{
    /// <summary>
    /// Any parameterless void method or lambda can be assigned to this.
    /// </summary>
    public delegate void DelegateCloseForm();
}
