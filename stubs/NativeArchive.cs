// Stand-in for the native archive code that Module1 calls, over the in-memory archive laid out in
// CArchive: reading and writing bytes, and counts in the archive format (a 2-byte count, or
// 0xFFFF followed by a 4-byte count from 0xFFFF up).
using System;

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
}
