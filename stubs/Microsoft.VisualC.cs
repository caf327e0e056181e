// Stand-in for the two attributes of Microsoft.VisualC that the C++/CLI compiler puts on native
// types (here on ATL.StringHandle). .NET on Linux does not ship them; they carry no behaviour.
using System;

namespace Microsoft.VisualC
{
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class MiscellaneousBitsAttribute : Attribute
	{
		public int m_dwAttrs;

		public MiscellaneousBitsAttribute(int miscellaneousBits)
		{
			this.m_dwAttrs = miscellaneousBits;
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	internal sealed class DebugInfoInPDBAttribute : Attribute
	{
	}
}
