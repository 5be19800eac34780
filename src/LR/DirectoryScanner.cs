/*
 * Expands file patterns into existing file paths, appended pattern by pattern in the given order,
 * with each pattern's matches sorted ordinally, so "B" precedes "x".
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LR.IO
{
    // '*' and '?' may stand in a pattern's file-name part.
    public class DirectoryScanner
    {
        public DirectoryScanner(string[] patterns)
        {
            foreach (string vpattern in patterns)
            {
                string vdir = Path.GetDirectoryName(vpattern);
                string[] vfiles = Directory.GetFiles
                    (
                        string.IsNullOrEmpty(vdir) ? "." : vdir, Path.GetFileName(vpattern)
                    );
                Array.Sort(vfiles, StringComparer.Ordinal);
                FileNames.AddRange(vfiles);
            }
        }

        public List<string> FileNames { get; } = new List<string>();
    }
}
