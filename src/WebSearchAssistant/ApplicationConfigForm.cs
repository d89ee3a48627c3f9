/*
 * Dialog in which the user enters the search key and the result count. It is prefilled from an
 * ApplicationConfig, and ApplicationConfig.Modify reads the two public text boxes back after
 * ShowDialog returns. OK and Cancel carry DialogResult values and are also the accept and cancel
 * buttons, so Enter and Escape close the dialog with that result.
 */
using System.Diagnostics;
using System.Windows.Forms;

namespace WebSearchAssistant
{
	public class ApplicationConfigForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		public System.Windows.Forms.TextBox txtKey;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Label lblMaxResultsCount;
		public System.Windows.Forms.TextBox txtMaxResults;
		private System.Windows.Forms.LinkLabel lblKey;
        private System.ComponentModel.Container components = null;

        #region Constructors and Destructors

        public ApplicationConfigForm(ApplicationConfig Cfg)
		{
			InitializeComponent();
			// Shows a prompt when neither web nor desktop search is enabled yet.
			if(Cfg.IsReady==false)
			{
				lblMessage.Text="Please Fill the missing information";
			}
			txtKey.Text=Cfg.GoogleKey;
			txtMaxResults.Text=Cfg.MaxResultsCount.ToString();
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ApplicationConfigForm));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtKey = new System.Windows.Forms.TextBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.lblMaxResultsCount = new System.Windows.Forms.Label();
            this.txtMaxResults = new System.Windows.Forms.TextBox();
            this.lblKey = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(66, 104);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(56, 24);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "&OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(200, 104);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(56, 24);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Cancel";
            // 
            // txtKey
            // 
            this.txtKey.Location = new System.Drawing.Point(128, 48);
            this.txtKey.Name = "txtKey";
            this.txtKey.Size = new System.Drawing.Size(184, 20);
            this.txtKey.TabIndex = 0;
            this.txtKey.Text = "";
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(16, 16);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(288, 16);
            this.lblMessage.TabIndex = 4;
            // 
            // lblMaxResultsCount
            // 
            this.lblMaxResultsCount.Location = new System.Drawing.Point(7, 80);
            this.lblMaxResultsCount.Name = "lblMaxResultsCount";
            this.lblMaxResultsCount.Size = new System.Drawing.Size(104, 16);
            this.lblMaxResultsCount.TabIndex = 5;
            this.lblMaxResultsCount.Text = "Results Count:";
            // 
            // txtMaxResults
            // 
            this.txtMaxResults.Location = new System.Drawing.Point(128, 76);
            this.txtMaxResults.Name = "txtMaxResults";
            this.txtMaxResults.Size = new System.Drawing.Size(72, 20);
            this.txtMaxResults.TabIndex = 2;
            this.txtMaxResults.Text = "";
            // 
            // lblKey
            // 
            this.lblKey.Location = new System.Drawing.Point(8, 48);
            this.lblKey.Name = "lblKey";
            this.lblKey.Size = new System.Drawing.Size(112, 23);
            this.lblKey.TabIndex = 7;
            this.lblKey.TabStop = true;
            this.lblKey.Text = "Google Search Key :";
            this.lblKey.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblKey_LinkClicked);
            // 
            // ApplicationConfigForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(322, 142);
            this.Controls.Add(this.lblKey);
            this.Controls.Add(this.txtMaxResults);
            this.Controls.Add(this.txtKey);
            this.Controls.Add(this.lblMaxResultsCount);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ApplicationConfigForm";
            this.ShowInTaskbar = false;
            this.Text = "Configuration";
            this.ResumeLayout(false);

		}
		#endregion

        #region Event Handlers

        private void lblKey_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Hands the address to the shell's default handler.
            Process.Start("http://api.google.com","open");
        }
    }
        #endregion
}
