// Stand-in for DevComponents DotNetBar (commercial suite, not available): a form whose colour
// table tints its background.

using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Rendering;

namespace DevComponents.DotNetBar
{
    public class Office2007Form : Form
    {
        private eOffice2007ColorScheme m_colorTable = eOffice2007ColorScheme.Blue;

        public eOffice2007ColorScheme Office2007ColorTable
        {
            get { return m_colorTable; }
            set
            {
                m_colorTable = value;
                BackColor = (value == eOffice2007ColorScheme.Black) ? Color.FromArgb(205, 205, 205) : Color.FromArgb(213, 228, 242);
            }
        }
    }
}
