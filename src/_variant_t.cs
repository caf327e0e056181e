using System.Runtime.InteropServices;

/// <summary>
/// A VARIANT wrapper, used as a tagVARIANT in place.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _variant_t
{
}
