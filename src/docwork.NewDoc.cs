using Ini;

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;

namespace miriRix
{
    /// <summary>
    /// Dialog that adds a new document to the active project: it creates the document folder with
    /// its Dokumente subfolder, copies the empty table list from Vorlagen, writes the document's
    /// TMPROJEKT.INI with the current source table and makes the new folder the active document
    /// (PART in TMMAIN.INI).
    /// </summary>
    public class NewDoc : Form
    {
        Form1 oMain;

        private TextBox DokName;
        private Button PshNewDoc;
        private Button PshAbort;

        private System.ComponentModel.IContainer components = null;
        ResourceManager rm;

        public NewDoc(Form1 oWin)
        {
            InitializeComponent();
            oMain = oWin;
            rm = new ResourceManager(typeof(docBuilderII.Ressourcen));
        }

        #region Eventhandlers

        private void PshNewDoc_Click(object sender, EventArgs e)
        {
            if (this.DokName.Text.TrimEnd().Length == 0)
            {
                // The dialog stays open so a name can be entered.
                MessageBox.Show(rm.GetString("msg_no_name"), rm.GetString("msg_error"));
                return;
            }

            // The document folder lies in the active project folder, e.g. "C:\P\ABC" and "DOK2 "
            // give "C:\P\ABC\DOK2".
            string vPath = Form1.glcAktProjekt + "\\" + this.DokName.Text.TrimEnd();
            if (Directory.Exists(vPath))
            {
                // Continuing into an existing folder overwrites its table list.
                DialogResult result = MessageBox.Show(rm.GetString("msg_folder_exist"), rm.GetString("msg_attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.No) return;
            }

            try
            {
                Directory.CreateDirectory(vPath + "\\Dokumente");
            }
            catch
            {
                MessageBox.Show(rm.GetString("msg_no_createfolder"), "Error 1022");
                Close();
                return;
            }

            // The new document starts with the empty table list from Vorlagen.
            try
            {
                File.Copy(Directory.GetCurrentDirectory() + @"\Vorlagen\tbListe.adt", vPath + @"\tbListe.adt", true);
                File.Copy(Directory.GetCurrentDirectory() + @"\Vorlagen\tbListe.adi", vPath + @"\tbListe.adi", true);
            }
            catch
            {
                MessageBox.Show(rm.GetString("msg_no_kopie"), "Error 2010", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Returns without closing, so the user can try again.
                return;
            }

            // The new document uses the current source table.
            IniFile myIni = new IniFile(vPath + "\\TMPROJEKT.INI");
            myIni.IniWriteValue("Pfade", "QUELLE", Form1.glcQuellPfad);
            myIni.IniWriteValue("Datenbank", "Name", Form1.ctmDatabase);
            myIni = null;

            // SetVars reads the active document folder from PART after the dialog closes.
            myIni = new IniFile(Directory.GetCurrentDirectory() + @"\TMMAIN.INI");
            myIni.IniWriteValue("Pfade", "PART", vPath);
            myIni = null;

            this.DialogResult = DialogResult.Yes;
            Close();
        }

        private void PshAbort_Click(object sender, EventArgs e)
        {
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewDoc));
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            this.DokName = new System.Windows.Forms.TextBox();
            this.PshNewDoc = new System.Windows.Forms.Button();
            this.PshAbort = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // DokName
            // 
            resources.ApplyResources(this.DokName, "DokName");
            this.DokName.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.DokName.Name = "DokName";
            // 
            // PshNewDoc
            // 
            resources.ApplyResources(this.PshNewDoc, "PshNewDoc");
            this.PshNewDoc.Name = "PshNewDoc";
            this.PshNewDoc.UseVisualStyleBackColor = true;
            this.PshNewDoc.Click += new System.EventHandler(this.PshNewDoc_Click);
            // 
            // PshAbort
            // 
            resources.ApplyResources(this.PshAbort, "PshAbort");
            this.PshAbort.Name = "PshAbort";
            this.PshAbort.UseVisualStyleBackColor = true;
            this.PshAbort.Click += new System.EventHandler(this.PshAbort_Click);
            // 
            // NewDoc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PshAbort);
            this.Controls.Add(this.PshNewDoc);
            this.Controls.Add(label1);
            this.Controls.Add(this.DokName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewDoc";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
