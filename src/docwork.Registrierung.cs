/*
 * Both button handlers set Abort themselves and then call Close, and the FormClosing handler
 * covers every other way of closing, so the result is settled by the time the form is gone.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace miriRix
{
    /// <summary>
    /// Dialog where a licence key would be entered. No key is accepted and no licence file is
    /// written: every way of closing it returns DialogResult.Abort, so an ended trial stays ended.
    /// </summary>
    public class Registrierung : Form
    {
        private Label label1;
        private TextBox Lizenz;
        private Button PshOk;
        private Button PshAbort;

        private System.ComponentModel.IContainer components = null;

        public Registrierung()
        {
            InitializeComponent();
        }

        #region Eventhandlers

        private void PshOk_Click(object sender, EventArgs e)
        {
            // The key is not checked and never accepted.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Registrierung));
            // The refusal text is looked up under msg_key_refused in this form's own resources,
            // and the form's caption serves as the title of the message box.
            MessageBox.Show(resources.GetString("msg_key_refused"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Set before Close, so Registrierung_FormClosing finds Abort already in place and
            // leaves it.
            this.DialogResult = DialogResult.Abort;
            this.Close();
        }

        private void PshAbort_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Abort;
            this.Close();
        }

        /// <summary>
        /// Closing by the title bar or the keyboard gives Abort as well.
        /// </summary>
        private void Registrierung_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close from the title bar or the keyboard reaches this point with a result other
            // than Abort, which is replaced before the form closes.
            if (this.DialogResult != DialogResult.Abort)
            {
                this.DialogResult = DialogResult.Abort;
            }
        }

        #endregion

        #region von Windows generierter Code

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides building the controls, this wires FormClosing to Registrierung_FormClosing,
        /// which is what turns closes without a button click into Abort.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Registrierung));
            this.label1 = new System.Windows.Forms.Label();
            this.Lizenz = new System.Windows.Forms.TextBox();
            this.PshOk = new System.Windows.Forms.Button();
            this.PshAbort = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Lizenz
            // 
            resources.ApplyResources(this.Lizenz, "Lizenz");
            this.Lizenz.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.Lizenz.Name = "Lizenz";
            // 
            // PshOk
            // 
            resources.ApplyResources(this.PshOk, "PshOk");
            this.PshOk.Name = "PshOk";
            this.PshOk.UseVisualStyleBackColor = true;
            this.PshOk.Click += new System.EventHandler(this.PshOk_Click);
            // 
            // PshAbort
            // 
            resources.ApplyResources(this.PshAbort, "PshAbort");
            this.PshAbort.Name = "PshAbort";
            this.PshAbort.UseVisualStyleBackColor = true;
            this.PshAbort.Click += new System.EventHandler(this.PshAbort_Click);
            // 
            // Registrierung
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PshAbort);
            this.Controls.Add(this.PshOk);
            this.Controls.Add(this.Lizenz);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Registrierung";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Registrierung_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
