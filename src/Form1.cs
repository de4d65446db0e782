/*
 * Main window of a document-assembly tool. The tree TV lists text blocks from a source table
 * (glcQuellPfad, ctmDatabase), and the user builds an ordered list LV that is stored as tbListe in
 * the document folder glcAktDokument. Entries are previewed in the vorschau control and assembled
 * into a Word document over COM, using macros from db-2.dot. Startup runs Check_Registration,
 * InitializeComponent, SetVars (tmmain.ini) and LoadValues (TMPROJEKT.INI) before FillTV and
 * FillTab1. The public static fields hold these paths and options between steps. A drawing list
 * kept in a Zeichnungen table under glcAktProjekt can be imported from CSV and sent to Word
 * tables.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Text;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Reflection;
using System.Diagnostics;
using System.Linq;

using Advantage.Data.Provider;
using Ini;
using EDOfficeLib;
using System.Resources;
using System.Data;
namespace miriRix
{
	/// <summary>
	/// All project paths and options sit in public static fields, so they are shared by every
	/// instance and readable through the class name from other classes. The controls below are
	/// built and wired to their handlers in InitializeComponent.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
        /// <summary>
        /// Tag of the tree node selected last, copied in TV_AfterSelect. LoadValues resets it to
        /// "". The preview tab shows this block while the tree has focus.
        /// </summary>
        public static string glcTxtNr;
		/// <summary>
		/// Folder from tmmain.ini Pfade/Verknuepfung. GetVkpDatei uses it for stored file names
		/// that begin with "+" or "$": it keeps only the file name and looks it up in this folder.
		/// </summary>
		public static string glcVkpPfad;
        /// <summary>
        /// Current document folder, read from tmmain.ini Pfade/PART. It holds tbListe.adt/.adi,
        /// TMPROJEKT.INI and, when gllCopy is on, the Dokumente subfolder with the copied block
        /// files.
        /// </summary>
        public static string glcAktDokument;
		/// <summary>
		/// Parent folder of glcAktDokument; OpenDokument derives it with Path.GetDirectoryName. The
		/// Zeichnungen table and the import file tm_excel.csv are read from here.
		/// </summary>
		public static string glcAktProjekt;
        /// <summary>
        /// Target folder for projects, from tmmain.ini Pfade/PROJEKT. SetVars makes the user pick a
        /// folder if this one does not exist, and fails when the pick is cancelled.
        /// </summary>
        public static string glcProjektpfad;
		/// <summary>
		/// Folder of the source text-block table, from TMPROJEKT.INI Pfade/Quelle. Every connection
		/// that reads the tree or a source record uses it as the data source.
		/// </summary>
		public static string glcQuellPfad;
		/// <summary>
		/// Name of the source table without ".adt". It is put in square brackets in SQL, used as
		/// the text of the root node, and written to DBNAME of every list record.
		/// </summary>
		public static string ctmDatabase;
		/// <summary>
		/// Value of the Temp environment variable, read in the constructor. Exported BLOB texts for
		/// inserts and previews are written here.
		/// </summary>
		public static string glcTempPath;
        public static string glcVrlPfad;
		public static string tmPath;
        /// <summary>
        /// True while the tree has focus (TV_Enter_Focus); false when LV gets focus or the list tab
        /// is chosen. The preview handlers use it to decide whether a source block is shown
        /// read-only or a list entry is edited and stamped on save.
        /// </summary>
        public static bool lTvAktiv;
        /// <summary>
        /// Inverse of the NOSAVELOCAL option. When true, inserted blocks are copied into
        /// glcAktDokument\Dokumente and WORDVRL keeps only the copy's file name. When false,
        /// WORDVRL keeps the original path and nothing is copied.
        /// </summary>
        public static bool gllCopy = false;
        /// <summary>
        /// PREVIEWDOUBLE option: after a double-click insert, TV_NodeMouseDoubleClick switches to
        /// the preview of the new entry.
        /// </summary>
        public static bool gllPreview = false;
        /// <summary>
        /// ASKDEL option: DeleteTb_LV asks for confirmation before it deletes a list entry.
        /// </summary>
        public static bool glChkDel = false;
        /// <summary>
        /// EXTERNDOC option: enables the OpenFile button, through which external Word or RTF files
        /// are added to the list.
        /// </summary>
        public static bool gllExtern = false;
        /// <summary>
        /// DOUBLEOK option: when true, InsertTb_LV adds a block without asking, even if an entry
        /// with the same text is already in the list.
        /// </summary>
        public static bool gllDoubleOk = false;
        /// <summary>
        /// SAVENODOK option: when true, StarteGenerierung leaves the generated document unsaved.
        /// </summary>
        public static bool gllSaveNoDok = false;
        public static bool gllNoTM = false;
        /// <summary>
        /// KLARNAMEN option: when copying, the copy takes the list text as its file name instead of
        /// "doc-" plus TBNR.
        /// </summary>
        public static bool gllKlar = false;
        /// <summary>
        /// Localized message strings. The constructor creates it before Check_Registration, because
        /// that method and every later message read from it.
        /// </summary>
        private System.Resources.ResourceManager rm;
        /// <summary>
        /// TBNR of the list entry whose document was last opened in the preview, set in
        /// DocumentOpened_Event. SaveVersion stamps the Datum field of that record.
        /// </summary>
        private int TbNr;
        private System.ComponentModel.IContainer components = null;

        //Win32 DllImports
        [DllImport("user32.dll")]
        public static extern bool LockWindowUpdate(IntPtr hWndLock);
        /// <summary>
        /// Used with SetForegroundWindow at the end of StarteGenerierung to find the Word main
        /// window by its window class and bring it to the front.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Tree of source blocks. Each node's Tag holds the record's NR as a string; placeholder
        /// children hold -1. ImageIndex encodes the kind: 0 folder, 1 open folder, 2 text, 3 text
        /// with macro, 4 combination, 5 ART 3, 6 template.
        /// </summary>
        private System.Windows.Forms.TreeView TV;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Button PshGen;
        private System.Windows.Forms.Button PshAbort;
        private System.Windows.Forms.Button button2;
        public System.Windows.Forms.TextBox Projektname;
        private System.Windows.Forms.Button PshOpenDok;
        private System.Windows.Forms.Button PshNewDok;
        private System.Windows.Forms.Button PshChangeDb;
        public System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        /// <summary>
        /// Ordered block list. After saving, each item's Tag is the TBNR of its tbListe record, and
        /// the item index equals the record's SORT value. Insert, delete and move keep SORT in line
        /// with the index.
        /// </summary>
        private System.Windows.Forms.ListView LV;
        private System.Windows.Forms.ColumnHeader Textbaustein;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button PshNewZeichnung;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Button PshEditPasswort;
        public System.Windows.Forms.TextBox Passwort;
        private System.Windows.Forms.Button PshVorlagen;
        public System.Windows.Forms.TextBox Vorlagenpfad;
        private System.Windows.Forms.TextBox Makroname;
        private System.Windows.Forms.TextBox Zielpfad;
        private System.Windows.Forms.TextBox Quellpfad;
        private System.Windows.Forms.Button PshEditMakro;
        private System.Windows.Forms.Button PshSel_Pfad2;
        private System.Windows.Forms.Button PshSel_Pfad;
        private System.Windows.Forms.Button OpenFile;
        private System.Windows.Forms.ContextMenuStrip LvMenu;
        private System.Windows.Forms.ToolStripMenuItem MenuItem1;
        /// <summary>
        /// Drawing list. Each row holds a component name, a drawing number and a comma-separated
        /// list of table numbers, built by FillTab3.
        /// </summary>
        public System.Windows.Forms.ListView lvZeichnungen;
        private System.Windows.Forms.ColumnHeader Komponente;
        private System.Windows.Forms.ColumnHeader ZNr;
        private System.Windows.Forms.ColumnHeader Tabelle;
        private System.Windows.Forms.Button Psh_VkpPfad;
        private System.Windows.Forms.TextBox VkpPfad;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.GroupBox grpBox1;
        private System.Windows.Forms.CheckBox chkDel;
        private System.Windows.Forms.CheckBox chkPreviewDouble;
        private System.Windows.Forms.CheckBox chkLokal;
        private System.Windows.Forms.CheckBox checkExtDok;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.TextBox Bez;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox Makro;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox Pfad;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox checkSave;
        private System.Windows.Forms.CheckBox checkDouble;
        private System.Windows.Forms.CheckBox chkLastWork;
        private System.Windows.Forms.ToolStripMenuItem vorschauToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip TV_contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem vorschauToolStripMenuItem1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button BtnCreateVrl;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox SpeicherOrt;
        private System.Windows.Forms.CheckBox checkOnlyExtDok;
        private System.Windows.Forms.Button PshRegistrierung;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Button Psh_SortDown;
        private System.Windows.Forms.Button Psh_SortUp;
        private System.Windows.Forms.Button InsertTbToLst;
        private System.Windows.Forms.Button DeleteTbFromLst;
        private System.Windows.Forms.Button BtnSplitLinks;
        private System.Windows.Forms.TextBox EditDat;
        private System.Windows.Forms.Label label12;
        private FormStateSaver formStateSaver3;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.Button BtnWeb;
        private System.Windows.Forms.Button BtnHelp;
        private System.Windows.Forms.Button Btn_Support;
        /// <summary>
        /// Embedded document control on the preview tab. It opens either a source block (ShowTb) or
        /// the file of a list entry (ShowTbLinks).
        /// </summary>
        private AxEDOfficeLib.AxEDOffice vorschau;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Button button8;
        private System.Windows.Forms.Button button9;
        private System.Windows.Forms.Button button10;
        private System.Windows.Forms.CheckBox checkCompName;

        #region   DropDown-Funktionen

        //-----------------------------------------------------------------------------------------------------
        // Wird ausgeführt, wenn Objekt gezogen wird
        //------
        private void LV_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
        {

            // Starts a move drag that carries the list's selected-items collection as data.
            // LV_DragEnter accepts only that type.
            LV.DoDragDrop(LV.SelectedItems, System.Windows.Forms.DragDropEffects.Move);
        }


        //-----------------------------------------------------------------------------------------------------
        // Wird ausgeführt wenn Objekt sich über den Ziellisten befindet
        //------
        private void LV_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {

            // Walks every format the drag data offers. Effect becomes Move only if the ListView
            // selected-items collection type is among them; otherwise Effect is left unchanged.
            for (int x = e.Data.GetFormats().Length - 1; x >= 0; x--)
            {
                if (e.Data.GetFormats()[x].Equals("System.Windows.Forms.ListView+SelectedListViewItemCollection"))
                {
                    e.Effect = DragDropEffects.Move;
                }
            }

        }

        #endregion

        #region   Sonstige Hilfsfunktionen


        //-----------------------------------------------------------------------------------------------------
        // Gibt die gewünschten DB-Felder der Textbaustein-Daten bei übergebenden TxtNr zurück
        //------
        private AdsDataReader SearchTxtNr(string cTxtNr, string cPfad, string cDatabase)
        {

            // Opens a new local connection to the folder cPfad and returns an open reader on it.
            // The connection is not closed here, and callers only close the reader.
            AdsConnection myConnection = new AdsConnection();

            myConnection.ConnectionString = @"data source= " + cPfad + "; ServerType=LOCAL";

            myConnection.Open();
            

            AdsCommand myCommand = myConnection.CreateCommand();
            // tbListe is searched by TBNR and returns all columns; any other name is a source
            // table searched by NR with a fixed column list. The comparison uses ToUpper, so
            // "tbListe" from ShowTbLinks matches too.
            if (cDatabase.ToUpper() == "TBLISTE")
            {
                // Convert.ToInt32 throws FormatException for a non-numeric number; "42" gives "...
                // Where TBNR = 42".
                myCommand.CommandText = "select * from [" + cDatabase + "] Where TBNR = " + Convert.ToInt32(cTxtNr);
            }
            else
            {
                // TXT comes first in this column list, which matters to ExportBlob: it always
                // reads column 0 as the BLOB.
                myCommand.CommandText = "select TXT, TxtFld, Bez, NR, WordVrl, Art from [" + cDatabase + "] Where NR = " + Convert.ToInt32(cTxtNr);
            }
            AdsDataReader myReader = myCommand.ExecuteReader();



            return myReader;
        }


        //-----------------------------------------------------------------------------------------------------
        // Holt Instanz von Word aus der Objektverwaltung. Wird kein Word gefunden, wird Word bei lStart
        // neu gestartet.
        //------
        private Word.Application GetWordObjekt(bool lStart)
        {
            // Either starts Word or attaches to a running instance. With no WINWORD process,
            // lStart decides between a new visible Word with one empty document and a message
            // followed by null. With a running process, GetActiveObject is tried in the loop
            // below.
            int nAttach = 0;
            int nTries = 0;
            if (System.Diagnostics.Process.GetProcessesByName("WINWORD").Length == 0)    // Word_Instanzen? Wenn Nein starte Word
            {
                if (lStart) {
                    // A fresh instance is made visible and given one empty document before it is
                    // returned.
                    Word.Application originalOfficeInstance = new Word.Application();
                    originalOfficeInstance.Visible = true;
                    originalOfficeInstance.Documents.Add();
                    return originalOfficeInstance;
                }
                else
                {
                    MessageBox.Show(rm.GetString("msg_no_aktive_dokument"),rm.GetString("msg_attention"));
                    return null;
                }
            }
            else
            {
                for(;;)
                {
                    try
                    {
                        nAttach = 1;
                        Word.Application originalOfficeInstance = (Word.Application)Marshal.GetActiveObject("Word.Application");
                        nAttach = 0;
                        return originalOfficeInstance;
                    }
                    catch (Exception ex)
                    {
                        // nAttach stays 1 only when GetActiveObject itself threw; any other error
                        // is shown at once.
                        if (nAttach == 1)
                        {
                            nTries = nTries + 1;
                            // Attempts 1 to 19 each wait 500 ms and try again; the 20th failed
                            // attach shows msg_word_abort and returns null. That gives up to 20
                            // attempts and about 9.5 seconds of waiting.
                            if (nTries < 20)
                            {
                                Thread.Sleep(500);
                                Activate();
                            }
                            else
                            {
                                MessageBox.Show(rm.GetString("msg_word_abort"));
                                return null;
                            }
                        }
                        else
                        {
                            MessageBox.Show(ex.Message);
                            return null;
                        }
                    }
                }

            }

        }


        #endregion


        #region   tm Filefunktionen

        //-----------------------------------------------------------------------------------------------------
        // OpenDokument zur Oeffnung eines Dokumentenpfades ueber Openfiledialog
        //------
        private bool OpenDokument()
        {
            // Lets the user pick any .adt file; its folder becomes the current document folder.
            // For C:\P\Alpha\Doc1\tbListe.adt, PART is saved as C:\P\Alpha\Doc1 and AKTPROJEKT as
            // C:\P\Alpha in tmmain.ini. Returns false only when the dialog is cancelled.
            OpenFileDialog myDialog = new OpenFileDialog();
            myDialog.CheckFileExists = true;
            myDialog.DefaultExt = "*.adt";
            myDialog.Filter = rm.GetString("dlg_select_projectdata");
            myDialog.InitialDirectory = glcAktDokument;
            myDialog.RestoreDirectory = true;

            DialogResult Result = myDialog.ShowDialog(this);
            if (Result == DialogResult.Cancel)
                return false;

            // Only the folder of the chosen file is kept; the file name itself is not used.
            string cPath = Path.GetDirectoryName(myDialog.FileName);
            glcAktDokument = cPath;
            //-----------------------------------------------------------------------
            IniFile myIni = new IniFile(Directory.GetCurrentDirectory() + "\\TMMAIN.INI");
            myIni.IniWriteValue("Pfade", "PART", cPath);
            Projektname.Text = cPath;
            //-----------------------------------------------------------------------
            string cProject = Path.GetDirectoryName(cPath);
            glcAktProjekt = cProject;
            myIni.IniWriteValue("Pfade", "AKTPROJEKT", cProject);

            myIni = null;
            // When tbListe.adi is missing, the two indexes are rebuilt: NR on TBNR and SORT on
            // SORT. Insert, delete and toggle code set ActiveIndex "NR" and seek by TBNR, so that
            // index must exist.
            if (!File.Exists(glcAktDokument + "\\tbListe.adi"))
            {
                string cMsg = "Es fehlt die Indexdatei <tbList.adi>! \r\n";
                cMsg = cMsg+"Es darf kein andere Benutzer diese Datei geöffnet haben! \r\n";
                cMsg = cMsg + "Es wird nun ein neuer Index aufgebaut!";
                MessageBox.Show(cMsg);
                AdsConnection myConnection = new AdsConnection();
                myConnection.ConnectionString = @"data source=" + glcAktDokument + "; ServerType=LOCAL";
                myConnection.Open();
                AdsCommand myCommand;
                AdsDataReader myReader;
                myCommand = myConnection.CreateCommand();
                myCommand.CommandText = "CREATE INDEX NR ON tbListe (TBNR)";
                // ExecuteReader is used here to run the CREATE INDEX statements; only the last
                // reader is closed.
                myReader = myCommand.ExecuteReader();
                myCommand.CommandText = "CREATE INDEX SORT ON tbListe (SORT)";
                myReader = myCommand.ExecuteReader();
                //-------------------------------------------
                myReader.Close();
                myCommand.Unprepare();
                myConnection.Close();
            }
            return true;
        }


        //------------------------------------------------------------------------------------------------------
        // Textbausteine in Word-Dokument einfügen und bei Tabellen Zeichnungen einfügen
        //------
        private void Word_Insert_Zeichnungen(string cText, byte nTab, string cDokument)
        {
            // Attaches to the running Word, activates the open document named cDokument and runs
            // the macro db_InsertTabelle with the text and table number. The other 28 of Run's 30
            // argument slots are filled with Type.Missing.
            int nAttach = 0;
            int nTries = 0;
            Activate();
            for(;;)
            {
                try
                {
                nAttach = 1;
                Word.Application originalOfficeInstance = (Word.Application)Marshal.GetActiveObject("Word.Application");
                // nAttach is reset right after attaching, so failures from Documents.Item or Run
                // are shown at once and not retried.
                nAttach = 0;
                originalOfficeInstance.Documents.Item(cDokument).Activate();
                originalOfficeInstance.Visible = true;
                originalOfficeInstance.Run("db_InsertTabelle",cText,nTab, Type.Missing, Type.Missing,
                                    Type.Missing,Type.Missing,Type.Missing,Type.Missing, Type.Missing,
                                    Type.Missing,Type.Missing,Type.Missing,Type.Missing, Type.Missing,
                                    Type.Missing,Type.Missing,Type.Missing,Type.Missing, Type.Missing,
                                    Type.Missing,Type.Missing,Type.Missing,Type.Missing, Type.Missing,
                                    Type.Missing,Type.Missing,Type.Missing,Type.Missing, Type.Missing,
                                    Type.Missing);
                originalOfficeInstance.Activate();


                //---------------------------------------------------------------------------------------
                    originalOfficeInstance = null;
                }
                catch (Exception ex)
                {
                    // Only a failed attach is retried, up to 20 times with 500 ms waits. A failure
                    // after attaching reaches the else branch and shows its message.
                    if (nAttach == 1)
                    {
                        nTries = nTries + 1;
                        if (nTries < 20)
                        {
                            Thread.Sleep(500);
                            Activate();
                            // continue repeats the attach. Every other path reaches the break
                            // below, which ends the loop after success or after a shown error.
                            continue;
                        }
                        else
                        {
                            MessageBox.Show("GetObject still failing.  Process ended.");
                        }
                    }
                    else
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                break;
            }
        }

        //------------------------------------------------------------------------------------------------------
        // Dialog zur Auswahl der Quelldatenbank
        //------
        private void Change_tm_DB()
        {
            // Lets the user choose another source table. The new folder and table name go to
            // TMPROJEKT.INI and the globals; the table file of a list (tbListe) and names ending
            // in "_VS" are refused.
            OpenFileDialog myDialog = new OpenFileDialog();

            myDialog.InitialDirectory = glcQuellPfad;
            myDialog.Title = rm.GetString("cap_path_tm");
            myDialog.Filter = "adt files (*.adt)|*.adt";
            myDialog.FilterIndex = 2;
            myDialog.RestoreDirectory = true;
            myDialog.CheckFileExists = true;

            if (myDialog.ShowDialog() == DialogResult.OK)
            {
                string cPath = Path.GetDirectoryName(myDialog.FileName);

                Ini.IniFile myIni = new Ini.IniFile(glcAktDokument + "\\TMPROJEKT.INI");
                

                string cFile = Path.GetFileName(myDialog.FileName);
                // Drops the last four characters, the ".adt" extension: "Texte.adt" gives "Texte".
                string cDatabase = cFile.Substring(0, cFile.Length - 4);
                // Only names longer than three characters are checked. "Texte_VS" ends in "_VS"
                // and "tbliste" matches after ToUpper, so both are refused with msg_no_use.
                if (cDatabase.Length > 3)
                {
                    if (cDatabase.Substring(cDatabase.Length - 3) == "_VS" | cDatabase.TrimEnd().ToUpper() == "TBLISTE")
                    {
                        MessageBox.Show(rm.GetString("msg_no_use"), "Information", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }
                // Only an accepted name updates the INI entries and the globals.
                myIni.IniWriteValue("Pfade", "QUELLE",cPath);
                myIni.IniWriteValue("Datenbank", "Name",cDatabase);
                myIni = null;
                glcQuellPfad = cPath;
                ctmDatabase = cDatabase;
            }

        }


        #endregion


        //-----------------------------------------------------------------------------------------------------
        // Auswahl des Pfades für die Projektdaten
        //------
        private bool Select_ProjektPfad()
        {

            // Folder picker for the project target path. On OK, PROJEKT in tmmain.ini, the
            // Zielpfad box and glcProjektpfad are updated and true is returned. SetVars treats
            // false as "no usable project path".
            FolderBrowserDialog myPathDialog = new FolderBrowserDialog();
            myPathDialog.ShowNewFolderButton = false;
            myPathDialog.Description = "Pfad für Projektordner auswählen";
            myPathDialog.SelectedPath = glcProjektpfad;
            DialogResult Result = myPathDialog.ShowDialog(this);
            if (Result == DialogResult.OK)
            {
                Zielpfad.Text = myPathDialog.SelectedPath;
                Ini.IniFile myIniFile = new IniFile(Directory.GetCurrentDirectory()+"\\tmmain.ini");
                myIniFile.IniWriteValue("Pfade", "PROJEKT", myPathDialog.SelectedPath.TrimEnd());
                glcProjektpfad = Zielpfad.Text;
                myIniFile = null;
                return true;
            }
            return false;
        }

        //-----------------------------------------------------------------------------------------------------
        // Auswahl des Pfades für die Textbaustein-Vorlagen
        //------
        private bool Select_VorlagenPfad()
        {
            // Opens the picker at the stored VORLAGEN value. On OK, the trimmed choice is written
            // back to tmmain.ini and mirrored in glcVrlPfad and the text box.
            IniFile myIniFile = new IniFile(Directory.GetCurrentDirectory() + "\\tmmain.ini");
            string pfad = myIniFile.IniReadValue("Pfade", "VORLAGEN");
            FolderBrowserDialog myPathDialog = new FolderBrowserDialog();
            myPathDialog.ShowNewFolderButton = false;
            myPathDialog.Description = "Pfad für Projektvorlagen auswählen";
            myPathDialog.SelectedPath = pfad;
            DialogResult Result = myPathDialog.ShowDialog(this);
            if (Result == DialogResult.OK)
            {
                Vorlagenpfad.Text = myPathDialog.SelectedPath;
                glcVrlPfad = myPathDialog.SelectedPath.TrimEnd();
                myIniFile.IniWriteValue("Pfade", "VORLAGEN", glcVrlPfad);
                myIniFile = null;
                return true;
            }

            return false;
        }



        //-----------------------------------------------------------------------------------------------------
        // Auswahl des Pfades für dynamische Verknüpfungen
        //------
        private bool Select_VkpPfad()
        {
            // Same pattern as Select_VorlagenPfad for VERKNUEPFUNG. The result becomes glcVkpPfad,
            // which GetVkpDatei uses for "+" and "$" names.
            IniFile myIniFile = new IniFile(Directory.GetCurrentDirectory() + "\\tmmain.ini");
            string pfad = myIniFile.IniReadValue("Pfade", "VERKNUEPFUNG");
            FolderBrowserDialog myPathDialog = new FolderBrowserDialog();
            myPathDialog.ShowNewFolderButton = false;
            myPathDialog.Description = "Pfad für dynamische Verknüpfungen auswählen";
            myPathDialog.SelectedPath = pfad;
            DialogResult Result = myPathDialog.ShowDialog(this);
            if (Result == DialogResult.OK)
            {
                glcVkpPfad = myPathDialog.SelectedPath.TrimEnd();
                VkpPfad.Text = glcVkpPfad;
                myIniFile.IniWriteValue("Pfade", "VERKNUEPFUNG", glcVkpPfad);
                myIniFile = null;
                return true;
            }
            return false;
        }


        #region   ActivateWork und DeActivateWork

        //-----------------------------------------------------------------------------------------------------
        // Steuert De-/Aktivieren von Bedienungselementen (DeactivateWork()) nur zum Programmstart!
        //------
        private void DeActivateWork()
        {
            // Used when no project or source table could be loaded; it locks the buttons and the
            // tab control that need one. ActivateWork undoes this.
            PshChangeDb.Enabled = false;
            PshNewDok.Enabled = false;
            PshGen.Enabled = false;
            tabControl1.Enabled = false;
        }

        //-----------------------------------------------------------------------------------------------------
        // Steuert De-/Aktivieren von Bedienungselementen (ActivateWork() )
        //------
        private void ActivateWork()
        {
            // Re-enables the project controls and the list buttons. OpenFile is only switched on
            // here, when gllExtern is set, and is never switched off by this method.
            PshChangeDb.Enabled = true;
            PshNewDok.Enabled = true;
            PshGen.Enabled = true;
            tabControl1.Enabled = true;
            DeleteTbFromLst.Enabled = true;
            InsertTbToLst.Enabled = true;
            Psh_SortUp.Enabled = true;
            Psh_SortDown.Enabled = true;
            if (gllExtern)
            {
                OpenFile.Enabled = true;
            }
        }

        /// <summary>
        /// Recursive copy. Each subfolder is copied first by a call to itself, then the files of
        /// the current folder. destDirectory is created if missing, and existing files are
        /// overwritten.
        /// </summary>
        public static void CopyDirectory(string sourceDirectory, string destDirectory)
        {
            DirectoryInfo sourceDir = new DirectoryInfo(sourceDirectory);
            if (!Directory.Exists(destDirectory))
                Directory.CreateDirectory(destDirectory);

            foreach (DirectoryInfo info in sourceDir.GetDirectories())
            {
                CopyDirectory(info.FullName, destDirectory + "\\" + info.Name);
            }
            foreach (FileInfo info in sourceDir.GetFiles())
            {
                info.CopyTo(destDirectory + "\\" + info.Name, true);
            }

        }



        //-----------------------------------------------------------------------------------------------------
        // Steuert Importieren der Zeichnungsdaten aus der Excel-Tabelle
        //------
        private void ImportfromExcel()
        {
            // Imports drawing data from tm_excel.csv in the project folder into the Zeichnungen
            // table. It refuses while the drawing list is filled and when the file is missing. The
            // table is emptied first, then records are appended.
            if (lvZeichnungen.Items.Count>0)
            {
                MessageBox.Show(rm.GetString("msg_zgl_no_import"), rm.GetString("msg_excel_import"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            string myFile = glcAktProjekt + "\\tm_excel.csv";
            if (!(File.Exists(myFile)))
            {
                MessageBox.Show(rm.GetString("msg_no_import"),rm.GetString("msg_attention"));
                return;
                
            }

            AdsConnection myConnect = new AdsConnection();

            myConnect.ConnectionString = @"data source= " + glcAktProjekt + "; ServerType=LOCAL";
            myConnect.Open();

            AdsCommand mySqlCommand = myConnect.CreateCommand();
            // The DELETE empties the whole Zeichnungen table before any new record is appended.
            mySqlCommand.CommandText = "DELETE FROM Zeichnungen"; 
            AdsExtendedReader myEdit = mySqlCommand.ExecuteExtendedReader();



            mySqlCommand.CommandText = "SELECT * FROM Zeichnungen"; 

            // A second reader on all of Zeichnungen provides the editable cursor that AppendRecord
            // and WriteRecord work on.
            myEdit = mySqlCommand.ExecuteExtendedReader();



            
            //--------------------------------------------------------------------------------
            StreamReader fReader = File.OpenText(myFile);
            string input = null;
            string cDaten = "";
            string[] cTrenner;
            string cKomponente, cBez, cWert,cDatenFeld,cLfdZ;
            int j;
            int anz = 0;
            while ((input = fReader.ReadLine()) != null)
            {
                cDaten = cDaten  + input+"/r/n";
            }
            // The whole file is joined and split on '|'. Field 0 is skipped, and each record then
            // takes six fields starting at j: component, description, value, counter, data field,
            // and a sixth that is not read.
            cTrenner = cDaten.Split('|');
            anz = cTrenner.Length;
            j = 1;
            string cLVBez;
            while (j < anz)
            {
                //--------------------------------------------------------
            cKomponente = cTrenner[j].Trim();
            cBez = cTrenner[j + 1].Trim();
            cWert  = cTrenner[j + 2].Trim();
            if (cWert.Length > 0)
            {
                // The list label joins description and value on two lines; an empty value leaves
                // the description alone.
                cLVBez = cBez + " \r\n" + cWert;
            }
            else
            {
                cLVBez = cBez;
            }             
            cDatenFeld = cTrenner[j + 4].Trim();
            cLfdZ = cTrenner[j + 3].Trim();
            //-------------- Data Corrections ------------------------------
            if ((cDatenFeld.ToUpper()=="NO DEFAULT CODE!"))
            {
                cDatenFeld = "";
            }
            if (cLfdZ.ToUpper()=="NO DEFAULT CODE!")
            {
                cLfdZ = "";
            }
            //--------------------------------------------------------
            if (cLfdZ.Length > 0)
            {
                // The counter is appended as one more comma-separated value. Data field "10,11"
                // with counter "3" gives "10,11,3".
                cDatenFeld = cDatenFeld + "," + cLfdZ;
            }

            char[] cSplit = {','};
            string[] cDatenTeile;
            cDatenTeile = cDatenFeld.Split(cSplit);
                if (cDatenTeile.Length > 0)
                {
                    // One record is written for each comma-separated part. "10,11,3" gives three
                    // records with the same component and label and the values 10, 11 and 3; an
                    // empty data field gives one record with an empty value.
                    foreach (string cValue in cDatenTeile)
                    {
                        myEdit.AppendRecord();
                        myEdit.SetValue(0, cKomponente);
                        try
                        {
                            myEdit.SetValue(1, cLVBez);
                        }
                        catch
                        {
                            // If the label cannot be stored, the record is still written, with a
                            // fixed error text in its place.
                            myEdit.SetValue(1, "E R R O R!");
                        }
                        myEdit.SetValue(2, cValue.Trim());
                        myEdit.WriteRecord();

                    }

                }
                else
                {
                    myEdit.AppendRecord();
                    myEdit.SetValue(0, cKomponente);
                    myEdit.SetValue(1, cLVBez);
                    myEdit.WriteRecord();
                }
                // Jumps to the next group of six fields. With fields x|K1|Pump|5kW|3|10,11| the
                // first pass uses j=1 and the next starts at j=7, which ends the loop because
                // there are only seven fields.
                j = j + 6;
            }
            //--------------------------------------------------------------

            myConnect.CloseCachedTables();
            myEdit.Close();
            myConnect.Close();
            fReader.Close();

            // FillTab3 returns at once while the list has items, so the list is cleared first to
            // force a reload from the table.
            lvZeichnungen.Items.Clear();
            FillTab3();
            try
            {
                // The CSV is deleted after the import; if the delete fails, only a message is
                // shown.
                File.Delete(myFile);
            }
            catch
            {
                MessageBox.Show(rm.GetString("msg_no_del"));
            }

        }

        public void Open_File()
        {
            // Multi-select file dialog. Each chosen file goes through tbListe_Fill_Dateien in the
            // order the dialog returns them, and each is placed after the entry that is selected
            // at that moment.
            OpenFileDialog nFile = new OpenFileDialog();

            nFile.Filter = "doc(x) files (*.doc(x))|*.doc?|doc files (*.doc)|*.doc|rtf files (*.rtf)|*.rtf";
            nFile.Multiselect = true;
            nFile.Title = rm.GetString("msg_vkp_doc_title");
            if (nFile.ShowDialog()==DialogResult.OK)
            {
                foreach (string cValue in nFile.FileNames)
                {
                    tbListe_Fill_Dateien(cValue);
                }
            }

        }
        #region   Update

        //-----------------------------------------------------------------------------------------------------
        // Neue Datenbankversion einspielen.
        //------
        public bool UpdateDb(string cPfad)
            {
                // Moves an old tbListe to the current layout. The table is backed up as
                // tmp_tbliste, replaced by the empty template from the program's Vorlagen folder,
                // and the backed-up rows are copied back column by column. FillTab1 calls it when
                // tbListe has fewer than 12 columns.
                if (string.IsNullOrEmpty(cPfad))
                {
                    OpenFileDialog myFileDialog = new OpenFileDialog();
                    myFileDialog.Filter = rm.GetString("dlg_select_projectdata");
                    myFileDialog.Multiselect = true;
                    myFileDialog.Title = rm.GetString("cap_select_projectdata");
                    DialogResult Result = myFileDialog.ShowDialog();
                    if (Result != DialogResult.OK)
                    {
                        return false;
                    }
                    // With several files selected, only the folder of the first one is used.
                    cPfad = Path.GetDirectoryName(myFileDialog.FileName);
                }

                //-----------------------------------
                //  Datenbank kopieren
                //-----------------------------------
                try
                {
                    // Both backup files overwrite any tmp_tbliste left from an earlier run. If
                    // either copy fails, nothing has been replaced yet and false is returned.
                    File.Copy(cPfad + "\\tbliste.adt", cPfad + "\\tmp_tbliste.adt", true);
                    File.Copy(cPfad + "\\tbliste.adi", cPfad + "\\tmp_tbliste.adi", true);
                }
            catch
                {
                    MessageBox.Show(rm.GetString("msg_no_kopie"), "Error 2009");
                    return false;
                }
            //---------------------------------------------------------------------------
            //  Hole Index und Datei
            //---------------------------------------------------------------------------
            try {
                    string cFile = Directory.GetCurrentDirectory()+"\\Vorlagen\\tbListe.adt";
                    // Table and index are overwritten by the template pair, so from here tbListe
                    // is empty until the INSERT below.
                    File.Copy(cFile, cPfad + "\\tbListe.adt", true);
                    cFile = Directory.GetCurrentDirectory() + "\\Vorlagen\\tbListe.adi";
                    File.Copy(cFile, cPfad + "\\tbListe.adi", true);
                }
            catch
                {
                    MessageBox.Show(rm.GetString("msg_no_kopie"), "Error 2010", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            //---------------------------------------------------------------------------
            //  Kopiere Felder
            //---------------------------------------------------------------------------



                AdsConnection myConnect = new AdsConnection();

                myConnect.ConnectionString = @"data source=" + cPfad + "; ServerType=LOCAL";
                myConnect.Open();


                AdsCommand mySqlCommand = myConnect.CreateCommand();
                mySqlCommand.CommandText = "select * from tmp_tbliste";
                AdsDataReader myReader = mySqlCommand.ExecuteReader();
                int anz = myReader.FieldCount;
                string cFelder = "";
                // Builds the column list from the backup, skipping column 0. Backup columns TBNR,
                // SORT, BEZ give "SORT,BEZ". Every listed name must also exist in the new tbListe.
                for (int x = 1; x < anz; x++)
                {
                    if (x == 1)
                    {
                        cFelder = myReader.GetName(x);
                    }
                    else
                    {
                        cFelder = cFelder + "," + myReader.GetName(x);
                    }
                }
                //------ Felder kopieren -------------------------------------------------
                mySqlCommand = myConnect.CreateCommand();
                // SELECT DISTINCT copies each combination of these column values once, so rows
                // equal in every copied column arrive only once.
                mySqlCommand.CommandText = "INSERT INTO tbLIste (" + cFelder + ") SELECT DISTINCT " + cFelder + " FROM tmp_tbliste";
                myReader = mySqlCommand.ExecuteReader();

                MessageBox.Show(rm.GetString("msg_ready"));
                myReader.Close();
                mySqlCommand.Unprepare();
                myConnect.Close();
                return true;
            }
        #endregion
        #region   Registrierung und Version
        /// <summary>
        /// Returns the install path stored in the registry under HKEY_LOCAL_MACHINE, or "" when the
        /// key or value cannot be read: a missing key makes key null, and the exception is caught.
        /// </summary>
        public string Get_tM_Pfad()
        {
            string strKeyPath = "Software\\SyteRen\\texManager50";
            string cPfad;
            try
            {

                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strKeyPath);
                cPfad = key.GetValue("INSTALLPATH50").ToString();
            }
            catch
            {
                cPfad = "";
            }
            return cPfad;

        }

        /// <summary>
        /// Licence check run from the constructor. It returns 1 when PA1TMX14.DLL exists in the
        /// working folder and 2 when the trial is over. Otherwise it shows the Hinweis dialog and
        /// returns its nArt. The constructor exits on 0 and 3 and shows the registration dialog on
        /// 2.
        /// </summary>
        public byte Check_Registration()
        {
            string cPfad = Directory.GetCurrentDirectory();
            IniFile myIni = new IniFile(cPfad + "\\TMMAIN.INI");
            string cInstallDat = myIni.IniReadValue("REGISTRIERUNG", "INSTDAT");
            //--------------------- Check registred -------------------------
            if (!File.Exists(cPfad + "\\PA1TMX14.DLL"))
            {
                //------------------ Check Demo ends ---------------------------
                if (File.Exists(cPfad + "\\PA2TMX2.DLL"))
                {
                    MessageBox.Show(rm.GetString("msg_demo_end"));
                    myIni = null;
                    return 2;
                }
                //-------------------- Demo 30 Tage Check 
                if (string.IsNullOrEmpty( cInstallDat))
                {
                    // On the first run the date is stored as a short date in the current culture.
                    // Convert.ToDateTime parses it with the thread culture, which the constructor
                    // may already have set to "en".
                    cInstallDat = DateTime.Today.ToShortDateString();
                    myIni.IniWriteValue("REGISTRIERUNG", "INSTDAT", cInstallDat);
                }
                DateTime cInstall=Convert.ToDateTime(cInstallDat);
                // The day count is the difference of day-of-year values. Installed on day 10 and
                // run on day 45 gives 35, which is over 30, so the trial ends. Installed on day
                // 350 and run on day 5 gives -345, which is negative and also ends it.
                int nTage = DateTime.Today.DayOfYear - cInstall.DayOfYear;
                if (nTage > 30 | nTage <0)
                {
                    // Trial expired: the marker file is written, and this start, like every later
                    // one, goes to the registration dialog.
                    StreamWriter myFile = File.CreateText(Directory.GetCurrentDirectory() + "\\PA2TMX2.DLL");
                    myFile.WriteLine("ew14355g54345");
                    myFile.Close();
                    MessageBox.Show(rm.GetString("msg_demo_end"));
                    return 2;
                }
                else
                {
                    Hinweis mNo = new Hinweis();
                    mNo.ShowDialog();
                    myIni = null;
                    return mNo.nArt;
                }
            }
            else
            {
                myIni = null;
                return 1;
            }
            //-----------------------------------------------------
            myIni = null;
            //-----------------------------------------------------
            return 1;
        }


        #endregion


        /// <summary>
        /// Pure string work on backslashes, without file access. Trailing backslashes are removed,
        /// then everything from the last remaining one is cut: "C:\a\b\" gives "C:\a", and "file"
        /// without a backslash gives "".
        /// </summary>
        public static string GetDirectoryFromPath(string path)
            {
                var trimmedPath = path.TrimEnd('\\');

                var lastDirectorySeperatorIndex = trimmedPath.LastIndexOf('\\');

                if (lastDirectorySeperatorIndex < 0)
                {
                    return "";
                }

                return trimmedPath.Substring(0, lastDirectorySeperatorIndex);
            }

        private void Click_InsertTb(System.Object sender, System.EventArgs e)
        {
            InsertTb_LV();
        }
        private void Click_DeleteTb(System.Object sender, System.EventArgs e)
        {
            // Acts only on the first selected entry; with MultiSelect off, that is the only one.
            if (LV.SelectedItems.Count>0){
                DeleteTb_LV(LV.SelectedItems[0]);
            }
        }

        //-----------------------------------------------------------------------------------------------------
        // Einfügen eines Textbausteins vom Outlinelevel in die Reihenfolgetabelle (LV)
        //------
        private bool InsertTb_LV()
        {
            // Adds the selected tree node to the list and saves it. A combination node (icon 4) is
            // expanded by InsertKombi. Only text (2), text with macro (3) and template (6) nodes
            // are accepted as single blocks. Returns whether the record was saved.
            if (tabControl1.SelectedIndex == 1)
            {
                // Tab index 1 is the preview page, because the pages are added in the order 1, 2,
                // 5, 3, 4, 6. The list page is shown instead so the new entry is visible.
                tabControl1.SelectedIndex = 0;
            }
            if (TV.SelectedNode.ImageIndex == 4) // Kombi-Textbausteine
            {
                Cursor.Current = Cursors.WaitCursor;
                bool l = InsertKombi(TV.SelectedNode);
                if (l)
                {
                    int n;
                    if (LV.SelectedItems.Count > 0)
                    {
                        // n is the index of the selection before the reload. FillTab1 rebuilds the
                        // list and selects item 0, and the next lines move the selection back to
                        // index n.
                        n = LV.SelectedItems[0].Index;
                    }
                    else
                    {
                        n = 0;
                    }
                    FillTab1();
                    LV.Items[n].Selected = true;
	                AdsConnection.FlushConnectionPool();
                    Cursor.Current = Cursors.Default;
                    return true;
                }
                return false;
            }
            //-------------------------------------------------------
            if (TV.SelectedNode.ImageIndex != 2 && TV.SelectedNode.ImageIndex != 6 && TV.SelectedNode.ImageIndex!=3)
            {
                MessageBox.Show(rm.GetString("msg_no_selection"),"Information");
                return false;
            }
            // The duplicate check compares the node's trimmed text with the text of the list
            // items. When gllDoubleOk is set, the check is skipped.
            string cValue = TV.SelectedNode.Text.Trim();
            if (!gllDoubleOk)
            {
                if (LV.Items.Count > 0 && LV.FindItemWithText(cValue, true, 0, false) != null)
                {
                    DialogResult d1 = MessageBox.Show(rm.GetString("msg_tb_vorhanden"), rm.GetString("msg_attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (d1 == DialogResult.No)
                    {
                        return false;
                    }
                }
            }
            ListViewItem myLVItem = new ListViewItem();
            myLVItem.Text = TV.SelectedNode.Text;
            myLVItem.Tag = TV.SelectedNode.Tag;

            bool lResult = false;
            //------------------------------------
            ListViewItem oldLVItem = null;
            if (LV.Items.Count==0 || LV.SelectedItems.Count == 0)
            {
                LV.Items.Add(myLVItem);
            }
            else
            {
                oldLVItem = LV.SelectedItems[0];
                // The new entry goes directly below the selected one, or to the end if nothing is
                // selected. TbListe_Save then takes its SORT from this position.
                LV.Items.Insert(LV.SelectedItems[0].Index + 1, myLVItem);
            }
            LV.Focus();
            LV.Items[0].Selected = true;
            ListViewItem eItem = LV.SelectedItems[0];  // selektiere die erste Zeile!!!!!! DIES DARF NICHT ENTFERNT WERDEN !!!!
            LV.Items[myLVItem.Index].Selected = true;
            // The list icon is copied from the tree node, so text, macro and template entries look
            // the same in both views.
            LV.Items[myLVItem.Index].ImageIndex = TV.SelectedNode.ImageIndex;
            LV.Items[myLVItem.Index].EnsureVisible();
	        try
	        {
            // Errors from the save are only reported as "Error 3010", and lResult then stays
            // false.
            lResult = TbListe_Save(myLVItem,oldLVItem);
	        }
	        catch
	        {
		        MessageBox.Show("Error 3010");
	        }
            TV.Focus();
            return lResult;
        }

        //-----------------------------------------------------------------------------------------------------
        // Einfügen einer externen Datei in die LV-Liste.
        //------
        private bool tbListe_Fill_Dateien(string cItem)
        {
            // Adds an external file as a list entry named after the file without extension. This
            // duplicate question is asked even when gllDoubleOk is set.
            if (LV.Items.Count > 0 && LV.FindItemWithText(Path.GetFileNameWithoutExtension(cItem), true, 0, false) != null)
            {
                    DialogResult d1 = MessageBox.Show(rm.GetString("msg_tb_vorhanden"),rm.GetString("msg_attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (d1 == DialogResult.No)
                    {
                        return false;
                    }
            }
            ListViewItem myLVItem = new ListViewItem();
            string cText = Path.GetFileNameWithoutExtension(cItem);
            string cDatei = Path.GetFileName(cItem);
            myLVItem.Text = cText;

            //------------------------------------
            ListViewItem oldLVItem = null;
            if (LV.Items.Count == 0 || LV.SelectedItems.Count == 0)
            {
                LV.Items.Add(myLVItem);
            }
            else
            {
                oldLVItem = LV.SelectedItems[0];
                LV.Items.Insert(LV.SelectedItems[0].Index + 1, myLVItem);
            }
            LV.Focus();
            LV.Items[0].Selected = true;
            ListViewItem eItem = LV.SelectedItems[0];  // selektiere die erste Zeile!!!!!! DIES DARF NICHT ENTFERNT WERDEN !!!!
            LV.Items[myLVItem.Index].Selected = true;
            // Icon 7 marks an external file. FillTab1 restores it from ART "7", which
            // TbListe_Save2 stores below.
            LV.Items[myLVItem.Index].ImageIndex = 7;
            LV.Items[myLVItem.Index].EnsureVisible();

            // No template flag, no macro, and dbTB false: DOKPFAD keeps the file's full path.
            TbListe_Save2(cItem, cDatei, false, myLVItem, "7", "",false);
            LV.Focus();
            return true;

        }


        //-----------------------------------------------------------------------------------------------------
        // Textbaustein in die Reihenfolgeliste speichern
        // LvItem: Listview-Element, des gespeichert werden soll
        // lvStart: Hilfsvariable
        //------
        private bool TbListe_Save(ListViewItem LvItem, ListViewItem lvStart)
        {
            // Looks up the block by source NR (the new list item's Tag) and works out which file
            // represents it, then lets TbListe_Save2 write the tbListe record. Returns false and
            // removes the selected list item when the linked file is refused or missing.
            AdsDataReader thisReader;
            AdsConnection myConnect = new AdsConnection();
            myConnect.ConnectionString = @"data source= " + glcQuellPfad + "; ServerType=LOCAL";
            myConnect.Open();



            AdsCommand thisCommand = myConnect.CreateCommand();
            thisCommand.CommandText = "select * from [" + ctmDatabase + "] Where NR = " + Convert.ToInt32(LvItem.Tag);
            thisReader = thisCommand.ExecuteReader();

            if (!thisReader.HasRows)
            {
                MessageBox.Show(rm.GetString("msg_no_ds_found"),rm.GetString("msg_error"),MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            thisReader.Read();
            string cMakro = thisReader["WORDMAKRO"].ToString();
            string cVrl = thisReader["WordVrl"].ToString();
            string myDoc;
            bool lVorlage = false;
            bool lTempFile = false;
            // WordVrl starting with "X" or "$" marks a template, which is stored as VORLAGE "X".
            if (GetVkpCheck(cVrl) )
            {
                lVorlage = true;
            }
            if (cVrl.TrimEnd().Length > 0)
            {
                // Values starting with "X\" followed by anything but a second backslash are
                // refused. "X\\server\share\a.dot" passes, and GetVkpDatei turns it into
                // "\\server\share\a.dot".
                if ((cVrl.Substring(0, 2) == @"X\") && cVrl.Substring(0, 3) != @"X\\")
                {
                    // InsertTb_LV has just selected the new item, so this removes the entry that
                    // was being added.
                    LV.SelectedItems[0].Remove();
                    return false;
                }
                cVrl = GetVkpDatei(cVrl);
                // GetVkpDatei signals a missing file by putting "ERROR " in front of the path.
                if (cVrl.Substring(0, 5) == "ERROR")
                {
                    LV.SelectedItems[0].Remove();
                    return false;
                }
                // Only the file name is passed on; TbListe_Save2 takes the extension of the copy's
                // name from it.
                myDoc = Path.GetFileName(cVrl).TrimEnd();
            }
            else
            {
                // Without a linked file, the text comes from the BLOB and is exported to a
                // temporary file. That file only lasts if it is copied into Dokumente, so this
                // path needs gllCopy.
                if (!gllCopy)
                {
                    MessageBox.Show(rm.GetString("msg_error_localcopy"));
                    LV.SelectedItems[0].Remove();
                    return false;
                }
                // A second reader is used because ExportBlob reads column 0, and this query puts
                // TXT first while the select * above may not.
                AdsDataReader myReader = SearchTxtNr(LvItem.Tag.ToString(), glcQuellPfad, ctmDatabase);
                if (!myReader.HasRows)
                {
                    MessageBox.Show(rm.GetString("msg_no_ds_found"), rm.GetString("msg_error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                myReader.Read();
                // The same temporary name is used for every insert. TbListe_Save2 copies it into
                // Dokumente before the next insert overwrites it.
                cVrl = glcTempPath + "\\db_Text.rtf";
                myDoc = Path.GetFileName(cVrl).TrimEnd();
                ExportBlob(myReader, cVrl);
                lTempFile = true;
            }


            myConnect.CloseCachedTables();
            thisReader.Close();
            myConnect.Close();
            bool lResult = TbListe_Save2(cVrl, myDoc, lVorlage, LvItem, "", cMakro, lTempFile);
            return lResult;
        }
        
        //-----------------------------------------------------------------------------------------------------
        // Textbaustein in die Reihenfolgeliste speichern
        // LvItem: Listview-Element, das gespeichert werden soll
        //------
        private bool TbListe_Save2(string cDatei, string cDatei2, bool lVorlage, ListViewItem LvItem, string cArt, string cMakro, bool dbTB)
        {
            // Appends one tbListe record for the list item and renumbers SORT for it and every
            // item below it. With gllCopy it also copies the file into Dokumente. By position in
            // the SELECT, the columns are 0 TBNR, 1 SORT, 2 BEZ, 3 WORDVRL, 4 VORLAGE, 5 DBPFAD, 6
            // DBNAME, 7 ART, 8 DOKPFAD, 9 Makro.
            AdsExtendedReader thisReader;
            AdsConnection myConnect = new AdsConnection();
            myConnect.ConnectionString = @"data source= " + glcAktDokument + "; ServerType=LOCAL";
            myConnect.Open();



            AdsCommand thisCommand = myConnect.CreateCommand();
            thisCommand.CommandText = "SELECT TBNR, SORT, BEZ, WORDVRL, VORLAGE, DBPFAD, DBNAME, ART, DOKPFAD, Makro FROM TBListe";
            thisReader = thisCommand.ExecuteExtendedReader();

            thisReader.AppendRecord();



            // cExt is the extension after the last dot. With gllKlar off, "db_Text.rtf" and TBNR
            // 17 give "doc-17.rtf"; "a.b.rtf" gives ".rtf", a name without a dot none.
            string cExt = Path.GetExtension(cDatei2);
            string cAddDat;
            //-----------------------------------------------------------------
            if (gllCopy)  // Kopie?
            {
                                if (gllKlar)
                                {
                                    cAddDat = LvItem.Text.TrimEnd() + cExt;
                                }
                                else
                                    {
                                        // The TBNR of the record that was just appended is read
                                        // here, before WriteRecord, to build the copy's name.
                                        cAddDat = "doc-" + thisReader["TBNR"].ToString().TrimEnd() + cExt;
                                    }

            }
            else
            {
                // Without copying, WORDVRL keeps the full source path, and later steps use it as
                // it is.
                cAddDat = cDatei;
            }
            // SORT starts as the item's current list index; the loop below shifts the items that
            // follow.
            thisReader.SetValue(1, LvItem.Index);
            thisReader.SetValue(2, LvItem.Text.TrimEnd());
            thisReader.SetValue(3, cAddDat);

            
            //--------------------------------------------------------
            if (dbTB)
            {
                // DOKPFAD records where the text came from: the source table file for a BLOB
                // export, otherwise the original file path.
                thisReader.SetValue(8, glcQuellPfad + "\\" + ctmDatabase + ".adt");
            }
            else
            {
                thisReader.SetValue(8, cDatei);
            }
            thisReader.SetValue(5, glcQuellPfad);
            thisReader.SetValue(6, ctmDatabase);
            thisReader.SetValue(7, cArt);
            thisReader.SetValue(9, cMakro);
            if (lVorlage)
            {
                // VORLAGE "X" makes FillTab1 show icon 6 and makes StarteGenerierung open the file
                // as a new document instead of including it.
                thisReader.SetValue(4, "X");
            }

            thisReader.WriteRecord();
            // From here the item's Tag is the tbListe TBNR, no longer the source NR. All later
            // list operations depend on this.
            LvItem.Tag = thisReader["TBNR"];
            //--------------------------------------------------------
            thisReader.ActiveIndex = "NR";
            //--------------------------------------------------------
            int n = LvItem.Index;
            int anz = LV.Items.Count;
            bool nOk;
            int iTbNr, oIndex;
            string cTag;
            // Writes each item's index into SORT from the new item to the end. With A, B, C at 0,
            // 1, 2 and N inserted after A, the loop sets N=1, B=2, C=3.
            while (n < anz)
            {
                cTag = LV.Items[n].Tag.ToString();
                iTbNr = Convert.ToInt32(cTag);

                oIndex = LV.Items[n].Index;
                // HardSeek only succeeds on an exact key match; items without a record are
                // skipped.
                nOk = thisReader.Seek(new object[] { iTbNr }, AdsExtendedReader.SeekType.HardSeek);

                if (nOk)
                {
                    try
                    {
                        oIndex = LV.Items[n].Index;
                        thisReader.LockRecord();
                        thisReader.SetValue(1, oIndex);
                        thisReader.UnlockRecord();
                        thisReader.WriteRecord();
                    }
                    catch
                    {
                        MessageBox.Show(rm.GetString("msg_no_lock"),rm.GetString("msg_error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                n++;
            }


            //-------------------------------------------------------------






            if (gllCopy)   // Dokumente neu speichern
            {
                // The copy goes to Dokumente under cAddDat and overwrites any file with the same
                // name. A failed copy is reported, but the record stays.
                string cToFile = glcAktDokument+ "\\Dokumente\\" + cAddDat;
                try
                {
                    File.Copy(cDatei, cToFile, true);
                }
                catch
                {
                    MessageBox.Show(rm.GetString("msg_no_kopie"), rm.GetString("msg_kopie_error"));
                }
            }
            myConnect.CloseCachedTables();
            thisReader.Close();
            myConnect.Close();

            return true;
        }

        //-----------------------------------------------------------------------------------------------------
        // Textbaustein aus der Reihenfolgeliste löschen
        // LvItem: Listview-Element, das gelöscht werden soll
        //------
        private void DeleteTb_LV(ListViewItem LvItem)
        {
            // Deletes the tbListe record of LvItem and, with gllCopy, its copy in Dokumente. The
            // selected list item is then removed, its neighbour selected, and SORT renumbered.
            // Callers pass the selected item.
            if (LV.SelectedItems.Count>0)
            {
                if (glChkDel)
                {
                    DialogResult Result = MessageBox.Show(rm.GetString("msg_ask_del"), rm.GetString("msg_question"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (Result == DialogResult.No)
                        return;
                }
                int nIndex = LvItem.Index;




                //---- Löschen
                AdsConnection myConnect = new AdsConnection();
                myConnect.ConnectionString = @"data source= " + glcAktDokument + "; ServerType=LOCAL";
                myConnect.Open();



                AdsCommand thisCommand = myConnect.CreateCommand();
                thisCommand.CommandText = "SELECT TBNR, SORT, BEZ, WORDVRL, NR FROM TBListe";
                AdsExtendedReader thisReader = thisCommand.ExecuteExtendedReader();
                // Seeks by TBNR through the NR index, like TbListe_Save2.
                thisReader.ActiveIndex = "NR";
                int n;
                int anz;
                int iTbNr;
                string cTag;
                bool nOk;
                //---------------------------------------------------------------------
                cTag = LV.Items[nIndex].Tag.ToString();
                iTbNr = Convert.ToInt32(cTag);
                nOk = thisReader.Seek(new object[] { iTbNr }, AdsExtendedReader.SeekType.HardSeek);
                
                if (!nOk)
                {
                    MessageBox.Show(rm.GetString("msg_no_ds_found"),"Error F10", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    myConnect.CloseCachedTables();
                    myConnect.Close();
                    thisReader.Close();
                    return;
                }
                string cDat = thisReader["WORDVRL"].ToString();
                string cDel;
                if (gllCopy)
                {
                    // Without copying, WORDVRL points at the original file, which must stay, so
                    // nothing is deleted.
                    cDel = glcAktDokument + "\\Dokumente\\" + cDat;
                }
                else
                {
                    cDel = "";
                }
                thisReader.LockRecord();
                thisReader.DeleteRecord();
                thisReader.UnlockRecord();
                if (!string.IsNullOrEmpty(cDel))
                {
                    try {
                        // The preview is closed first so the file is not held open by it while it
                        // is deleted.
                        vorschau.CloseDoc();
                        File.Delete(cDel);
                    }
                    catch
                    {
                        MessageBox.Show(rm.GetString("msg_no_DocDel"),rm.GetString("msg_error"));
                    }
                }
                //---- Löschen Ende ----


                n = LvItem.Index;
                LV.SelectedItems[0].Remove();
                // The entry above the removed one gets the selection, and renumbering starts
                // there. Deleting index 2 of 5 selects index 1 and rewrites SORT of the remaining
                // indexes 1 to 3. Deleting index 0 starts at 0; an empty list stops here.
                if (n > 0)
                {
                    LvItem = LV.Items[n - 1];
                    LvItem.Selected = true;
                }
                else
                {

                    if (LV.Items.Count == 0)
                    {
                        myConnect.CloseCachedTables();
                        myConnect.Close();
                        thisReader.Close();
                        return;
                    }


                    LvItem = LV.Items[0];
                }


                //----------------------------- ReSort -----------

            cTag = LvItem.Tag.ToString();
            iTbNr = Convert.ToInt32(cTag);
            nIndex = LvItem.Index;
            anz =LV.Items.Count;
                while (nIndex < anz)
                {
            cTag = LV.Items[nIndex].Tag.ToString();
            iTbNr = Convert.ToInt32(cTag);
            nOk = thisReader.Seek(new object[] { iTbNr }, AdsExtendedReader.SeekType.HardSeek);
            
                    if (nOk)
                    {
                        try
                        {
                        n = LV.Items[nIndex].Index;
                        thisReader.LockRecord();
                        thisReader.SetValue(1, n);
                        thisReader.UnlockRecord();
                    }
                        catch
                        {
                            MessageBox.Show(rm.GetString("msg_no_lock"),rm.GetString("msg_error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                }
                nIndex++;
            }
            myConnect.Close();
            //-------------------------------- Ende der Löschaktion ----
            LV.Focus();
            }
        }

        private void Psh_SavePrj(System.Object sender, System.EventArgs e)
        {
        }

        //-----------------------------------------------------------------------------------------------------
        // Textbausteinen im Reiter1 steuern
        // Wird bei Projektstart Projektänderung und beim Dokumentenupdate aufgerufen
        //------
        public void FillTab1()
        {
            // Reloads LV from tbliste in SORT order and sets each icon from the record. A table
            // with fewer than 12 columns counts as old: the user may update it through UpdateDb,
            // otherwise the method returns with the list unchanged.
            if (!File.Exists(glcAktDokument + "\\tbListe.adt"))
            {
                MessageBox.Show(rm.GetString("msg_no_project"), rm.GetString("msg_error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return;
            }
            AdsConnection myConnect = new AdsConnection();
            myConnect.ConnectionString = @"data source=" + glcAktDokument + "; ServerType=LOCAL";
            myConnect.Open();
            AdsCommand mySqlCommand = myConnect.CreateCommand();
            mySqlCommand.CommandText = "select * from tbliste Order by SORT";
            AdsDataReader myReader = mySqlCommand.ExecuteReader();

            if (myReader.FieldCount < 12)
            {
                myReader.Close() ;
                mySqlCommand.Unprepare();
                myConnect.Close();
                DialogResult Result = MessageBox.Show(rm.GetString("msg_no_valid_db"), rm.GetString("msg_question"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand);
                if (Result == DialogResult.Yes)
                {
                    if (!(UpdateDb(glcAktDokument)))
                    {
	                    MessageBox.Show(rm.GetString("msg_no_update"),rm.GetString("msg_error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }
                else
                {
                    return;
                }
                // The same connection object is opened again after UpdateDb has replaced the
                // table.
                myConnect.ConnectionString = @"data source=" + glcAktDokument + "; ServerType=LOCAL";
                myConnect.Open();
                mySqlCommand = myConnect.CreateCommand();
                mySqlCommand.CommandText = "select * from tbliste Order by SORT";
                myReader = mySqlCommand.ExecuteReader();
            }
            LV.Items.Clear();

            // The image order gives the indexes used everywhere: 0 to 6 as in the tree, and 7 for
            // external files. The icons are loaded from the current working folder.
            ImageList myImages = new ImageList();

            myImages.Images.Add(new Icon("BOOK.ICO"));
            myImages.Images.Add(new Icon("OBOOK.ICO"));
            myImages.Images.Add(new Icon("Blatt.ICO"));
            myImages.Images.Add(new Icon("Blatt2.ICO"));
            myImages.Images.Add(new Icon("Blatt3.ICO"));
            myImages.Images.Add(new Icon("Blatt4.ICO"));
            myImages.Images.Add(new Icon("Vorlage.ICO"));
            myImages.Images.Add(new Icon("Blatt5.ICO"));
            

            LV.SmallImageList = myImages;

            while (myReader.Read())
            {
                ListViewItem listItem = new ListViewItem();
                listItem.Text = myReader["BEZ"].ToString().TrimEnd();
                listItem.Tag = myReader["TBNR"];
                // Icon precedence: VORLAGE "X" gives 6, otherwise ART "7" gives 7, otherwise a
                // non-empty MAKRO gives 3, and everything else gives 2.
                if (myReader["VORLAGE"].ToString() == "X")
                {
                    listItem.ImageIndex = 6;
                }
                else
                {
                    if (myReader["ART"].ToString() == "7")
                    {
                        listItem.ImageIndex = 7;
                    }
                    else
                    {
                    if (myReader["MAKRO"].ToString().TrimEnd().Length>0)
                    {
                        listItem.ImageIndex = 3;
                    }
                    else
                    {
                        listItem.ImageIndex = 2;
                    }
                }
                }
                LV.Items.Add(listItem);
            }

            myReader.Close();
            myConnect.Close();
            if (LV.Items.Count > 0)
            {
                // After a reload the first entry is always selected and scrolled into view.
                LV.Items[0].Selected = true;
                LV.Items[0].EnsureVisible();
                LV.Focus();
            }

        }

        private void FillTab2()
        {
        }
        //-----------------------------------------------------------------------------------------------------
        // Inhalte für Reiter3 auffüllen
        //------
        private void FillTab3()
        {
            // Returns at once while the drawing list holds items, so callers clear it first. Rows
            // come sorted by NR and TABNR and are merged into one list row per NR.
            if (lvZeichnungen.Items.Count > 0)
            {
                return;
            }

            AdsConnection myConnect = new AdsConnection();
            myConnect.ConnectionString = @"data source= " + glcAktProjekt + "; ServerType=LOCAL";
            myConnect.Open();


            AdsCommand myCommand = myConnect.CreateCommand();
            myCommand.CommandText = "select * from zeichnungen Order by NR,TABNR";
            AdsDataReader myReader = myCommand.ExecuteReader();
            lvZeichnungen.Focus();
            string cTabNr,cNr,cBez;
            string cTbNr = "";

            //------------------------------------------------
            if (!myReader.HasRows)
            {
                myReader.Close();
                myConnect.Close();
                return;
            }
            myReader.Read();
            string cTabNrListe = myReader["TABNR"].ToString().TrimEnd();
            string cNr_alt = myReader["NR"].ToString().TrimEnd();
            string cBez_alt = myReader["BEZ"].ToString().TrimEnd();
            string cTbNr2 = myReader["TBNR"].ToString().TrimEnd();
            lvZeichnungen.Sorting = SortOrder.None;

            while (myReader.Read())
            {
                cNr = myReader["NR"].ToString().TrimEnd(); 
                cBez= myReader["BEZ"].ToString().TrimEnd();
                cTabNr = myReader["TABNR"].ToString().TrimEnd(); 
                cTbNr = myReader["TBNR"].ToString().TrimEnd();

                // A new NR closes the previous group. Rows (5,1), (5,3), (7,2) give a row for 5
                // with tables "1,3" and, after the final add below, a row for 7 with "2".
                if (cNr_alt != cNr)
                {
                    ListViewItem myItem = new ListViewItem(new string[] { cBez_alt, cNr_alt, cTabNrListe });
                    myItem.Tag = cTbNr;
                    lvZeichnungen.Items.Add(myItem);
                    cTabNrListe = cTabNr;
                    cBez_alt = cBez;
                    cNr_alt = cNr;
                }
                else
                {
                    cTabNrListe = cTabNrListe + "," + cTabNr;
                }
            }
                // The last group is never closed inside the loop, so it is added here.
                ListViewItem myItem2 = new ListViewItem(new string[] { cBez_alt, cNr_alt, cTabNrListe });
                myItem2.Tag = cTbNr;
                lvZeichnungen.Items.Add(myItem2);
            myReader.Close();
            myConnect.Close();
        }

        //----------------------------------------------------------------------------------------------------
        // Füllt die Daten des Projektes in den Optionsdialogen
        //------
        private void FillTab4()
        {
            // Fills the options tab from tmmain.ini and the globals. Setting Checked fires
            // CheckedChanged when the state changes, so those handlers write the same value back
            // to the INI and the matching global.
            Quellpfad.Text = glcQuellPfad;
            string cValue;
            IniFile myIni = new IniFile(Directory.GetCurrentDirectory()+"\\tmmain.ini");
            cValue = myIni.IniReadValue("Pfade", "PROJEKT");
            Zielpfad.Text = cValue;
            cValue = myIni.IniReadValue("Pfade", "VORLAGEN");
            Vorlagenpfad.Text = cValue;
            cValue = myIni.IniReadValue("Pfade", "VERKNUEPFUNG");
            VkpPfad.Text = cValue;

            string cLast = myIni.IniReadValue("Optionen", "LASTLOAD");
            if (cLast == "1")
            {
                chkLastWork.Checked = true;
            }
            else
            {
                chkLastWork.Checked = false;
            }

            string cLokal = myIni.IniReadValue("Optionen", "NOSAVELOCAL");
            if (cLokal == "1")
            {
                chkLokal.Checked = true;
            }
            else
            {
                chkLokal.Checked = false;
            }
            // Copy mode is locked while the list has entries; switching it would mix WORDVRL
            // values holding file names with ones holding full paths.
            if (LV.Items.Count>0)
            {
                chkLokal.Enabled = false;
            }
            else
            {
                chkLokal.Enabled = true;
            }


            string cDouble = myIni.IniReadValue("Optionen", "PREVIEWDOUBLE");
            if (cDouble == "1")
            {
                chkPreviewDouble.Checked = true;
            }
            else
            {
                chkPreviewDouble.Checked = false;
            }
            string cDel = myIni.IniReadValue("Optionen", "ASKDEL");
            if (cDel == "1")
            {
                chkDel.Checked = true;
            }
            else
            {
                chkDel.Checked = false;
            }
            string cExt = myIni.IniReadValue("Optionen", "EXTERNDOC");
            if (cExt == "1")
            {
                checkExtDok.Checked = true;
            }
            else
            {
                checkExtDok.Checked = false;
            }

            string cOk = myIni.IniReadValue("Optionen", "DOUBLEOK");
            if (cOk == "1")
            {
                checkDouble.Checked = true;
            }
            else
            {
                checkDouble.Checked = false;
            }

            // These two boxes are set from the globals that SetVars read, not read from the INI
            // again.
            if (gllSaveNoDok)
            {
                checkSave.Checked = true;
            }
            else
            {
                checkSave.Checked = false;
            }

            if (gllKlar)
            {
                checkCompName.Checked = true;
            }
            else
            {
                checkCompName.Checked = false;
            }

            string cMakro = myIni.IniReadValue("Optionen", "MAKRO");
            Makroname.Text = cMakro;

            string cPasswort = myIni.IniReadValue("Optionen", "PASSWORT");
            Passwort.Text = cPasswort;
            myIni = null;


        }


        /// <summary>
        /// Shows the fields of the selected list entry on the detail tab. It clears them when the
        /// list is empty or the tree has focus.
        /// </summary>
        private void FillTab5()
        {
            if ((LV.Items.Count == 0) || (  lTvAktiv  ))
            {
                Bez.Text = "";
                Pfad.Text = "";
                Makro.Text = "";
                EditDat.Text = "";
                SpeicherOrt.Text = "";
                return;
            }

            string cTxtNr = LV.SelectedItems[0].Tag.ToString();

            AdsDataReader myReader = SearchTxtNr(cTxtNr, glcAktDokument, "TBLISTE");
            if (myReader.Read())
            {

                Bez.Text = myReader["BEZ"].ToString();
                string cPfad = myReader["WORDVRL"].ToString().TrimEnd();
                // A WORDVRL without a folder is a copy in Dokumente, so "doc-17.rtf" is shown as
                // glcAktDokument\Dokumente\doc-17.rtf. Otherwise the stored path is shown when
                // copying, and DOKPFAD when not.
                if (Path.GetDirectoryName(cPfad).Length == 0)
                {
                    SpeicherOrt.Text = glcAktDokument + "\\Dokumente\\" + cPfad;
                }
                else
                {
                    if (gllCopy)
                    {
                        SpeicherOrt.Text = cPfad;
                    }
                    else
                    {
                        SpeicherOrt.Text = myReader["DOKPFAD"].ToString().TrimEnd();
                    }
                }
                Pfad.Text = myReader["DOKPFAD"].ToString().TrimEnd();
                Makro.Text = myReader["MAKRO"].ToString();
                EditDat.Text = myReader["Datum"].ToString();
            }

            myReader.Close();
        }
        //-----------------------------------------------------------------------------------------------------
        // Erstellung des Dokumentes
        //------
        private void StarteGenerierung()
        {
            // Builds the document in a new Word instance with the db-2.dot add-in. The first list
            // entry sets up the document, later entries are included or opened, and the global
            // macro runs last.
            int nCount = LV.Items.Count;
            if (nCount == 0)
                return;
            tabControl1.SelectedIndex = 0;
            //------------- Sonst Word starten ---------------
            Word.Application mWord = new Word.Application();
            if (mWord.Documents.Count == 0)
            {
                // A new Word instance may start without a document; one is added so the include
                // macros have an active document to work in.
                mWord.Documents.Add();
            }
            mWord.Visible = true;
            string appPath = Directory.GetCurrentDirectory();
            object oInstall = System.Type.Missing;
            mWord.AddIns.Add(appPath + "\\db-2.dot", ref oInstall);

            //---------------------------------------------
            // Dokument Neues Fenterdokument
            //---------------------------------------------
            bool lProt = false;
            string cTbNr = LV.Items[0].Tag.ToString();
            AdsConnection myConnect = new Advantage.Data.Provider.AdsConnection();
            string cDoc;


            myConnect.ConnectionString = @"data source= " + glcAktDokument + "; ServerType=LOCAL";
            myConnect.Open();

            AdsCommand thisCommand = myConnect.CreateCommand();
            thisCommand.CommandText = "select * from [TBLISTE] Where TBNR = " + Convert.ToInt32(cTbNr);
            AdsDataReader myReader = thisCommand.ExecuteReader();
            // Without a record for the first entry, the method returns. The Word instance it
            // started stays open and visible.
            if (!myReader.HasRows)
            {
                MessageBox.Show(rm.GetString("msg_no_uebergabe"));
                myReader.Close();
                myConnect.Close();
                mWord = null;
                return;
            }
            if (myReader.Read())
            {
                if (myReader["VORLAGE"].ToString() == "X")    // Vorlagendokument? Ja => Beginnen als neues Dokument anstatt Include
                {
                    cDoc = myReader["WORDVRL"].ToString().Trim();

                    // With gllCopy, WORDVRL holds only the file name of the copy in Dokumente, so
                    // the folder is put in front of it.
                    if (gllCopy)
                    {
                        cDoc = glcAktDokument + "\\Dokumente\\" + cDoc;
                    }
                    try
                    {
                        mWord.Documents.Add(cDoc);
                        // A template protected for form fields is unprotected so the macros can
                        // insert text. lProt restores the protection at the end.
                        if (mWord.ActiveDocument.ProtectionType == Word.WdProtectionType.wdAllowOnlyFormFields)
                        {
                            mWord.ActiveDocument.Unprotect();
                            lProt = true;
                        }
                    }
                    catch
                    {
                        MessageBox.Show(rm.GetString("msg_no_word"),"Error W2001",MessageBoxButtons.OK,MessageBoxIcon.Hand);
                        myReader.Close();
                        myConnect.Close();
                        return;
                    }

                }
                else   // Dokument Include
                {
                    cDoc = myReader["WORDVRL"].ToString().Trim();

                    if (gllCopy)
                    {
                        cDoc = glcAktDokument + "\\Dokumente\\" + cDoc;
                    }
                    try
                    {
                        // Other first entries are pulled into the blank document by the add-in
                        // macro. The entry's own macro, if any, is then run with the file path.
                        mWord.Run("db_IncludeText",cDoc);
                        //-----------------------------------------------------------


                        string cMakro = myReader["MAKRO"].ToString().Trim();
                        if (cMakro.Length > 0)
                        {
                            mWord.Run(cMakro,cDoc);
                        }
                    }
                    catch
                    {
                        string cMessage = "Fehler beim Erstellen des Dokumentes: \r\n";
                        cMessage = cMessage + "Bez.: " + myReader["BEZ"].ToString().Trim() + "\r\n";
                        cMessage = cMessage + "Datei: " + myReader["WordVrl"].ToString().Trim() + "\r\n";
                        MessageBox.Show(cMessage);
                    }
                }
            }

            //----------------------------------------------------
            if (!(gllSaveNoDok))
            {
                // The saved name is the last folder name of the document folder: C:\P\Alpha\Doc1
                // saves as C:\P\Alpha\Doc1\Doc1.
                cDoc = Path.GetFileNameWithoutExtension(glcAktDokument.TrimEnd());
                try
                {
                    object myVersion = glcAktDokument + "\\" + cDoc;
                    object confirmConversion = System.Type.Missing;
                    object readOnly = System.Type.Missing;
                    object isVisible = System.Type.Missing;
                    object saveAsUICaption = System.Type.Missing;
                    object passwordDocument = System.Type.Missing;
                    object passwordTemplate = System.Type.Missing;
                    object revert = System.Type.Missing;
                    object writePasswordDocument = System.Type.Missing;
                    object writePasswordTemplate = System.Type.Missing;
                    object result = System.Type.Missing;
                    mWord.ActiveDocument.SaveAs(ref myVersion, ref result, ref writePasswordTemplate, ref writePasswordDocument, ref revert, ref passwordTemplate, ref passwordDocument, ref saveAsUICaption, ref isVisible, ref readOnly, ref confirmConversion);
                }
                catch
                {
                    string myError = rm.GetString("msg_worddoc") + " " + cDoc + " " + rm.GetString("msg_no_angelegt") + "\r\n";
                    myError = myError + rm.GetString("msg_proof_samename");
                    MessageBox.Show(myError,rm.GetString("msg_write_error"),MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    myReader.Close();
                    myConnect.Close();
                    return;
                }

            }
            try
            {
                mWord.Activate();
                mWord.Visible = true;
            }
            catch
            {
                MessageBox.Show(rm.GetString("msg_no_word"),rm.GetString("msg_error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            //-------------------------------------------------
            // Einfügen weitere Textbausteine
            //-------------------------------------------------
            string cError = "";
            try
            {
                // Starts at 1 because entry 0 was handled above. The command is reused, and the
                // previous reader is closed before each new query.
                for (int nn = 1; nn < nCount; nn++)
                {
                    cTbNr = LV.Items[nn].Tag.ToString();
                    myReader.Close();
                    thisCommand.CommandText = "select * from [TBLISTE] Where TBNR = " + Convert.ToInt32(cTbNr);
                    myReader = thisCommand.ExecuteReader();

                    if (myReader.Read())
                    {
                        cDoc = myReader["WORDVRL"].ToString().Trim();

                        if (gllCopy)
                        {
                            cDoc = glcAktDokument + "\\Dokumente\\" + cDoc;
                        }

                        // Missing files are collected into one message after the loop rather than
                        // stopping the build.
                        if (!System.IO.File.Exists(cDoc))
                        {
                            cError = cError +  LV.Items[nn].Text.Trim() + " wurde nicht gefunden\r\n";
                        }
                        else
                        {
                            if (myReader["VORLAGE"].ToString()=="X")    // Vorlagendokument? Ja => Beginnen als neues Dokument anstatt Include
                            {
                                // Documents.Add makes the new document active, so the entries
                                // after it run against that document.
                                mWord.Documents.Add(cDoc);
                            }
                            else
                            {
                            mWord.Run("db_IncludeText",cDoc);
                                string cMakro = myReader["MAKRO"].ToString().Trim();
                                if (cMakro.Length > 0)
                                {
                                    try
                                    {
                                        // Unlike the first entry, the macro of a later entry is
                                        // run without arguments.
                                        mWord.Run(cMakro);
                                    }
                                    catch
                                    {
                                        MessageBox.Show(rm.GetString("msg_no_use"), rm.GetString("msg_error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    }
                                }
                            }
                        }
                    }
                }
                if (cError.Length>0)
                {
                    MessageBox.Show(cError,"Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1,MessageBoxOptions.DefaultDesktopOnly);
                }

            }
            catch
            {
                MessageBox.Show("Error while generating");
            }
            string cMakroName;
            IniFile myIni = new IniFile(Directory.GetCurrentDirectory() + "\\tmmain.ini");
            // The MAKRO from the options tab runs once after all entries; any error it throws is
            // ignored.
            cMakroName = myIni.IniReadValue("Optionen", "MAKRO");
            myIni = null;
            if (!string.IsNullOrEmpty(cMakroName))
            {
                try
                {
                    mWord.Run(cMakroName.TrimEnd());
                }
                catch
                {
                }
            }
            if (lProt)
            {
                object nProt = System.Type.Missing;
                object SUserProt = System.Type.Missing;
                // Restores the form-field protection that was removed from the first template.
                mWord.ActiveDocument.Protect(Word.WdProtectionType.wdAllowOnlyFormFields, ref nProt, ref SUserProt );
            }
            mWord.Activate();
            mWord.Visible = true;
            //---------------------------------------------
            mWord = null;
            //---------------------------------------------
            myReader.Close();
            myConnect.Close();
            AdsConnection.FlushConnectionPool();
	        IntPtr activateWordPointer;
	        activateWordPointer = FindWindow("OpusApp","");
	        SetForegroundWindow(activateWordPointer);
        }


        //-----------------------------------------------------------------------------------------------------
        // Lese DOC via OLE im rtf Format
        // Wird für die Vorschau benötigt
        //------
        private void ShowTb(string cTxtNr)
        {
            // Previews a source block by NR. Only text blocks (TXTFLD "X") that are not
            // combinations (ART 2) or ART 3 are shown; all other records hide the preview.
            AdsDataReader myReader = SearchTxtNr(cTxtNr, glcQuellPfad, ctmDatabase);
            while (myReader.Read())
            {
                if (myReader["TXTFLD"].ToString() == "X" && myReader["ART"].ToString() != "3" && myReader["ART"].ToString() != "2")
                {
                        string cPfad;
                        string cFile = myReader["WORDVRL"].ToString().TrimEnd();
                        if (cFile.Length > 0)
                        {
                            // A stored file reference is resolved like an insert; a missing file
                            // yields the "ERROR " path, and the open below then fails into the
                            // catch.
                            cPfad = GetVkpDatei(cFile);
                        }
                        else
                        {

                            // The export switches between two temp names. When db_preview.rtf is
                            // open, the new text goes to db_preview2.rtf, so the file in use is
                            // not overwritten.
                            if (vorschau.GetDocumentName() == "db_preview.rtf")
                            {
                                cPfad = glcTempPath + "\\db_preview2.rtf";
                            }
                            else
                            {
                                cPfad = glcTempPath + "\\db_preview.rtf";

                            }
                            ExportBlob(myReader, cPfad);
                        }
                        try
                        {
                            vorschau.Open(cPfad.TrimEnd());
                            vorschau.Show();
                        }
                        catch
                        {
                            MessageBox.Show(rm.GetString("msg_error_nopreview"),rm.GetString("msg_error"));
                        }

                }
                else
                {
                        vorschau.Hide();
                }
            }
        }

        /// <summary>
        /// File dialog for choosing the source table when none is configured. The folder and the
        /// name without ".adt" are written to TMPROJEKT.INI and ctmDatabase is set. Names ending
        /// "_VS" are refused.
        /// </summary>
        public bool OpenTb()
        {
            OpenFileDialog myDialog = new OpenFileDialog();

            myDialog.Title = rm.GetString("cap_path_tm");
            myDialog.InitialDirectory = glcQuellPfad;
            myDialog.Filter = "adt files (*.adt)|*.adt";
            myDialog.FilterIndex = 2;
            myDialog.RestoreDirectory = true;
            myDialog.CheckFileExists = true;

            if (myDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    string cPath = myDialog.FileName;
                    if (cPath.Length>0)
                    {
                        string cFile = Path.GetFileName(myDialog.FileName);
                        string cDatabase = cFile.Substring(0, cFile.Length - 4);

                        if (cDatabase.Substring(cDatabase.TrimEnd().Length - 3)=="_VS")
                        {
                            MessageBox.Show( rm.GetString("msg_no_use"), rm.GetString("msg_error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return false;
                        }
                        Ini.IniFile myIni = new Ini.IniFile(glcAktDokument + "\\TMPROJEKT.INI");
                        myIni.IniWriteValue("Pfade", "Quelle", Path.GetDirectoryName(myDialog.FileName));
                        myIni.IniWriteValue("Datenbank", "Name", cDatabase);
                        myIni = null;
                        ctmDatabase = cDatabase;
                    }
                }
                catch
                {
                    MessageBox.Show(rm.GetString("msg_tb_notopen"), "Error 1001");
                    // Any error while the name is processed closes the main form.
                    Close();
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }
        private void Open_Projekt()
        {
        }

        //-----------------------------------------------------------------------------------------------------
        // Prüfung ob Word bereits gestartet ist, wenn nicht wird Word gestartet
        // Danach wird die Programmumgebung geladen und überprüft ob alle benötigten Dateien vorhanden sind
        //------
        private void Check_Word_Start()
        {
            // Gets Word, starting it if needed. If db-2.dot is not in Word's startup folder, it is
            // added as an add-in from the working folder, and Word is started as a process when
            // none is running after a short wait.
            Word.Application oWord = GetWordObjekt(true);
            string cWordPath = oWord.StartupPath;
            string cPfad;
            cPfad = System.IO.Directory.GetCurrentDirectory();
		    if (File.Exists(cWordPath + "\\db-2.dot"))
		    {
		    }
            else
            {
                try
                {
                    object cObj = System.Type.Missing;
                    oWord.AddIns.Add(cPfad + "\\db-2.dot", ref cObj);
                }
                catch
                {
                    MessageBox.Show(rm.GetString("msg_no_word_controlfile"),rm.GetString("msg_error") );
                }
                System.Threading.Thread.Sleep(500);
                if (!CheckIfAProcessIsRunning("winword"))
                {
                    Process p = Process.Start("winword");
		            p.WaitForInputIdle();
	                p.WaitForExit(1000);
                }
            }
        }
		private bool CheckIfAProcessIsRunning(string processname)
		{
			//--------------------- checkifrunning -----------------------
			if (Process.GetProcessesByName(processname).Length > 0)
			{
				return true;
			}
			return false;
		}

        /// <summary>
        /// Expands a combination block. Its BLOB holds entries "name|NR" separated by ';', and each
        /// entry becomes a list item saved through TbListe_Save, which looks the NR up in the
        /// source table. "Intro|12;Terms|15;" adds two entries.
        /// </summary>
        private bool InsertKombi(TreeNode tvItem)
        {
            int nLevel = Convert.ToInt32(tvItem.Tag);


            AdsDataReader myReader = SearchTxtNr(tvItem.Tag.ToString(), glcQuellPfad, ctmDatabase);
            if (!myReader.HasRows)
            {
                MessageBox.Show(rm.GetString("msg_no_ds_found"), rm.GetString("msg_error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            myReader.Read();
            string cVorlage = myReader["WORDVRL"].ToString();
            string cExportFile = glcTempPath + "\\tm_Text.txt";
            ExportBlob(myReader, cExportFile);


            // The exported text is read with the system ANSI code page.
            string cKombiText = File.ReadAllText(cExportFile, Encoding.Default);
            string[] aTexte=cKombiText.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);


            //-------------------------------------------------------------
            string[] cTeile;
            ListViewItem myLVItem;
            ListViewItem oldLVItem = new ListViewItem();
            LV.Focus();
            foreach (string cTexte in aTexte)
            {
                // Every entry needs a '|'; empty entries, such as after a trailing ';', are left
                // out by the split above. An entry without one makes cTeile[1] throw outside the
                // try below.
                cTeile = cTexte.Split("|".ToCharArray());
                myLVItem = new ListViewItem();
                myLVItem.Text = cTeile[0];
                myLVItem.Tag = cTeile[1];
                
                //------------------------------------
                if (LV.Items.Count == 0 || LV.SelectedItems.Count == 0)
                {
                    LV.Items.Add(myLVItem);
                }
                else
                {
                    oldLVItem = LV.SelectedItems[0];
                    // Each entry goes below the current selection, and the new item becomes
                    // selected, so the entries keep the order they have in the text.
                    LV.Items.Insert(LV.SelectedItems[0].Index + 1, myLVItem);
                }
                LV.Items[0].Selected = true;
                ListViewItem eItem = LV.SelectedItems[0];  // selektiere die erste Zeile!!!!! DIES DARF NICHT ENTFERNT WERDEN !!!!
                LV.Items[myLVItem.Index].Selected = true;
                // Every entry first gets the combination icon; InsertTb_LV calls FillTab1
                // afterwards, which sets the real icons from the records.
                LV.Items[myLVItem.Index].ImageIndex = TV.SelectedNode.ImageIndex;
                LV.Items[myLVItem.Index].EnsureVisible();
                try
                {
                    // A failing entry is skipped without a message and the loop goes on with the
                    // next one.
                    TbListe_Save(myLVItem, oldLVItem);
                }
                catch
                {
                }

            }
            LV.Focus();
            return true;
        }

        private bool FrameworkVersionsCheck()
        {
	        //------------------------------- CheckVersion
            string sVersion = Environment.Version.ToString();
            // The version's digits are joined into one number: "4.0.30319.269" gives 4030319269,
            // exactly the minimum, which passes.
            string cDigits = sVersion.Replace(".","").TrimEnd();
            UInt32 nVersion = Convert.ToUInt32(cDigits);
	        if (nVersion< 4030319269)
	        {
                string cMessage = rm.GetString("msg_wrong_framework") + "\r\n\r\n";
                cMessage = cMessage + rm.GetString("msg_framework_found") + " " + sVersion + "\r\n";
                cMessage = cMessage + rm.GetString("msg_framework_need") + " 4.0.30319.269\r\n\r\n";
		        MessageBox.Show(cMessage,"Information");
		        return false;
	        }
            return true;
        }

        #endregion

        /// <summary>
        /// Startup order matters. The culture is set before any resource lookup, rm before
        /// Check_Registration, the licence check before the controls are built, and SetVars after
        /// InitializeComponent because it uses controls such as chkLastWork, OpenFile and
        /// tabControl1.
        /// </summary>
        public Form1()
        {
            string cPfad2 = Directory.GetCurrentDirectory();
            IniFile myIni2 = new IniFile(cPfad2 + "\\TMMAIN.INI");
            string cLange = myIni2.IniReadValue("Optionen", "LANGUAGE");
            if (cLange.ToUpper() == "EN")
            {
                // LANGUAGE "EN" switches both cultures, so the resource strings and the
                // culture-dependent trial date use English.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en");
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
            }
            //-------------------- resourcen
            rm = new System.Resources.ResourceManager(typeof(docBuilderII.Ressourcen));
            myIni2 = null;
            // Return 0 and 3 end the process, 1 continues, and 2 shows the registration dialog,
            // where Abort ends the process.
            switch (Check_Registration())
            {
                case 0:
                    MessageBox.Show(rm.GetString("msg_no_licence"), "Information");
                    Environment.Exit(1);
                    break;
                case 1:
                    break;
                case 2:
                    //------------------------------- Registrierung --------------------------
                    Registrierung daReg = new Registrierung();
                    daReg.ShowDialog();
                    if (daReg.DialogResult == DialogResult.Abort)
                    {
                        Environment.Exit(1);
                    }
                    break;
                case 3:
                    Environment.Exit(1);
                    break;
            }

            InitializeComponent();

            glcTempPath = System.Environment.GetEnvironmentVariable("Temp");
            // When SetVars fails because no project path was chosen, the source settings are
            // blanked and the project controls locked.
            if (!(SetVars()))
            {
                glcQuellPfad = "";
                ctmDatabase = "";
                glcTxtNr = "";
                this.Projektname.Text = "---";
                DeActivateWork();
            }
            // chkLastWork was set by SetVars from LASTLOAD. Only then is the last project
            // reopened, and only if its TMPROJEKT.INI exists.
            if (chkLastWork.Checked)
            {
	        if (!File.Exists(glcAktDokument + "\\TMPROJEKT.INI"))
	        {
                glcQuellPfad = "";
                ctmDatabase = "";
		        glcTxtNr = "";
                this.Projektname.Text = "---";
		        DeActivateWork();
            }
	        else
	        {
		        FillTV();
		        FillTab1();
		        FillTab2();
                    lvZeichnungen.Items.Clear();
            DeleteTbFromLst.Enabled = true;
            InsertTbToLst.Enabled = true;
            Psh_SortUp.Enabled = true;
            Psh_SortDown.Enabled = true;
            }}
            else
            {
                this.Projektname.Text = "---";
                DeActivateWork();
            }
            this.Focus();
        }
        #region   VB-CODE

        //-----------------------------------------------------------------------------------------------------
        // Inhalte für den TV auffüllen
        //------
        private bool FillTV()
        {
            // Builds the top level of the tree: a root named after the source table and one folder
            // per record with PARNR 0, ordered by NF. Text records are not shown at this level.
            // Returns false when no table is chosen or the query fails, and calls ActivateWork on
            // success.
            string cNr;
            string cBez;
            ImageList myImages = new ImageList();
            AdsConnection myConnect = new AdsConnection();

            // With | both tests always run. A missing source path, or one that names a file
            // instead of a folder, makes the user choose the table through OpenTb.
            if ((glcQuellPfad.Length==0) | System.IO.File.Exists(glcQuellPfad) ){
		    MessageBox.Show(rm.GetString("msg_no_database"), "Information");
		    if (!(OpenTb()))
		    {
			    return false;
		    }

            }
		    AdsCommand myCommand;
		    AdsDataReader myReader;
		    try
		    {
		    myConnect.ConnectionString = @"data source= " + glcQuellPfad + "; ServerType=LOCAL";

		    myConnect.Open();
		    myCommand = myConnect.CreateCommand();
		    myCommand.CommandText = "select * from [" + ctmDatabase + "] Where PARNR = 0 Order by PARNR,NF";
		    myReader = myCommand.ExecuteReader();
		    }
		    catch
		    {
			    return false;
		    }


            myImages.Images.Add(new Icon("BOOK.ICO"));
            myImages.Images.Add(new Icon("OBOOK.ICO"));
            myImages.Images.Add(new Icon("Blatt.ICO"));
            myImages.Images.Add(new Icon("Blatt2.ICO"));
            myImages.Images.Add(new Icon("Blatt3.ICO"));
            myImages.Images.Add(new Icon("Blatt4.ICO"));
            myImages.Images.Add(new Icon("Vorlage.ICO"));

            TV.Nodes.Clear();
            TV.ImageList = myImages;
            TreeNode tvItem = new System.Windows.Forms.TreeNode();
            // The root keeps its children on expand because TV_BeforeExpand does not clear a node
            // whose text equals ctmDatabase. Expanding it also adds the records whose PARNR equals
            // this Tag.
            tvItem.Tag = "10100";
            tvItem.Text = ctmDatabase;

            TV.Nodes.Add(tvItem);
            TreeNode cItem = tvItem;
            
            while (myReader.Read())
            {
                cBez = myReader["BEZ"].ToString();
                cNr = myReader["NR"].ToString();
                TreeNode cNode = new System.Windows.Forms.TreeNode();
                cNode.Text = cBez;
                cNode.Tag = cNr;
                cNode.ImageIndex = 1;
                if (myReader["TXTFLD"].ToString() != "X")
                {
                    cNode.ImageIndex = 0;
                    cItem.Nodes.Add(cNode);
                    // A blank child with Tag -1 makes the node expandable. TV_BeforeExpand clears
                    // it and loads the real children.
                    TreeNode cSpace = new System.Windows.Forms.TreeNode();
                    cSpace.Text = "";
                    cSpace.Tag = -1;
                    cNode.Nodes.Add(cSpace);

                }

            }
            myConnect.Close();
            ActivateWork();

            return true;
        }


        //-----------------------------------------------------------------------------------------------------
        // Event zum Einfügen des Textbausteins in die LV-Liste
        //------
        private void TV_NodeMouseDoubleClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
        {
            // Double-click adds the node to the list. With gllPreview, the view then jumps to the
            // preview of the new entry, which InsertTb_LV leaves selected.
            if (InsertTb_LV())
            {
                if (gllPreview)
                {
                //--------------------------------
                    this.InsertTbToLst.Enabled = false;
                    tabControl1.SelectedIndex = 1;
                    string cTbNr = LV.SelectedItems[0].Tag.ToString();
                    ShowTbLinks(cTbNr);
                    vorschau.DisableStandardCommand(EDOfficeLib.CommandType.FileNew, false);
                    vorschau.Select();
                }
            DeleteTbFromLst.Enabled = true;
            InsertTbToLst.Enabled = true;
            Psh_SortUp.Enabled = true;
            Psh_SortDown.Enabled = true;
            }
        }

        private void TV_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        { 
            // The selected image is set to the node's own icon; otherwise the TreeView would show
            // the image list's default selected image.
            e.Node.SelectedImageIndex = e.Node.ImageIndex;
            string cTxtNr = TV.SelectedNode.Tag.ToString();

            glcTxtNr = cTxtNr;
            if (tabControl1.SelectedIndex == 1)
            {
                // An empty Tag means there is nothing to preview; the tag is still stored in
                // glcTxtNr for the preview tab.
                if (cTxtNr == "")
                {
                    return;
                }
                ShowTb(cTxtNr);
		        TV.Focus();
            }
        }

        private void TV_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            //-------------------------------
           e.Node.SelectedImageIndex = 1;
            // Children are rebuilt on every expand, replacing the placeholder or the earlier list.
            e.Node.ImageIndex=1;
            if (e.Node.Text != ctmDatabase)
            {
                e.Node.Nodes.Clear();
            }
            // The node is selected first because TV_BuildChild adds its rows under
            // TV.SelectedNode. Setting it also raises AfterSelect.
            TV.SelectedNode = e.Node;
            string cNf = e.Node.Tag.ToString();
            TV_BuildChild(Convert.ToInt32(cNf));
        }

        //-----------------------------------------------------------------------------------------------------
        // Weitere TV-Knoten aufbauen
        //------
        private void TV_BuildChild(int nNr)
        {

            // Adds the records whose PARNR is nNr under the selected node. Icon precedence: 0 for
            // a folder or 2 for text, then ART 2 gives 4 and ART 3 gives 5, then a template
            // WORDVRL gives 6, else a non-empty WORDMAKRO gives 3.
            string cNr;
            string cVkp;
            string cBez;
            string cTemp;
            ImageList myImages = new ImageList();
            AdsConnection myConnect = new AdsConnection();
            myConnect.ConnectionString = @"data source= " + glcQuellPfad + "; ServerType=LOCAL";
	
 	        myConnect.Open();
	        AdsCommand myCommand = myConnect.CreateCommand();

            myCommand.CommandText = "select * from [" + ctmDatabase + "] Where PARNR = " + Convert.ToString(nNr) + " Order by PARNR,NF";
            
            AdsDataReader myReader = myCommand.ExecuteReader();
	  
            
            while (myReader.Read())
            {
                cBez = myReader["BEZ"].ToString();
                cNr = myReader["NR"].ToString();
                //--------------------------------------------
                // Neues Symbol
                //--------------------------------------------
                TreeNode cNode = new System.Windows.Forms.TreeNode();
                cNode.Text = cBez;
                cNode.Tag = cNr;
                cNode.ImageIndex=1;
                cTemp = myReader["TXTFLD"].ToString();
                if (cTemp != "X")
                {
                    cNode.ImageIndex = 0;
                }
                else
                {
                    cNode.ImageIndex = 2;
                }
                switch (myReader["ART"].ToString())
                {
                    case "2":
                        cNode.ImageIndex = 4;
                        break;
                    case "3":
                        cNode.ImageIndex = 5;
                        break;
                }
                // A template overrides every other icon. A macro overrides the ART icons, so a
                // combination with a macro shows as 3 and is inserted as a single block.
                if (GetVkpCheck(myReader["WORDVRL"].ToString()))
                {
                    cNode.ImageIndex = 6;
                }
                else
                {
                    if (myReader["WORDMAKRO"].ToString().TrimEnd()!="")
                    {
                        cNode.ImageIndex = 3;
                    }
                }
                TV.SelectedNode.Nodes.Add(cNode);



                cVkp = myReader["TXTFLD"].ToString();
                if (cVkp != "X")
                {
                    TreeNode cSpace = new System.Windows.Forms.TreeNode();
                    cSpace.Text = "";
                    cSpace.Tag = -1;
                    cNode.Nodes.Add(cSpace);
                }
            }
            myReader.Close();
            myConnect.Close();
        }


        //-----------------------------------------------------------------------------------------------------
        // Prüft die VKP-Dateien ($-Zeichen) und ermittelt ohne Dateiendung ob das Word-Dokument im Word
        // zu öffnen ist.
        //------
        public string GetVkpDatei(string cVkpDatei)
            {
                // Resolves a stored file reference whose first character is a marker and is
                // dropped. With "+" or "$", only the file name is kept and looked up in
                // glcVkpPfad: "$C:\old\a.doc" becomes glcVkpPfad\a.doc. Callers check for an empty
                // value before calling.
                string cDatei = cVkpDatei.Substring(1);
                if (cVkpDatei.Substring(0, 1) == "+" | cVkpDatei.Substring(0, 1) == "$")
                {
                    string cVkpPath = Path.GetFileName(cDatei);
                    cDatei = glcVkpPfad + "\\" + cVkpPath;
                    cDatei = cDatei.TrimEnd();
                }

            if (cDatei.Length > 0)
            {
                // A remainder starting with one backslash is relative to the working folder:
                // "X\Vorlagen\a.dot" becomes working folder plus "\Vorlagen\a.dot". A leading "\\"
                // path is kept as it is.
                if (cDatei.Substring(0, 1) == @"\" & cDatei.Substring(0,2) != @"\\")
                {
                    cDatei = Directory.GetCurrentDirectory()+cVkpDatei.Substring(1);
                }
            }
            if (!(File.Exists(cDatei)))
            {
                string cMessage = rm.GetString("msg_dokument")+cDatei.TrimEnd() + rm.GetString("msg_nicht_gefunden")+"\r\n"+
                                    rm.GetString("msg_bitte_pruefen") ;
                MessageBox.Show(cMessage, rm.GetString("msg_error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // A missing file is reported, and the path comes back with "ERROR " in front,
                // which TbListe_Save tests for.
                cDatei = "ERROR " + cDatei;
            }
            return cDatei;
            }
            //-----------------------------------------------------------------------------------------------------
            // Prüft die Verknüpfung (Umleitung) des Projektdokumentes
            //------
            public bool GetVkpCheck(string cVorlage)
            {
                // Only "X" and "$" mark a template; "+" references are resolved by GetVkpDatei but
                // not flagged as templates.
                if (cVorlage.Length == 0)
                {
                    return false;
                }
                else
                {
                    bool lVorlage;
                    string cDatei = cVorlage.Substring(0, 1);
                    if ((cDatei == "X") | (cDatei == "$"))
                    {
                        lVorlage = true;
                    }
                    else
                    {
                        lVorlage = false;
                    }
                    return lVorlage;
                }
            }

        private void TV_BeforeCollapse(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        { 
            // Collapsing shows the closed-folder icon again, matching the open icon set in
            // TV_BeforeExpand.
            e.Node.SelectedImageIndex = 0;
            e.Node.ImageIndex=0;
        }


        private void PshNewZeichnung_Click(object sender,System.EventArgs e)
        {
            // The dialog starts with the component and number of the selected row. The new row is
            // added to the list only when the dialog returns OK.
            string cKomponente = "";
            string cNr = "";
            if (lvZeichnungen.SelectedItems.Count > 0)
            {
                cKomponente = lvZeichnungen.SelectedItems[0].SubItems[0].Text;
                cNr= lvZeichnungen.SelectedItems[0].SubItems[1].Text;
                lvZeichnungen.SelectedItems[0].Selected=false;
            }

            ListViewItem cItem = new ListViewItem(new string[] { "", "", "" });
            zListe daZL = new zListe(cItem);
            daZL.cKomponente = cKomponente;
            daZL.cZNr = cNr;
            daZL.ShowDialog();
            if (daZL.DialogResult == DialogResult.OK)
            {
                lvZeichnungen.Items.Add(cItem);
            }
            cItem.Selected = true;
            lvZeichnungen.Focus();
        }
        private void EditZListe_MouseDblClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            EditZeichnung();
        }
        private void PshEditZeichnung_Click(object sender,System.EventArgs e)
        {
            EditZeichnung();
        }
        private void EditZeichnung()
        {
            // Edits the selected row in place. The zListe dialog gets the item itself along with
            // its three fields filled in.
            string cKomponente = "";
            string cNr = "";
            string cTabNr = "";
            if (lvZeichnungen.SelectedItems.Count == 0)
            {
                return;
            }
            cKomponente = lvZeichnungen.SelectedItems[0].SubItems[0].Text;
            cNr = lvZeichnungen.SelectedItems[0].SubItems[1].Text;
            cTabNr = lvZeichnungen.SelectedItems[0].SubItems[2].Text;
            ListViewItem cItem = lvZeichnungen.SelectedItems[0];
            lvZeichnungen.SelectedItems[0].Selected=false;

            zListe daZL = new zListe(cItem);
            daZL.Komponente.Text = cKomponente;
            daZL.ZNr.Text = cNr;
            daZL.Tabelle.Text = cTabNr;
            daZL.ShowDialog();
            cItem.Selected = true;
            lvZeichnungen.Focus();
        }
        private void PshDelZeichnung_Click(object sender, System.EventArgs e)
        {
            // Deletes every Zeichnungen row with the selected NR, using a bound parameter, then
            // removes the list row and selects the one above it.
            if (lvZeichnungen.SelectedItems.Count>0)
            {
                AdsConnection myConnect = new AdsConnection();
                myConnect.ConnectionString = @"data source= " + glcAktProjekt + "; ServerType=LOCAL";
                myConnect.Open();
                
                
                ListViewItem myItem = lvZeichnungen.SelectedItems[0];
                string cNr = myItem.SubItems[1].Text.Trim();
                char[] cSplit = { ',' };
                string[] cDatenTeile = myItem.SubItems[2].Text.Trim().Split(cSplit);

                AdsCommand mySqlCommand = myConnect.CreateCommand();
                mySqlCommand.CommandText = "DELETE FROM Zeichnungen WHERE NR = :nr";
                mySqlCommand.Parameters.Add(new AdsParameter("nr", cNr));
                AdsExtendedReader myEdit = mySqlCommand.ExecuteExtendedReader();

                

//----------------
                int n = myItem.Index;
                lvZeichnungen.SelectedItems[0].Remove();
                if (n > 0)
                {
                    myItem = lvZeichnungen.Items[n - 1];
                    myItem.Selected = true;
                }

                myConnect.CloseCachedTables();
                myConnect.Close();
            }
            lvZeichnungen.Focus();
        }
        private void Btn_Click_ZListe(object sender, System.EventArgs e)
        {
            if (lvZeichnungen.SelectedItems.Count == 0)
            {
                return;
            }
            ListViewItem cItem = lvZeichnungen.SelectedItems[0];

            zListe daZL = new zListe(cItem);
            daZL.ShowDialog();
            lvZeichnungen.Focus();
        }

        //-----------------------------------------------------------------------------------------------------
        // Steuert den Dialog zur Erstellung eines neuen Projektes
        //------
        private void Click_BtnNew(System.Object sender, System.EventArgs e)
        {
            // After the new-project dialog, unless it was cancelled, the globals, the tree and the
            // list are reloaded from the INI files.
            NewProjekt myProject = new NewProjekt(this);
            DialogResult Result = myProject.ShowDialog();
            if (Result != DialogResult.Cancel)
            {
                SetVars();
                FillTV();
                FillTab1();
                FillTab2();
            }
        }



        //-----------------------------------------------------------------------------------------------------
        // Export der Text aus BLOB in eine temporäre Datei
        //------
        private void ExportBlob(AdsDataReader reader, string Output)
        {
            // Copies the BLOB in column 0 of the reader's current row to a file in 100-byte
            // chunks. 250 bytes come as 100, 100 and 50, and the last partial chunk is written
            // with its own length. 200 bytes end with a read of 0 and an empty last write. An
            // empty Output writes Temp\tm_Text.rtf.
            FileStream myStream;
            BinaryWriter writer;

            int bufferSize = 100;       // Size of the BLOB buffer.
            long retval;                // The bytes returned from GetBytes.
            long startIndex = 0;        // The starting position in the BLOB output.

            // The BLOB byte[] buffer to be filled by GetBytes.
            byte[] outbyte = new byte[bufferSize];

            // myStream and the writer object will write the BLOB to a text file.
            string cTemp = System.Environment.GetEnvironmentVariable("Temp");
            
            string cPath;

            if (Output.Length == 0)
            {
                cPath = cTemp + "\\tm_Text.rtf";
            }
            else
            {
                cPath = Output;
            }

            // FileMode.Create replaces any existing file of that name.
            myStream = new FileStream(cPath, FileMode.Create, FileAccess.Write);
            writer = new BinaryWriter(myStream);
            // Reset the starting byte for the new BLOB.
            startIndex = 0;

            // Read the bytes into outbyte[] and retain the number of bytes returned.
            retval = reader.GetBytes(0, startIndex, outbyte, 0, bufferSize);

            // Continue reading and writing while there are bytes beyond the size of the buffer.
            while (retval == bufferSize)
            {
                writer.Write(outbyte);
                writer.Flush();

                // Reposition the start index to the end of the last buffer and fill the buffer.
                startIndex += bufferSize;
                retval = reader.GetBytes(0, startIndex, outbyte, 0, bufferSize);
            }

            // Write the remaining buffer.
            writer.Write(outbyte, 0, (int)retval);
            writer.Flush();

            // Close the output file.
            writer.Close();
            myStream.Close();
        }

        /// <summary>
        /// Moves the selected entry up one place and swaps the SORT values of the two records in
        /// the table. This depends on SORT matching the list index, which insert and delete keep.
        /// </summary>
        private void Click_BtnUp(System.Object sender, System.EventArgs e)
        {
            if (LV.SelectedItems.Count == 0)
                return;
            ListViewItem myItem = LV.SelectedItems[0];
            int n = myItem.Index;
            if (n > 0)
            {
                LV.SelectedItems[0].Remove();
                LV.Items.Insert(n - 1, myItem);
                LV.Focus();
                LV.Items[n - 1].Selected = true;

                myItem = LV.SelectedItems[0];
                n = myItem.Index;
                string cTbNr = myItem.Tag.ToString();
                string cTbNr2 = LV.Items[n + 1].Tag.ToString();
                AdsConnection myConnect = new AdsConnection();
                myConnect.ConnectionString = @"data source=" + glcAktDokument + "; ServerType=LOCAL";
                myConnect.Open();


                AdsCommand thisCommand = myConnect.CreateCommand();
                // The moved entry at SORT 3 becomes 2, and its former upper neighbour goes from 2
                // to 3.
                thisCommand.CommandText = "UPDATE tbListe SET SORT = SORT-1 Where TBNR = " + Convert.ToInt32(cTbNr);
                AdsDataReader thisReader = thisCommand.ExecuteReader();
                thisReader.Close();
                thisCommand.CommandText = "UPDATE tbListe SET SORT = SORT+1 Where TBNR = " + Convert.ToInt32(cTbNr2);
                thisReader = thisCommand.ExecuteReader();
                thisReader.Close();
                myConnect.Close();
            }
        }

        /// <summary>
        /// Mirror of Click_BtnUp: the moved entry's SORT goes up by one and the entry it passed
        /// goes down by one.
        /// </summary>
        private void Click_BtnDown(System.Object sender, System.EventArgs e)
        {
            if (LV.SelectedItems.Count == 0)
                return;
            ListViewItem myItem = LV.SelectedItems[0];
            int n = myItem.Index;
            if (n < LV.Items.Count - 1)
            {
                LV.SelectedItems[0].Remove();
                LV.Items.Insert(n + 1, myItem);
                LV.Focus();
                LV.Items[n + 1].Selected = true;

                myItem = LV.SelectedItems[0];
                n = myItem.Index;
                string cTbNr = myItem.Tag.ToString();
                string cTbNr2 = LV.Items[n - 1].Tag.ToString();
                AdsConnection myConnect = new AdsConnection();
                myConnect.ConnectionString = @"data source=" + glcAktDokument + "; ServerType=LOCAL";
                myConnect.Open();


                AdsCommand thisCommand = myConnect.CreateCommand();
                thisCommand.CommandText = "UPDATE tbListe SET SORT = SORT+1 Where TBNR = " + Convert.ToInt32(cTbNr);
                AdsDataReader thisReader = thisCommand.ExecuteReader();
                thisReader.Close();
                thisCommand.CommandText = "UPDATE tbListe SET SORT = SORT-1 Where TBNR = " + Convert.ToInt32(cTbNr2);
                thisReader = thisCommand.ExecuteReader();
                thisReader.Close();
                myConnect.Close();
            }
        }

        private void PshGen_Click(System.Object sender, System.EventArgs e)
        {
            StarteGenerierung();
        }

        //-----------------------------------------------------------------------------------------------------
        // Steuert den Dialogwechsel in den Reitern und setzt die benötigten Fokusse.
        //------
        private void Tab_Sel_Change(System.Object sender, System.Windows.Forms.TabControlEventArgs e)
        {
            // Sets the button states for the chosen tab and fills it. Pages are matched by name,
            // not by index, because tabPage3 may have been removed by SetVars.
            switch (e.TabPage.Name)
            {
                case "tabPage1":
                    DeleteTbFromLst.Enabled = true;
                    InsertTbToLst.Enabled = true;
                    Psh_SortUp.Enabled = true;
                    Psh_SortDown.Enabled = true;
                    lTvAktiv = false;
                    LV.Focus();
                    if (LV.Items.Count > 0)
                    {
                        if (LV.SelectedIndices.Count == 0)
                        {
                            LV.Items[0].Selected = true;
                        }
                    }
                    break;
                case "tabPage2":
                    DeleteTbFromLst.Enabled = false;
                    Psh_SortUp.Enabled = false;
                    Psh_SortDown.Enabled = false;
                    // With the tree active, the preview shows the source block glcTxtNr. Otherwise
                    // it shows the file of the selected list entry, which requires a selection.
                    if (lTvAktiv)
                    {
                        if (glcTxtNr.Length >0)
                        {
                            this.InsertTbToLst.Enabled = true;
                            //----
                            ShowTb(glcTxtNr);
                        }
                    }
                    else
                    {
                        if (LV.SelectedItems.Count == 0)
                        {
                            MessageBox.Show(rm.GetString("msg_no_tb_auswahl"), rm.GetString("msg_error"));
                            return;
                        }
                        string cTxtNr = LV.SelectedItems[0].Tag.ToString();
                        if (cTxtNr.Length > 0)
                        {
                            this.InsertTbToLst.Enabled = false;
                            vorschau.DisableStandardCommand(EDOfficeLib.CommandType.FileNew,false);
                            vorschau.Show();
                            ShowTbLinks(cTxtNr);
                        }
                    }
                    break;
                case "tabPage3":
                    DeleteTbFromLst.Enabled = false;
                    InsertTbToLst.Enabled = false;
                    Psh_SortUp.Enabled = false;
                    Psh_SortDown.Enabled = false;
                    FillTab3();
                    break;
                case "tabPage4":
                    // The options page is guarded by PASSWORT from tmmain.ini. A cancelled
                    // password dialog returns to the first page once the tab change has finished.
                    string cPass = GetMyiniEintrag(2).TrimEnd().ToUpper();

                    if (cPass.TrimEnd().Length>0)
                    {
                        Passwort daPass = new Passwort(this);
                        daPass.ShowDialog();
                        if (daPass.DialogResult == DialogResult.OK)
                        {
                        }
                        else
                        {
                            BeginInvoke((MethodInvoker)(() => tabControl1.SelectedIndex = 0));
                            return;
                        }
                    }
                    DeleteTbFromLst.Enabled = false;
                    InsertTbToLst.Enabled = false;
                    Psh_SortUp.Enabled = false;
                    Psh_SortDown.Enabled = false;
                    FillTab4();
                    break;
                case "tabPage5":
                    DeleteTbFromLst.Enabled = false;
                    InsertTbToLst.Enabled = false;
                    Psh_SortUp.Enabled = false;
                    Psh_SortDown.Enabled = false;
                    FillTab5();
                    break;
            }

        }
        private void Psh_Zeich_Uebergabe_Click(System.Object sender, System.EventArgs e)
        {
            // Sends the drawings to Word. Rows are grouped by TABNR, and each group goes to
            // db_InsertTabelle as "BEZ;NR;" pairs. Rows (T1, Pump, 5), (T1, Valve, 7), (T2, Motor,
            // 9) give "Pump;5;Valve;7;" for T1, then "Motor;9;" for T2.
            AdsConnection myConnect = new AdsConnection();
            myConnect.ConnectionString = @"data source= " + glcAktProjekt + "; ServerType=LOCAL";
            myConnect.Open();


            AdsCommand myCommand = myConnect.CreateCommand();
            myCommand.CommandText = "select distinct NR,BEZ,TABNR from zeichnungen Order by TABNR,NR";
            AdsDataReader myReader = myCommand.ExecuteReader();
            lvZeichnungen.Focus();

            // The first row is read before the group loop and starts the first table string.
            myReader.Read();
            if (!myReader.HasRows) return;
            string cTabelle = "";
            cTabelle = cTabelle + myReader["BEZ"].ToString().TrimEnd()+ ";" + myReader["NR"].ToString().TrimEnd()+";";
            string cTabNr = myReader["TABNR"].ToString();
            string myDoc=Path.GetFileNameWithoutExtension(glcAktDokument.TrimEnd())+".docx";
            bool docFound=false;
            // Word must already run; GetWordObjekt(false) shows a message and returns null
            // otherwise.
            Word.Application mWord = GetWordObjekt(false);
            if (mWord == null) return;
            string appPath = Directory.GetCurrentDirectory();
            object oInstall = System.Type.Missing;
            mWord.AddIns.Add(appPath + "\\db-2.dot", ref oInstall);


            string vWordDoc = Projektname.Text.TrimEnd() + "\\" + myDoc;
            try
            {
                foreach (Word.Document thisDoc in mWord.Documents)
                {
                    // Any open document whose name contains the expected file name, ignoring case,
                    // counts as the target.
                    if (thisDoc.Name.ToUpper().Contains(myDoc.ToUpper()))
                    {
                        thisDoc.Activate();
                        docFound = true;
                        break;
                    }
                }
            }
            catch
            {
            }
            if (!docFound)
            {
                //------------------------ Öffnen des Dokumentes --------------------------
                vWordDoc = Projektname.Text.TrimEnd() + "\\" + myDoc;
                try
                {
                    object oCmd = vWordDoc;
                    object Missing = System.Type.Missing;
                    object readOnly = System.Type.Missing;
                    object isVisible = System.Type.Missing;
                    mWord.Documents.Open(ref oCmd,ref Missing,ref readOnly,ref Missing,ref Missing,ref Missing,ref Missing,ref Missing,ref Missing,ref Missing,ref Missing,ref isVisible);
                }
                catch
                {
                    MessageBox.Show(rm.GetString("msg_dokument") + vWordDoc.TrimEnd() + rm.GetString("msg_no_open"), rm.GetString("msg_error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            //-------------------------------------------------------------------------
            while (myReader.Read())
            {
                if (myReader["TABNR"].ToString()==cTabNr)
                {
                    cTabelle = cTabelle + myReader["BEZ"].ToString().TrimEnd()+ ";" + myReader["NR"].ToString().TrimEnd()+";";
                }
                else
                {
                    mWord.Run("db_InsertTabelle", cTabelle, cTabNr,  
                        Type.Missing,Type.Missing,Type.Missing,Type.Missing,
                        Type.Missing,Type.Missing,Type.Missing,Type.Missing,
                        Type.Missing,Type.Missing,Type.Missing,Type.Missing,
                        Type.Missing,Type.Missing,Type.Missing,Type.Missing,
                        Type.Missing,Type.Missing,Type.Missing,Type.Missing,
                        Type.Missing,Type.Missing,Type.Missing,Type.Missing,
                        Type.Missing,Type.Missing);
                    cTabelle = myReader["BEZ"].ToString().TrimEnd()+ ";" + myReader["NR"].ToString().TrimEnd()+";";
                    cTabNr = myReader["TABNR"].ToString();
                }

            }
            // The last group is sent after the loop, since a group is only sent when the next
            // TABNR appears.
            mWord.Run("db_InsertTabelle", cTabelle, cTabNr,
                Type.Missing,Type.Missing,Type.Missing,Type.Missing,
                Type.Missing,Type.Missing,Type.Missing,Type.Missing,
                Type.Missing,Type.Missing,Type.Missing,Type.Missing,
                Type.Missing,Type.Missing,Type.Missing,Type.Missing,
                Type.Missing,Type.Missing,Type.Missing,Type.Missing,
                Type.Missing,Type.Missing,Type.Missing,Type.Missing,
                Type.Missing,Type.Missing);
            mWord.Visible = true;
            mWord.Activate();
            mWord = null;
        }

        #endregion

        #region   Formularsteuerung

        //-----------------------------------------------------------------------------------------------------
        // Steuert die Funktionen der Formular-Buttons im Reiter 1
        //------
        private void PshAbort_Click(object sender, EventArgs e)
        {
            // Closes the preview document before the application exits.
            if (vorschau.IsOpened())
            {
                vorschau.CloseDoc();
            }
            System.Windows.Forms.Application.Exit();
        }

        private void PshSave_Tb_Click(object sender, EventArgs e)
        {
            // Saving in the preview raises BeforeDocumentSaved_Event, which stamps the entry's
            // date.
            vorschau.Save();
        }

        private void PshSel_Pfad_Click(System.Object sender, System.EventArgs e)
        {
            // Picks the folder of the source tables. It is written to TMPROJEKT.INI as Quelle and
            // becomes glcQuellPfad.
            FolderBrowserDialog myPathDialog = new FolderBrowserDialog();
            myPathDialog.ShowNewFolderButton = false;
            myPathDialog.Description = "Quellpfad für Textbausteindatenbanken auswählen";
            myPathDialog.SelectedPath = glcQuellPfad;
            DialogResult Result = myPathDialog.ShowDialog(this);
            if (Result == DialogResult.OK)
            {
                Quellpfad.Text = myPathDialog.SelectedPath;
                Ini.IniFile myIniFile = new Ini.IniFile(glcAktDokument + "\\TMPROJEKT.INI");
                myIniFile.IniWriteValue("Pfade", "Quelle", myPathDialog.SelectedPath.TrimEnd());
                glcQuellPfad = Quellpfad.Text;
                myIniFile = null;
            }
        }

        private void PshSel_Pfad2_Click(System.Object sender, System.EventArgs e)
        {
            Select_ProjektPfad();
        }

        /// <summary>
        /// nArt 1 returns the source path from TMPROJEKT.INI, nArt 2 the options password from
        /// tmmain.ini, and any other value "".
        /// </summary>
        public string GetMyiniEintrag(byte nArt)
        {
            if (nArt == 1)
            {
                IniFile myIni = new IniFile(glcAktDokument + "\\TMPROJEKT.INI");
                string cValue = myIni.IniReadValue("Pfade", "Quelle");
                myIni = null;
                return cValue;
            }
            else if (nArt == 2)
            {
                IniFile myIni = new IniFile(Directory.GetCurrentDirectory() + "\\TMMAIN.INI");
                string cpws = myIni.IniReadValue("Optionen", "PASSWORT");
                myIni = null;
                return cpws;
            }
            return "";
        }
        /// <summary>
        /// Reads paths and options from tmmain.ini into the globals and applies them to controls.
        /// It returns false only when the project folder is missing and the user cancels picking
        /// one; on success LoadValues reads the project INI.
        /// </summary>
        private bool SetVars()
        {
            string cTM_Pfad = "";

            cTM_Pfad = System.IO.Directory.GetCurrentDirectory();
            Ini.IniFile myIni = new Ini.IniFile(cTM_Pfad  + "\\TMMAIN.INI");
            glcAktDokument = myIni.IniReadValue("Pfade","PART");
            glcAktProjekt = myIni.IniReadValue("Pfade", "AKTPROJEKT");
		    //------------------- glcProjektPfad  Ausgabepfad für Zielprojekte -------------------
            glcProjektpfad= myIni.IniReadValue("Pfade", "PROJEKT");
		    //------------------- Optionen einlesen
			if (myIni.IniReadValue("Optionen","NOSAVELOCAL")== "1")
            {
                // NOSAVELOCAL "1" turns copying off; any other value, including a missing entry,
                // turns it on.
                gllCopy = false;
            }
            else
            {
                gllCopy = true;
            }
			gllPreview = (myIni.IniReadValue("Optionen","PREVIEWDOUBLE")== "1");
			glChkDel = (myIni.IniReadValue("Optionen","ASKDEL")== "1");
			gllExtern = (myIni.IniReadValue("Optionen","EXTERNDOC")== "1");
			gllDoubleOk = (myIni.IniReadValue("Optionen","DOUBLEOK")== "1");
			gllSaveNoDok = (myIni.IniReadValue("Optionen","SAVENODOK")== "1");
            gllKlar = (myIni.IniReadValue("Optionen", "KLARNAMEN") == "1");
			string cLast = myIni.IniReadValue("Optionen","LASTLOAD");
			string cTab3 = myIni.IniReadValue("Optionen", "TAB-ZLISTE");
            if (gllExtern)
            {
                    OpenFile.Enabled = true;
            }
			// Unless TAB-ZLISTE is "1", the drawing tab is removed from the tab control.
			if (cTab3 != "1")
			{
				tabControl1.TabPages.Remove(tabPage3);
			}

			if (cLast == "1")
			{
				chkLastWork.Checked = true;
			}
            // Trailing spaces are ignored when testing the folder. If it is missing, the user must
            // pick one.
            if (!Directory.Exists(glcProjektpfad.TrimEnd()))
            {
                MessageBox.Show(rm.GetString("msg_no_project_path"), rm.GetString("msg_error") );
                if (!Select_ProjektPfad())
                {
                    return false;
                }
            }
		//------------------- Verknüpfungspfad lVkpPath  Ausgabepfad für Zielprojekte -------------------
        glcVkpPfad = myIni.IniReadValue("Pfade", "Verknuepfung").TrimEnd();
		//------------------- Verknüpfungspfad (Vorlagen) lVrlPath  Ausgabepfad für Zielprojekte -------------------
        glcVrlPfad = myIni.IniReadValue("Pfade", "Vorlagen").TrimEnd(); 
		//-----------------------------------------------------------------
        myIni = null;
        this.Projektname.Text = glcAktDokument;
            LoadValues();
            return true;
        }

        //-----------------------------------------------------------------------------------------------------
        // Lädt alle bearbeitbaren Daten aus der Projektsteuerung (Eingabefelder)
        //------
        private bool LoadValues()
        {
            // Source folder and table name come from the TMPROJEKT.INI of the current document
            // folder, and the remembered tree selection is cleared. Always returns true.
            IniFile myIni = new IniFile(glcAktDokument +"\\TMPROJEKT.INI");
            glcQuellPfad = myIni.IniReadValue("Pfade", "Quelle");
            ctmDatabase = myIni.IniReadValue("Datenbank", "Name").TrimEnd();

            glcTxtNr = "";
            myIni = null;

            return true;
        }
        /// <summary>
        /// Marks tree mode for the preview handlers. On the preview tab, inserting from the tree is
        /// allowed again.
        /// </summary>
        private void TV_Enter_Focus(System.Object sender, System.EventArgs e)
        {
            lTvAktiv = true;
            vorschau.DisableStandardCommand(EDOfficeLib.CommandType.FileNew, true);
            if (tabControl1.SelectedIndex == 1)
            {
                InsertTbToLst.Enabled = true;
            }
        }
        private void LV_Enter_Focus(System.Object sender, System.EventArgs e)
        {
            lTvAktiv = false;
            tabPage5.Enabled = true;
        }
        /// <summary>
        /// Previews the file of the list entry with TBNR cTxtNr. WORDVRL is taken as a file name in
        /// Dokumente when copying, and as a path otherwise.
        /// </summary>
        private void ShowTbLinks(string cTxtNr)
        {
            if (cTxtNr == "")
                return;
            AdsDataReader myReader = SearchTxtNr(cTxtNr, glcAktDokument, "tbListe");
            myReader.Read();
            string tbDoc;
            string cItem = myReader["WORDVRL"].ToString();
            if (cItem.Length > 0)
            {
                if (gllCopy)
                {
                    tbDoc = glcAktDokument + "\\Dokumente\\" + cItem;
                }
                else
                {
                    tbDoc = cItem;
                }
            }
            else
            {
                tbDoc = "";
            }
            string cClear;
            // Each backslash is doubled, and the same string is used for both the existence check
            // and the open.
            cClear=tbDoc.Replace("\\", "\\\\");
            if (System.IO.File.Exists(cClear.TrimEnd()))
            {
                try
                {
                    vorschau.Open(cClear.TrimEnd());
                }
                catch
                {
                    MessageBox.Show(rm.GetString("msg_error_nopreview"), rm.GetString("msg_error"));
                }
            }
            else
            {
                MessageBox.Show(rm.GetString("msg_no_document"), rm.GetString("msg_error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }


        }

        private void Psh_Refresh_Click(System.Object sender, System.EventArgs e)
        {
            // The selection index is restored after the reload; index 0 is not reselected, and an
            // index past the new end is ignored.
            int nIndex = 0;
            if (lvZeichnungen.SelectedItems.Count > 0)
            {
                nIndex = lvZeichnungen.SelectedItems[0].Index;

            }
            lvZeichnungen.Items.Clear();
            FillTab3();
            if (nIndex > 0)
            {
                try
                {
                    lvZeichnungen.Items[nIndex].Selected = true;
                }
                catch
                {
                }
            }
        }
        private void Psh_Zeich_View_Normal_Click(System.Object sender, System.EventArgs e)
        {
            lvZeichnungen.Items.Clear();
        }
        private void PshNewDoc_Click(object sender, System.EventArgs e)
        {
            // After the new-document dialog, the globals and the list are reloaded whatever the
            // dialog returned.
            NewDoc daWork = new NewDoc(this);
            daWork.ShowDialog();
            SetVars();
            FillTab1();
        }
        private void PshOpenDoc_Click(object sender, System.EventArgs e)
        {
            // After a document folder is chosen, the project INI, tree and list are reloaded. The
            // drawing list is reloaded only when the tab is enabled.
            if (OpenDokument())
            {
                LoadValues();
                FillTV();
            FillTab1();
                IniFile myIni;
                string cPath = Directory.GetCurrentDirectory();
	            myIni = new IniFile(cPath+"\\TMMAIN.INI");
	            string cTab3 = myIni.IniReadValue("Optionen","TAB-ZLISTE");
	            if (cTab3 == "1")
	            {
                    lvZeichnungen.Items.Clear();
                    FillTab3();
	            }
                ActivateWork();
            }
	    }
        private void PshChangeDb_Click(object sender, System.EventArgs e)
        {
            // The tree is rebuilt whether or not another table was chosen, and the list tab is
            // shown.
            Change_tm_DB();
            FillTV();
            tabControl1.SelectedIndex = 0;
        }

        
        private void Load_Last_Projekt_Click(object sender, System.EventArgs e)
        {
            // Each option handler below follows this pattern: write "1" or "0" to tmmain.ini and
            // set the matching global.
            Ini.IniFile myIni = new Ini.IniFile( Directory.GetCurrentDirectory() + "\\tmmain.ini");
            if (chkLastWork.Checked)
            {
                myIni.IniWriteValue("Optionen","LASTLOAD", "1");
            }
            else
            {
                myIni.IniWriteValue("Optionen","LASTLOAD", "0");
            }
            myIni = null;
        }
        private void Chk_Ask_Del_Click(object sender, System.EventArgs e)
        {
            Ini.IniFile myIni = new Ini.IniFile( Directory.GetCurrentDirectory() + "\\tmmain.ini");
            if (chkDel.Checked)
            {
                myIni.IniWriteValue("Optionen","ASKDEL", "1");
                glChkDel = true;
            }
            else
            {
                myIni.IniWriteValue("Optionen","ASKDEL", "0");
                glChkDel = false;
            }
            myIni = null;
        }
        private void EditMakro_Click(object sender, System.EventArgs e)
        {
            // The button works as a toggle: the first click unlocks the box, the second saves
            // MAKRO and locks it. StarteGenerierung runs this macro last.
            if (Makroname.Enabled == true)
            {
                Ini.IniFile myIni = new Ini.IniFile(Directory.GetCurrentDirectory() + "\\tmmain.ini");
                myIni.IniWriteValue("Optionen", "MAKRO", Makroname.Text.TrimEnd());
                myIni = null;
                Makroname.Enabled = false;
            }
            else
            {
                Makroname.Enabled = true;
                Makroname.Focus();
            }
        }

        private void PshSel_VkpPfad(object sender, System.EventArgs e)
        {
            Select_VkpPfad();

        }
        private void PshSel_Vorlage(object sender, System.EventArgs e)
        {
            Select_VorlagenPfad();

        }
        private void PshEditPasswort_Click(object sender, System.EventArgs e)
        {
            // Same edit and save toggle for the password that guards the options tab; the box
            // stores the password in upper case.
            if (this.Passwort.Enabled == true)
            {
                Ini.IniFile myIni = new Ini.IniFile(Directory.GetCurrentDirectory() + "\\tmmain.ini");
                myIni.IniWriteValue("Optionen", "PASSWORT", this.Passwort.Text.TrimEnd());
                myIni = null;
                this.Passwort.Enabled = false;
            }
            else
            {
                this.Passwort.Enabled = true;
                this.Passwort.Focus();
            }
        }

        private void Click_ImportExcel(object sender, System.EventArgs e)
        {
            ImportfromExcel();
        }
	    //------------------------------------------------------------------------------------------------------
	    // externes Dokument laden und einfügen
	    //------
        private void OpenFile_Click(object sender, System.EventArgs e)
	    {
            Open_File();
	    }

        #endregion

        #region  LV-Events

        private void listView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-click opens the preview of the selected entry by switching to tab index 1,
            // which raises Tab_Sel_Change for tabPage2.
            if (LV.SelectedItems.Count == 0)
            {
                MessageBox.Show(rm.GetString("msg_no_tb_auswahl"), rm.GetString("msg_error"));
                return;
            }
            DeleteTbFromLst.Enabled = false;
            InsertTbToLst.Enabled = true;
            Psh_SortUp.Enabled = false;
            Psh_SortDown.Enabled = false;
            string cTbNr = LV.SelectedItems[0].Tag.ToString();
            if (cTbNr.Length > 0)
            {
                tabControl1.SelectedIndex = 1;
            }
        }


        private void listView_MouseDown(object sender, MouseEventArgs e)
        {
            // A right-click selects the item under the pointer and sets the check of MenuItem1
            // from the record's VORLAGE field before the menu is shown.
            if (e.Button==System.Windows.Forms.MouseButtons.Right)
            {
                    ListViewItem LvItem = null;
                    LvItem= LV.GetItemAt(e.Location.X, e.Location.Y);
                    if (LvItem != null)
                    {
                        LvItem.Selected = true;
                        AdsConnection myConnect = new AdsConnection();
                        myConnect.ConnectionString = @"data source= " + glcAktDokument + "; ServerType=LOCAL";
                        myConnect.Open();


                        AdsCommand thisCommand = myConnect.CreateCommand();
                        thisCommand.CommandText = "SELECT TBNR,VORLAGE FROM TBListe";
                        AdsExtendedReader thisReader = thisCommand.ExecuteExtendedReader();
                        thisReader.ActiveIndex = "NR";
                        int n;
                        string cTag=LV.SelectedItems[0].Tag.ToString();
                        n = Convert.ToInt32(cTag);
                        bool nOk = thisReader.Seek(new object[] { n }, AdsExtendedReader.SeekType.HardSeek);
                        if (nOk)
                        {
                            if (thisReader["Vorlage"].ToString() == "X")
                            {
                                MenuItem1.Checked = true;
                            }
                            else
                            {
                                MenuItem1.Checked = false;
                            }
                        }
                        myConnect.CloseCachedTables();
                        thisReader.Close();
                        myConnect.Close();


                    }
                    LvMenu.Show(e.Location);
                }
        }

        /// <summary>
        /// Toggles the template flag of the selected entry. VORLAGE switches between "X" and "",
        /// and the icon becomes 6, or 7 for ART "7", or 2.
        /// </summary>
        private void listview_Menu_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            if (LV.SelectedItems.Count == 0)
                return;

                AdsConnection myConnect = new AdsConnection();
                myConnect.ConnectionString = @"data source= " + glcAktDokument + "; ServerType=LOCAL";
                myConnect.Open();


                AdsCommand thisCommand = myConnect.CreateCommand();
                thisCommand.CommandText = "SELECT TBNR,VORLAGE,ART FROM TBListe";
                AdsExtendedReader thisReader = thisCommand.ExecuteExtendedReader();
                thisReader.ActiveIndex = "NR";
                int n;
                string cTag = LV.SelectedItems[0].Tag.ToString();
                n = Convert.ToInt32(cTag);
                bool nOk = thisReader.Seek(new object[] { n }, AdsExtendedReader.SeekType.HardSeek);
                if (nOk)
                {
                    thisReader.LockRecord();
                    // If another user holds the record, the change is dropped with a message.
                    if (!thisReader.IsRecordLocked())
                    {
                        MessageBox.Show("Datensatz konnte nicht gesperrt werden!");
                        myConnect.CloseCachedTables();
                        thisReader.Close();
                        myConnect.Close();
                        return;
                    }

                    if (thisReader["Vorlage"].ToString() == "X")
                    {
                        // Column 1 of this SELECT is VORLAGE.
                        thisReader.SetValue(1, "");
		                if(thisReader["ART"].ToString()=="7")
		                {
			                LV.SelectedItems[0].ImageIndex = 7;
                        }
                        else
                        {
                        LV.SelectedItems[0].ImageIndex = 2;
                    }
                }
                    else
                    {
                        thisReader.SetValue(1, "X");
                        LV.SelectedItems[0].ImageIndex = 6;
                    }
                    thisReader.UnlockRecord();
                    thisReader.WriteRecord();
                }

                myConnect.CloseCachedTables();
                thisReader.Close();
                myConnect.Close();

        }

        private void Opt_Double_Preview(object sender, System.EventArgs e)
        {
            Ini.IniFile myIni = new Ini.IniFile(Directory.GetCurrentDirectory() + "\\tmmain.ini");
            if (chkPreviewDouble.Checked)
            {
                myIni.IniWriteValue("Optionen","PREVIEWDOUBLE", "1");
                gllPreview = true;
            }
            else
            { 
                myIni.IniWriteValue("Optionen","PREVIEWDOUBLE", "0");
                gllPreview = false;
            }
            myIni = null;
        }

        private void listView_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl plus the OemPipe key moves focus to the tree; TV_KeyDown does the reverse.
            if (e.Control && e.KeyCode==Keys.OemPipe)
            {
                TV.Focus();
            }
            // The Delete key removes the selected entry through DeleteTb_LV, including its
            // confirmation and renumbering.
            if (e.KeyCode==Keys.Delete)
            {
                if (LV.SelectedItems.Count>0)
                {
                    ListViewItem myItem = LV.SelectedItems[0];
                    DeleteTb_LV(myItem); 
                }
            }
        }
        private void Click_UpdateDb(object sender, System.EventArgs e)
        {
            // An empty path makes UpdateDb ask for the folder.
            UpdateDb("");
        }
        #endregion
        private void Chk_Ext_Dokument_Click(object sender, System.EventArgs e)
        {
            Ini.IniFile myIni = new Ini.IniFile(Directory.GetCurrentDirectory() + "\\tmmain.ini");
            if (checkExtDok.Checked)
            {
                myIni.IniWriteValue("Optionen", "EXTERNDOC", "1");
                gllExtern = true;
                // The OpenFile button follows this option at once.
                OpenFile.Enabled = true;
            }
            else
            {
                myIni.IniWriteValue("Optionen", "EXTERNDOC", "0");
                gllExtern = false;
                OpenFile.Enabled = false;
            }
            myIni = null;
        }
        private void Chk_Double_Click(object sender, System.EventArgs e)
        {
            Ini.IniFile myIni = new Ini.IniFile(Directory.GetCurrentDirectory() + "\\tmmain.ini");
            if (checkDouble.Checked)
            {
                myIni.IniWriteValue("Optionen", "DOUBLEOK", "1");
                gllDoubleOk = true;
            }
            else
            {
                myIni.IniWriteValue("Optionen", "DOUBLEOK", "0");
                gllDoubleOk = false;
            }
            myIni = null;
        }
        private void Opt_Save_Local(object sender, System.EventArgs e)
        {
            Ini.IniFile myIni = new Ini.IniFile(Directory.GetCurrentDirectory() + "\\tmmain.ini");
            if (chkLokal.Checked)
            {
                myIni.IniWriteValue("Optionen", "NOSAVELOCAL", "1");
                // Checked means no local copies, so gllCopy is the inverse of the box.
                gllCopy = false;
            }
            else
            {
                myIni.IniWriteValue("Optionen", "NOSAVELOCAL", "0");
                gllCopy = true;
            }
            myIni = null;
        }
        
        private void Chk_DokSave_Click(object sender, System.EventArgs e)
        {
            Ini.IniFile myIni = new Ini.IniFile(Directory.GetCurrentDirectory() + "\\tmmain.ini");
            if (checkSave.Checked)
            {
                myIni.IniWriteValue("Optionen", "SaveNoDok", "1");
                gllSaveNoDok = true;
            }
            else
            {
                myIni.IniWriteValue("Optionen", "SaveNoDok", "0");
                gllSaveNoDok = false;
            }
            myIni = null;
        }



        private void listview_Menu_Vorschau(System.Object sender, System.EventArgs e)
        {
            // Both preview menu items switch to tab index 1, the preview page; Tab_Sel_Change does
            // the rest.
            tabControl1.SelectedIndex = 1;
        }
        private void treeview_Menu_Vorschau(System.Object sender, System.EventArgs e)
        {
            tabControl1.SelectedIndex = 1;
        }

        //-----------------------------------------------------------------------------------------------------
        // SaveVersion
        //-----------------------------------------------------------------------------------------------------
        private bool SaveVersion()
	    {
            // Writes the current date and time as text into Datum of the record TbNr, which
            // DocumentOpened_Event set. FillTab5 shows this value. Always returns true; a missing
            // record gives a message.
            AdsConnection myConnect;
            AdsExtendedReader mOld;
            myConnect = new AdsConnection(); 
            myConnect.ConnectionString = @"data source= " + glcAktDokument + "; ServerType=LOCAL";
            myConnect.Open();


            AdsCommand thisCommand = myConnect.CreateCommand();
            thisCommand.CommandText = "SELECT TBNR, Datum FROM tbListe";
            mOld = thisCommand.ExecuteExtendedReader();
            mOld.ActiveIndex = "NR";
            bool nOk = mOld.Seek(new object[] { TbNr }, AdsExtendedReader.SeekType.HardSeek);
	        if (mOld.HasRows && nOk)
	        {
                mOld.LockRecord();
		        mOld.SetValue(1, System.DateTime.Now.ToString());
                mOld.UnlockRecord();
		        mOld.WriteRecord();
	        }
	        else
	        {
                MessageBox.Show(rm.GetString("msg_nosave_vs"));
	        }
            mOld.Close();
            myConnect.Close();

	        return true;
        }

        //----------- KeyDown für Fenster zum LV und TV -------
        private void TV_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.OemPipe)
            {
                LV.Focus();
            }
        }

        private void Opt_Click_CreateVrl(object sender, System.EventArgs e)
        {
            // The dialog gets this form as its owner reference.
            CreateVrl daVrl = new CreateVrl(this);
            daVrl.ShowDialog();
        }

        private void Chk_OnlyExt_Dokument_Click(object sender, System.EventArgs e)
        {
            Ini.IniFile myIni = new Ini.IniFile(Directory.GetCurrentDirectory() + "\\tmmain.ini");
            if (checkOnlyExtDok.Checked)
            {
                // Written as NOTEXMANAGER and mirrored in gllNoTM.
                myIni.IniWriteValue("Optionen", "NOTEXMANAGER", "1");
                gllNoTM = true;
            }
            else
            {
                myIni.IniWriteValue("Optionen", "NOTEXMANAGER", "0");
                gllNoTM = false;
            }
            myIni = null;
        }
        //------------------------------------------------------------------------------------------------------
        // Registrierungsdialog anzeigen
        //------
        private void Click__Opt_Registrierung(object sender, System.EventArgs e)
        {
            // Opens the registration dialog from the options tab; its result is not checked here.
            Registrierung mReg = new Registrierung();
            mReg.ShowDialog();

        }
        /// <summary>
        /// Builds the controls from resources, applied under the UI culture set in the constructor,
        /// and wires every event handler. Tab pages are added in the order 1, 2, 5, 3, 4, 6, so
        /// index 1 is the preview page that several methods switch to.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label label3;
            System.Windows.Forms.Label label7;
            System.Windows.Forms.Label label6;
            System.Windows.Forms.Label label5;
            System.Windows.Forms.Label label4;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label1;
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.Psh_SortDown = new System.Windows.Forms.Button();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.Psh_SortUp = new System.Windows.Forms.Button();
            this.TV = new System.Windows.Forms.TreeView();
            this.TV_contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.vorschauToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.InsertTbToLst = new System.Windows.Forms.Button();
            this.DeleteTbFromLst = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.LV = new System.Windows.Forms.ListView();
            this.Textbaustein = new System.Windows.Forms.ColumnHeader();
            this.LvMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.vorschauToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.EditDat = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.SpeicherOrt = new System.Windows.Forms.TextBox();
            this.Makro = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.Pfad = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.Bez = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.button6 = new System.Windows.Forms.Button();
            this.button7 = new System.Windows.Forms.Button();
            this.button8 = new System.Windows.Forms.Button();
            this.button9 = new System.Windows.Forms.Button();
            this.button10 = new System.Windows.Forms.Button();
            this.lvZeichnungen = new System.Windows.Forms.ListView();
            this.Komponente = new System.Windows.Forms.ColumnHeader();
            this.ZNr = new System.Windows.Forms.ColumnHeader();
            this.Tabelle = new System.Windows.Forms.ColumnHeader();
            this.PshNewZeichnung = new System.Windows.Forms.Button();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.PshRegistrierung = new System.Windows.Forms.Button();
            this.BtnCreateVrl = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.grpBox1 = new System.Windows.Forms.GroupBox();
            this.checkCompName = new System.Windows.Forms.CheckBox();
            this.checkOnlyExtDok = new System.Windows.Forms.CheckBox();
            this.checkSave = new System.Windows.Forms.CheckBox();
            this.checkDouble = new System.Windows.Forms.CheckBox();
            this.chkLastWork = new System.Windows.Forms.CheckBox();
            this.checkExtDok = new System.Windows.Forms.CheckBox();
            this.chkDel = new System.Windows.Forms.CheckBox();
            this.chkPreviewDouble = new System.Windows.Forms.CheckBox();
            this.chkLokal = new System.Windows.Forms.CheckBox();
            this.Psh_VkpPfad = new System.Windows.Forms.Button();
            label7 = new System.Windows.Forms.Label();
            this.VkpPfad = new System.Windows.Forms.TextBox();
            this.PshEditPasswort = new System.Windows.Forms.Button();
            label6 = new System.Windows.Forms.Label();
            this.Passwort = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            this.PshVorlagen = new System.Windows.Forms.Button();
            this.Vorlagenpfad = new System.Windows.Forms.TextBox();
            this.Makroname = new System.Windows.Forms.TextBox();
            this.Zielpfad = new System.Windows.Forms.TextBox();
            this.Quellpfad = new System.Windows.Forms.TextBox();
            this.PshEditMakro = new System.Windows.Forms.Button();
            label4 = new System.Windows.Forms.Label();
            this.PshSel_Pfad2 = new System.Windows.Forms.Button();
            this.PshSel_Pfad = new System.Windows.Forms.Button();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.Btn_Support = new System.Windows.Forms.Button();
            this.BtnWeb = new System.Windows.Forms.Button();
            this.BtnHelp = new System.Windows.Forms.Button();
            this.OpenFile = new System.Windows.Forms.Button();
            this.PshAbort = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.Projektname = new System.Windows.Forms.TextBox();
            this.PshNewDok = new System.Windows.Forms.Button();
            this.PshOpenDok = new System.Windows.Forms.Button();
            this.PshGen = new System.Windows.Forms.Button();
            this.PshChangeDb = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.BtnSplitLinks = new System.Windows.Forms.Button();
            this.vorschau = new AxEDOfficeLib.AxEDOffice();
            this.formStateSaver3 = new FormStateSaver();
            label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.TV_contextMenuStrip.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.LvMenu.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.grpBox1.SuspendLayout();
            this.tabPage6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vorschau)).BeginInit();
            this.SuspendLayout();
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer1.Panel1.Controls.Add(this.pictureBox2);
            this.splitContainer1.Panel1.Controls.Add(this.Psh_SortDown);
            this.splitContainer1.Panel1.Controls.Add(this.splitter1);
            this.splitContainer1.Panel1.Controls.Add(this.Psh_SortUp);
            this.splitContainer1.Panel1.Controls.Add(this.TV);
            this.splitContainer1.Panel1.Controls.Add(this.InsertTbToLst);
            this.splitContainer1.Panel1.Controls.Add(this.DeleteTbFromLst);
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // Psh_SortDown
            // 
            resources.ApplyResources(this.Psh_SortDown, "Psh_SortDown");
            this.Psh_SortDown.Name = "Psh_SortDown";
            this.Psh_SortDown.UseVisualStyleBackColor = true;
            this.Psh_SortDown.Click += new System.EventHandler(this.Click_BtnDown);
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // Psh_SortUp
            // 
            resources.ApplyResources(this.Psh_SortUp, "Psh_SortUp");
            this.Psh_SortUp.Name = "Psh_SortUp";
            this.Psh_SortUp.UseVisualStyleBackColor = true;
            this.Psh_SortUp.Click += new System.EventHandler(this.Click_BtnUp);
            // 
            // TV
            // 
            resources.ApplyResources(this.TV, "TV");
            this.TV.ContextMenuStrip = this.TV_contextMenuStrip;
            this.TV.FullRowSelect = true;
            this.TV.HideSelection = false;
            this.TV.Name = "TV";
            this.TV.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.TV_BeforeCollapse);
            this.TV.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.TV_BeforeExpand);
            this.TV.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TV_AfterSelect);
            this.TV.Enter += new System.EventHandler(this.TV_Enter_Focus);
            this.TV.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.TV_NodeMouseDoubleClick);
            this.TV.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TV_KeyDown);
            // 
            // TV_contextMenuStrip
            // 
            this.TV_contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.vorschauToolStripMenuItem1});
            this.TV_contextMenuStrip.Name = "TV_contextMenuStrip";
            resources.ApplyResources(this.TV_contextMenuStrip, "TV_contextMenuStrip");
            // 
            // vorschauToolStripMenuItem1
            // 
            this.vorschauToolStripMenuItem1.Name = "vorschauToolStripMenuItem1";
            resources.ApplyResources(this.vorschauToolStripMenuItem1, "vorschauToolStripMenuItem1");
            this.vorschauToolStripMenuItem1.Click += new System.EventHandler(this.treeview_Menu_Vorschau);
            // 
            // InsertTbToLst
            // 
            resources.ApplyResources(this.InsertTbToLst, "InsertTbToLst");
            this.InsertTbToLst.Name = "InsertTbToLst";
            this.InsertTbToLst.UseVisualStyleBackColor = true;
            this.InsertTbToLst.Click += new System.EventHandler(this.Click_InsertTb);
            // 
            // DeleteTbFromLst
            // 
            resources.ApplyResources(this.DeleteTbFromLst, "DeleteTbFromLst");
            this.DeleteTbFromLst.Name = "DeleteTbFromLst";
            this.DeleteTbFromLst.UseVisualStyleBackColor = true;
            this.DeleteTbFromLst.Click += new System.EventHandler(this.Click_DeleteTb);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage6);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.HotTrack = true;
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.Tab_Sel_Change);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.Transparent;
            this.tabPage1.Controls.Add(this.LV);
            this.tabPage1.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            // 
            // LV
            // 
            this.LV.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.LV.AllowColumnReorder = true;
            this.LV.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Textbaustein});
            this.LV.ContextMenuStrip = this.LvMenu;
            this.LV.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.LV, "LV");
            this.LV.FullRowSelect = true;
            this.LV.HideSelection = false;
            this.LV.MultiSelect = false;
            this.LV.Name = "LV";
            this.LV.UseCompatibleStateImageBehavior = false;
            this.LV.View = System.Windows.Forms.View.Details;
            this.LV.Enter += new System.EventHandler(this.LV_Enter_Focus);
            this.LV.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView_KeyDown);
            this.LV.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDoubleClick);
            this.LV.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDown);
            // 
            // Textbaustein
            // 
            resources.ApplyResources(this.Textbaustein, "Textbaustein");
            // 
            // LvMenu
            // 
            this.LvMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem1,
            this.vorschauToolStripMenuItem});
            this.LvMenu.Name = "LvMenu";
            resources.ApplyResources(this.LvMenu, "LvMenu");
            // 
            // MenuItem1
            // 
            this.MenuItem1.CheckOnClick = true;
            this.MenuItem1.Name = "MenuItem1";
            resources.ApplyResources(this.MenuItem1, "MenuItem1");
            this.MenuItem1.Click += new System.EventHandler(this.listview_Menu_CheckedChanged);
            // 
            // vorschauToolStripMenuItem
            // 
            this.vorschauToolStripMenuItem.Name = "vorschauToolStripMenuItem";
            resources.ApplyResources(this.vorschauToolStripMenuItem, "vorschauToolStripMenuItem");
            this.vorschauToolStripMenuItem.Click += new System.EventHandler(this.listview_Menu_Vorschau);
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.Transparent;
            this.tabPage2.Controls.Add(this.vorschau);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            // 
            // tabPage5
            // 
            this.tabPage5.BackColor = System.Drawing.Color.Transparent;
            this.tabPage5.Controls.Add(this.EditDat);
            this.tabPage5.Controls.Add(this.label12);
            this.tabPage5.Controls.Add(this.label11);
            this.tabPage5.Controls.Add(this.SpeicherOrt);
            this.tabPage5.Controls.Add(this.Makro);
            this.tabPage5.Controls.Add(this.label10);
            this.tabPage5.Controls.Add(this.Pfad);
            this.tabPage5.Controls.Add(this.label9);
            this.tabPage5.Controls.Add(this.Bez);
            this.tabPage5.Controls.Add(this.label8);
            resources.ApplyResources(this.tabPage5, "tabPage5");
            this.tabPage5.Name = "tabPage5";
            // 
            // EditDat
            // 
            resources.ApplyResources(this.EditDat, "EditDat");
            this.EditDat.Name = "EditDat";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // SpeicherOrt
            // 
            resources.ApplyResources(this.SpeicherOrt, "SpeicherOrt");
            this.SpeicherOrt.Name = "SpeicherOrt";
            // 
            // Makro
            // 
            resources.ApplyResources(this.Makro, "Makro");
            this.Makro.Name = "Makro";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // Pfad
            // 
            resources.ApplyResources(this.Pfad, "Pfad");
            this.Pfad.Name = "Pfad";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // Bez
            // 
            resources.ApplyResources(this.Bez, "Bez");
            this.Bez.Name = "Bez";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPage3.Controls.Add(this.button6);
            this.tabPage3.Controls.Add(this.button7);
            this.tabPage3.Controls.Add(this.button8);
            this.tabPage3.Controls.Add(this.button9);
            this.tabPage3.Controls.Add(this.button10);
            this.tabPage3.Controls.Add(this.lvZeichnungen);
            this.tabPage3.Controls.Add(this.PshNewZeichnung);
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            // 
            // button6
            // 
            resources.ApplyResources(this.button6, "button6");
            this.button6.Name = "button6";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.PshNewZeichnung_Click);
            // 
            // button7
            // 
            resources.ApplyResources(this.button7, "button7");
            this.button7.Name = "button7";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.PshEditZeichnung_Click);
            // 
            // button8
            // 
            resources.ApplyResources(this.button8, "button8");
            this.button8.Name = "button8";
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Click += new System.EventHandler(this.Click_ImportExcel);
            // 
            // button9
            // 
            resources.ApplyResources(this.button9, "button9");
            this.button9.Name = "button9";
            this.button9.UseVisualStyleBackColor = true;
            this.button9.Click += new System.EventHandler(this.PshDelZeichnung_Click);
            // 
            // button10
            // 
            resources.ApplyResources(this.button10, "button10");
            this.button10.Name = "button10";
            this.button10.UseVisualStyleBackColor = true;
            this.button10.Click += new System.EventHandler(this.Psh_Zeich_Uebergabe_Click);
            // 
            // lvZeichnungen
            // 
            resources.ApplyResources(this.lvZeichnungen, "lvZeichnungen");
            this.lvZeichnungen.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Komponente,
            this.ZNr,
            this.Tabelle});
            this.lvZeichnungen.FullRowSelect = true;
            this.lvZeichnungen.Name = "lvZeichnungen";
            this.lvZeichnungen.UseCompatibleStateImageBehavior = false;
            this.lvZeichnungen.View = System.Windows.Forms.View.Details;
            this.lvZeichnungen.VirtualListSize = 100000;
            this.lvZeichnungen.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.EditZListe_MouseDblClick);
            // 
            // Komponente
            // 
            resources.ApplyResources(this.Komponente, "Komponente");
            // 
            // ZNr
            // 
            resources.ApplyResources(this.ZNr, "ZNr");
            // 
            // Tabelle
            // 
            resources.ApplyResources(this.Tabelle, "Tabelle");
            // 
            // PshNewZeichnung
            // 
            resources.ApplyResources(this.PshNewZeichnung, "PshNewZeichnung");
            this.PshNewZeichnung.Name = "PshNewZeichnung";
            this.PshNewZeichnung.UseVisualStyleBackColor = true;
            this.PshNewZeichnung.Click += new System.EventHandler(this.PshNewZeichnung_Click);
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.Color.Transparent;
            this.tabPage4.Controls.Add(this.PshRegistrierung);
            this.tabPage4.Controls.Add(this.BtnCreateVrl);
            this.tabPage4.Controls.Add(this.button5);
            this.tabPage4.Controls.Add(this.grpBox1);
            this.tabPage4.Controls.Add(this.Psh_VkpPfad);
            this.tabPage4.Controls.Add(label7);
            this.tabPage4.Controls.Add(this.VkpPfad);
            this.tabPage4.Controls.Add(this.PshEditPasswort);
            this.tabPage4.Controls.Add(label6);
            this.tabPage4.Controls.Add(this.Passwort);
            this.tabPage4.Controls.Add(label5);
            this.tabPage4.Controls.Add(this.PshVorlagen);
            this.tabPage4.Controls.Add(this.Vorlagenpfad);
            this.tabPage4.Controls.Add(this.Makroname);
            this.tabPage4.Controls.Add(this.Zielpfad);
            this.tabPage4.Controls.Add(this.Quellpfad);
            this.tabPage4.Controls.Add(this.PshEditMakro);
            this.tabPage4.Controls.Add(label4);
            this.tabPage4.Controls.Add(this.PshSel_Pfad2);
            this.tabPage4.Controls.Add(this.PshSel_Pfad);
            this.tabPage4.Controls.Add(label2);
            this.tabPage4.Controls.Add(label1);
            resources.ApplyResources(this.tabPage4, "tabPage4");
            this.tabPage4.Name = "tabPage4";
            // 
            // PshRegistrierung
            // 
            resources.ApplyResources(this.PshRegistrierung, "PshRegistrierung");
            this.PshRegistrierung.Name = "PshRegistrierung";
            this.PshRegistrierung.UseVisualStyleBackColor = true;
            this.PshRegistrierung.Click += new System.EventHandler(this.Click__Opt_Registrierung);
            // 
            // BtnCreateVrl
            // 
            resources.ApplyResources(this.BtnCreateVrl, "BtnCreateVrl");
            this.BtnCreateVrl.Name = "BtnCreateVrl";
            this.BtnCreateVrl.UseVisualStyleBackColor = true;
            this.BtnCreateVrl.Click += new System.EventHandler(this.Opt_Click_CreateVrl);
            // 
            // button5
            // 
            resources.ApplyResources(this.button5, "button5");
            this.button5.Name = "button5";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.Click_UpdateDb);
            // 
            // grpBox1
            // 
            this.grpBox1.Controls.Add(this.checkCompName);
            this.grpBox1.Controls.Add(this.checkOnlyExtDok);
            this.grpBox1.Controls.Add(this.checkSave);
            this.grpBox1.Controls.Add(this.checkDouble);
            this.grpBox1.Controls.Add(this.chkLastWork);
            this.grpBox1.Controls.Add(this.checkExtDok);
            this.grpBox1.Controls.Add(this.chkDel);
            this.grpBox1.Controls.Add(this.chkPreviewDouble);
            this.grpBox1.Controls.Add(this.chkLokal);
            resources.ApplyResources(this.grpBox1, "grpBox1");
            this.grpBox1.Name = "grpBox1";
            this.grpBox1.TabStop = false;
            // 
            // checkCompName
            // 
            resources.ApplyResources(this.checkCompName, "checkCompName");
            this.checkCompName.Name = "checkCompName";
            this.toolTip1.SetToolTip(this.checkCompName, resources.GetString("checkCompName.ToolTip"));
            this.checkCompName.UseVisualStyleBackColor = true;
            this.checkCompName.CheckedChanged += new System.EventHandler(this.Chk_NoInternName_Click);
            // 
            // checkOnlyExtDok
            // 
            resources.ApplyResources(this.checkOnlyExtDok, "checkOnlyExtDok");
            this.checkOnlyExtDok.Name = "checkOnlyExtDok";
            this.checkOnlyExtDok.UseVisualStyleBackColor = true;
            this.checkOnlyExtDok.CheckedChanged += new System.EventHandler(this.Chk_OnlyExt_Dokument_Click);
            // 
            // checkSave
            // 
            resources.ApplyResources(this.checkSave, "checkSave");
            this.checkSave.Name = "checkSave";
            this.checkSave.UseVisualStyleBackColor = true;
            this.checkSave.CheckedChanged += new System.EventHandler(this.Chk_DokSave_Click);
            // 
            // checkDouble
            // 
            resources.ApplyResources(this.checkDouble, "checkDouble");
            this.checkDouble.Name = "checkDouble";
            this.checkDouble.UseVisualStyleBackColor = true;
            this.checkDouble.CheckedChanged += new System.EventHandler(this.Chk_Double_Click);
            // 
            // chkLastWork
            // 
            resources.ApplyResources(this.chkLastWork, "chkLastWork");
            this.chkLastWork.Name = "chkLastWork";
            this.chkLastWork.UseVisualStyleBackColor = true;
            this.chkLastWork.CheckedChanged += new System.EventHandler(this.Load_Last_Projekt_Click);
            // 
            // checkExtDok
            // 
            resources.ApplyResources(this.checkExtDok, "checkExtDok");
            this.checkExtDok.Name = "checkExtDok";
            this.checkExtDok.UseVisualStyleBackColor = true;
            this.checkExtDok.CheckedChanged += new System.EventHandler(this.Chk_Ext_Dokument_Click);
            // 
            // chkDel
            // 
            resources.ApplyResources(this.chkDel, "chkDel");
            this.chkDel.Name = "chkDel";
            this.chkDel.UseVisualStyleBackColor = true;
            this.chkDel.CheckedChanged += new System.EventHandler(this.Chk_Ask_Del_Click);
            // 
            // chkPreviewDouble
            // 
            resources.ApplyResources(this.chkPreviewDouble, "chkPreviewDouble");
            this.chkPreviewDouble.Name = "chkPreviewDouble";
            this.chkPreviewDouble.UseVisualStyleBackColor = true;
            this.chkPreviewDouble.CheckedChanged += new System.EventHandler(this.Opt_Double_Preview);
            // 
            // chkLokal
            // 
            resources.ApplyResources(this.chkLokal, "chkLokal");
            this.chkLokal.Name = "chkLokal";
            this.chkLokal.UseVisualStyleBackColor = true;
            this.chkLokal.CheckedChanged += new System.EventHandler(this.Opt_Save_Local);
            // 
            // Psh_VkpPfad
            // 
            resources.ApplyResources(this.Psh_VkpPfad, "Psh_VkpPfad");
            this.Psh_VkpPfad.Name = "Psh_VkpPfad";
            this.Psh_VkpPfad.UseVisualStyleBackColor = true;
            this.Psh_VkpPfad.Click += new System.EventHandler(this.PshSel_VkpPfad);
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // VkpPfad
            // 
            resources.ApplyResources(this.VkpPfad, "VkpPfad");
            this.VkpPfad.Name = "VkpPfad";
            // 
            // PshEditPasswort
            // 
            resources.ApplyResources(this.PshEditPasswort, "PshEditPasswort");
            this.PshEditPasswort.Name = "PshEditPasswort";
            this.PshEditPasswort.UseVisualStyleBackColor = true;
            this.PshEditPasswort.Click += new System.EventHandler(this.PshEditPasswort_Click);
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // Passwort
            // 
            this.Passwort.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.Passwort, "Passwort");
            this.Passwort.Name = "Passwort";
            this.Passwort.UseSystemPasswordChar = true;
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // PshVorlagen
            // 
            resources.ApplyResources(this.PshVorlagen, "PshVorlagen");
            this.PshVorlagen.Name = "PshVorlagen";
            this.PshVorlagen.UseVisualStyleBackColor = true;
            this.PshVorlagen.Click += new System.EventHandler(this.PshSel_Vorlage);
            // 
            // Vorlagenpfad
            // 
            resources.ApplyResources(this.Vorlagenpfad, "Vorlagenpfad");
            this.Vorlagenpfad.Name = "Vorlagenpfad";
            // 
            // Makroname
            // 
            resources.ApplyResources(this.Makroname, "Makroname");
            this.Makroname.Name = "Makroname";
            // 
            // Zielpfad
            // 
            resources.ApplyResources(this.Zielpfad, "Zielpfad");
            this.Zielpfad.Name = "Zielpfad";
            // 
            // Quellpfad
            // 
            resources.ApplyResources(this.Quellpfad, "Quellpfad");
            this.Quellpfad.Name = "Quellpfad";
            // 
            // PshEditMakro
            // 
            resources.ApplyResources(this.PshEditMakro, "PshEditMakro");
            this.PshEditMakro.Name = "PshEditMakro";
            this.PshEditMakro.UseVisualStyleBackColor = true;
            this.PshEditMakro.Click += new System.EventHandler(this.EditMakro_Click);
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // PshSel_Pfad2
            // 
            resources.ApplyResources(this.PshSel_Pfad2, "PshSel_Pfad2");
            this.PshSel_Pfad2.Name = "PshSel_Pfad2";
            this.PshSel_Pfad2.UseVisualStyleBackColor = true;
            this.PshSel_Pfad2.Click += new System.EventHandler(this.PshSel_Pfad2_Click);
            // 
            // PshSel_Pfad
            // 
            resources.ApplyResources(this.PshSel_Pfad, "PshSel_Pfad");
            this.PshSel_Pfad.Name = "PshSel_Pfad";
            this.PshSel_Pfad.UseVisualStyleBackColor = true;
            this.PshSel_Pfad.Click += new System.EventHandler(this.PshSel_Pfad_Click);
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // tabPage6
            // 
            this.tabPage6.BackColor = System.Drawing.Color.Transparent;
            this.tabPage6.Controls.Add(this.Btn_Support);
            this.tabPage6.Controls.Add(this.BtnWeb);
            this.tabPage6.Controls.Add(this.BtnHelp);
            resources.ApplyResources(this.tabPage6, "tabPage6");
            this.tabPage6.Name = "tabPage6";
            // 
            // Btn_Support
            // 
            resources.ApplyResources(this.Btn_Support, "Btn_Support");
            this.Btn_Support.Name = "Btn_Support";
            this.Btn_Support.UseVisualStyleBackColor = true;
            this.Btn_Support.Click += new System.EventHandler(this.Btn_Support_Click);
            // 
            // BtnWeb
            // 
            resources.ApplyResources(this.BtnWeb, "BtnWeb");
            this.BtnWeb.Name = "BtnWeb";
            this.BtnWeb.UseVisualStyleBackColor = true;
            this.BtnWeb.Click += new System.EventHandler(this.BtnWeb_Click);
            // 
            // BtnHelp
            // 
            resources.ApplyResources(this.BtnHelp, "BtnHelp");
            this.BtnHelp.Name = "BtnHelp";
            this.BtnHelp.UseVisualStyleBackColor = true;
            this.BtnHelp.Click += new System.EventHandler(this.BtnHelp_Click);
            // 
            // OpenFile
            // 
            resources.ApplyResources(this.OpenFile, "OpenFile");
            this.OpenFile.Name = "OpenFile";
            this.OpenFile.UseVisualStyleBackColor = true;
            this.OpenFile.Click += new System.EventHandler(this.OpenFile_Click);
            // 
            // PshAbort
            // 
            resources.ApplyResources(this.PshAbort, "PshAbort");
            this.PshAbort.Name = "PshAbort";
            this.PshAbort.TabStop = false;
            this.PshAbort.UseVisualStyleBackColor = true;
            this.PshAbort.Click += new System.EventHandler(this.PshAbort_Click);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.Click_BtnNew);
            // 
            // Projektname
            // 
            resources.ApplyResources(this.Projektname, "Projektname");
            this.Projektname.BackColor = System.Drawing.SystemColors.Window;
            this.Projektname.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Projektname.Name = "Projektname";
            this.Projektname.ReadOnly = true;
            // 
            // PshNewDok
            // 
            resources.ApplyResources(this.PshNewDok, "PshNewDok");
            this.PshNewDok.Name = "PshNewDok";
            this.PshNewDok.UseVisualStyleBackColor = true;
            this.PshNewDok.Click += new System.EventHandler(this.PshNewDoc_Click);
            // 
            // PshOpenDok
            // 
            resources.ApplyResources(this.PshOpenDok, "PshOpenDok");
            this.PshOpenDok.Name = "PshOpenDok";
            this.PshOpenDok.UseVisualStyleBackColor = true;
            this.PshOpenDok.Click += new System.EventHandler(this.PshOpenDoc_Click);
            // 
            // PshGen
            // 
            resources.ApplyResources(this.PshGen, "PshGen");
            this.PshGen.Name = "PshGen";
            this.PshGen.UseVisualStyleBackColor = true;
            this.PshGen.Click += new System.EventHandler(this.PshGen_Click);
            // 
            // PshChangeDb
            // 
            resources.ApplyResources(this.PshChangeDb, "PshChangeDb");
            this.PshChangeDb.Name = "PshChangeDb";
            this.PshChangeDb.UseVisualStyleBackColor = true;
            this.PshChangeDb.Click += new System.EventHandler(this.PshChangeDb_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // BtnSplitLinks
            // 
            resources.ApplyResources(this.BtnSplitLinks, "BtnSplitLinks");
            this.BtnSplitLinks.Name = "BtnSplitLinks";
            this.BtnSplitLinks.UseVisualStyleBackColor = true;
            this.BtnSplitLinks.Click += new System.EventHandler(this.BtnSplitLinks_Event);
            // 
            // vorschau
            // 
            resources.ApplyResources(this.vorschau, "vorschau");
            this.vorschau.Name = "vorschau";
            this.vorschau.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("vorschau.OcxState")));
            this.vorschau.BeforeDocumentOpened += new System.EventHandler(this.BeforeDocumentOpened_Event);
            this.vorschau.DocumentOpened += new System.EventHandler(this.DocumentOpened_Event);
            this.vorschau.BeforeDocumentSaved += new System.EventHandler(this.BeforeDocumentSaved_Event);
            this.vorschau.Leave += new System.EventHandler(this.vorschauLeave_Event);
            // 
            // formStateSaver3
            // 
            this.formStateSaver3.FormToSave = this;
            this.formStateSaver3.SaveLocation = false;
            // 
            // Form1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.BtnSplitLinks);
            this.Controls.Add(this.OpenFile);
            this.Controls.Add(this.PshChangeDb);
            this.Controls.Add(this.PshNewDok);
            this.Controls.Add(this.PshOpenDok);
            this.Controls.Add(label3);
            this.Controls.Add(this.Projektname);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.PshAbort);
            this.Controls.Add(this.PshGen);
            this.Controls.Add(this.splitContainer1);
            this.Name = "Form1";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormClosed_Event);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.TV_contextMenuStrip.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.LvMenu.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.grpBox1.ResumeLayout(false);
            this.grpBox1.PerformLayout();
            this.tabPage6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vorschau)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void BtnSplitLinks_Event(object sender, EventArgs e)
        {
            // Hides or shows the tree panel, and the button text shows the direction of the next
            // click.
            if (splitContainer1.Panel1Collapsed)
            {
                splitContainer1.Panel1Collapsed = false;
                BtnSplitLinks.Text = "<<";
            }
            else
            {
                splitContainer1.Panel1Collapsed = true;
                BtnSplitLinks.Text = ">>";
            }
        }

        private void BtnSplitRechts_Event(object sender, EventArgs e)
        {
            splitContainer1.Panel1Collapsed = false;
        }

        /// <summary>
        /// Source blocks from the tree open without menu bar and toolbars; list entries open with
        /// both, for editing.
        /// </summary>
        private void BeforeDocumentOpened_Event(object sender, EventArgs e)
        {
            if (lTvAktiv)
            {
                vorschau.ShowMenubar(false);
                vorschau.Toolbars = false;
            }
            else
            {
                vorschau.ShowMenubar(true);
                vorschau.Toolbars = true;
            }
        }

        /// <summary>
        /// Saving a list entry stamps its date through SaveVersion; for a source block from the
        /// tree, only a message is shown.
        /// </summary>
        private void BeforeDocumentSaved_Event(object sender, EventArgs e)
        {
            if (!lTvAktiv)
            {
                SaveVersion();
            }
            else
            {
                MessageBox.Show(rm.GetString("msg_no_save_edits"));
            }
        }

        private void vorschauLeave_Event(object sender, EventArgs e)
        {
            try
            {
                // On leaving the preview with unsaved changes to a list entry, the user is asked
                // whether to save. Errors from the control are ignored.
                if (vorschau.IsDirty() && !lTvAktiv)
                    switch (MessageBox.Show(rm.GetString("msg_save_edits"), rm.GetString("msg_save_head"), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        case DialogResult.Yes:
                            vorschau.Save();
                            break;
                        case DialogResult.No:
                            break;

                    }
            }
            catch { }
        }

        private void BtnHelp_Click(object sender, EventArgs e)
        {
            string myPath = Directory.GetCurrentDirectory();
            // Opens dbhelp.pdf from the working folder with the program associated with PDF files.
            System.Diagnostics.Process.Start(myPath+"\\dbhelp.pdf");
        }

        private void BtnWeb_Click(object sender, EventArgs e)
        {
            // Opens the product web page in the default browser.
            System.Diagnostics.Process.Start("http://www.vendor.example/startseite/docbuilder-ii");
        }

        private void Btn_Support_Click(object sender, EventArgs e)
        {
            // Opens the support web page in the default browser.
            System.Diagnostics.Process.Start("http://www.vendor.example/support/");
        }


        private void DocumentOpened_Event(object sender, EventArgs e)
        {

            // In list mode, the TBNR of the selected entry is stored in TbNr so a later save
            // stamps the right record.
            if (!(lTvAktiv))
            {
                vorschau.ViewZoomTo(2);
                string ItemNr = LV.SelectedItems[0].Tag.ToString();
                TbNr = Convert.ToInt32(ItemNr);
            }
            else
            {
                vorschau.ViewZoomTo(2);
            }
            vorschau.SetAppFocus();
        }

        private void FormClosed_Event(System.Object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // The preview document and the preview control's Office application are closed before
            // the process ends.
            vorschau.CloseDoc();
            vorschau.ExitOfficeApp();
            System.Windows.Forms.Application.Exit();
        }

        private void Chk_NoInternName_Click(System.Object sender, System.EventArgs e)
        {
            // KLARNAMEN option. When copying, TbListe_Save2 names copies after the list text
            // instead of "doc-" plus TBNR.
            Ini.IniFile myIni = new Ini.IniFile(Directory.GetCurrentDirectory() + "\\tmmain.ini");
            if (checkCompName.Checked)
            {
                myIni.IniWriteValue("Optionen", "KLARNAMEN", "1");
                gllKlar = true;
            }
            else
            {
                myIni.IniWriteValue("Optionen", "KLARNAMEN", "0");
                gllKlar = false;
            }
            myIni = null;
        }

        #region   Dispose - Destructor
		/// <summary>
		/// Disposes the designer's component container when called with disposing true, then the
		/// form itself.
		/// </summary>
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
    }
}
