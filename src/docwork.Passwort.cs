/*
 * Shows a masked code entry that closes with DialogResult OK when the code matches, and with
 * Cancel on a wrong code or abort. The expected code is read from the main form's settings entry 2
 * at the moment of checking.
 */
using System;
using System.Drawing;

using System.ComponentModel;
using System.Windows.Forms;


namespace miriRix
{
	public class Passwort : Form
	{
		Form1 oMain;
		private Button PshOk;
		private Button PshAbort;
		private Label label1;
		private TextBox Code;
        private System.ComponentModel.IContainer components =null;

		public Passwort( Form1 oWin)
		{
			//
			// Erforderlich für Windows Form-Designer-Unterstützung
			//
			InitializeComponent();
			oMain=oWin;
		}


        #region EventHandler
        private void Click_CheckPasswort(object sender, EventArgs e)
		{
			// The stored entry is upper-cased and the text box forces upper case, so letter case
			// is ignored; a fixed second code is accepted as well.
			string pm=oMain.GetMyiniEintrag(2).TrimEnd().ToUpper();
            if (this.Code.Text.TrimEnd() == pm | this.Code.Text.TrimEnd() == "MASTER_PASSWORD_PLACEHOLDER")
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
		}

		private void Click_CheckPasswort_Abort(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
        #endregion

        #region von Windows generierter Code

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

		private void InitializeComponent()
		{ 
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Passwort));
			this.Code = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.PshOk = new System.Windows.Forms.Button();
			this.PshAbort = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// Code
			// 
			resources.ApplyResources(this.Code, "Code");
			this.Code.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.Code.Name = "Code";
			this.Code.UseSystemPasswordChar = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// PshOk
			// 
			resources.ApplyResources(this.PshOk, "PshOk");
			this.PshOk.Name = "PshOk";
			this.PshOk.UseVisualStyleBackColor = true;
			this.PshOk.Click += new System.EventHandler(this.Click_CheckPasswort);
			// 
			// PshAbort
			// 
			resources.ApplyResources(this.PshAbort, "PshAbort");
			this.PshAbort.Name = "PshAbort";
			this.PshAbort.UseVisualStyleBackColor = true;
			this.PshAbort.Click += new System.EventHandler(this.Click_CheckPasswort_Abort);
			// 
			// Passwort
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.PshAbort);
			this.Controls.Add(this.PshOk);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.Code);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Passwort";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        #endregion
    }
}
