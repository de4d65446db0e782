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
            Assert.Equal("", string.Join("|", p.Messages));
        });
    }
}
