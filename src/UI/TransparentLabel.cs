using System.Drawing;
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// A Label that shows its parent through it, tinted with TransparentBackColor.
    /// </summary>
    public class TransparentLabel : Label
    {
        private Color m_transparentBackColor = Color.Transparent;

        public TransparentLabel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.Transparent;
        }

        /// <summary>
        /// The colour painted over the parent behind the text; Transparent paints nothing.
        /// </summary>
        public Color TransparentBackColor
        {
            get { return m_transparentBackColor; }
            set
            {
                m_transparentBackColor = value;
                Invalidate();
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            using (var brush = new SolidBrush(m_transparentBackColor))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }
    }
}
