using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class ProjectTests
{
    [Fact]
    public void NewProjectCreatesFoldersTablesAndSettingsThenLoadsTree()
    {
        TestProgram.Run(p =>
        {
            string doc = p.NewProject();
            Assert.True(Directory.Exists(Path.Combine(doc, "Dokumente")));
            Assert.True(File.Exists(Path.Combine(doc, "tbListe.adi")));
            Assert.True(File.Exists(Path.Combine(p.Projects, "P1", "zeichnungen.adt")));
            Assert.Equal(p.Source, p.Ini(Path.Combine(doc, "TMPROJEKT.INI"), "Pfade", "QUELLE"));
            Assert.Equal("Texte", p.Ini(Path.Combine(doc, "TMPROJEKT.INI"), "Datenbank", "Name"));
            Assert.Equal(doc, p.Ini(Path.Combine(p.Folder, "TMMAIN.INI"), "Pfade", "PART").Replace('\\', '/'));
            Assert.Equal("Allgemein", p.Get<TreeView>("TV").Nodes[0].Nodes[0].Text);
            Assert.Empty(p.Items);
            Assert.True(p.Get<Button>("PshNewDok").Enabled);
            Assert.Empty(p.Messages);
        });
    }

    [Fact]
    public void NewProjectRefusesEmptyNamesAndVersionTables()
    {
        TestProgram.Run(p =>
        {
            p.Start();
            p.Answer(TestProgram.Click("Anlegen"), TestProgram.Click("OK"), TestProgram.Click("Abbrechen"));
            p.Press("button2");
            Assert.Equal(new[] { "Neues Projekt anlegen", "Fehler", "Neues Projekt anlegen" }, p.Shown.Skip(1).Take(3));
            TestProgram.MakeTable(p.Source, "Texte_VS");
            p.NewProject("P2", "Texte_VS");
            Assert.Equal(TestProgram.Text("msg_no_use"), p.Messages.Last());
            Assert.Equal("", p.Ini(Path.Combine(p.Folder, "TMMAIN.INI"), "Pfade", "PART"));
            Assert.Equal("---", p.Main.Projektname.Text);
        });
    }

    [Fact]
    public void NewDocumentGetsOwnFolderAndEmptyList()
    {
        TestProgram.Run(p =>
        {
            string doc = p.NewProject();
            TestProgram.Sql(Path.Combine(doc, "tbListe.adt"), "INSERT INTO tbListe (SORT, BEZ) VALUES (0, 'Einleitung')");
            p.Answer(TestProgram.Fill("Anlegen", "DokName", "ANGEBOT"));
            p.Press("PshNewDok");
            string newDoc = Path.Combine(p.Projects, "P1", "ANGEBOT");
            Assert.True(Directory.Exists(Path.Combine(newDoc, "Dokumente")));
            Assert.Empty(TestProgram.Sql(Path.Combine(newDoc, "tbListe.adt"), "SELECT * FROM tbListe"));
            Assert.Equal("Texte", p.Ini(Path.Combine(newDoc, "TMPROJEKT.INI"), "Datenbank", "Name"));
            Assert.Equal(newDoc, p.Main.Projektname.Text.Replace('\\', '/'));
            Assert.Empty(p.Items);
        });
    }

    [Fact]
    public void OpenDocumentRebuildsMissingIndexAndLoadsListAndDrawings()
    {
        TestProgram.Run(p =>
        {
            string doc = p.NewProject();
            TestProgram.Sql(Path.Combine(doc, "tbListe.adt"), "INSERT INTO tbListe (SORT, BEZ) VALUES (0, 'Einleitung')");
            TestProgram.Sql(Path.Combine(p.Projects, "P1", "zeichnungen.adt"), "INSERT INTO zeichnungen VALUES ('Z1', 'Pumpe', '1', 0)");
            File.Delete(Path.Combine(doc, "tbListe.adi"));
            p.Main.Dispose();
            p.Start();
            p.Answer(TestProgram.PickFile(Path.Combine(doc, "tbListe.adt")), TestProgram.Click("OK"));
            Assert.Empty(p.Get<TreeView>("TV").Nodes);
            p.Press("PshOpenDok");
            Assert.Equal(new[] { "NR=TBNR", "SORT=SORT" }, File.ReadAllLines(Path.Combine(doc, "tbListe.adi")));
            Assert.Equal(new[] { "Einleitung" }, p.Items);
            Assert.Equal("Allgemein", p.Get<TreeView>("TV").Nodes[0].Nodes[0].Text);
            Assert.Equal("Pumpe", p.Get<ListView>("lvZeichnungen").Items[0].Text);
            Assert.Equal(Path.Combine(p.Projects, "P1"), p.Ini(Path.Combine(p.Folder, "TMMAIN.INI"), "Pfade", "AKTPROJEKT"));
            Assert.True(p.Main.tabControl1.Enabled);
        }, "TAB-ZLISTE=1");
    }

    [Fact]
    public void ChangeSourceTableReloadsTree()
    {
        TestProgram.Run(p =>
        {
            string doc = p.NewProject();
            TestProgram.MakeTable(p.Source, "Normen", "7, 0, 1, 'DIN', '', '', '', ''");
            p.Answer(TestProgram.PickFile(Path.Combine(p.Source, "Normen.adt")));
            p.Press("PshChangeDb");
            Assert.Equal("Normen", p.Ini(Path.Combine(doc, "TMPROJEKT.INI"), "Datenbank", "Name"));
            TreeView tree = p.Get<TreeView>("TV");
            Assert.Equal("Normen", tree.Nodes[0].Text);
            Assert.Equal("DIN", tree.Nodes[0].Nodes[0].Text);
        });
    }

    [Fact]
    public void ChangeSourceTableRefusesVersionTablesAndTheList()
    {
        TestProgram.Run(p =>
        {
            string doc = p.NewProject();
            TestProgram.MakeTable(p.Source, "Texte_VS");
            p.Answer(TestProgram.PickFile(Path.Combine(p.Source, "Texte_VS.adt")), TestProgram.Click("OK"));
            p.Press("PshChangeDb");
            p.Answer(TestProgram.PickFile(Path.Combine(doc, "tbListe.adt")), TestProgram.Click("OK"));
            p.Press("PshChangeDb");
            Assert.Equal(2, p.Messages.Count);
            Assert.Equal("Texte", p.Ini(Path.Combine(doc, "TMPROJEKT.INI"), "Datenbank", "Name"));
            Assert.Equal(p.Source, p.Ini(Path.Combine(doc, "TMPROJEKT.INI"), "Pfade", "QUELLE"));
            Assert.Equal("Texte", p.Get<TreeView>("TV").Nodes[0].Text);
        });
    }

    [Fact]
    public void TreeOpensLevelByLevelWithIconsByKind()
    {
        TestProgram.Run(p =>
        {
            p.NewProject();
            TestProgram.Sql(Path.Combine(p.Source, "Texte.adt"), "INSERT INTO Texte (NR, PARNR, NF, BEZ, TXTFLD, ART, WORDVRL, WORDMAKRO) VALUES " +
                "(4, 1, 3, 'Unterordner', '', '', '', ''), (5, 1, 4, 'Kombi', 'X', '2', '', ''), (6, 1, 5, 'Tabelle', 'X', '3', '', ''), " +
                "(7, 1, 6, 'Vorlage', 'X', '', '$brief.docx', ''), (8, 4, 1, 'Tief', 'X', '', '', '')");
            TreeNode folder = p.Get<TreeView>("TV").Nodes[0].Nodes[0];
            Assert.Equal("", folder.Nodes[0].Text);
            folder.Parent.Expand();
            folder.Expand();
            Assert.Equal(new[] { "Einleitung:2", "Haftung:3", "Unterordner:0", "Kombi:4", "Tabelle:5", "Vorlage:6" },
                folder.Nodes.Cast<TreeNode>().Select(n => n.Text + ":" + n.ImageIndex));
            folder.Nodes[2].Expand();
            Assert.Equal("Tief", folder.Nodes[2].Nodes[0].Text);
        });
    }
}
