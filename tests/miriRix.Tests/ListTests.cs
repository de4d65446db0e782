using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class ListTests
{
    // tbListe's rows in SORT order: BEZ, SORT and the given columns.
    static object[][] Rows(string doc, string more = "TBNR")
    {
        return TestProgram.Sql(Path.Combine(doc, "tbListe.adt"), "SELECT BEZ, SORT, " + more + " FROM tbListe ORDER BY SORT").ToArray();
    }

    static int[] Icons(TestProgram p)
    {
        return p.Get<ListView>("LV").Items.Cast<ListViewItem>().Select(i => i.ImageIndex).ToArray();
    }

    static void AssertSortIsIndex(TestProgram p, string doc)
    {
        var rows = Rows(doc);
        Assert.Equal(p.Items, rows.Select(r => (string)r[0]));
        Assert.Equal(Enumerable.Range(0, rows.Length).Select(n => (long)n), rows.Select(r => (long)r[1]));
    }

    static void AddRows(TestProgram p, params string[] rows)
    {
        foreach (string row in rows)
            TestProgram.Sql(Path.Combine(p.Source, "Texte.adt"), "INSERT INTO Texte (NR, PARNR, NF, BEZ, TXTFLD, ART, WORDVRL, WORDMAKRO, TXT) VALUES (" + row + ")");
    }

    [Fact]
    public void InsertButtonCopiesBlobBlockIntoDokumente()
    {
        TestProgram.Run(p =>
        {
            string doc = p.NewProject();
            p.Insert("Einleitung");
            Assert.Equal(new[] { "Einleitung" }, p.Items);
            var row = Rows(doc, "TBNR, WORDVRL").Single();
            Assert.Equal("doc-" + row[2] + ".rtf", row[3]);
            Assert.Equal(0L, row[1]);
            Assert.Equal("{\\rtf1 Text 2}", File.ReadAllText(Path.Combine(doc, "Dokumente", (string)row[3])));
            Assert.Equal("", string.Join("|", p.Messages));
        });
    }

    [Fact]
    public void OpenFileInsertsChosenFilesAfterSelectionAsArt7()
    {
        TestProgram.Run(p =>
        {
            string doc = p.NewProject();
            p.Insert("Einleitung");
            p.Insert("Haftung");
            p.Get<ListView>("LV").Items[0].Selected = true;
            string a = Path.Combine(p.Temp, "Anlage.docx"), b = Path.Combine(p.Temp, "Plan.rtf");
            File.WriteAllText(a, "A");
            File.WriteAllText(b, "B");
            p.Answer(TestProgram.PickFile(a, b));
            p.Press("OpenFile");
            Assert.Equal(new[] { "Einleitung", "Anlage", "Plan", "Haftung" }, p.Items);
            Assert.Equal(7, Icons(p)[1]);
            var rows = Rows(doc, "TBNR, ART, WORDVRL");
            Assert.Equal(new object[] { "Anlage", 1L, rows[1][2], "7", "doc-" + rows[1][2] + ".docx" }, rows[1]);
            Assert.Equal("B", File.ReadAllText(Path.Combine(doc, "Dokumente", "doc-" + rows[2][2] + ".rtf")));
            AssertSortIsIndex(p, doc);
            p.Answer(TestProgram.PickFile(a), TestProgram.Click("No"));
            p.Press("OpenFile");
            Assert.Equal(new[] { TestProgram.Text("msg_tb_vorhanden") }, p.Messages);
            Assert.Equal(4, p.Items.Length);
        }, "EXTERNDOC=1");
    }

    [Fact]
    public void DeleteButtonAsksThenRemovesRowAndCopy()
    {
        TestProgram.Run(p =>
        {
            string doc = p.NewProject();
            p.Insert("Einleitung");
            string copy = Path.Combine(doc, "Dokumente", (string)Rows(doc, "WORDVRL")[0][2]);
            Assert.True(File.Exists(copy));
            p.Answer(TestProgram.Click("Yes"));
            p.Press("DeleteTbFromLst");
            Assert.Single(p.Messages);
            Assert.Empty(p.Items);
            Assert.Empty(Rows(doc));
            Assert.False(File.Exists(copy));
        }, "ASKDEL=1");
    }

    [Fact]
    public void SortButtonsSwapItemWithNeighbour()
    {
        TestProgram.Run(p =>
        {
            string doc = p.NewProject();
            p.Insert("Einleitung");
            p.Insert("Haftung");
            p.Press("Psh_SortUp");
            Assert.Equal(new[] { "Haftung", "Einleitung" }, p.Items);
            AssertSortIsIndex(p, doc);
            p.Press("Psh_SortDown");
            Assert.Equal(new[] { "Einleitung", "Haftung" }, p.Items);
            AssertSortIsIndex(p, doc);
        });
    }

    // A right-click on the list's row, raised as the list raises it.
    static void RightClick(ListView lv, int row)
    {
        var at = lv.Items[row].Bounds.Location;
        typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(lv, new object[] { new MouseEventArgs(MouseButtons.Right, 1, at.X + 2, at.Y + 2, 0) });
    }

    [Fact]
    public void ContextMenuTogglesTemplateFlagAndIconOfClickedRow()
    {
        TestProgram.Run(p =>
        {
            string doc = p.NewProject();
            p.Insert("Einleitung", "Haftung");
            var lv = p.Get<ListView>("LV");
            var menu = p.Get<ToolStripMenuItem>("MenuItem1");
            lv.SelectedItems.Clear();
            RightClick(lv, 1);
            Assert.False(menu.Checked);
            menu.PerformClick();
            Assert.Equal("|X", string.Join("|", Rows(doc, "VORLAGE").Select(r => r[2])));
            Assert.Equal(new[] { 2, 6 }, Icons(p));
            lv.Items[0].Selected = true;
            RightClick(lv, 1);
            Assert.True(menu.Checked);
            menu.PerformClick();
            Assert.Equal("|", string.Join("|", Rows(doc, "VORLAGE").Select(r => r[2])));
            Assert.Equal(new[] { 2, 2 }, Icons(p));
        });
    }

    [Fact]
    public void SortFollowsListIndexAfterInsertInMiddleAndDelete()
    {
        TestProgram.Run(p =>
        {
            string doc = p.NewProject();
            p.Insert("Einleitung");
            p.Insert("Haftung");
            var lv = p.Get<ListView>("LV");
            lv.Items[0].Selected = true;
            p.Answer(TestProgram.Click("Yes"));
            TreeNode node = p.Get<TreeView>("TV").SelectedNode.PrevNode;
            p.Get<TreeView>("TV").SelectedNode = node;
            p.Call("TV_NodeMouseDoubleClick", null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0));
            Assert.Single(p.Messages);
            Assert.Equal(new[] { "Einleitung", "Einleitung", "Haftung" }, p.Items);
            AssertSortIsIndex(p, doc);
            lv.Items[1].Selected = true;
            p.Call("listView_KeyDown", lv, new KeyEventArgs(Keys.Delete));
            Assert.Equal(new[] { "Einleitung", "Haftung" }, p.Items);
            AssertSortIsIndex(p, doc);
        });
    }

    [Fact]
    public void LinkedFilesResolveByPrefixAndMissingOnesAreRefused()
    {
        TestProgram.Run(p =>
        {
            string links = Path.Combine(p.Folder, "Links");
            Directory.CreateDirectory(links);
            File.WriteAllText(Path.Combine(links, "Plan.v2.docx"), "P");
            File.WriteAllText(Path.Combine(links, "Anhang"), "A");
            File.WriteAllText(Path.Combine(p.Folder, "Vorlagen", "Kopf.rtf"), "K");
            new Ini.IniFile(Path.Combine(p.Folder, "TMMAIN.INI")).IniWriteValue("Pfade", "VERKNUEPFUNG", links);
            AddRows(p, "4, 1, 3, 'Plan', 'X', '', '$C:\\Alt\\Plan.v2.docx', '', NULL", "5, 1, 4, 'Anhang', 'X', '', '+Anhang', '', NULL",
                "6, 1, 5, 'Kopf', 'X', '', 'X" + Path.Combine(p.Folder, "Vorlagen", "Kopf.rtf") + "', '', NULL", "7, 1, 6, 'Fehlt', 'X', '', '$Fehlt.docx', '', NULL");
            string doc = p.NewProject();
            p.Insert("Plan", "Anhang", "Kopf", "Fehlt");
            Assert.Equal(new[] { "Plan", "Anhang", "Kopf" }, p.Items);
            Assert.Contains("Fehlt.docx", Assert.Single(p.Messages));
            var rows = Rows(doc, "VORLAGE, WORDVRL");
            Assert.Equal("X||X", string.Join("|", rows.Select(r => r[2])));
            Assert.Equal("PAK", string.Concat(rows.Select(r => File.ReadAllText(Path.Combine(doc, "Dokumente", (string)r[3])))));
            Assert.Equal(new[] { ".docx", "", ".rtf" }, rows.Select(r => Path.GetExtension((string)r[3])));
            AssertSortIsIndex(p, doc);
        });
    }

    [Fact]
    public void KombiEntryInsertsAllItsPartsUnderTheirNames()
    {
        TestProgram.Run(p =>
        {
            AddRows(p, "4, 1, 3, 'Paket', 'X', '2', '', '', CAST('Haftung|3;Einleitung|2;' AS BLOB)");
            string doc = p.NewProject();
            p.Insert("Paket");
            Assert.Equal(new[] { "Haftung", "Einleitung" }, p.Items);
            Assert.Equal(new[] { 3, 2 }, Icons(p));
            var rows = Rows(doc, "WORDVRL, MAKRO");
            Assert.Equal("Formatieren", rows[0][3]);
            Assert.Equal("Einleitung.rtf", rows[1][2]);
            Assert.Equal("{\\rtf1 Text 2}", File.ReadAllText(Path.Combine(doc, "Dokumente", "Einleitung.rtf")));
            AssertSortIsIndex(p, doc);
        }, "KLARNAMEN=1");
    }
}
