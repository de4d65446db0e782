using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using miriRix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A program folder in a temporary directory (icons, Vorlagen, TMMAIN.INI naming a projects
/// folder, a source table Texte.adt in Quelle) with Form1 started in it as Program.Main starts
/// it. Dialogs are answered from a queue, as a user would, by a timer on the UI thread.
/// </summary>
public sealed class TestProgram
{
    public readonly string Folder, Projects, Source, Temp;
    public readonly List<string> Messages = new List<string>(), Shown = new List<string>();
    public Form1 Main;
    private readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
    private bool pending;
    private string failed;

    public TestProgram(string options = "")
    {
        Folder = Path.Combine(Path.GetTempPath(), "miriRix-" + Guid.NewGuid().ToString("N"));
        Projects = Path.Combine(Folder, "Projekte");
        Source = Path.Combine(Folder, "Quelle");
        Temp = Path.Combine(Folder, "tmp");
        string bin = AppDomain.CurrentDomain.BaseDirectory;
        Directory.CreateDirectory(Path.Combine(Folder, "Vorlagen"));
        foreach (string file in Directory.GetFiles(bin, "*.ICO").Concat(Directory.GetFiles(Path.Combine(bin, "Vorlagen"))))
            File.Copy(file, file.Replace(bin.TrimEnd('/'), Folder));
        Directory.CreateDirectory(Projects);
        Directory.CreateDirectory(Source);
        Directory.CreateDirectory(Temp);
        File.WriteAllText(Path.Combine(Folder, "TMMAIN.INI"), "[Pfade]\r\nPROJEKT=" + Projects + "\r\n[Optionen]\r\n" + options.Replace(";", "\r\n") + "\r\n");
        MakeTable(Source, "Texte",
            "1, 0, 1, 'Allgemein', '', '', '', ''",
            "2, 1, 1, 'Einleitung', 'X', '', '', ''",
            "3, 1, 2, 'Haftung', 'X', '', '', 'Formatieren'");
        Sql(Path.Combine(Source, "Texte.adt"), "UPDATE Texte SET TXT = CAST('{\\rtf1 Text ' || NR || '}' AS BLOB)");
        // Mono's file dialog keeps its last folder and files in ~/.mono/mwf_config and fails on ones that are gone.
        typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("RemoveAllClassValues").Invoke(null, new object[] { "FileDialog" });
        Environment.CurrentDirectory = Folder;
        Environment.SetEnvironmentVariable("Temp", Temp);
    }

    /// <summary>A source table in the layout the tree reads; rows give NR … WORDMAKRO.</summary>
    public static void MakeTable(string folder, string name, params string[] rows)
    {
        string file = Path.Combine(folder, name + ".adt");
        Sql(file, "CREATE TABLE [" + name + "] (NR INTEGER PRIMARY KEY, PARNR INTEGER, NF INTEGER, BEZ TEXT, TXTFLD TEXT, ART TEXT, WORDVRL TEXT, WORDMAKRO TEXT, TXT BLOB)");
        foreach (string row in rows)
            Sql(file, "INSERT INTO [" + name + "] (NR, PARNR, NF, BEZ, TXTFLD, ART, WORDVRL, WORDMAKRO) VALUES (" + row + ")");
    }

    public static List<object[]> Sql(string file, string sql)
    {
        var rows = new List<object[]>();
        using (var db = new SqliteConnection("Data Source=" + file))
        {
            db.Open();
            using (var command = new SqliteCommand(sql, db))
            using (var reader = command.ExecuteReader())
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
        }
        return rows;
    }

    /// <summary>Runs a test's steps on a UI thread of their own and passes on what they throw.</summary>
    public static void Run(Action<TestProgram> steps, string options = "")
    {
        Exception failure = null;
        TestProgram program = null;
        var thread = new Thread(() =>
        {
            program = new TestProgram(options);
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) => program.OnTick();
            timer.Start();
            try { steps(program); }
            catch (Exception ex) { failure = ex; }
            if (failure == null && program.failed != null) failure = new Exception(program.failed);
            timer.Stop();
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        Assert.True(thread.Join(TimeSpan.FromMinutes(1)), "test hangs; dialogs: " + string.Join(" | ", program.Shown.Concat(program.Messages)));
        if (failure != null) throw new Exception(failure.Message, failure);
    }

    /// <summary>Starts Form1 inside the trial, answering the Hinweis notice with "continue".</summary>
    public Form1 Start()
    {
        var later = answers.ToList();
        answers.Clear();
        Answer(Click("Testversion fortsetzen"));
        Answer(later.ToArray());
        Main = new Form1();
        Main.Show();
        Application.DoEvents();
        return Main;
    }

    /// <summary>Button2 (new project): names the project and document, picks the source table.</summary>
    public string NewProject(string name = "P1", string table = "Texte")
    {
        if (Main == null) Start();
        Answer(Fill("Anlegen", "PrjName", name, "DokName", "DOK"), PickFile(Path.Combine(Source, table + ".adt")));
        Press("button2");
        return Path.Combine(Projects, name, "DOK");
    }

    /// <summary>
    /// Opens the tree down to folder Allgemein (root first, as a user does: under Mono a node below
    /// a collapsed one loads no children), inserts the named blocks with InsertTbToLst and puts the
    /// focus on the list.
    /// </summary>
    public TreeNode Insert(params string[] names)
    {
        TreeView tv = Get<TreeView>("TV");
        tv.Nodes[0].Expand();
        TreeNode folder = tv.Nodes[0].Nodes[0];
        if (!folder.IsExpanded) folder.Expand();
        foreach (string name in names)
        {
            tv.SelectedNode = folder.Nodes.Cast<TreeNode>().First(n => n.Text == name);
            Press("InsertTbToLst");
        }
        Get<ListView>("LV").Focus();
        Application.DoEvents();
        return folder;
    }

    public void Answer(params Action<Form>[] steps)
    {
        foreach (var step in steps) answers.Enqueue(step);
    }

    private void OnTick()
    {
        Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
        if (dialog == null) return;
        FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
        if (pending) return;
        if (text != null) Messages.Add((string)text.GetValue(dialog));
        Shown.Add(dialog.Text);
        // The answer is posted, so that a dialog it opens in turn is answered by the next tick.
        Action<Form> answer = answers.Count > 0 ? answers.Dequeue() : (Action<Form>)(f => f.Close());
        pending = true;
        dialog.BeginInvoke((Action)(() =>
        {
            pending = false;
            try { answer(dialog); }
            catch (Exception ex) { failed = "answering " + dialog.Text + ": " + ex.Message; dialog.Close(); }
        }));
    }

    public static Action<Form> Click(string text)
    {
        return form => All(form).OfType<Button>().First(b => b.Text == text).PerformClick();
    }

    /// <summary>Types into the dialog's text boxes (by control name) and presses a button.</summary>
    public static Action<Form> Fill(string button, params string[] nameValue)
    {
        return form =>
        {
            for (int n = 0; n < nameValue.Length; n += 2)
                All(form).First(c => c.Name == nameValue[n]).Text = nameValue[n + 1];
            Click(button)(form);
        };
    }

    /// <summary>Types the file names into an open file dialog and presses its Open button.</summary>
    public static Action<Form> PickFile(params string[] files)
    {
        return form =>
        {
            object dialog = Private(form, "owner");
            ((ComboBox)Private(dialog, "fileNameComboBox")).Text = files.Length == 1 ? files[0] : string.Join(" ", files.Select(f => "\"" + f + "\""));
            ((Button)Private(dialog, "openSaveButton")).PerformClick();
        };
    }

    public static Action<Form> PickFolder(string folder)
    {
        return form =>
        {
            ((FolderBrowserDialog)Private(form, "owner")).SelectedPath = folder;
            Click("OK")(form);
        };
    }

    public static IEnumerable<Control> All(Control parent)
    {
        foreach (Control control in parent.Controls)
        {
            yield return control;
            foreach (Control child in All(control)) yield return child;
        }
    }

    /// <summary>A field of the object's class or its bases, private ones included.</summary>
    public static object Private(object target, string name)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (field != null) return field.GetValue(target);
        }
        throw new MissingFieldException(name);
    }

    /// <summary>A message text from the program's Ressourcen.</summary>
    public static string Text(string key)
    {
        return new System.Resources.ResourceManager(typeof(docBuilderII.Ressourcen)).GetString(key);
    }

    public T Get<T>(string name)
    {
        return (T)Private(Main, name);
    }

    public object Call(string method, params object[] args)
    {
        return typeof(Form1).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(Main, args);
    }

    /// <summary>Presses one of Form1's buttons and lets the window catch up.</summary>
    public void Press(string button)
    {
        Get<Button>(button).PerformClick();
        Application.DoEvents();
    }

    public string Ini(string file, string section, string key)
    {
        return new Ini.IniFile(file).IniReadValue(section, key);
    }

    public string[] Items
    {
        get { return Get<ListView>("LV").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray(); }
    }
}
