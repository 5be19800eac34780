/*
 * Holds the empty NamespaceDoc class in the DumpFile namespace.
 */
namespace Shell.NET.DumpFile
{
    class NamespaceDoc
    {
    }
}
