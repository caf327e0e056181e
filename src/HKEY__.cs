using System.Runtime.InteropServices;

/// <summary>
/// What a registry key handle points to. Nothing reads its layout; one int wide.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HKEY__
{
}
