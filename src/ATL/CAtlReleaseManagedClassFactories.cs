using System.Runtime.InteropServices;

namespace ATL
{
	/// <summary>
	/// Nothing reads its layout: Module1 only hands its address on. One pointer wide.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct CAtlReleaseManagedClassFactories
	{
	}
}
