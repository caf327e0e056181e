using System.Runtime.InteropServices;

namespace ATL
{
	/// <summary>
	/// Seconds since 1970 as one 8-byte value at offset 0.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct CTime
	{
	}
}
