/*
 * Each button stores its choice in nArt and then closes the form, so the value is set before the
 * form is gone and the caller can read it from the closed form object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace miriRix
{
    /// <summary>
    /// Notice shown at start while the trial runs. nArt tells Check_Registration what the user
    /// chose: 1 continue the trial, 2 register, 3 quit; closed any other way it stays 0.
    /// </summary>
    public class Hinweis : Form
    {
        public byte nArt;

        private Label label1;
        private Button PshWeiter;
        private Button PshRegistrieren;
        private Button PshBeenden;

        private System.ComponentModel.IContainer components = null;

        public Hinweis()
        {
            InitializeComponent();
            // Set after the controls are built; a close by the title bar or the keyboard runs none
            // of the handlers below and leaves this value in place.
            nArt = 0;
        }

        #region Eventhandlers

        private void PshWeiter_Click(object sender, EventArgs e)
        {
            this.nArt = 1;
            this.Close();
        }

        private void PshRegistrieren_Click(object sender, EventArgs e)
        {
            this.nArt = 2;
            this.Close();
        }

        private void PshBeenden_Click(object sender, EventArgs e)
        {
            this.nArt = 3;
            this.Close();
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
        /// Texts, sizes and positions come from the form's resources; the dialog has a fixed size,
        /// no icon and no minimize or maximize box, and opens centred on screen.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Hinweis));
            this.label1 = new System.Windows.Forms.Label();
            this.PshWeiter = new System.Windows.Forms.Button();
            this.PshRegistrieren = new System.Windows.Forms.Button();
            this.PshBeenden = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // PshWeiter
            // 
            resources.ApplyResources(this.PshWeiter, "PshWeiter");
            this.PshWeiter.Name = "PshWeiter";
            this.PshWeiter.UseVisualStyleBackColor = true;
            this.PshWeiter.Click += new System.EventHandler(this.PshWeiter_Click);
            // 
            // PshRegistrieren
            // 
            resources.ApplyResources(this.PshRegistrieren, "PshRegistrieren");
            this.PshRegistrieren.Name = "PshRegistrieren";
            this.PshRegistrieren.UseVisualStyleBackColor = true;
            this.PshRegistrieren.Click += new System.EventHandler(this.PshRegistrieren_Click);
            // 
            // PshBeenden
            // 
            resources.ApplyResources(this.PshBeenden, "PshBeenden");
            this.PshBeenden.Name = "PshBeenden";
            this.PshBeenden.UseVisualStyleBackColor = true;
            this.PshBeenden.Click += new System.EventHandler(this.PshBeenden_Click);
            // 
            // Hinweis
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PshBeenden);
            this.Controls.Add(this.PshRegistrieren);
            this.Controls.Add(this.PshWeiter);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Hinweis";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

        }

        #endregion
    }
}
