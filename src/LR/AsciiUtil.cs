/*
 * Names a character: codes 0-31 by ASCII control abbreviation, space as SP, 127 as DEL.
 */
namespace LR.Text
{
    public static class AsciiUtil
    {
        static readonly string[] m_controlNames =
            (
                "NUL SOH STX ETX EOT ENQ ACK BEL BS HT LF VT FF CR SO SI " +
                "DLE DC1 DC2 DC3 DC4 NAK SYN ETB CAN EM SUB ESC FS GS RS US"
            ).Split(' ');

        public static string NameOf(char c)
        {
            // All other characters print as themselves.
            return c < 32 ? m_controlNames[c] : c == ' ' ? "SP" : c == 127 ? "DEL" : c.ToString();
        }
    }
}
