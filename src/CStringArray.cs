using System.Runtime.InteropServices;

/// <summary>
/// An array of string handles, laid out as IntArray: data at offset 4, count at 8, allocated count
/// at 12, growth step at 16.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct CStringArray
{
}
