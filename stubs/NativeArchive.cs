// Stand-in for the native archive code that Module1 calls, over the in-memory archive laid out in
// CArchive: reading and writing bytes, counts in the archive format (a 2-byte count, or 0xFFFF
// followed by a 4-byte count from 0xFFFF up), and strings (a count of UTF-16 characters, then the
// characters).
using System;
using System.Runtime.InteropServices;
using ATL;

internal partial class Module1
{
	/// <summary>
	/// Reads up to nCount bytes and returns how many there were.
	/// </summary>
	internal unsafe static uint asf(CArchive* ar, void* lpBuf, uint nCount)
	{
		byte* pCur = (byte*)*(int*)((byte*)ar + 4L);
		uint nRead = Math.Min(nCount, (uint)(*(int*)((byte*)ar + 8L) - (int)pCur));
		Buffer.MemoryCopy(pCur, lpBuf, nRead, nRead);
		*(int*)((byte*)ar + 4L) = (int)(pCur + nRead);
		return nRead;
	}

	/// <summary>
	/// Writes nCount bytes, at least doubling the archive's buffer when they do not fit.
	/// </summary>
	internal unsafe static void asg(CArchive* ar, void* lpBuf, uint nCount)
	{
		byte* pStart = (byte*)*(int*)ar;
		uint nUsed = (uint)(*(int*)((byte*)ar + 4L) - (int)pStart);
		uint nRoom = (uint)(*(int*)((byte*)ar + 8L) - (int)pStart);
		if (nUsed + nCount > nRoom)
		{
			nRoom = Math.Max(Math.Max(nRoom * 2u, nUsed + nCount), 64u);
			byte* pNew = (byte*)Module1.@new(nRoom);
			Buffer.MemoryCopy(pStart, pNew, nUsed, nUsed);
			Module1.delete(pStart);
			pStart = pNew;
			*(int*)ar = (int)pStart;
			*(int*)((byte*)ar + 8L) = (int)(pStart + nRoom);
		}
		Buffer.MemoryCopy(lpBuf, pStart + nUsed, nCount, nCount);
		*(int*)((byte*)ar + 4L) = (int)(pStart + nUsed + nCount);
	}

	/// <summary>
	/// Reads a count; an archive that ends early raises an archive exception.
	/// </summary>
	internal unsafe static uint asd(CArchive* ar)
	{
		ushort nShort;
		Module1.ArchiveEnsureRead(ar, &nShort, 2u);
		if (nShort != 0xFFFF)
		{
			return nShort;
		}
		uint nCount;
		Module1.ArchiveEnsureRead(ar, &nCount, 4u);
		return nCount;
	}

	/// <summary>
	/// Writes a count.
	/// </summary>
	internal unsafe static void ase(CArchive* ar, uint nCount)
	{
		ushort nShort = (ushort)Math.Min(nCount, 0xFFFFu);
		Module1.asg(ar, &nShort, 2u);
		if (nShort == 0xFFFF)
		{
			Module1.asg(ar, &nCount, 4u);
		}
	}

	/// <summary>
	/// Writes a string.
	/// </summary>
	internal unsafe static void ArchiveWriteString(CArchive* ar, StringHandle* h)
	{
		char* psz = (char*)*(int*)h;
		uint nLength = (uint)MemoryMarshal.CreateReadOnlySpanFromNullTerminated(psz).Length;
		Module1.ase(ar, nLength);
		Module1.asg(ar, psz, nLength * 2u);
	}

	/// <summary>
	/// Reads a string into h, releasing what h held; an archive that ends early raises an archive
	/// exception.
	/// </summary>
	internal unsafe static void ArchiveReadString(CArchive* ar, StringHandle* h)
	{
		uint nLength = Module1.asd(ar);
		Module1.arb(h);
		if (nLength != 0u)
		{
			char* psz = (char*)Module1.@new(checked((nLength + 1u) * 2u));
			psz[nLength] = '\0';
			*(int*)h = (int)psz;
			Module1.ArchiveEnsureRead(ar, psz, nLength * 2u);
		}
	}
}
