using System.Runtime.InteropServices;

/// <summary>
/// An archive over a buffer: its start at offset 0, the current position at 4, its end at 8 (the
/// end of the data when loading, of the room when storing), and the flags at 24, whose bit 0 is
/// set when loading.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct CArchive
{
}
