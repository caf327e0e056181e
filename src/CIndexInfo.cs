using System.Runtime.InteropServices;

/// <summary>
/// The index values of one page, as strings.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIndexInfo
{
	public CStringArray m_arrValues;
}

internal partial class Module1
{
	/// <summary>
	/// The destructor of CIndexInfo: releases every value and the array's buffer.
	/// </summary>
	internal unsafe static void ard(CIndexInfo* h)
	{
		Module1.StringArrayRemoveAll(&h->m_arrValues);
	}
}
