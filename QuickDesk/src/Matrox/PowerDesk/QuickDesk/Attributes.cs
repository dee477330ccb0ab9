using System;

namespace Matrox.PowerDesk.QuickDesk
{
    /// <summary>
    /// Attribute for determining which plugin in a family of plugins is the default one
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class DefaultItem : System.Attribute
    {
        /// <summary>
        /// Read only from the types of IQuickDeskItem objects. If several items in one menu build
        /// are marked true, the last one built becomes the double-click target.
        /// </summary>
        private bool defaultItem;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="isDefault">True if this is the default plugin</param>
        public DefaultItem(bool isDefault)
        {
            defaultItem = isDefault;
        }

        /// <summary>
        /// Get the value of the attribute
        /// </summary>
        /// <returns>True if this is the default plugin</returns>
        public bool GetDefaultItem()
        {
            return defaultItem;
        }
    }

    /// <summary>
    /// Attribute for determining plugin order
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class Order : System.Attribute
    {
        /// <summary>
        /// Plugins without this attribute sort as 0. Lower values appear higher in the menu. Among
        /// equal values, a plugin placed later goes before the ones already placed.
        /// </summary>
        private float order;

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="order">Plugin order value</param>
        public Order(float order)
        {
            this.order = order;
        }

        /// <summary>
        /// Get the value of the attribute
        /// </summary>
        /// <returns>Plugin order value as a float</returns>
        public float GetOrder()
        {
            return order;
        }
    }

    /// <summary>
    /// Attribute for determining plugin family
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class Family : System.Attribute
    {
        /// <summary>
        /// A plugin without this attribute has family "". Separators are inserted only where the
        /// family changes from a non-empty one.
        /// </summary>
        private string family;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="family">Family name</param>
        public Family(string family)
        {
            this.family = family;
        }

        /// <summary>
        /// Get the value of the attribute
        /// </summary>
        /// <returns>Family name as a string</returns>
        public string GetFamily()
        {
            return family;
        }
    }
}
