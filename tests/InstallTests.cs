/*
 * Runs the whole installer and checks what it leaves on disk and in the registry. Each install
 * test builds a fresh AppDomain, creates an Installer there, and calls Run. Run executes the
 * installer exe and clicks through its pages from the first Idle event. A timer then polls the
 * form until it reports completion or a minute passes, and disposes the form so that Run returns.
 * The test reads Complete, the message box texts and registry values back through the proxy. Each
 * test gets a new temp target folder, and the System32 IME path is cleared before and after.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace oyvnInstall.Tests
{
    /// <summary>
    /// Runs the installer in its own AppDomain through ExecuteAssembly, so that the exe is the
    /// entry assembly that holds the payload, and clicks through to the install. The registry is
    /// read in that domain too, since Mono keeps each domain's registry keys cached.
    /// </summary>
    public class Installer : MarshalByRefObject
    {
        private string folder;
        public bool Complete;
        public string[] Messages;

        public void Run(string exe, string installFolder)
        {
            folder = installFolder;
            // Start is hooked before ExecuteAssembly because that call blocks inside Main's
            // message loop until the form is gone.
            Application.Idle += Start;
            AppDomain.CurrentDomain.ExecuteAssembly(exe);
        }

        private void Start(object sender, EventArgs e)
        {
            // Unhooked first so that the walk through the pages runs once, not on every later
            // Idle.
            Application.Idle -= Start;
            // Single throws unless exactly one Form1 is open in this domain.
            Form1 form = Application.OpenForms.OfType<Form1>().Single();
            Ui.Click(form, "nextButton");
            Ui.Click(form, "RBtrue");
            Ui.Click(form, "nextPB");
            Ui.Get<TextBox>(form, "installDirTBox").Text = folder;
            // Cancel answers every message box, so the log-off prompt is declined and the test
            // goes on.
            Dialogs dialogs = new Dialogs(form, DialogResult.Cancel);
            // The deadline keeps a stalled install from hanging the test; in that case Run returns
            // with Complete still false.
            DateTime end = DateTime.Now.AddMinutes(1);
            dialogs.Tick = delegate
            {
                // Read from the form's private complete field on each 100 ms timer tick.
                Complete = Ui.Get<bool>(form, "complete");
                if (Complete || DateTime.Now > end)
                {
                    Messages = dialogs.Texts.ToArray();
                    dialogs.Dispose();
                    // Disposing the form ends Application.Run, which lets ExecuteAssembly and then
                    // Run return to the test.
                    form.Dispose();
                }
            };
            Ui.Click(form, "installPB");
            // Finish is shown at once, but must not end the install while it runs.
            Ui.Click(form, "completePB");
        }

        public object Value(string key, string name)
        {
            // Registry.GetValue gives null when the key or the value is missing, because the
            // default passed here is null.
            return Registry.GetValue(key, name, null);
        }
    }

    public class InstallTests : IDisposable
    {
        private const string Logoff = "需要注销系统才能完成安装，是否立即注销？";
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own unused target
        /// folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "oyvn-" + Guid.NewGuid().ToString("N"));
        private readonly string windir = Environment.GetEnvironmentVariable("WINDIR");
        private readonly string imeFile;

        public InstallTests()
        {
            imeFile = Path.Combine(windir, "System32", "oyvn.ime");
            // Removing a leftover file means the later content check sees only what this install
            // wrote.
            if (File.Exists(imeFile))
                File.Delete(imeFile);
        }

        public void Dispose()
        {
            // Only the failing-copy test leaves a folder at this path; removing it lets the next
            // install write the file.
            if (Directory.Exists(imeFile))
                Directory.Delete(imeFile, true);
        }

        private Installer Install()
        {
            // Sharing the current setup information lets the new domain load the test and
            // installer assemblies from the same base.
            AppDomain domain = AppDomain.CreateDomain("installer", null, AppDomain.CurrentDomain.SetupInformation);
            // Installer derives from MarshalByRefObject, so this is a proxy and its fields are
            // read across the domain boundary.
            Installer installer = (Installer)domain.CreateInstanceAndUnwrap(typeof(Installer).Assembly.FullName, typeof(Installer).FullName);
            // Form1's assembly is the installer exe that carries the payload.
            installer.Run(typeof(Form1).Assembly.Location, folder);
            return installer;
        }

        [Fact]
        public void Install_PutsEveryPartInPlace()
        {
            Directory.CreateDirectory(folder);
            // A file already in the target folder must survive the install.
            File.WriteAllText(Path.Combine(folder, "mine.txt"), "kept");

            Installer installer = Install();

            Assert.True(installer.Complete);
            // Exactly one message box is expected: the log-off prompt.
            Assert.Equal(new[] { Logoff }, installer.Messages);
            Assert.Equal("kept", File.ReadAllText(Path.Combine(folder, "mine.txt")));
            string config = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "oyvn");
            Assert.True(File.Exists(Path.Combine(config, "config.ini")));
            Assert.True(File.Exists(Path.Combine(config, "skin", "skin.ini")));
            // Both lists are sorted because GetFiles returns files in no set order.
            Assert.Equal(new[] { "Uninstall.exe", "aboutOyvn.exe", "imeRepair.exe", "imeReplace.exe", "奥云输入法使用向导.chm" }.OrderBy(f => f),
                Directory.GetFiles(Path.Combine(folder, "bin")).Select(Path.GetFileName).OrderBy(f => f));
            Assert.Equal(9, Directory.GetFiles(Path.Combine(windir, "Fonts"), "LD-MONG-*.ttf").Length);
            Assert.Contains("[Fonts] Oyun MBT=LD-MONG-MBT.ttf", File.ReadAllLines(Path.Combine(windir, "win.ini")));
            Assert.Contains("32-bit", File.ReadAllText(imeFile));
            // The HKLM InstallDir keeps a trailing backslash, while the HKCU value below has none.
            Assert.Equal(folder + "\\", installer.Value(@"HKEY_LOCAL_MACHINE\SOFTWARE\oyvn\v1.1", "InstallDir"));
            Assert.Equal(folder + "\\bin\\Uninstall.exe", installer.Value(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\oyvn", "UninstallString"));
            Assert.Equal(folder, installer.Value(@"HKEY_CURRENT_USER\SOFTWARE\oyvn\v1.1", "InstallDir"));
            string menu = "/奥云输入法/";
            // Each shortcut is a file under the root menu folder. Its text holds one name=value
            // line per field that was set, which the TargetPath check reads.
            foreach (string shortcut in new[] { "输入法卸载/输入法卸载.lnk", "奥云输入法使用向导.lnk", "关于输入法.lnk", "输入法修复器.lnk" })
                Assert.True(File.Exists(menu + shortcut), shortcut);
            Assert.Contains("TargetPath=" + folder + "\\bin\\imeRepair.exe", File.ReadAllLines(menu + "输入法修复器.lnk"));
            // A successful install leaves neither the extracted resource folder nor its archive.
            Assert.False(Directory.Exists(Path.Combine(folder, "resource")));
            Assert.False(File.Exists(Path.Combine(folder, "resource.zip")));
        }

        [Fact]
        public void Install_WhenTheImeCopyFails_AddsTheRunEntryAndKeepsTheResources()
        {
            // Mono copies a file onto a folder by putting it inside, so that place is a folder too.
            Directory.CreateDirectory(Path.Combine(imeFile, "oyvn32.ime"));

            // The folder at the IME path makes the copy into System32 fail.
            Installer installer = Install();

            Assert.True(installer.Complete);
            // On this path the log-off prompt is expected twice.
            Assert.Equal(new[] { Logoff, Logoff }, installer.Messages);
            // After the failed copy, the install is expected to register imeReplace.exe to run at
            // logon and to keep the extracted resources.
            Assert.Equal(folder + "\\bin\\imeReplace.exe", installer.Value(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\Run", "oyunImeReplace"));
            Assert.True(Directory.Exists(Path.Combine(folder, "resource")));
        }

        [Fact]
        public void Install_IntoARelativeFolder_IsRefused()
        {
            // A bare folder name is relative to the current directory, and the installer must
            // refuse it.
            string relative = "oyvn-" + Guid.NewGuid().ToString("N");
            using (Form1 form = new Form1())
            {
                form.Show();
                Ui.Get<TextBox>(form, "installDirTBox").Text = relative;
                // OK presses the error box's accept button.
                using (Dialogs dialogs = new Dialogs(form, DialogResult.OK))
                {
                    Ui.Click(form, "installPB");
                    Assert.Equal(new[] { "安装目录不存在，请重新选择目录" }, dialogs.Texts);
                }
                // Refusal means the background install never started.
                Assert.False(Ui.Get<System.ComponentModel.BackgroundWorker>(form, "m_BackgroundWorker").IsBusy);
            }
            // The folder is expected to exist but stay empty, so the test removes it itself.
            Assert.Empty(Directory.GetFileSystemEntries(relative));
            Directory.Delete(relative);
        }

        [Fact]
        public void System32Redirect_CopiesThe64BitIme_AndWritesTheWow6432NodeKey()
        {
            // The test places the 64-bit IME under resource/resource inside the install folder,
            // where system32redirect is expected to read it.
            string payload = Path.Combine(folder, "resource", "resource");
            Directory.CreateDirectory(payload);
            File.WriteAllText(Path.Combine(payload, "oyvn64.ime"), "64-bit");
            // A temp folder takes the place of System32, and its trailing slash lets the IME file
            // name be appended directly.
            string system32 = Path.Combine(folder, "System32") + "/";
            Directory.CreateDirectory(system32);

            Form1.Win32 win32 = new Form1.Win32();
            win32.setVersion("v1.1");

            // The install folder is passed with a trailing backslash, which must match the
            // InstallDir written to the Wow6432Node key.
            Assert.True(win32.system32redirect(folder + "\\", system32));
            Assert.Equal("64-bit", File.ReadAllText(system32 + "oyvn.ime"));
            Assert.Equal(folder + "\\", Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\oyvn\v1.1", "InstallDir", null));
        }
    }
}
