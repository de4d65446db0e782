using System.IO;
using System.Windows.Forms;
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
}
