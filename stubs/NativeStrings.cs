// Stand-in for the native string code that StringHandle and Module1 call. A string handle holds the
// address of a NUL-terminated UTF-16 buffer from the native heap, or 0 for the empty string; each
// handle owns its buffer.
using System;
using System.Runtime.InteropServices;
using ATL;

internal partial class Module1
{
	/// <summary>
	/// Constructs an empty string.
	/// </summary>
	internal unsafe static void ara(StringHandle* h)
	{
		*(int*)h = 0;
	}

	/// <summary>
	/// Constructs a copy of psz; null or "" gives the empty string.
	/// </summary>
	internal unsafe static void ara(StringHandle* h, char* psz)
	{
		int nLength = MemoryMarshal.CreateReadOnlySpanFromNullTerminated(psz).Length;
		if (nLength == 0)
		{
			*(int*)h = 0;
			return;
		}
		uint nBytes = (uint)(nLength + 1) * 2u;
		void* pBuffer = Module1.@new(nBytes);
		Buffer.MemoryCopy(psz, pBuffer, nBytes, nBytes);
		*(int*)h = (int)pBuffer;
	}

	/// <summary>
	/// Constructs a copy of another string.
	/// </summary>
	internal unsafe static void ara(StringHandle* h, StringHandle* src)
	{
		Module1.ara(h, (char*)*(int*)src);
	}

	/// <summary>
	/// Releases the buffer and leaves the empty string.
	/// </summary>
	internal unsafe static void arb(StringHandle* h)
	{
		Module1.delete((void*)*(int*)h);
		*(int*)h = 0;
	}

	/// <summary>
	/// Assigns a copy of src; assigning a string to itself keeps it.
	/// </summary>
	internal unsafe static void ayl(StringHandle* h, StringHandle* src)
	{
		if (h != src)
		{
			Module1.arb(h);
			Module1.ara(h, src);
		}
	}

	/// <summary>
	/// Ordinal comparison by UTF-16 code unit: below 0, 0 or above 0 as h sorts before, with or
	/// after psz. A null psz compares as the empty string.
	/// </summary>
	internal unsafe static int arq(StringHandle* h, char* psz)
	{
		ReadOnlySpan<char> str1 = MemoryMarshal.CreateReadOnlySpanFromNullTerminated((char*)*(int*)h);
		return str1.SequenceCompareTo(MemoryMarshal.CreateReadOnlySpanFromNullTerminated(psz));
	}
}
