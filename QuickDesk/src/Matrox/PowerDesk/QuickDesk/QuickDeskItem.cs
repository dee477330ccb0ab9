using System;
using System.Drawing;
using System.ComponentModel;

namespace Matrox.PowerDesk.QuickDesk
{
    /// <summary>
    /// Interface for controlling the QuickDesk taskbar icon.
    /// </summary>
    public interface IQuickDeskIcon
    {
        /// <summary>
        /// Visibility state of the QuickDesk icon
        /// </summary>
        bool Visible { get; set; }

    }

    /// <summary>
    /// All MenuItems inside the QuickDesk ContextMenu must implement this interface.
    /// </summary>
    public interface IQuickDeskItem
    {
        /// <summary>
        /// The name of the QuickDesk Item
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The description of the QuickDesk Item.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Accesses a value that indicates whether the object should respond to user interaction.
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Accesses a value indicating whether a QuickDesk Item is checked
        /// </summary>
        bool Checked { get; set; }

        /// <summary>
        /// The icon of the Quick Desk Item.
        /// </summary>
        System.Drawing.Icon Icon { get; }

        /// <summary>
        /// QuickDesk Items which help interact with a "Master" QuickDesk Item
        /// </summary>
        IQuickDeskItem[] SubItems { get; }

        /// <summary>
        /// Called to activate the QuickDesk Item when it is activated by the
        /// user.
        /// </summary>
        void Activate();

    }

    /// <summary>
    /// A PowerDesk Plugin which is installed in the Quick Desk should
    /// implement this interface if it wishes to add a discrete QuickDesk Item.
    /// </summary>
    public interface IQuickDeskPlugIn
    {
        /// <summary>
        /// The Quick Desk Menu Items.
        /// </summary>
        IQuickDeskItem[] Items { get; } // Get the Quick desk Items.

        /// <summary>
        /// The caption of the Item.
        /// </summary>
        String Caption { get; }

    }
}
