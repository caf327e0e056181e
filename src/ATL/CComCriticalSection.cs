using System.Runtime.InteropServices;

namespace ATL
{
	/// <summary>
	/// Holds the critical section itself at offset 0, which CriticalSectionTerm hands to
	/// DeleteCriticalSection.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct CComCriticalSection
	{
	}
}
