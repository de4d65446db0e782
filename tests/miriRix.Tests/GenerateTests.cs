using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AxEDOfficeLib;
using miriRix;
using Xunit;

/// <summary>Generate (PshGen), Help (tab 6), the tree panel button and Quit.</summary>
public class GenerateTests
{
    /// <summary>Presses PshGen and returns the text of the Word stand-in's window.</summary>
    private static string Generate(TestProgram p)
    {
        p.Press("PshGen");
        Form word = Application.OpenForms.Cast<Form>().Last(f => f.GetType() == typeof(Form));
        return word.Controls[0].Text.Replace('\\', '/');
    }

    [Fact]
    public void GenerateStartsFromTemplateSavesThenIncludesBlocksInListOrderAndRunsMakro()
    {
        TestProgram.Run(p =>
        {
            string doc = p.NewProject();
            File.WriteAllText(Path.Combine(p.Folder, "Brief.dotx"), "Briefkopf");
            // Adds a text record whose WORDVRL column names the template file, so that its block,
            // "Brief", will start the document from that template.
            TestProgram.Sql(Path.Combine(p.Source, "Texte.adt"), "INSERT INTO Texte (NR, PARNR, NF, BEZ, TXTFLD, ART, WORDVRL, WORDMAKRO) VALUES (4, 1, 0, 'Brief', 'X', '', 'X" + p.Folder + "/Brief.dotx', '')");
            p.Insert("Brief", "Einleitung");
            p.Get<ListView>("LV").Items[0].Selected = true;
            // With "Brief" selected, the new block goes in right after it, which gives the list
            // order checked on the next line.
            p.Insert("Haftung");
            Assert.Equal(new[] { "Brief", "Haftung", "Einleitung" }, p.Items);
            string text = Generate(p);
            string dok = doc + "/Dokumente/";
            // The saved file holds only the template line and none of the includes, so the
            // document was saved right after it was created and before any block was added.
            Assert.Equal(dok + "doc-1.dotx\r\n", File.ReadAllText(Path.Combine(doc, "DOK.docx")).Replace('\\', '/'));
            // The window shows the document name and then one line per call, in list order: the
            // template line, then one include per block with the macro that follows it. The last
            // line, "Abschluss", comes from the MAKRO setting this run is started with.
            Assert.Equal("DOK.docx\r\n\r\n" + dok + "doc-1.dotx\r\ndb_IncludeText " + dok + "doc-3.rtf\r\nFormatieren\r\ndb_IncludeText " + dok + "doc-2.rtf\r\nAbschluss", text);
            Assert.Empty(p.Messages);
        }, "MAKRO=Abschluss");
    }

    [Fact]
    public void GenerateIncludesPlainFirstBlockWithItsMakroListsMissingFilesAndSavesNothingWithSaveNoDok()
    {
        TestProgram.Run(p =>
        {
            string doc = p.NewProject();
            p.Insert("Haftung", "Einleitung");
            // Removing this block's file makes generation skip "Einleitung" and report it as
            // missing, as the message check below expects.
            File.Delete(Path.Combine(doc, "Dokumente", "doc-2.rtf"));
            string text = Generate(p);
            string first = doc + "/Dokumente/doc-1.rtf";
            Assert.Equal("Dokument1\r\n\r\ndb_IncludeText " + first + "\r\nFormatieren " + first, text);
            Assert.Empty(Directory.GetFiles(doc, "*.docx"));
            Assert.Equal(new[] { "Einleitung wurde nicht gefunden\r\n" }, p.Messages);
        }, "SAVENODOK=1");
    }

    [Fact]
    public void HelpButtonsStartTheHelpFileAndWebPages()
    {
        TestProgram.Run(p =>
        {
            p.NewProject();
            p.Main.tabControl1.SelectedTab = p.Get<TabPage>("tabPage6");
            // Mono 6.8 finds xdg-open but never starts it (mono/mono#19836): Process.Start of a
            // file or URL throws, unless the file is executable, which it then runs itself.
            string help = Path.Combine(p.Folder, "dbhelp.pdf"), log = Path.Combine(p.Temp, "opened");
            File.WriteAllText(help, "#!/bin/sh\necho \"$0\" > " + log + "\n");
            // Making the script executable is what lets Mono run it in place of a viewer.
            System.Diagnostics.Process.Start("chmod", "+x " + help).WaitForExit();
            p.Press("BtnHelp");
            // The script runs on its own, so the test polls for its log file for up to 50 × 100
            // ms, about 5 seconds.
            for (int n = 0; n < 50 && !File.Exists(log); n++) System.Threading.Thread.Sleep(100);
            Assert.Equal(help, File.ReadAllText(log).Trim());
            // These buttons open web pages, which fails under Mono; the stack trace shows that the
            // exception came from Process.Start.
            foreach (string button in new[] { "BtnWeb", "Btn_Support" })
                Assert.Contains("Process.Start", Assert.Throws<Win32Exception>(() => p.Press(button)).StackTrace);
        });
    }

    [Fact]
    public void SplitButtonCollapsesAndRestoresTreePanel()
    {
        TestProgram.Run(p =>
        {
            p.Start();
            SplitContainer split = p.Get<SplitContainer>("splitContainer1");
            p.Press("BtnSplitLinks");
            Assert.True(split.Panel1Collapsed);
            Assert.Equal(">>", p.Get<Button>("BtnSplitLinks").Text);
            p.Press("BtnSplitLinks");
            Assert.False(split.Panel1Collapsed);
            Assert.Equal("<<", p.Get<Button>("BtnSplitLinks").Text);
        });
    }

    [Fact]
    public void QuitClosesViewerAndNextStartRestoresWindowSize()
    {
        TestProgram.Run(p =>
        {
            p.NewProject();
            TreeNode folder = p.Insert();
            p.Main.tabControl1.SelectedIndex = 1;
            // Selecting a block's node on the second tab opens it in the preview viewer.
            p.Get<TreeView>("TV").SelectedNode = folder.Nodes[0];
            AxEDOffice viewer = p.Get<AxEDOffice>("vorschau");
            Assert.True(viewer.IsOpened());
            p.Main.Size = new Size(900, 650);
            p.Press("PshAbort");
            Assert.False(viewer.IsOpened());
            Assert.False(p.Main.Visible);
            // Quitting stores the window size under Form1 in TMMAIN.INI, and the next Start reads
            // it back.
            Assert.Equal("900", p.Ini(Path.Combine(p.Folder, "TMMAIN.INI"), "Form1", "Width"));
            p.Start();
            Assert.Equal(new Size(900, 650), p.Main.Size);
        });
    }
}
