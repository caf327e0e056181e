using System.Runtime.InteropServices;

/// <summary>
/// A map from strings to shorts: the bucket table at offset 4, the number of buckets at 8 and the
/// number of entries at 12. Offset 0 is the object's header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct HashMap
{
	/// <summary>
	/// One entry: the key's string handle at offset 0, the value at 4, the next entry of the same
	/// bucket at 8 and the key's hash at 12.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct CAssoc
	{
	}

	/// <summary>
	/// A key and its value: the string handle at offset 0 and the value at 4.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct CPair
	{
	}
}
