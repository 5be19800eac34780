/*
 * Opens a file as a read-only stream the caller must dispose.
 */
using System.IO;

namespace LR.IO
{
    public static class FileLib
    {
        public static Stream OpenBinaryFileForRead(string path)
        {
            return File.OpenRead(path);
        }
    }
}
