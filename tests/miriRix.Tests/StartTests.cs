using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using miriRix;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartShowsNoticeThenMainWindowWithoutDocument()
    {
        TestProgram.Run(p =>
        {
            p.Start();
            Assert.Equal("---", p.Main.Projektname.Text);
            Assert.False(p.Get<Button>("PshNewDok").Enabled);
            Assert.False(p.Main.tabControl1.Enabled);
            Assert.NotEqual("", p.Ini(Path.Combine(p.Folder, "TMMAIN.INI"), "REGISTRIERUNG", "INSTDAT"));
        });
    }

    [Fact]
    public void StartLoadsLastDocumentOnlyWithLastLoad()
    {
        TestProgram.Run(p =>
        {
            string doc = p.NewProject();
            TestProgram.Sql(Path.Combine(doc, "tbListe.adt"), "INSERT INTO tbListe (SORT, BEZ) VALUES (0, 'Einleitung')");
            p.Main.Dispose();
            p.Start();
            Assert.Equal("---", p.Main.Projektname.Text);
            Assert.Empty(p.Items);
            new Ini.IniFile(Path.Combine(p.Folder, "TMMAIN.INI")).IniWriteValue("Optionen", "LASTLOAD", "1");
            p.Main.Dispose();
            p.Start();
            Assert.Equal(new[] { "Einleitung" }, p.Items);
            Assert.Equal("Allgemein", p.Get<TreeView>("TV").Nodes[0].Nodes[0].Text);
        });
    }

    [Fact]
    public void MissingProjectsFolderIsAskedFor()
    {
        TestProgram.Run(p =>
        {
            File.WriteAllText(Path.Combine(p.Folder, "TMMAIN.INI"), "");
            p.Answer(TestProgram.Click("OK"), TestProgram.PickFolder(p.Projects));
            p.Start();
            Assert.Single(p.Messages);
            Assert.Equal(p.Projects, p.Ini(Path.Combine(p.Folder, "TMMAIN.INI"), "Pfade", "PROJEKT"));
        });
    }

    /// <summary>Form1 before its constructor runs: Check_Registration is the constructor's first step.</summary>
    private static Form1 Unstarted()
    {
        var main = (Form1)FormatterServices.GetUninitializedObject(typeof(Form1));
        typeof(Form1).GetField("rm", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, new System.Resources.ResourceManager(typeof(docBuilderII.Ressourcen)));
        return main;
    }

    [Fact]
    public void NoticeChoicesRegisterAndQuitReachTheStart()
    {
        TestProgram.Run(p =>
        {
            p.Answer(TestProgram.Click("Registrieren"), TestProgram.Click("Beenden"));
            Assert.Equal(2, Unstarted().Check_Registration());
            Assert.Equal(3, Unstarted().Check_Registration());
        });
    }

    [Fact]
    public void EndedTrialGoesToRegistrationWhichRefuses()
    {
        TestProgram.Run(p =>
        {
            File.AppendAllText(Path.Combine(p.Folder, "TMMAIN.INI"), "[REGISTRIERUNG]\r\nINSTDAT=" + DateTime.Today.AddDays(-40).ToShortDateString() + "\r\n");
            var main = Unstarted();
            Assert.Equal(2, main.Check_Registration());
            Assert.Equal(2, main.Check_Registration());
            Assert.Equal(2, p.Messages.Count);
            var registration = new Registrierung();
            p.Answer(TestProgram.Click("OK"));
            Assert.Equal(DialogResult.Abort, registration.ShowDialog());
            Assert.False(File.Exists(Path.Combine(p.Folder, "PA1TMX14.DLL")));
        });
    }
}
