using System.Runtime.InteropServices;

/// <summary>
/// A critical section as x86 lays it out; DeleteCriticalSection clears it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct _RTL_CRITICAL_SECTION
{
}
