using System.Windows.Forms;
using System;

namespace CalraVia.IRSplit.UI.Common.Controls
{
   
    /// <summary>
    /// Class that implements an expandable and dockable window.
    /// </summary>
    public interface IPane
    {
        /// <summary>
        /// Gets the control of the pane
        /// </summary>
        Control TheControl { get; }

        /// <summary>
        /// Gets or Sets the Title of the pane.
        /// </summary>
        String Title { get; set; }

        /// <summary>
        /// Hides the pane content.
        /// </summary>
        void HidePaneContent();
        /// <summary>
        /// Shows the pane content.
        /// </summary>
        void ShowPaneContent();
        /// <summary>
        /// Localize the control with the proper language.
        /// </summary>
        /// <param name="title">The title of the pane.</param>
        void Localize(string title);
    }
}
