using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class OptionsTests
{
    static TabPage Options(TestProgram p)
    {
        p.Main.tabControl1.SelectedTab = p.Get<TabPage>("tabPage4");
        Application.DoEvents();
        return p.Main.tabControl1.SelectedTab;
    }

    [Fact]
    public void OptionsBehindPasswordWriteTmmainIni()
    {
        TestProgram.Run(p =>
        {
            string doc = p.NewProject();
            string ini = Path.Combine(p.Folder, "TMMAIN.INI");
            p.Answer(TestProgram.Fill("OK", "Code", "FALSCH"));
            Assert.Same(p.Get<TabPage>("tabPage1"), Options(p));
            Assert.True(p.Get<TabPage>("tabPage1").Visible);
            Assert.False(p.Get<TabPage>("tabPage4").Visible);
            p.Answer(TestProgram.Fill("OK", "Code", "GEHEIM"));
            Assert.Same(p.Get<TabPage>("tabPage4"), Options(p));
            Assert.Equal("Alt", p.Get<TextBox>("Makroname").Text);
            Assert.True(p.Get<CheckBox>("chkDel").Checked);

            p.Answer(TestProgram.PickFolder(p.Temp), TestProgram.PickFolder(p.Temp), TestProgram.PickFolder(p.Temp), TestProgram.PickFolder(p.Temp));
            foreach (string button in new[] { "PshSel_Pfad", "PshSel_Pfad2", "PshVorlagen", "Psh_VkpPfad" }) p.Press(button);
            Assert.Equal(p.Temp, p.Ini(Path.Combine(doc, "TMPROJEKT.INI"), "Pfade", "Quelle"));
            Assert.Equal(p.Temp, p.Ini(ini, "Pfade", "PROJEKT"));
            Assert.Equal(p.Temp, p.Ini(ini, "Pfade", "VORLAGEN"));
            Assert.Equal(p.Temp, p.Ini(ini, "Pfade", "VERKNUEPFUNG"));

            p.Press("PshEditMakro");
            p.Get<TextBox>("Makroname").Text = "Neu";
            p.Press("PshEditMakro");
            p.Press("PshEditPasswort");
            p.Get<TextBox>("Passwort").Text = "ANDERS";
            p.Press("PshEditPasswort");
            Assert.Equal("Neu", p.Ini(ini, "Optionen", "MAKRO"));
            Assert.Equal("ANDERS", p.Ini(ini, "Optionen", "PASSWORT"));

            var boxes = new[] { "chkLastWork", "LASTLOAD", "chkLokal", "NOSAVELOCAL", "chkPreviewDouble", "PREVIEWDOUBLE", "chkDel", "ASKDEL",
                "checkExtDok", "EXTERNDOC", "checkDouble", "DOUBLEOK", "checkSave", "SAVENODOK", "checkCompName", "KLARNAMEN", "checkOnlyExtDok", "NOTEXMANAGER" };
            for (int n = 0; n < boxes.Length; n += 2)
            {
                var box = p.Get<CheckBox>(boxes[n]);
                box.Checked = !box.Checked;
                Assert.Equal(boxes[n] + (box.Checked ? "1" : "0"), boxes[n] + p.Ini(ini, "Optionen", boxes[n + 1]));
            }

            p.Answer(TestProgram.Fill("OK", "Lizenz", "ABCD-1234"));
            p.Press("PshRegistrierung");
            Assert.Equal(new[] { "Der Lizenzschlüssel kann nicht angenommen werden." }, p.Messages);
        }, "PASSWORT=geheim;ASKDEL=1;MAKRO=Alt");
    }

    static void OldTbListe(string folder)
    {
        Directory.CreateDirectory(folder);
        string table = Path.Combine(folder, "tbListe.adt");
        TestProgram.Sql(table, "CREATE TABLE tbListe (TBNR INTEGER PRIMARY KEY AUTOINCREMENT, SORT INTEGER, BEZ TEXT, WORDVRL TEXT, VORLAGE TEXT, DBPFAD TEXT, DBNAME TEXT, ART TEXT, DOKPFAD TEXT, MAKRO TEXT, NR INTEGER)");
        TestProgram.Sql(table, "INSERT INTO tbListe (SORT, BEZ, WORDVRL) VALUES (0, 'Eins', 'doc-1.rtf'), (1, 'Zwei', 'doc-2.rtf')");
        File.WriteAllText(Path.Combine(folder, "tbListe.adi"), "NR=TBNR\r\nSORT=SORT\r\n");
    }

    static string Rows(string folder)
    {
        string table = Path.Combine(folder, "tbListe.adt");
        return TestProgram.Sql(table, "SELECT * FROM tbListe")[0].Length + ": " +
            string.Join("; ", TestProgram.Sql(table, "SELECT SORT, BEZ, WORDVRL FROM tbListe ORDER BY SORT").Select(r => string.Join("|", r)));
    }

    [Fact]
    public void OldElevenColumnTbListeIsUpdatedKeepingItsRows()
    {
        TestProgram.Run(p =>
        {
            string doc = p.NewProject();
            string old1 = Path.Combine(p.Projects, "P1", "ALT1"), old2 = Path.Combine(p.Projects, "P1", "ALT2");
            OldTbListe(old1);
            OldTbListe(old2);
            File.Copy(Path.Combine(doc, "TMPROJEKT.INI"), Path.Combine(old2, "TMPROJEKT.INI"));
            Options(p);
            p.Answer(TestProgram.PickFile(Path.Combine(old1, "tbListe.adt")));
            p.Press("button5");
            Assert.Equal("12: 0|Eins|doc-1.rtf; 1|Zwei|doc-2.rtf", Rows(old1));

            p.Answer(TestProgram.PickFile(Path.Combine(old2, "tbListe.adt")), TestProgram.Click("Yes"));
            p.Press("PshOpenDok");
            Assert.Equal("12: 0|Eins|doc-1.rtf; 1|Zwei|doc-2.rtf", Rows(old2));
            Assert.Equal(new[] { "Eins", "Zwei" }, p.Items);
            Assert.Equal(new[] { "msg_ready", "msg_no_valid_db", "msg_ready" }.Select(TestProgram.Text), p.Messages);
        });
    }

    [Fact]
    public void ProjectTemplateGivesNewProjectTheSameBlocksAndFiles()
    {
        TestProgram.Run(p =>
        {
            p.NewProject();
            p.Insert("Einleitung", "Haftung");
            Options(p);
            p.Answer(TestProgram.PickFolder(p.Temp));
            p.Press("PshVorlagen");
            p.Answer(TestProgram.Fill("Erstellen", "VrlName", "STANDARD"));
            p.Press("BtnCreateVrl");
            string vrl = Path.Combine(p.Temp, "STANDARD.ADT");
            Assert.True(File.Exists(vrl));

            p.Answer(TestProgram.Fill("Anlegen", "PrjName", "P2", "DokName", "DOK", "Projektvorlage", vrl), TestProgram.PickFile(Path.Combine(p.Source, "Texte.adt")));
            p.Press("button2");
            Assert.Equal(new[] { "Einleitung", "Haftung" }, p.Items);
            Assert.Equal("{\\rtf1 Text 3}", File.ReadAllText(Path.Combine(p.Projects, "P2", "DOK", "Dokumente", "doc-2.rtf")));
            Assert.Empty(p.Messages);
        }, "EXTERNDOC=1");
    }
}
