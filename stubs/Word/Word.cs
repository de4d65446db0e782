// Stand-in for the word processor's automation objects (namespace Word: Application, Documents,
// Document, AddIns, WdProtectionType), which do not exist here. Only the members the program calls
// are present. A document is a list of text lines: a macro run appends a line with its name and
// arguments, SaveAs writes the lines to a file, and a plain window shows the active document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Word
{
    public enum WdProtectionType
    {
        wdNoProtection = -1,
        wdAllowOnlyFormFields = 2
    }

    public class Application
    {
        private readonly Documents documents;
        private readonly AddIns addIns = new AddIns();
        private Form window;
        private TextBox windowText;
        private bool visible;

        public Application()
        {
            documents = new Documents(this);
        }

        public Documents Documents
        {
            get { return documents; }
        }

        public AddIns AddIns
        {
            get { return addIns; }
        }

        public Document ActiveDocument
        {
            get
            {
                if (documents.Active == null)
                {
                    throw new InvalidOperationException("Es ist kein Dokument geöffnet.");
                }
                return documents.Active;
            }
        }

        // The startup folder is the program folder.
        public string StartupPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (value)
                {
                    ShowWindow();
                }
                else if (window != null)
                {
                    window.Hide();
                }
            }
        }

        public void Activate()
        {
            if (visible && window != null)
            {
                window.Activate();
            }
        }

        // Appends "<macro> <arguments>" to the active document; Type.Missing arguments are left out.
        public object Run(string macroName, params object[] args)
        {
            Document doc = ActiveDocument;
            string line = macroName;
            if (args != null)
            {
                foreach (object arg in args)
                {
                    if (arg != Missing.Value)
                    {
                        line = line + " " + Convert.ToString(arg);
                    }
                }
            }
            doc.AddLine(line);
            return null;
        }

        internal void UpdateWindow()
        {
            if (window == null || window.IsDisposed)
            {
                return;
            }
            Document doc = documents.Active;
            window.Text = doc == null ? "" : doc.Name;
            windowText.Text = doc == null ? "" : doc.Name + "\r\n\r\n" + doc.Text;
        }

        private void ShowWindow()
        {
            if (window == null || window.IsDisposed)
            {
                window = new Form();
                window.Size = new System.Drawing.Size(600, 400);
                windowText = new TextBox();
                windowText.Multiline = true;
                windowText.ReadOnly = true;
                windowText.ScrollBars = ScrollBars.Both;
                windowText.WordWrap = false;
                windowText.Dock = DockStyle.Fill;
                window.Controls.Add(windowText);
                window.FormClosed += delegate { visible = false; };
            }
            UpdateWindow();
            window.Show();
        }
    }

    public class AddIns
    {
        private readonly List<string> paths = new List<string>();

        public void Add(string fileName, ref object install)
        {
            // The install argument is ignored and the add-in is only recorded, never loaded as
            // Word would load it.
            paths.Add(fileName);
        }
    }

    public class Documents : IEnumerable<Document>
    {
        private readonly Application application;
        private readonly List<Document> list = new List<Document>();
        private int newCount;

        internal Documents(Application application)
        {
            this.application = application;
        }

        internal Document Active { get; private set; }

        public int Count
        {
            get { return list.Count; }
        }

        public Document Add()
        {
            newCount++;
            return Append(new Document(this, "Dokument" + newCount));
        }

        // A document from a template starts with a line naming the template.
        public Document Add(string template)
        {
            // The template's content is never read, unlike Word, which builds the new document
            // from it.
            if (!File.Exists(template))
            {
                throw new FileNotFoundException("Vorlage nicht gefunden: " + template, template);
            }
            newCount++;
            Document doc = new Document(this, "Dokument" + newCount);
            doc.Lines.Add(template);
            return Append(doc);
        }

        public Document Item(string name)
        {
            foreach (Document doc in list)
            {
                if (string.Equals(doc.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return doc;
                }
            }
            throw new ArgumentException("Dokument nicht gefunden: " + name);
        }

        public Document Open(ref object fileName, ref object confirmConversions, ref object readOnly,
            ref object addToRecentFiles, ref object passwordDocument, ref object passwordTemplate,
            ref object revert, ref object writePasswordDocument, ref object writePasswordTemplate,
            ref object format, ref object encoding, ref object visible)
        {
            // Every argument but fileName is ignored, so readOnly, the passwords and format have
            // no effect, and the file is read as plain text lines.
            string path = Convert.ToString(fileName);
            Document doc = new Document(this, Path.GetFileName(path));
            doc.Lines.AddRange(File.ReadAllLines(path));
            return Append(doc);
        }

        public IEnumerator<Document> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void SetActive(Document doc)
        {
            Active = doc;
            application.UpdateWindow();
        }

        internal void Changed(Document doc)
        {
            if (doc == Active)
            {
                application.UpdateWindow();
            }
        }

        private Document Append(Document doc)
        {
            list.Add(doc);
            SetActive(doc);
            return doc;
        }
    }

    public class Document
    {
        private readonly Documents owner;

        internal Document(Documents owner, string name)
        {
            this.owner = owner;
            Name = name;
            ProtectionType = WdProtectionType.wdNoProtection;
            Lines = new List<string>();
        }

        public string Name { get; private set; }

        public WdProtectionType ProtectionType { get; private set; }

        internal List<string> Lines { get; private set; }

        internal string Text
        {
            get { return string.Join("\r\n", Lines); }
        }

        public void Activate()
        {
            owner.SetActive(this);
        }

        public void Unprotect()
        {
            ProtectionType = WdProtectionType.wdNoProtection;
        }

        public void Protect(WdProtectionType type, ref object noReset, ref object password)
        {
            // noReset and password are ignored; only the protection type is stored.
            ProtectionType = type;
        }

        // Writes the text to the file; a name without extension gets ".docx".
        public void SaveAs(ref object fileName, ref object fileFormat, ref object lockComments,
            ref object password, ref object addToRecentFiles, ref object writePassword,
            ref object readOnlyRecommended, ref object embedTrueTypeFonts, ref object saveNativePictureFormat,
            ref object saveFormsData, ref object saveAsAOCELetter)
        {
            // fileFormat and the other options are ignored, so the file is always written as plain
            // text, whatever its extension.
            string path = Convert.ToString(fileName);
            if (!Path.HasExtension(path))
            {
                path = path + ".docx";
            }
            File.WriteAllText(path, Text + "\r\n");
            Name = Path.GetFileName(path);
            owner.Changed(this);
        }

        internal void AddLine(string line)
        {
            Lines.Add(line);
            owner.Changed(this);
        }
    }
}
