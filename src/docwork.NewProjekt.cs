/*
 * Creates a new project folder tree from the names typed into this dialog and fills it with
 * template data. On confirm, it creates a Dokumente folder inside the document folder inside the
 * project folder. If a template table is set, it copies the Word templates listed in it. It then
 * asks for an .adt source table and copies the tbListe and zeichnungen tables. Last, it records
 * the paths and database name in TMPROJEKT.INI and TMMAIN.INI. It reads and writes static settings
 * on Form1, and sets DialogResult to Yes only after all these steps succeed.
 */
using Advantage.Data.Provider;
using Ini;

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;

namespace miriRix
{
    public class NewProjekt : Form
    {
        /// <summary>
        /// Cleared to an empty string when the user aborts; not otherwise set here.
        /// </summary>
        public string cName;
        Form1 oMain;
       
        private TextBox PrjName;
        private Button PshNewProjekt;
        private Button PshAbort;
        private TextBox DokName;
        private Button Psh_Vorlage;
        /// <summary>
        /// Public so callers can read or preset the chosen template table path; typed text is
        /// forced to upper case.
        /// </summary>
        public TextBox Projektvorlage;
        
        private System.ComponentModel.IContainer components=null;
        /// <summary>
        /// Looks up localized message and caption strings by key for the dialogs shown here.
        /// </summary>
        ResourceManager rm;

        /// <summary>
        /// Keeps the owning main form and loads the localized strings. Unless Form1.gllExtern is
        /// set, the template picker and field are disabled, so the default templates are used
        /// unless a caller presets Projektvorlage.
        /// </summary>
        public NewProjekt(Form1 oWin)
        {
            InitializeComponent();
            oMain = oWin;
            rm = new ResourceManager ( typeof( docBuilderII.Ressourcen ) );

            if (Form1.gllExtern == false)
            {
                this.Psh_Vorlage.Enabled = false;
                this.Projektvorlage.Enabled = false;
            }

        }

        #region Eventhandlers

        private void PshNewProjekt_Click(object sender, EventArgs e)
        {
            // Both the project and the document name are required; otherwise a message is shown
            // and the dialog stays open.
            if (this.PrjName.TextLength > 0 & this.DokName.TextLength > 0)
            {
                // Trailing blanks are trimmed from the typed name; for example root R and name
                // "ABC " give R\ABC.
                string pPath = Form1.glcProjektpfad + "\\" + this.PrjName.Text.TrimEnd();
                if (Directory.Exists(pPath))
                {
                    // An existing project folder is reused only if the user answers Yes; files
                    // already inside may then be overwritten by the copies below.
                    DialogResult result = MessageBox.Show ( rm.GetString ( "msg_folder_exist" ) , rm.GetString ( "msg_attention" ) , MessageBoxButtons.YesNo, MessageBoxIcon.Question );
                    if (result == DialogResult.No ) return;
                }

                // CreateDirectory builds every missing level at once, so the project, document and
                // Dokumente folders are created together, and existing levels are left as they
                // are.
                string vPath = pPath + "\\" + this.DokName.Text.TrimEnd() + "\\Dokumente";
                try
                {
                    Directory.CreateDirectory(vPath);
                }
                catch
                {
                    // A failed folder creation closes the dialog without setting DialogResult to
                    // Yes.
                    MessageBox.Show ( rm.GetString ( "msg_no_createfolder" ) , "Error 1022");
                    Close();
                    return;
                }



                //Die Word-Vorlagen-Dateien anlegen
                string fpart = "";
                // Word templates are copied only when a template table is given and Form1.gllCopy
                // is set.
                if (Projektvorlage.Text.Length > 0 && Form1.gllCopy)
                {
                    AdsConnection myvcon = new AdsConnection();
                    try
                    {
                        AdsCommand myvcom;
                        AdsDataReader myvrea;

                        string quellePath = Path.GetDirectoryName(this.Projektvorlage.Text.TrimEnd());
                        string myTable = Path.GetFileNameWithoutExtension(this.Projektvorlage.Text);
                        // The Advantage local server opens tables by directory, so the template's
                        // folder is the data source and its file name without extension is the
                        // table name.
                        myvcon.ConnectionString = "data source= " + quellePath + "; ServerType=LOCAL";
                        myvcon.Open();
                        myvcom = myvcon.CreateCommand();
                        // Each row pairs a source document path (DokPfad) with the file name
                        // (WordVrl) it gets in the new Dokumente folder.
                        myvcom.CommandText = "select WordVrl,DokPfad from [" + myTable + "]";
                        myvrea = myvcom.ExecuteReader();
                        while (myvrea.Read())
                        {
                            string dpart = myvrea["DokPfad"].ToString().TrimEnd();
                            string wvrl = myvrea["WORDVRL"].ToString().TrimEnd();

                            // A missing source or a failed copy does not stop the loop; each adds
                            // a line tagged E 3021 or C 3021 to fpart, so all problems are
                            // reported together afterwards.
                            if (File.Exists(dpart))
                            {
                                string npart = vPath + "\\" + wvrl;
                                try
                                {
                                    // An existing file of the same name in Dokumente is
                                    // overwritten.
                                    File.Copy(dpart, npart, true);
                                }
                                catch
                                {
                                    fpart=fpart+"C 3021: " + dpart + "\r\n";
                                }
                            }
                            else
                            {
                                fpart=fpart+ "E 3021: " + dpart + "\r\n";
                            }

                        }
                        myvrea.Close();
            
                    }
                    catch 
                    {
                        // Any error while opening or reading the template table ends the dialog;
                        // the finally block still closes the connection.
                        MessageBox.Show ( rm.GetString ( "msg_no_kopie" ) , "Error 1023");
                        Close();
                        return;
                    }
                    finally
                    {
                        myvcon.Close();
                    }

                    // Even one failed template copy aborts before the table files are copied or
                    // any INI is written.
                    if(fpart.Length>0)
                    {
                        MessageBox.Show("Copy-Error:\r\n" + fpart);
                        Close();
                        return;
                    }
                }


                // With no source path set yet, a Database folder under the current directory is
                // stored in Form1 and used as the picker's start folder.
                if ( Form1.glcQuellPfad.ToString() =="")
                {
                    string myp = Directory.GetCurrentDirectory();
                    Form1.glcQuellPfad = myp+@"\Database";
                }

                // TM Programm auswählen
                OpenFileDialog myOpenfile = new OpenFileDialog();
                myOpenfile.InitialDirectory = Form1.glcQuellPfad;
                myOpenfile.Filter = "adt files (*.adt)|*.adt";
                myOpenfile.FilterIndex = 2;
                myOpenfile.RestoreDirectory = true;
                myOpenfile.CheckFileExists = true;
                myOpenfile.Title = rm.GetString ( "cap_path_tm" ) ;

                // Cancelling this picker skips all remaining setup and falls through to the final
                // Close, so DialogResult is not set to Yes.
                if (myOpenfile.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        string myp2 = myOpenfile.FileName;
                        if (myp2.Length > 0)
                        {
                            // Vorlage kopieren
                            string qNam, AdtIni;
                            if (this.Projektvorlage.Text.Length>0)
                            {
                                qNam = this.Projektvorlage.Text.TrimEnd();
                                // Replace is case-sensitive, so only an uppercase .ADT in the path
                                // is turned into the matching .ADI file name.
                                AdtIni = qNam.Replace(".ADT", ".ADI");
                            }
                            else
                            {
                                // Without a template, the default tbListe table and its .adi file
                                // are taken from the Vorlagen folder under the current directory.
                                qNam = Directory.GetCurrentDirectory() + @"\Vorlagen\tbListe.adt";
                                AdtIni = Directory.GetCurrentDirectory() + @"\Vorlagen\tbListe.adi";
                            }

                            // vPath now points at the document folder, one level above Dokumente,
                            // which receives tbListe and TMPROJEKT.INI.
                            vPath = pPath + "\\" + this.DokName.Text.TrimEnd();
                            try
                            {
                                // tbListe goes into the document folder, while zeichnungen.adt
                                // goes into the project folder and is overwritten each time a
                                // document folder is added to that project.
                                File.Copy(qNam, vPath + @"\tbListe.adt", true);
                                File.Copy(AdtIni, vPath + @"\tbListe.adi", true);

                                // Zeichnungsdatenbank kopieren
                                qNam = Directory.GetCurrentDirectory() + @"\Vorlagen\zeichnungen.adt";
                                File.Copy(qNam, pPath + @"\zeichnungen.adt", true);

                            }
                            catch
                            {
                                // Unlike the other failures, this one returns without closing, so
                                // the dialog stays open for another try.
                                MessageBox.Show ( rm.GetString ( "msg_no_kopie" ) , "Error 2010", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                return;
                            }

                            //die Projektinfos in die INI-Datei schreiben
                            IniFile myIni = new IniFile(vPath + "\\TMPROJEKT.INI");
                            myIni.IniWriteValue("Pfade", "QUELLE", Path.GetDirectoryName(myOpenfile.FileName) );
                            
                            string fNam = Path.GetFileName(myOpenfile.FileName);
                            // The database name is the chosen file name minus its last four
                            // characters, the extension; for example ABC.adt gives ABC.
                            string cDatabase = fNam.Substring( 0, fNam.Length - 4);
                            // Names ending in _VS are refused; by then TMPROJEKT.INI has already
                            // received the QUELLE path but not the database name.
                            if (cDatabase.EndsWith("_VS", StringComparison.Ordinal))
                            {
                                MessageBox.Show(rm.GetString("msg_no_use"), rm.GetString("msg_error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                Close();
                                return;
                            }
                                
                            myIni.IniWriteValue("Datenbank", "Name",cDatabase );
                            myIni = null;

                            // Publishes the database name through Form1's static field for code
                            // outside this dialog.
                            Form1.ctmDatabase = cDatabase;
                             
                            // die Pfade in die globale ini kopieren
                            myIni = new IniFile ( Directory.GetCurrentDirectory() +@"\TMMAIN.INI" );
                            // TMMAIN.INI in the current directory records the new project and
                            // document folders as the active ones.
                            myIni.IniWriteValue("Pfade", "AKTProjekt", pPath );
                            myIni.IniWriteValue("Pfade", "PART", vPath );
                            myIni = null;

                            // Yes is set only here, after the copies and INI writes are done; the
                            // Close at the end then returns it to the caller.
                            this.DialogResult = DialogResult.Yes;
                        }

                    }

                    catch
                    {
                        // Any exception not caught earlier in this block is reported under code
                        // 1001 and closes the dialog.
                        MessageBox.Show ( rm.GetString ( "msg_tb_notopen" ) , "Error 1001");
                        Close();
                        return;
                    }
                }

            }
            else
            {
                MessageBox.Show("Die Eingaben sind nicht korrekt", "Fehler");
                return;
            }
            Close();
        }


        private void PshAbort_Click(object sender, EventArgs e)
        {
            // Clears cName and closes without setting DialogResult to Yes.
            this.cName = "";
            this.Close();
        }

        /// <summary>
        /// Lets the user pick a template table, starting in Form1.glcVrlPfad; on Cancel the current
        /// template text is kept.
        /// </summary>
        private void PshVorlage_Click(object sender, EventArgs e)
        {
            OpenFileDialog myOpenfile = new OpenFileDialog();
            myOpenfile.CheckFileExists = true;
            myOpenfile.DefaultExt = "*.adt";
            myOpenfile.Filter = "Projekt Dateien|*.adt";
            myOpenfile.InitialDirectory = Form1.glcVrlPfad;
            myOpenfile.RestoreDirectory = true;
            DialogResult result = myOpenfile.ShowDialog(this);
            if (result == DialogResult.Cancel) return;
            this.Projektvorlage.Text = myOpenfile.FileName;
        }

        /// <summary>
        /// When focus leaves the project name, an empty document name is filled with it, so both
        /// folders get the same name unless the user edits it.
        /// </summary>
        private void Leave_PrjName(object sender, EventArgs e)
        {
            if (this.DokName.TextLength == 0)
            {
                this.DokName.Text = this.PrjName.Text.TrimEnd();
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewProjekt));
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            this.PrjName = new System.Windows.Forms.TextBox();
            this.PshNewProjekt = new System.Windows.Forms.Button();
            this.PshAbort = new System.Windows.Forms.Button();
            this.DokName = new System.Windows.Forms.TextBox();
            this.Projektvorlage = new System.Windows.Forms.TextBox();
            this.Psh_Vorlage = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // PrjName
            // 
            resources.ApplyResources(this.PrjName, "PrjName");
            this.PrjName.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.PrjName.Name = "PrjName";
            this.PrjName.Leave += new System.EventHandler(this.Leave_PrjName);
            // 
            // PshNewProjekt
            // 
            resources.ApplyResources(this.PshNewProjekt, "PshNewProjekt");
            this.PshNewProjekt.Name = "PshNewProjekt";
            this.PshNewProjekt.UseVisualStyleBackColor = true;
            this.PshNewProjekt.Click += new System.EventHandler(this.PshNewProjekt_Click);
            // 
            // PshAbort
            // 
            resources.ApplyResources(this.PshAbort, "PshAbort");
            this.PshAbort.Name = "PshAbort";
            this.PshAbort.UseVisualStyleBackColor = true;
            this.PshAbort.Click += new System.EventHandler(this.PshAbort_Click);
            // 
            // DokName
            // 
            resources.ApplyResources(this.DokName, "DokName");
            this.DokName.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.DokName.Name = "DokName";
            // 
            // Projektvorlage
            // 
            resources.ApplyResources(this.Projektvorlage, "Projektvorlage");
            this.Projektvorlage.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.Projektvorlage.Name = "Projektvorlage";
            // 
            // Psh_Vorlage
            // 
            resources.ApplyResources(this.Psh_Vorlage, "Psh_Vorlage");
            this.Psh_Vorlage.Name = "Psh_Vorlage";
            this.Psh_Vorlage.UseVisualStyleBackColor = true;
            this.Psh_Vorlage.Click += new System.EventHandler(this.PshVorlage_Click);
            // 
            // NewProjekt
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Psh_Vorlage);
            this.Controls.Add(this.Projektvorlage);
            this.Controls.Add(label3);
            this.Controls.Add(label2);
            this.Controls.Add(this.DokName);
            this.Controls.Add(this.PshAbort);
            this.Controls.Add(this.PshNewProjekt);
            this.Controls.Add(label1);
            this.Controls.Add(this.PrjName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewProjekt";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
