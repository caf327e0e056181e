using System.Runtime.InteropServices;

/// <summary>
/// The dispatch interface pointer at offset 0, which the destructor ayz releases.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct COleDispatchDriver
{
}
