// Stand-in for the native collection code that Module1 calls: the SetSize and SetAtGrow of its
// arrays, and the slot lookup of its string-to-short map. An array keeps its data pointer at offset
// 4, its count at 8, its allocated count at 12 and its growth step at 16 (see IntArray).
using System;
using System.Runtime.InteropServices;
using ATL;

internal partial class Module1
{
	/// <summary>
	/// Sets the count to nNewSize. Elements past the new count are destroyed; new ones are zeroed
	/// and constructed. The buffer grows by the growth step, or by an eighth of the count (4 to
	/// 1024) when the step is 0, and is freed at count 0. A negative nGrowBy keeps the step.
	/// </summary>
	private unsafe static void SetArraySize(byte* h, int nNewSize, int nGrowBy, int nElementSize,
		delegate*<byte*, void> pfnConstruct, delegate*<byte*, void> pfnDestruct)
	{
		if (nNewSize < 0)
		{
			Module1.AfxThrowInvalidArgException();
		}
		if (nGrowBy >= 0)
		{
			*(int*)(h + 16) = nGrowBy;
		}
		byte* pData = (byte*)*(int*)(h + 4);
		int nSize = *(int*)(h + 8);
		int nMaxSize = *(int*)(h + 12);
		for (int i = nNewSize; i < nSize && pfnDestruct != null; i++)
		{
			pfnDestruct(pData + i * nElementSize);
		}
		if (nNewSize == 0)
		{
			Module1.delete(pData);
			pData = null;
			nMaxSize = 0;
		}
		else if (nNewSize > nMaxSize)
		{
			int nStep = *(int*)(h + 16);
			if (nStep == 0)
			{
				nStep = Math.Min(1024, Math.Max(4, nSize / 8));
			}
			int nNewMax = Math.Max(nNewSize, nMaxSize + nStep);
			byte* pNewData = (byte*)Module1.@new((uint)(nNewMax * nElementSize));
			if (pData != null)
			{
				Buffer.MemoryCopy(pData, pNewData, nSize * nElementSize, nSize * nElementSize);
				Module1.delete(pData);
			}
			pData = pNewData;
			nMaxSize = nNewMax;
		}
		for (int i = nSize; i < nNewSize; i++)
		{
			NativeMemory.Clear(pData + i * nElementSize, (nuint)nElementSize);
			if (pfnConstruct != null)
			{
				pfnConstruct(pData + i * nElementSize);
			}
		}
		*(int*)(h + 4) = (int)pData;
		*(int*)(h + 8) = nNewSize;
		*(int*)(h + 12) = nMaxSize;
	}

	private unsafe static void ConstructBarcodeInfo(byte* p)
	{
		Module1.BarcodeInfoConstruct((BARCODE_INFO*)p);
	}

	private unsafe static void DestructBarcodeInfo(byte* p)
	{
		Module1.BarcodeInfoDestruct((BARCODE_INFO*)p);
	}

	private unsafe static void ConstructString(byte* p)
	{
		Module1.ara((StringHandle*)p);
	}

	private unsafe static void DestructString(byte* p)
	{
		Module1.arb((StringHandle*)p);
	}

	/// <summary>
	/// Sets the count of an int array.
	/// </summary>
	internal unsafe static void apn(IntArray* h, int nNewSize, int nGrowBy)
	{
		Module1.SetArraySize((byte*)h, nNewSize, nGrowBy, 4, null, null);
	}

	/// <summary>
	/// Sets the count of a BARCODE_INFO array.
	/// </summary>
	internal unsafe static void apq(ElementArray* h, int nNewSize, int nGrowBy)
	{
		Module1.SetArraySize((byte*)h, nNewSize, nGrowBy, 8, &ConstructBarcodeInfo, &DestructBarcodeInfo);
	}

	/// <summary>
	/// Sets the count of a string array.
	/// </summary>
	internal unsafe static void ayp(CStringArray* h, int nNewSize, int nGrowBy)
	{
		Module1.SetArraySize((byte*)h, nNewSize, nGrowBy, 4, &ConstructString, &DestructString);
	}

	/// <summary>
	/// Sets the string at nIndex to a copy of newElement, growing the array to reach it.
	/// </summary>
	internal unsafe static void asp(CStringArray* h, int nIndex, char* newElement)
	{
		if (nIndex < 0)
		{
			Module1.AfxThrowInvalidArgException();
		}
		// Copied first, since newElement may be the very string that is replaced.
		StringHandle copy;
		Module1.ara(&copy, newElement);
		if (nIndex >= *(int*)((byte*)h + 8L))
		{
			Module1.ayp(h, nIndex + 1, -1);
		}
		StringHandle* pElement = Module1.StringArrayElementAt(h, nIndex);
		Module1.arb(pElement);
		*pElement = copy;
	}

	internal unsafe static void asp(CStringArray* h, int nIndex, StringHandle* newElement)
	{
		Module1.asp(h, nIndex, (char*)*(int*)newElement);
	}

	/// <summary>
	/// The slot of key's value, added with value 0 if the map lacks the key. The bucket table of
	/// 17 entries is made on first use.
	/// </summary>
	internal unsafe static short* apk(HashMap* h, char* key)
	{
		int* pTable = (int*)*(int*)((byte*)h + 4L);
		if (pTable == null)
		{
			pTable = (int*)Module1.@new(17u * 4u);
			NativeMemory.Clear(pTable, 17u * 4u);
			*(int*)((byte*)h + 4L) = (int)pTable;
			*(int*)((byte*)h + 8L) = 17;
		}
		uint nHash = 0u;
		for (char* p = key; *p != '\0'; p++)
		{
			nHash = (nHash << 5) + nHash + *p;
		}
		int* pBucket = pTable + nHash % (uint)*(int*)((byte*)h + 8L);
		for (byte* pAssoc = (byte*)*pBucket; pAssoc != null; pAssoc = (byte*)*(int*)(pAssoc + 8))
		{
			if (*(uint*)(pAssoc + 12) == nHash && Module1.StringEquals((StringHandle*)pAssoc, key))
			{
				return (short*)(pAssoc + 4);
			}
		}
		byte* pNew = (byte*)Module1.@new(16u);
		Module1.AssocConstruct((HashMap.CAssoc*)pNew, key);
		*(short*)(pNew + 4) = 0;
		*(int*)(pNew + 8) = *pBucket;
		*(uint*)(pNew + 12) = nHash;
		*pBucket = (int)pNew;
		*(int*)((byte*)h + 12L) += 1;
		return (short*)(pNew + 4);
	}
}
