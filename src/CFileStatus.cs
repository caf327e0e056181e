using System.Runtime.InteropServices;

/// <summary>
/// FileStatusConstruct zeroes all 24 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct CFileStatus
{
}
