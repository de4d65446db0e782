// Stand-in for the ActiveX Office viewer control (AxEDOfficeLib.AxEDOffice with
// EDOfficeLib.CommandType), which does not exist here. It is a plain control with a rich text box:
// an .rtf file is shown as rich text, any other file as plain text, and Save writes the text back
// to the open file in its format. Only the members the program calls are present.
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace EDOfficeLib
{
    public enum CommandType
    {
        FileNew
    }
}

namespace AxEDOfficeLib
{
    public class AxEDOffice : UserControl, ISupportInitialize
    {
        private readonly RichTextBox box = new RichTextBox();
        private string fileName;
        private bool isRtf;
        private bool dirty;
        private bool loading;

        public AxEDOffice()
        {
            box.Dock = DockStyle.Fill;
            box.TextChanged += delegate
            {
                if (!loading)
                {
                    dirty = true;
                }
            };
            Controls.Add(box);
        }

        public event EventHandler BeforeDocumentOpened;
        public event EventHandler DocumentOpened;
        public event EventHandler BeforeDocumentSaved;

        // Kept for the designer code, not used.
        public AxHost.State OcxState { get; set; }

        public bool Toolbars { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Open(string path)
        {
            if (BeforeDocumentOpened != null)
            {
                BeforeDocumentOpened(this, EventArgs.Empty);
            }
            string text = File.ReadAllText(path);
            loading = true;
            try
            {
                isRtf = path.EndsWith(".rtf", StringComparison.OrdinalIgnoreCase);
                box.Clear();
                if (isRtf)
                {
                    try
                    {
                        box.LoadFile(path, RichTextBoxStreamType.RichText);
                    }
                    catch (Exception)
                    {
                        box.Text = text;
                    }
                }
                else
                {
                    box.Text = text;
                }
            }
            finally
            {
                loading = false;
            }
            fileName = path;
            dirty = false;
            if (DocumentOpened != null)
            {
                DocumentOpened(this, EventArgs.Empty);
            }
        }

        public void Save()
        {
            if (fileName == null)
            {
                return;
            }
            if (BeforeDocumentSaved != null)
            {
                BeforeDocumentSaved(this, EventArgs.Empty);
            }
            if (isRtf)
            {
                box.SaveFile(fileName, RichTextBoxStreamType.RichText);
            }
            else
            {
                File.WriteAllText(fileName, box.Text);
            }
            dirty = false;
        }

        public void CloseDoc()
        {
            loading = true;
            box.Clear();
            loading = false;
            fileName = null;
            dirty = false;
        }

        public bool IsDirty()
        {
            return dirty;
        }

        public bool IsOpened()
        {
            return fileName != null;
        }

        // The open file's name without its folder; paths may use '/' or '\'.
        public string GetDocumentName()
        {
            if (fileName == null)
            {
                return "";
            }
            return fileName.Substring(fileName.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
        }

        public void ShowMenubar(bool show)
        {
        }

        public void DisableStandardCommand(EDOfficeLib.CommandType command, bool disable)
        {
        }

        public void ViewZoomTo(int zoom)
        {
        }

        public void SetAppFocus()
        {
            box.Focus();
        }

        public void ExitOfficeApp()
        {
            CloseDoc();
        }
    }
}
