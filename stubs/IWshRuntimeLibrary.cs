// Stand-in for Windows Script Host (IWshRuntimeLibrary), a COM library that this host lacks.
// A shortcut is saved as a plain text file at its path, one "name=value" line a field that was set.
using System.Collections.Generic;
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface WshShell
    {
        object CreateShortcut(string PathLink);
    }

    public class WshShellClass : WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new IWshShortcut(PathLink);
        }
    }

    public class IWshShortcut
    {
        private readonly string path;
        private readonly List<string> lines = new List<string>();

        internal IWshShortcut(string path)
        {
            this.path = path;
        }

        public string TargetPath { set { lines.Add("TargetPath=" + value); } }
        public string Arguments { set { lines.Add("Arguments=" + value); } }
        public string Description { set { lines.Add("Description=" + value); } }
        public string WorkingDirectory { set { lines.Add("WorkingDirectory=" + value); } }
        public string IconLocation { set { lines.Add("IconLocation=" + value); } }
        public int WindowStyle { set { lines.Add("WindowStyle=" + value); } }

        public void Save()
        {
            File.WriteAllLines(path, lines);
        }
    }
}
