/*
 * Dumps the bytes of every file matched by the command-line patterns as colored console lines,
 * each byte in octal, decimal, hexadecimal or as an ASCII name. The constructor registers the
 * options, AdjustCmdLineOptions turns them into the shared fields m_optBase, m_offset and m_bytes,
 * and Main then scans the patterns and calls ShowBinary once per file. ShowBinary writes each line
 * as an offset label followed by byte cells from GetChar, whose width comes from GetCharLength.
 */
using System;
using System.IO;
using LR;
using LR.App;
using LR.IO;
using LR.Text;

namespace Shell.NET.DumpFile
{
    public class App : CmdLineApp
    {
        [STAThread]
        private static void Main(string[] args)
        {
            CmdLineApp app = new App();
            Environment.Exit(app.Enter(args));
        }

        /// <summary>
        /// Holds the initial value only until AdjustCmdLineOptions runs, which always assigns one
        /// of 0, 8, 10 or 16.
        /// </summary>
        int m_optBase = 10; // 0, 8, 10, 16 (0 for ascii)

        /// <summary>
        /// Both take their value from the command line, where 0 means start of file and no length
        /// limit respectively.
        /// </summary>
        long m_offset;
        long m_bytes;

        protected App()
        {
            AddCmdLineOption
                (
                    "ascii", 'a', false, false, "false", "-a", "use ascii for output."
                );
            AddCmdLineOption
                (
                    "base10", 'd', false, false, "false", "-d", "use base 10 for output."
                );
            AddCmdLineOption
                (
                    "base16", 'h', false, false, "false", "-h", "use base 16 for output."
                );
            AddCmdLineOption
                (
                    "base8", 'o', false, false, "false", "-o", "use base 8  for output."
                );

            AddCmdLineOption
                (
                    "offset", 's', true, false, "0", "-s offset",
                    "byte offset to start dumping from."
                );
            AddCmdLineOption
                (
                    "length", 'l', true, false, "0", "-l bytes",
                    "number of bytes to dump."
                );
        }

        protected override string[] UsageLines {
            get
            {
                return new string[]
                    {
                        "usage: DumpFile [options] filepattern+"
                    };
            }
        }
        protected override bool AdjustCmdLineOptions()
        {
            if ( ! base.AdjustCmdLineOptions() )
            {
                return false;
            }

            m_bytes = GetOption('l', 0L);
            m_offset = GetOption('s', 0L);

            // The checks run in order, so -a beats -o, which beats -d; with none set, hex is used.
            if ( IsOptionSet('a') )
            { // base 0 means ascii
                m_optBase = 0;
            }
            else if ( IsOptionSet('o') )
            {
                m_optBase = 8;
            }
            else if ( IsOptionSet('d') )
            {
                m_optBase = 10;
            }
            else 
            {
                m_optBase = 16;
            }

            // Returns false when no file patterns remain after the options.
            if ( m_opttail == null || m_opttail.Length == 0 )
            {
                return false;
            }
            
            return true;
        }
        protected override int Main()
        {
            DirectoryScanner vscanner = 
                new DirectoryScanner (m_opttail);
            foreach (string filename in vscanner.FileNames)
            {
                // Each file's stream is disposed before the next file is opened.
                using ( Stream vstream = FileLib.OpenBinaryFileForRead(filename) )
                {
                    ShowBinary(vstream);
                }
            }
            return 0;
        }
        void ShowBinary(Stream stream)
        { 
            // Counts characters written on the current line, offset label included; 0 means a new
            // line must start.
            int vlength = 0;
            long vbytes = m_bytes;
            // Counts bytes shown since the seek, so offset labels are relative to the start
            // offset, not the file start.
            long vindex = 0;
            string soffset = null;

            stream.Seek(m_offset, SeekOrigin.Begin);

            int vbyte;
            while ( (vbyte=stream.ReadByte()) != -1 )
            {
                if ( vlength == 0 )
                {
                    if ( vindex != 0 )
                    {
                        StdOut.WriteLine();
                    }
                    soffset = GetOffset(vindex);
                    StdOut.SetForeground(ConsoleColor.Green);
                    StdOut.Write("{0} ", soffset);
                    StdOut.SetColor();
                    vlength = soffset.Length + 1;
                }
                string name = GetChar(vbyte);
                StdOut.SetForeground(ConsoleColor.White);
                StdOut.Write("{0} ", name);
                StdOut.SetColor();
                vindex ++;
                vlength += name.Length + 1;
                // In hex the label takes 9 characters and each byte 3, so 9 + 3 × 24 = 81 ends a
                // line after 24 bytes; with 4-character cells it ends after 18.
                if ( vlength > 78 )
                { 
                    vlength = 0;
                }
                // With m_bytes at 0 the count is ignored and the dump runs to end of file.
                if ( m_bytes != 0 && --vbytes < 1 )
                {
                    break;
                }
            }
            StdOut.WriteLine();
        }

        string GetOffset(long offset)
        {
            // Only base 10 prints decimal offsets; octal and ASCII modes show them in hexadecimal,
            // zero-padded to 8 digits.
            if ( m_optBase == 10 )
            {
                return offset.ToString("00000000");
            }
            else
            {
                return offset.ToString("X")
                    .PadLeft(8, '0');
            }
        }
        string GetChar ( int code )
        {
            if ( m_optBase == 0 )
            {
                return AsciiUtil.NameOf((char) code);
            }
            else 
            {
                // Zero-padding gives equal-width columns, for example byte 7 becomes "007" in
                // octal or decimal and "07" in hex.
                return StdLib.Format (code, m_optBase)
                    .PadLeft(GetCharLength(), '0');
            }
        }
        int GetCharLength()
        {
            switch ( m_optBase )
            {
                // Three digits fit the largest byte in octal (377) and decimal (255); hex needs
                // two (FF).
                case 0: case 8: case 10:
                    return 3;
                default:
                return 2;
            }
        }
    }
}
