/*
 * Fills the product window's labels from Program's values and the assembly version. The window
 * closes on a click or key only when it was shown modally.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace CalraVia.IRSplit
{
    /// <summary>
    /// Product window: the program shows it while starting (Program.HideSplash closes it) and
    /// Help ▸ About shows it as a dialog, which a click or a key closes.
    /// </summary>
    internal class SplashScreen : Form
    {
        internal SplashScreen()
        {
            InitializeComponent();

            // The product name is used when the friendly name is null or empty.
            lbProduct.Text = String.IsNullOrEmpty(Program.SwFriendlyName) ? Program.ProductName : Program.SwFriendlyName;
            lbVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
            lbManufacturer.Text = Program.Manufacturer;
            lbSite.Text = Program.BrandSiteUrl;

            // Clicks on a label reach the label, not the form, so each label forwards them to the
            // same close handler.
            foreach (Control control in Controls)
            {
                control.Click += _Handle_Click;
            }
        }

        #region EventHandlers

        private void _Handle_Click(Object sender, EventArgs e)
        {
            // Only the About box closes on a click; the start-up splash waits for the main window.
            if (Modal)
            {
                Close();
            }
        }

        /// <summary>
        /// A key closes the About box just as a click does.
        /// </summary>
        private void _Handle_KeyDown(Object sender, KeyEventArgs e)
        {
            if (Modal)
            {
                Close();
            }
        }
        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            lbProduct = new Label();
            lbVersion = new Label();
            lbManufacturer = new Label();
            lbSite = new Label();
            SuspendLayout();
            // 
            // lbProduct
            // 
            lbProduct.Font = new Font("Microsoft Sans Serif", 20F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lbProduct.ForeColor = Color.White;
            lbProduct.Location = new Point(20, 40);
            lbProduct.Name = "lbProduct";
            lbProduct.Size = new Size(380, 40);
            lbProduct.TabIndex = 0;
            // 
            // lbVersion
            // 
            lbVersion.ForeColor = Color.White;
            lbVersion.Location = new Point(24, 90);
            lbVersion.Name = "lbVersion";
            lbVersion.Size = new Size(376, 20);
            lbVersion.TabIndex = 1;
            // 
            // lbManufacturer
            // 
            lbManufacturer.ForeColor = Color.White;
            lbManufacturer.Location = new Point(24, 150);
            lbManufacturer.Name = "lbManufacturer";
            lbManufacturer.Size = new Size(376, 20);
            lbManufacturer.TabIndex = 2;
            // 
            // lbSite
            // 
            lbSite.ForeColor = Color.Gainsboro;
            lbSite.Location = new Point(24, 172);
            lbSite.Name = "lbSite";
            lbSite.Size = new Size(376, 20);
            lbSite.TabIndex = 3;
            // 
            // SplashScreen
            // 
            BackColor = Color.FromArgb(40, 60, 90);
            ClientSize = new Size(420, 220);
            Controls.Add(lbProduct);
            Controls.Add(lbVersion);
            Controls.Add(lbManufacturer);
            Controls.Add(lbSite);
            FormBorderStyle = FormBorderStyle.None;
            KeyPreview = true;
            Name = "SplashScreen";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Click += _Handle_Click;
            KeyDown += _Handle_KeyDown;
            ResumeLayout(false);
        }
        #endregion

        private Label lbProduct;
        private Label lbVersion;
        private Label lbManufacturer;
        private Label lbSite;
    }
}
