using System.Runtime.InteropServices;

/// <summary>
/// A VARIANT as x86 lays it out: the type at offset 0 and the value at offset 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct tagVARIANT
{
}
