// Stand-in for the Tiny.IO.Compression zip library, which no package registry serves.
// It hands the work on to the framework's own System.IO.Compression.ZipFile.
namespace Tiny.IO.Compression
{
    public static class ZipFile
    {
        public static void ExtractToDirectory(string sourceArchiveFileName, string destinationDirectoryName)
        {
            System.IO.Compression.ZipFile.ExtractToDirectory(sourceArchiveFileName, destinationDirectoryName);
        }
    }
}
