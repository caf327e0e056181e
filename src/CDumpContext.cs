using System.Runtime.InteropServices;

/// <summary>
/// Nothing reads its layout: ObjectDump only takes its address. One pointer wide.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct CDumpContext
{
}
