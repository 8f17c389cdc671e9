using Microsoft.Win32;

namespace oyvnInstall
{
    /// <summary>
    /// Writes the 32-bit registry view's copy of the install key, so that the 32-bit IME in
    /// SysWoW64 finds its folder on a 64-bit system.
    /// </summary>
    public class Utility
    {
        private string version;

        public void setVersion(string str)
        {
            version = str;
        }

        /// <summary>
        /// 创建前缀文件夹: HKLM\SOFTWARE\Wow6432Node\oyvn\version with InstallDir.
        /// </summary>
        public void createWOW(string install_dir)
        {
            RegistryKey wow = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Wow6432Node\\oyvn\\" + version);
            wow.SetValue("InstallDir", install_dir);
            wow.Flush();
            wow.Close();
        }
    }
}
