using System.Runtime.InteropServices;

/// <summary>
/// An array of ints: the data pointer at offset 4, the count at 8, the allocated count at 12 and
/// the growth step at 16. Offset 0 is the object's header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct IntArray
{
}
