using System.Runtime.InteropServices;

/// <summary>
/// An int at offset 0 and a string handle at offset 4, so that each element of an ElementArray is
/// 8 bytes wide.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct BARCODE_INFO
{
}
