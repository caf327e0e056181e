using System.Runtime.InteropServices;

/// <summary>
/// A BSTR wrapper: one pointer at offset 0 to its shared data block, 0 for an empty string.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct _bstr_t
{
	/// <summary>
	/// The shared data block: the reference count sits at offset 8.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct Data_t
	{
	}
}
