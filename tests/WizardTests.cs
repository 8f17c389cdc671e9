/*
 * Walks the installer's wizard pages by clicking controls and checks which controls are shown and
 * enabled. xUnit builds a new instance for each test, so each test starts from a freshly shown
 * Form1 on its welcome page and disposes it afterwards. Dialogs answers any message box or folder
 * browser that opens, so the browse and close tests run without a user.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace oyvnInstall.Tests
{
    public class WizardTests : IDisposable
    {
        private readonly Form1 form = new Form1();

        public WizardTests()
        {
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        private Control Get(string control)
        {
            return Ui.Get<Control>(form, control);
        }

        [Fact]
        public void LicencePage_NextWaitsForAcceptance_AndBackReturnsToWelcome()
        {
            // Welcome's next button opens the licence page, whose next button stays disabled until
            // the licence is accepted.
            Ui.Click(form, "nextButton");
            Assert.True(Get("textBox1").Visible);
            Assert.Contains("许可协议", Get("textBox1").Text);
            Assert.False(Get("nextButton").Visible);
            Assert.False(Get("nextPB").Enabled);

            Ui.Click(form, "RBtrue");
            Assert.True(Get("nextPB").Enabled);
            // Choosing decline turns next off again.
            Ui.Click(form, "RBfalse");
            Assert.False(Get("nextPB").Enabled);

            Ui.Click(form, "prePB");
            Assert.True(Get("nextButton").Visible);
            Assert.False(Get("textBox1").Visible);
        }

        [Fact]
        public void FolderPage_ShowsTheDefaultFolder_AndBackClearsTheChoice()
        {
            Ui.Click(form, "nextButton");
            Ui.Click(form, "RBtrue");
            Ui.Click(form, "nextPB");
            Assert.True(Get("installDirTBox").Visible);
            // The default folder is Program Files plus oyvn, with a trailing backslash.
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\oyvn\\", Get("installDirTBox").Text);
            Assert.False(Get("textBox1").Visible);

            // Going back from the folder page resets both licence choices, so the licence must be
            // accepted again.
            Ui.Click(form, "prePB2");
            Assert.True(Get("textBox1").Visible);
            Assert.False(((RadioButton)Get("RBtrue")).Checked);
            Assert.False(((RadioButton)Get("RBfalse")).Checked);
            Assert.False(Get("nextPB").Enabled);
        }

        [Fact]
        public void Browse_FillsTheFolderBox()
        {
            // Cleared first, so the check sees only what the browser put there.
            Get("installDirTBox").Text = "";
            using (new Dialogs(form, DialogResult.OK))
            {
                // Dialogs selects the first folder under the browser's root and presses its accept
                // button.
                Ui.Click(form, "dirInstallPB");
            }
            Assert.True(Directory.Exists(Get("installDirTBox").Text), "[" + Get("installDirTBox").Text + "]");
        }

        [Theory]
        [InlineData("protocolButton")]
        [InlineData("rtnPB")]
        [InlineData("rtnPB2")]
        public void ExitButton_ClosesTheInstaller(string exit)
        {
            Ui.Click(form, exit);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void Closing_AsksFirst_CancelKeepsTheWindow_OkCloses()
        {
            // Closing asks for confirmation: Cancel keeps the installer open, and OK lets it
            // close.
            using (Dialogs cancel = new Dialogs(form, DialogResult.Cancel))
            {
                form.Close();
                Assert.Equal(new[] { "您确定要取消输入法的安装吗？" }, cancel.Texts);
            }
            Assert.False(form.IsDisposed);
            Assert.True(form.Visible);

            using (new Dialogs(form, DialogResult.OK))
            {
                form.Close();
            }
            Assert.True(form.IsDisposed);
        }
    }
}
