using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ini;

namespace miriRix
{
    /// <summary>
    /// Keeps a form's size and window state (and its location when SaveLocation is set) in the
    /// program's TMMAIN.INI, in a section named after the form: stored when the form closes,
    /// restored when it next loads.
    /// </summary>
    public class FormStateSaver : Component
    {
        private Form oForm;
        public bool SaveLocation;

        public Form FormToSave
        {
            get { return oForm; }
            set
            {
                oForm = value;
                oForm.Load += new EventHandler(this.Form_Load);
                oForm.FormClosing += new FormClosingEventHandler(this.Form_Closing);
            }
        }

        private IniFile GetIni()
        {
            return new IniFile(Directory.GetCurrentDirectory() + "\\TMMAIN.INI");
        }

        private void Form_Load(object sender, EventArgs e)
        {
            IniFile myIni = GetIni();
            int nWidth, nHeight, nLeft, nTop;
            if (int.TryParse(myIni.IniReadValue(oForm.Name, "Width"), out nWidth) && int.TryParse(myIni.IniReadValue(oForm.Name, "Height"), out nHeight))
            {
                oForm.Size = new Size(nWidth, nHeight);
            }
            if (SaveLocation && int.TryParse(myIni.IniReadValue(oForm.Name, "Left"), out nLeft) && int.TryParse(myIni.IniReadValue(oForm.Name, "Top"), out nTop))
            {
                oForm.StartPosition = FormStartPosition.Manual;
                oForm.Location = new Point(nLeft, nTop);
            }
            if (myIni.IniReadValue(oForm.Name, "WindowState") == FormWindowState.Maximized.ToString())
            {
                oForm.WindowState = FormWindowState.Maximized;
            }
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            IniFile myIni = GetIni();
            // A maximized or minimized window keeps the size it had in normal state.
            Rectangle rBounds = oForm.WindowState == FormWindowState.Normal ? oForm.Bounds : oForm.RestoreBounds;
            myIni.IniWriteValue(oForm.Name, "Width", rBounds.Width.ToString());
            myIni.IniWriteValue(oForm.Name, "Height", rBounds.Height.ToString());
            if (SaveLocation)
            {
                myIni.IniWriteValue(oForm.Name, "Left", rBounds.Left.ToString());
                myIni.IniWriteValue(oForm.Name, "Top", rBounds.Top.ToString());
            }
            myIni.IniWriteValue(oForm.Name, "WindowState", oForm.WindowState == FormWindowState.Maximized ? "Maximized" : "Normal");
        }
    }
}
