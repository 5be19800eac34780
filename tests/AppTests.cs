/*
 * Runs App end to end on temporary files and checks its dump lines and exit codes. Each test
 * instance owns a fresh temp directory, deleted with its contents on Dispose. Run swaps standard
 * output and error for string writers around Enter, restores both, and keeps the error text and
 * exit code in fields for the asserts.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Shell.NET.DumpFile.Tests
{
    // Runs App as its Main does. Every test that swaps Console.Out stays in this class.
    public class AppTests : IDisposable
    {
        class Program : App
        {
        }

        readonly string m_dir = Directory.CreateTempSubdirectory().FullName;
        string m_error;
        int m_exit;

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        string WriteFile(string name, byte[] data)
        {
            string vpath = Path.Combine(m_dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(vpath));
            File.WriteAllBytes(vpath, data);
            return vpath;
        }

        static byte[] Bytes(int count)
        {
            // Byte i holds i mod 256, so each byte's value equals its offset, e.g. byte 0x18 reads
            // 18.
            return Enumerable.Range(0, count).Select(vi => (byte) vi).ToArray();
        }

        string[] Run(params string[] args)
        {
            TextWriter vout = Console.Out, verr = Console.Error;
            StringWriter vnewOut = new StringWriter(), vnewErr = new StringWriter();
            Console.SetOut(vnewOut);
            Console.SetError(vnewErr);
            m_exit = new Program().Enter(args);
            Console.SetOut(vout);
            Console.SetError(verr);
            m_error = vnewErr.ToString();
            // A trailing line break leaves an empty last element, which tests match as "".
            return vnewOut.ToString().Split(Environment.NewLine);
        }

        [Fact]
        public void HexIsTheDefaultWith24BytesALine()
        {
            string vfile = WriteFile("h.bin", Bytes(26));
            string[] vlines = Run(vfile);
            Assert.Equal(0, m_exit);
            // 26 bytes at 24 a line: the second line starts at offset 0x18 with bytes 18 and 19.
            Assert.EndsWith(" 0E 0F 10 11 12 13 14 15 16 17 ", vlines[0]);
            Assert.Equal(new[] { "00000018 18 19 ", "" }, vlines[1..]);
            Assert.Equal(vlines, Run("-h", vfile));
            // The dumped file is closed again, so it may be opened unshared.
            File.Open(vfile, FileMode.Open, FileAccess.Read, FileShare.None).Dispose();
        }

        [Fact]
        public void AsciiNamesEachByte()
        {
            string vfile = WriteFile("a.txt", "Hello, World!\n\u007f"u8.ToArray());
            Assert.Equal("00000000 H e l l o , SP W o r l d ! LF DEL ", Run("-a", vfile)[0]);
        }

        [Fact]
        public void DecimalHasDecimalOffsetsAnd18BytesALine()
        {
            // 19 bytes at 18 a line put byte 18 alone on line two, its offset 18 shown in decimal
            // and the byte as 018.
            Assert.Equal("00000018 018 ", Run("-d", WriteFile("d.bin", Bytes(19)))[1]);
        }

        [Fact]
        public void OctalHasHexOffsets()
        {
            byte[] vdata = Bytes(19);
            vdata[1] = 255;
            string[] vlines = Run("-o", WriteFile("o.bin", vdata));
            Assert.StartsWith("00000000 000 377 002 ", vlines[0]);
            // Here offset 18 shows as hex 12, byte 18 as octal 022; 255 appeared as 377.
            Assert.Equal("00000012 022 ", vlines[1]);
        }

        [Fact]
        public void OffsetAndLengthChooseTheBytes()
        {
            string vfile = WriteFile("s.bin", Bytes(10));
            Assert.Equal("00000000 02 03 04 ", Run("-s", "2", "-l", "3", vfile)[0]);
            // With -l 0 the dump runs to the end of the file.
            Assert.Equal("00000000 08 09 ", Run("-s", "8", "-l", "0", vfile)[0]);
            // A value that is no number falls back to 0.
            Assert.Equal("00000000 00 01 ", Run("-s", "two", "-l", "2", vfile)[0]);
        }

        [Fact]
        public void PatternsAreDumpedInTurnEachInNameOrder()
        {
            // Written neither in ordinal order nor in its reverse.
            foreach (string vname in new[] { "y", "B", "z", "x", "sub/d" })
            {
                // Each file holds its name's last character, so a dump line shows which file it
                // came from: d is 64, B 42.
                WriteFile(vname + ".bin", new[] { (byte) vname[^1] });
            }
            string[] vlines = Run(Path.Combine(m_dir, "sub", "*.bin"), Path.Combine(m_dir, "?.bin"));
            // The sub pattern comes first as given; within ?.bin, ordinal order puts B (0x42)
            // before x, y, z.
            Assert.Equal(new[] { "00000000 64 ", "00000000 42 ", "00000000 78 ", "00000000 79 ", "00000000 7A ", "" }, vlines);
        }

        [Fact]
        public void AsciiWinsThenOctalThenDecimal()
        {
            string vfile = WriteFile("p.bin", new byte[] { 10 });
            // -a beats both others; without it -o beats -d.
            Assert.Equal("00000000 LF ", Run("-d", "-o", "-a", vfile)[0]);
            Assert.Equal("00000000 012 ", Run("-d", "-o", vfile)[0]);
        }

        [Theory]
        [InlineData("unknown option -x", "-x", "f")]
        [InlineData("no value for -s", "-s")]
        [InlineData("usage", "-a")]
        public void BadArgumentsPrintUsage(string error, params string[] args)
        {
            // -a with no file pattern fails the check, so standard error begins with the usage
            // text.
            Run(args);
            Assert.Equal(1, m_exit);
            Assert.StartsWith(error, m_error);
            Assert.Contains("usage: DumpFile [options] filepattern+", m_error);
        }
    }
}
