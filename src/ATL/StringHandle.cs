/*
 * StringHandle is a 4-byte native struct. Its static CopyFrom and Release pass the handle pointers
 * straight to Module1.ara and Module1.arb.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace ATL
{
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct StringHandle
	{
		[SpecialName]
		public unsafe static void CopyFrom(StringHandle* h, StringHandle* p)
		{
			Module1.ara(h, p);
		}

		[SpecialName]
		public unsafe static void Release(StringHandle* h)
		{
			Module1.arb(h);
		}
	}
}
