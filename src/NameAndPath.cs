using System.Runtime.InteropServices;

/// <summary>
/// A name and a path, each in a fixed buffer of wide characters.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct NameAndPath
{
	public NameBuffer Name;

	public PathBuffer Path;

	/// <summary>
	/// 64 wide characters, terminator included.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 128)]
	internal struct NameBuffer
	{
	}

	/// <summary>
	/// 260 (MAX_PATH) wide characters, terminator included.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 520)]
	internal struct PathBuffer
	{
	}
}
