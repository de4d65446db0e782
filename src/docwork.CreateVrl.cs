using Advantage.Data.Provider;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;

namespace miriRix
{
    /// <summary>
    /// Dialog that saves the current document's table list as a project template in the template
    /// folder (glcVrlPfad). Each row's DOKPFAD is set to the file the row uses now, so NewProjekt
    /// can copy it into a new project's Dokumente folder under WORDVRL.
    /// </summary>
    public class CreateVrl : Form
    {
        Form1 oMain;

        private TextBox VrlName;
        private Button PshCreateVrl;
        private Button PshAbort;

        private System.ComponentModel.IContainer components = null;
        ResourceManager rm;

        public CreateVrl(Form1 oWin)
        {
            InitializeComponent();
            oMain = oWin;
            rm = new ResourceManager(typeof(docBuilderII.Ressourcen));
        }

        #region Eventhandlers

        private void PshCreateVrl_Click(object sender, EventArgs e)
        {
            // NewProjekt turns the chosen ".ADT" into ".ADI" by a case-sensitive Replace, so the
            // name is used in upper case even when it was not typed (e.g. pasted).
            string cName = this.VrlName.Text.TrimEnd().ToUpper();
            if (cName.Length == 0)
            {
                // The dialog stays open so a name can be entered.
                MessageBox.Show(rm.GetString("msg_no_name"), rm.GetString("msg_error"));
                return;
            }
            if (!Directory.Exists(Form1.glcVrlPfad))
            {
                MessageBox.Show(rm.GetString("msg_no_vrlpfad"), rm.GetString("msg_error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Close();
                return;
            }

            // Both files are named in upper case, e.g. "C:\V\STANDARD.ADT" and "C:\V\STANDARD.ADI".
            string vNam = Form1.glcVrlPfad + "\\" + cName + ".ADT";
            string vIdx = Form1.glcVrlPfad + "\\" + cName + ".ADI";
            if (File.Exists(vNam))
            {
                // The dialog stays open so another name can be entered.
                MessageBox.Show(rm.GetString("msg_vrl_exist"), rm.GetString("msg_attention"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            try
            {
                File.Copy(Form1.glcAktDokument + @"\tbListe.adt", vNam, false);
                File.Copy(Form1.glcAktDokument + @"\tbListe.adi", vIdx, false);
            }
            catch
            {
                MessageBox.Show(rm.GetString("msg_no_kopie"), "Error 2010", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // DOKPFAD of every row names the file the row uses now: in copy mode WORDVRL is a file
            // name inside the document's Dokumente folder, otherwise WORDVRL is already a full path.
            try
            {
                AdsConnection myvcon = new AdsConnection("data source=" + Form1.glcVrlPfad + "; ServerType=LOCAL");
                myvcon.Open();
                AdsCommand myvcom = myvcon.CreateCommand();
                myvcom.CommandText = "select TBNR, WORDVRL from [" + cName + "]";
                AdsDataReader myvrea = myvcom.ExecuteReader();
                List<object> aNr = new List<object>();
                List<string> aVrl = new List<string>();
                while (myvrea.Read())
                {
                    aNr.Add(myvrea["TBNR"]);
                    aVrl.Add(myvrea["WORDVRL"].ToString().TrimEnd());
                }
                myvrea.Close();

                myvcom.CommandText = "UPDATE [" + cName + "] SET DOKPFAD = :pfad WHERE TBNR = :nr";
                for (int i = 0; i < aNr.Count; i++)
                {
                    string cPfad;
                    if (Form1.gllCopy)
                    {
                        cPfad = Form1.glcAktDokument + "\\Dokumente\\" + aVrl[i];
                    }
                    else
                    {
                        cPfad = aVrl[i];
                    }
                    myvcom.Parameters.Clear();
                    myvcom.Parameters.Add(new AdsParameter("pfad", cPfad));
                    myvcom.Parameters.Add(new AdsParameter("nr", aNr[i]));
                    myvrea = myvcom.ExecuteReader();
                    myvrea.Close();
                }
                myvcon.Close();
            }
            catch
            {
                MessageBox.Show(rm.GetString("msg_tb_notopen"), "Error 1001");
                Close();
                return;
            }

            this.DialogResult = DialogResult.OK;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateVrl));
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            this.VrlName = new System.Windows.Forms.TextBox();
            this.PshCreateVrl = new System.Windows.Forms.Button();
            this.PshAbort = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // VrlName
            // 
            resources.ApplyResources(this.VrlName, "VrlName");
            this.VrlName.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.VrlName.Name = "VrlName";
            // 
            // PshCreateVrl
            // 
            resources.ApplyResources(this.PshCreateVrl, "PshCreateVrl");
            this.PshCreateVrl.Name = "PshCreateVrl";
            this.PshCreateVrl.UseVisualStyleBackColor = true;
            this.PshCreateVrl.Click += new System.EventHandler(this.PshCreateVrl_Click);
            // 
            // PshAbort
            // 
            resources.ApplyResources(this.PshAbort, "PshAbort");
            this.PshAbort.Name = "PshAbort";
            this.PshAbort.UseVisualStyleBackColor = true;
            this.PshAbort.Click += new System.EventHandler(this.PshAbort_Click);
            // 
            // CreateVrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PshAbort);
            this.Controls.Add(this.PshCreateVrl);
            this.Controls.Add(label1);
            this.Controls.Add(this.VrlName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateVrl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
