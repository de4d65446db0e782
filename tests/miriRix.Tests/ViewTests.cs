/*
 * Xunit tests drive the main form through the TestProgram harness. Each test runs its body inside
 * TestProgram.Run, creates a project, works controls by name, and then checks both the form and
 * the .adt tables it writes, read back through TestProgram.Sql. The tests cover the AxEDOffice
 * preview and save, the details tab, and the drawings list with its add, edit, delete and CSV
 * import. Small helpers turn a control or a table into one string, so each check is a single
 * comparison.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AxEDOfficeLib;
using Xunit;

public class ViewTests
{
    /// <summary>
    /// Hands back the viewer's private member named box as a RichTextBox, so tests can read and
    /// overwrite the text it shows.
    /// </summary>
    static RichTextBox Box(AxEDOffice viewer)
    {
        return (RichTextBox)TestProgram.Private(viewer, "box");
    }

    [Fact]
    public void PreviewShowsListAndTreeEntriesAndSavingStampsDatum()
    {
        TestProgram.Run(p =>
        {
            string doc = p.NewProject();
            TreeNode folder = p.Insert("Einleitung");
            var viewer = p.Get<AxEDOffice>("vorschau");
            // A left double-click on the list opens the first entry, as doc-1.rtf, on tab index 1.
            p.Call("listView_MouseDoubleClick", p.Get<ListView>("LV"), new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
            Assert.Equal(1, p.Main.tabControl1.SelectedIndex);
            Assert.Equal("doc-1.rtf", viewer.GetDocumentName());
            Assert.Equal("Text 2", Box(viewer).Text);

            Box(viewer).Text = "Geaendert";
            viewer.Save();
            Assert.Contains("Geaendert", File.ReadAllText(Path.Combine(doc, "Dokumente", "doc-1.rtf")));
            // Saving writes the edit into Dokumente/doc-1.rtf and also fills DATUM; only the first
            // row's first column is checked for being non-empty.
            Assert.NotEqual("", TestProgram.Sql(Path.Combine(doc, "tbListe.adt"), "SELECT DATUM FROM tbListe")[0][0].ToString());

            p.Main.tabControl1.SelectedIndex = 0;
            var tv = p.Get<TreeView>("TV");
            tv.Focus();
            // Previewing the folder's second child from the tree menu loads it as db_preview.rtf.
            tv.SelectedNode = folder.Nodes[1];
            p.Get<ToolStripMenuItem>("vorschauToolStripMenuItem1").PerformClick();
            Application.DoEvents();
            Assert.Equal("db_preview.rtf", viewer.GetDocumentName());
            Assert.Equal("Text 3", Box(viewer).Text);
            Assert.Empty(p.Messages);
        });
    }

    [Fact]
    public void DetailsTabShowsTheSelectedListEntry()
    {
        TestProgram.Run(p =>
        {
            string doc = p.NewProject();
            p.Insert("Einleitung", "Haftung");
            // DATUM is written straight into the table, so the details tab must show that exact
            // string.
            TestProgram.Sql(Path.Combine(doc, "tbListe.adt"), "UPDATE tbListe SET DATUM = '01.02.2024 10:00' WHERE BEZ = 'Haftung'");
            p.Get<ListView>("LV").Items[1].Selected = true;
            p.Main.tabControl1.SelectedTab = p.Get<TabPage>("tabPage5");
            Application.DoEvents();
            Assert.Equal("Haftung", p.Get<TextBox>("Bez").Text);
            Assert.Equal("Formatieren", p.Get<TextBox>("Makro").Text);
            Assert.Equal("01.02.2024 10:00", p.Get<TextBox>("EditDat").Text);
            // Backslashes become forward slashes so the shown path compares equal to
            // Path.Combine's output.
            Assert.Equal(Path.Combine(p.Source, "Texte.adt"), p.Get<TextBox>("Pfad").Text.Replace('\\', '/'));
            Assert.Equal(Path.Combine(doc, "Dokumente", "doc-2.rtf"), p.Get<TextBox>("SpeicherOrt").Text.Replace('\\', '/'));
        });
    }

    static string Rows(string table)
    {
        // Joins each row's fields with "|" and the rows with "; ", ordered by NR and then TABNR,
        // giving for example "A|Pumpe|1; A|Pumpe|3".
        return string.Join("; ", TestProgram.Sql(table, "SELECT NR, BEZ, TABNR FROM zeichnungen ORDER BY NR, TABNR").Select(r => string.Join("|", r)));
    }

    static string Items(TestProgram p)
    {
        // Flattens the list the same way from its subitem texts; columns run BEZ, NR, table
        // numbers.
        return string.Join("; ", p.Get<ListView>("lvZeichnungen").Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
    }

    [Fact]
    public void DrawingsAreListedByNrAndCreatedFetchedEditedDeleted()
    {
        TestProgram.Run(p =>
        {
            p.NewProject();
            string table = Path.Combine(p.Projects, "P1", "zeichnungen.adt");
            TestProgram.Sql(table, "INSERT INTO zeichnungen (NR, BEZ, TABNR) VALUES ('A', 'Pumpe', '3'), ('B', 'Ventil', '2'), ('A', 'Pumpe', '1')");
            p.Main.tabControl1.SelectedTab = p.Get<TabPage>("tabPage3");
            Application.DoEvents();
            // The three rows group into two items by NR, and A's numbers 3 and 1 merge in order as
            // "1,3".
            Assert.Equal("Pumpe|A|1,3; Ventil|B|2", Items(p));
            var list = p.Get<ListView>("lvZeichnungen");

            list.Items[1].Selected = true;
            // The dialog handler first clicks "Auswahl übernehmen", then fills Tabelle with "4, 5"
            // and presses Speichern; the add stores one row per number.
            p.Answer(f => { TestProgram.Click("Auswahl übernehmen")(f); TestProgram.Fill("Speichern", "Tabelle", "4, 5")(f); });
            p.Press("button6");
            Assert.Equal("A|Pumpe|1; A|Pumpe|3; B|Ventil|2; B|Ventil|4; B|Ventil|5", Rows(table));
            Assert.Equal(" Ventil|B|4, 5", Items(p).Split(';').Last());

            list.SelectedItems.Clear();
            list.Items[0].Selected = true;
            p.Answer(f => { TestProgram.Click("Auswahl übernehmen")(f); TestProgram.Fill("Speichern", "Tabelle", "7")(f); });
            // The edit replaces A's numbers 1 and 3 with a single row for 7.
            p.Press("button7");
            Assert.Equal("Pumpe|A|7", Items(p).Split(';')[0]);

            list.SelectedItems.Clear();
            list.Items[1].Selected = true;
            // Deleting the Ventil item removes every B row.
            p.Press("button9");
            Assert.Equal("A|Pumpe|7", Rows(table));

            p.Press("button10");
            // With no active document, button10 leaves exactly one message.
            Assert.Equal(TestProgram.Text("msg_no_aktive_dokument"), string.Join("|", p.Messages));
        }, "TAB-ZLISTE=1");
    }

    [Fact]
    public void ExcelImportReadsSixFieldRecordsIntoAnEmptyListOnly()
    {
        TestProgram.Run(p =>
        {
            p.NewProject();
            string csv = Path.Combine(p.Projects, "P1", "tm_excel.csv");
            // Records are "|"-delimited with empty outer fields. In K1, BEZ joins Pumpe and DN50
            // with " \r\n", and 9, T1 and T3 become three rows. In K2, the NO DEFAULT CODE! field
            // adds no row.
            File.WriteAllText(csv, "|K1|Pumpe|DN50|9|T1,T3|\r\n|K2|Ventil||NO DEFAULT CODE!|T2|\r\n");
            p.Main.tabControl1.SelectedTab = p.Get<TabPage>("tabPage3");
            p.Press("button8");
            Assert.Equal("K1|Pumpe \r\nDN50|9; K1|Pumpe \r\nDN50|T1; K1|Pumpe \r\nDN50|T3; K2|Ventil|T2", Rows(Path.Combine(p.Projects, "P1", "zeichnungen.adt")));
            Assert.Equal("Pumpe \r\nDN50|K1|9,T1,T3; Ventil|K2|T2", Items(p));
            // The import deletes the CSV once it has read it.
            Assert.False(File.Exists(csv));

            File.WriteAllText(csv, "|K3|Rohr||1|T4|\r\n");
            // Importing into a list that already has entries is refused, so the count stays 2 and
            // msg_zgl_no_import is shown.
            p.Press("button8");
            Assert.Equal(2, p.Get<ListView>("lvZeichnungen").Items.Count);
            Assert.Equal(TestProgram.Text("msg_zgl_no_import"), string.Join("|", p.Messages));
        }, "TAB-ZLISTE=1");
    }
}
