/*
 * Shows a fixed-size dialog with the program's name and the version of the assembly holding this
 * form, read once at construction. OK is both the accept and the cancel button, so Enter, Escape
 * and a click all close it with DialogResult.OK.
 */
using System.Reflection;
using System.Windows.Forms;

namespace WebSearchAssistant
{
	/// <summary>
	/// About dialog: the program's name and version, closed by OK.
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblVersion;
        private System.ComponentModel.Container components = null;

        #region Constructors and Destructors

        public AboutForm()
		{
			InitializeComponent();
			// This has to follow InitializeComponent, which creates lblVersion and leaves its text
			// empty.
			lblVersion.Text="Version "+Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        #endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnOK = new System.Windows.Forms.Button();
            this.lblName = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(133, 72);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(56, 24);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(16, 16);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(288, 16);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "Web Search Assistant";
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new System.Drawing.Point(16, 40);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(288, 16);
            this.lblVersion.TabIndex = 2;
            // 
            // AboutForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(322, 110);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.Text = "About Web Search Assistant";
            this.ResumeLayout(false);

		}
		#endregion
    }
}
