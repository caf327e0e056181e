using System.Runtime.InteropServices;

namespace ATL
{
	/// <summary>
	/// A handle in 4 bytes: HandleMove, HandleAttach and HandleDetach read and write offset 0.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct CHandle
	{
	}
}
