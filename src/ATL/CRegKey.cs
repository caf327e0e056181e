using System.Runtime.InteropServices;

namespace ATL
{
	/// <summary>
	/// The key handle in 4 bytes at offset 0, as RegKeyMove, RegKeyAttach and RegKeyDetach use it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct CRegKey
	{
	}
}
