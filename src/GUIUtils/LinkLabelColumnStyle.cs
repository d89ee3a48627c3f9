using System;
using System.Drawing;
using System.Windows.Forms;

namespace GUIUtils
{
    /// <summary>
    /// DataGrid column that, when a cell is edited, hides the text box and overlays a LinkLabel
    /// with the same text. Only the part after the first newline is clickable.
    /// </summary>
    public class LinkLabelColumnStyle : DataGridTextBoxColumn
    {
    
    // The hosted LinkLabel control.
        private LinkLabel columnLinkLabel;

    // Expose LinkLabel to external controls.
        public LinkLabel LinkLabel
        {
            get
            {
                return columnLinkLabel;
            }
        }

    // Create an instance of the LinkLabel hosted column style.
        public LinkLabelColumnStyle()
        {
            columnLinkLabel = new LinkLabel();
            base.WidthChanged += new EventHandler(LinkLabelColumnStyle_WidthChanged);
        }

        protected override void Abort(int rowNum)
        {
            LinkLabel.Visible = false;
        }

        /// <summary>
        /// Returns true without writing anything back, so the cell value never changes.
        /// </summary>
        protected override bool Commit(CurrencyManager dataSource, int rowNum)
        {
            LinkLabel.Visible = false;
            return true;
        }

        protected override void Edit(
            CurrencyManager source,
            int rowNum,
            Rectangle bounds,
            bool readOnly,
            string instantText,
            bool cellIsVisible)
        {
    
            // Let the base DataGridTextBoxColumn do the hard work.
            base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
            // Dock the LinkLabel to the base TextBox control.
            columnLinkLabel.Parent = this.TextBox.Parent;
            columnLinkLabel.Location = TextBox.Location;
            columnLinkLabel.Size = new Size(TextBox.Width, TextBox.Height);
            
            int LinkStart = this.TextBox.Text.IndexOf("\n");
            if(LinkStart >= 0)
            {
                LinkStart += "\n".Length;
                string strLink = this.TextBox.Text.Substring(LinkStart);
                columnLinkLabel.LinkArea = new LinkArea(LinkStart , strLink.Length);
            }
            else
                columnLinkLabel.LinkArea = new LinkArea(0, 0);
            // Hide the base TextBox.
            this.TextBox.Visible = false;
            // Copy the text into the LinkLabel.
            columnLinkLabel.Text = this.TextBox.Text;
            // Show the LinkLabel.
            columnLinkLabel.Visible = true;
            // Bring the LinkLabel to the top for editing.
            columnLinkLabel.BringToFront();
            columnLinkLabel.Focus();
        }

        // Handle the width changed event of the base class, and resize the LinkLabel.
        private void LinkLabelColumnStyle_WidthChanged(object sender, EventArgs e)
        {
            // Keeps the overlay as wide as the column's text box when the column is resized.
            columnLinkLabel.Width = TextBox.Width;
        }
    }
}
