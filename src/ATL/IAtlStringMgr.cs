using System.Runtime.InteropServices;

namespace ATL
{
	/// <summary>
	/// The string manager that AfxGetStringManager returns. Nothing reads its layout; one pointer
	/// wide.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct IAtlStringMgr
	{
	}
}
