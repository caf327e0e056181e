using System.Runtime.InteropServices;

/// <summary>
/// The base of the collection and archive objects: one pointer wide. Nothing reads it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct CObject
{
}
