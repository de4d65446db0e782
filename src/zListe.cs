/*
 * A dialog edits one list view entry made of a component, a number and a comma-separated list of
 * tables. The constructor fills the text boxes from the item it receives, and a non-empty item
 * locks the number and component for editing. Saving rewrites the rows for that number in the
 * Zeichnungen table and copies the values back into the same item, then closes with OK. Abort
 * closes with DialogResult.Abort.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Advantage.Data.Provider;

namespace miriRix
{
	/// <summary>
	/// Zusammenfassung für Liste.
	/// </summary>
	public class zListe : System.Windows.Forms.Form
	{
		ListViewItem lvAktLvi;
		/// <summary>
		/// The field stays true for a blank item, meaning a new entry. It decides both the delete
		/// in Save_Zeichnung and the prefill in Click_Psh_HoleEintraege.
		/// </summary>
		bool lNeu = true;
		public zListe( ListViewItem LvItem)
		{
			InitializeComponent();
            FillZListe(LvItem);
		}

        private void FillZListe(ListViewItem LvItem)
        {
            // An item with empty text counts as new. An edited item must have at least three
            // subitems.
            if (LvItem.Text.Length>0)
            {
                Komponente.Text = LvItem.SubItems[0].Text;
                ZNr.Text        = LvItem.SubItems[1].Text;
                Tabelle.Text    = LvItem.SubItems[2].Text;

                ZNr.Enabled = false;
                Komponente.Enabled = false;

                lNeu = false;
            }
            lvAktLvi = LvItem;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(zListe));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.Komponente = new System.Windows.Forms.TextBox();
            this.ZNr = new System.Windows.Forms.TextBox();
            this.Tabelle = new System.Windows.Forms.TextBox();
            this.PshSave = new System.Windows.Forms.Button();
            this.PshAbort = new System.Windows.Forms.Button();
            this.Psh_HoleEintraege = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Komponente
            // 
            resources.ApplyResources(this.Komponente, "Komponente");
            this.Komponente.Name = "Komponente";
            // 
            // ZNr
            // 
            resources.ApplyResources(this.ZNr, "ZNr");
            this.ZNr.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.ZNr.Name = "ZNr";
            // 
            // Tabelle
            // 
            resources.ApplyResources(this.Tabelle, "Tabelle");
            this.Tabelle.Name = "Tabelle";
            // 
            // PshSave
            // 
            resources.ApplyResources(this.PshSave, "PshSave");
            this.PshSave.Name = "PshSave";
            this.PshSave.UseVisualStyleBackColor = true;
            this.PshSave.Click += new System.EventHandler(this.PshSave_Click);
            // 
            // PshAbort
            // 
            resources.ApplyResources(this.PshAbort, "PshAbort");
            this.PshAbort.Name = "PshAbort";
            this.PshAbort.UseVisualStyleBackColor = true;
            this.PshAbort.Click += new System.EventHandler(this.PshAbort_Click);
            // 
            // Psh_HoleEintraege
            // 
            resources.ApplyResources(this.Psh_HoleEintraege, "Psh_HoleEintraege");
            this.Psh_HoleEintraege.Name = "Psh_HoleEintraege";
            this.Psh_HoleEintraege.UseVisualStyleBackColor = true;
            this.Psh_HoleEintraege.Click += new System.EventHandler(this.Click_Psh_HoleEintraege);
            // 
            // zListe
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.Psh_HoleEintraege);
            this.Controls.Add(this.PshAbort);
            this.Controls.Add(this.PshSave);
            this.Controls.Add(this.Tabelle);
            this.Controls.Add(this.ZNr);
            this.Controls.Add(this.Komponente);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "zListe";
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        private void PshAbort_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Abort;
            Close();
        }

        private void PshSave_Click(object sender, EventArgs e)
        {
            // If saving throws, no dialog result is set and the form stays open.
            Save_Zeichnung();

            DialogResult = DialogResult.OK;
            Close();
        }

/// <summary>
/// Schreiben in die Tabelle Zeichnungen
/// </summary>
        private void Save_Zeichnung()
        {
            AdsConnection Conn = new AdsConnection("data source= " + Form1.glcAktProjekt + "; ServerType=LOCAL");

            Conn.Open();
            AdsCommand Cmd = Conn.CreateCommand();
            AdsExtendedReader DtRd;

            string[] cTablist = Tabelle.Text.Split(',');

            // Editing replaces rather than updates: all rows for the trimmed number are removed
            // and then appended again below.
            if (!lNeu)
            {
                Cmd.CommandText = "DELETE FROM Zeichnungen WHERE NR = :nr";
                Cmd.Parameters.Add(new AdsParameter("nr", ZNr.Text.Trim()));
                DtRd = Cmd.ExecuteExtendedReader();
                DtRd.Close();
                Cmd.Parameters.Clear();
            }

            Cmd.CommandText = "SELECT * FROM Zeichnungen";
            DtRd = Cmd.ExecuteExtendedReader();

            // Each comma-separated entry becomes its own row, so "A, B" yields rows with tables
            // "A" and "B".
            foreach (string cTabelle in cTablist)
            {                
                DtRd.AppendRecord();
                DtRd.SetValue(0, ZNr.Text.Trim());
                DtRd.SetValue(1, Komponente.Text.Trim());
                DtRd.SetValue(2, cTabelle.Trim());
                DtRd.WriteRecord();
            }

                // The caller's item is changed in place, so its list shows the saved values
                // without reloading.
                lvAktLvi.SubItems[0].Text = Komponente.Text.Trim();
                lvAktLvi.SubItems[1].Text = ZNr.Text;
                lvAktLvi.SubItems[2].Text = Tabelle.Text.Trim();

            Conn.CloseCachedTables();
            DtRd.Close();

            Conn.Close();
        }

        /// <summary>
        /// The caller must set the public cKomponente and cZNr before this button is clicked.
        /// </summary>
        private void Click_Psh_HoleEintraege(object sender, EventArgs e)
        {
            // An edited entry keeps its locked name and number.
            if (lNeu)
            {
            Komponente.Text     = cKomponente;
            ZNr.Text            = cZNr;
            }
            Tabelle.Focus();
        }

        public string cKomponente;
        public string cZNr;
        public string cTab;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button PshSave;
        private System.Windows.Forms.Button PshAbort;
        private System.Windows.Forms.Button Psh_HoleEintraege;
        public System.Windows.Forms.TextBox Komponente;
        public System.Windows.Forms.TextBox ZNr;
        public System.Windows.Forms.TextBox Tabelle;
        private System.ComponentModel.IContainer components = null;
	}
}
