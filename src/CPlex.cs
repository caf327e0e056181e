using System.Runtime.InteropServices;

/// <summary>
/// The 4-byte header of a block of map entries; PlexData returns the payload that follows it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct CPlex
{
}
