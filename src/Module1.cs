/*
 * Helpers that work on raw pointers to MFC/ATL-style objects by reading and writing fixed byte
 * offsets. They cover reference-counted string data, owned handles and registry keys, growable
 * int, string and barcode-info arrays, CTime values and archive serialization. The array helpers
 * share one layout: the element buffer pointer is at offset 4 and the element count at offset 8,
 * and each element accessor checks the index against that count before computing an address.
 * Serialization takes its direction from bit 0 of the archive's int at offset 24, writes or reads
 * the element count first, and then moves the elements. CRT and argument failures are turned into
 * thrown exceptions.
 */
using ATL;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

internal partial class Module1
{
	/// <summary>
	/// Copies the data pointer from s into h. When it is non-zero, the int at offset 8 of the
	/// shared data is incremented atomically so both objects count as holders, and h is returned.
	/// </summary>
	[SpecialName]
	internal unsafe static _bstr_t* BstrCopyConstruct(_bstr_t* h, _bstr_t* s)
	{
		int data = *(int*)s;
		*(int*)h = data;
		if (data != 0)
		{
			Interlocked.Increment(ref *(int*)(data + 8));
		}
		return h;
	}

	/// <summary>
	/// Performs the same atomic increment as the copy constructor, but for an existing object; a
	/// zero pointer is left untouched.
	/// </summary>
	internal unsafe static void BstrAddRef(_bstr_t* h)
	{
		uint data = *(uint*)h;
		if (data > 0u)
		{
			Interlocked.Increment(ref *(int*)(data + 8u));
		}
	}

	/// <summary>
	/// Returns the count read back after the atomic increment, so data held once gives 2.
	/// </summary>
	internal unsafe static uint BstrDataAddRef(_bstr_t.Data_t* h)
	{
		int* pRefCount = (int*)((byte*)h + 8);
		Interlocked.Increment(ref *pRefCount);
		return (uint)*pRefCount;
	}

	[SpecialName]
	internal unsafe static _variant_t* VariantCopyConstruct(_variant_t* h, _variant_t* varSrc)
	{
		// VariantInit puts the destination in an empty state because VariantCopy clears its
		// destination first; without this, VariantCopy would act on whatever bytes h held.
		tagVARIANT* pVariant = (tagVARIANT*)h;
		VariantInit(pVariant);
		int hr = VariantCopy(pVariant, (tagVARIANT*)varSrc);
		// A negative HRESULT means failure and is raised through _com_issue_error; on success h is
		// returned.
		if (hr < 0)
		{
			_com_issue_error(hr);
		}
		return h;
	}

	[SpecialName]
	internal unsafe static CHandle* HandleMove(CHandle* p, CHandle* h)
	{
		// Moves ownership by zeroing the source so only p holds the handle afterward. For example,
		// if h holds 40, p gets 40 and h becomes 0.
		int handle = *(int*)h;
		*(int*)h = 0;
		*(int*)p = handle;
		return p;
	}

	internal unsafe static void HandleAttach(CHandle* p, void* h)
	{
		*(int*)p = (int)h;
	}

	/// <summary>
	/// Hands the stored value back to the caller and zeroes the object so it no longer owns that
	/// value.
	/// </summary>
	internal unsafe static void* HandleDetach(CHandle* h)
	{
		int result = *(int*)h;
		*(int*)h = 0;
		return (void*)result;
	}

	internal unsafe static CAtlReleaseManagedClassFactories* ReleaseFactoriesConstruct(CAtlReleaseManagedClassFactories* h)
	{
		return h;
	}

	internal unsafe static void RegisterClassFactoryCleanup()
	{
		// Registers Module1.aja through _atexit_m so it runs at module exit.
		Module1._atexit_m((delegate*<void>)(&Module1.aja));
	}

	[SpecialName]
	internal unsafe static CRegKey* RegKeyMove(CRegKey* h, CRegKey* key)
	{
		// Uses the same move pattern as HandleMove for a registry key: key is emptied and h takes
		// its value.
		int hKey = *(int*)key;
		*(int*)key = 0;
		*(int*)h = hKey;
		return h;
	}

	internal unsafe static HKEY__* RegKeyDetach(CRegKey* h)
	{
		int result = *(int*)h;
		*(int*)h = 0;
		return (HKEY__*)result;
	}

	internal unsafe static void RegKeyAttach(CRegKey* h, HKEY__* hKey)
	{
		*(int*)h = (int)hKey;
	}

	internal unsafe static void* IndexInfoScalarDelete(CIndexInfo* h, uint p)
	{
		Module1.ard(h);
		// Bit 0 of p decides whether the memory is also freed after Module1.ard runs; h is
		// returned either way.
		if ((p & 1u) != 0u)
		{
			Module1.delete(h);
		}
		return h;
	}

	/// <summary>
	/// Zeroes the first 24 bytes of the status structure with three 8-byte writes.
	/// </summary>
	internal unsafe static CFileStatus* FileStatusConstruct(CFileStatus* h)
	{
		*(long*)h = 0L;
		*(long*)((byte*)h + 8L) = 0L;
		*(long*)((byte*)h + 16L) = 0L;
		return h;
	}

	internal unsafe static BARCODE_INFO* BarcodeInfoConstruct(BARCODE_INFO* h)
	{
		// BARCODE_INFO holds an int at offset 0 and a string handle at offset 4, 8 bytes per
		// element; only the string part is set up here.
		Module1.ara((StringHandle*)((byte*)h + 4L));
		return h;
	}

	internal unsafe static void BarcodeInfoDestruct(BARCODE_INFO* h)
	{
		Module1.arb((StringHandle*)((byte*)h + 4L));
	}

	internal unsafe static BARCODE_INFO* BarcodeInfoCopy(BARCODE_INFO* h, BARCODE_INFO* p)
	{
		*(int*)h = *(int*)p;
		// The int is copied directly, and the string handle is passed to Module1.ayl.
		Module1.ayl((StringHandle*)((byte*)h + 4L), (StringHandle*)((byte*)p + 4L));
		return h;
	}

	internal unsafe static void HashMapSetAt(HashMap* h, char* key, short newValue)
	{
		*Module1.apk(h, key) = newValue;
	}

	internal unsafe static int IntArrayGetSize(IntArray* h)
	{
		return *(int*)((byte*)h + 8L);
	}

	internal unsafe static int* IntArrayElementAt(IntArray* h, int nIndex)
	{
		int* result;
		// A valid index gives buffer + 4 * index; for example, index 3 on a buffer at 1000 gives
		// 1012. An out-of-range index throws.
		if (nIndex >= 0 && nIndex < *(int*)((byte*)h + 8L))
		{
			result = (int*)(nIndex * 4 + *(int*)((byte*)h + 4L));
		}
		else
		{
			Module1.AfxThrowInvalidArgException();
			result = null;
		}
		return result;
	}

	internal unsafe static int IntArrayAppend(IntArray* h, IntArray* src)
	{
		// Appending an array to itself is rejected before anything is resized.
		if (h == src)
		{
			Module1.AfxThrowInvalidArgException();
		}
		// The old size is captured before Module1.apn grows h to the old count plus the source
		// count. The buffer pointer is read only after that growth, and the source ints land right
		// after the old elements. For example, h with 3 and src with 2 grows to 5, fills slots 3
		// and 4, and returns 3.
		int nOldSize = *(int*)((byte*)h + 8L);
		Module1.apn(h, nOldSize + *(int*)((byte*)src + 8L), -1);
		int* pDest = (int*)(nOldSize * 4 + *(int*)((byte*)h + 4L));
		int nCount = *(int*)((byte*)src + 8L);
		int* pSrc = (int*)(*(int*)((byte*)src + 4L));
		if (nCount != 0)
		{
			if (pDest == null || pSrc == null)
			{
				Module1.AfxThrowInvalidArgException();
			}
			do
			{
				nCount--;
				*pDest = *pSrc;
				pDest++;
				pSrc++;
			}
			while (nCount != 0);
		}
		return nOldSize;
	}

	internal unsafe static void IntArrayCopy(IntArray* h, IntArray* src)
	{
		// Copying onto itself does nothing. Otherwise h is sized to the source count and the ints
		// are copied one by one from the start.
		if (h != src)
		{
			Module1.apn(h, *(int*)((byte*)src + 8L), -1);
			int nCount = *(int*)((byte*)src + 8L);
			int* pSrc = (int*)(*(int*)((byte*)src + 4L));
			int* pDest = (int*)(*(int*)((byte*)h + 4L));
			if (nCount != 0)
			{
				if (pDest == null || pSrc == null)
				{
					Module1.AfxThrowInvalidArgException();
				}
				do
				{
					nCount--;
					*pDest = *pSrc;
					pDest++;
					pSrc++;
				}
				while (nCount != 0);
			}
		}
	}

	internal unsafe static void IntArraySerialize(IntArray* h, CArchive* p)
	{
		// A clear bit 0 at offset 24 means storing (see ArchiveIsStoring), and the count is
		// written through Module1.ase. When loading, the count from Module1.asd resizes h first,
		// so SerializeInts fills a buffer of the right size.
		if ((*(int*)((byte*)p + 24L) & 1) == 0)
		{
			Module1.ase(p, (uint)(*(int*)((byte*)h + 8L)));
		}
		else
		{
			Module1.apn(h, (int)Module1.asd(p), -1);
		}
		Module1.SerializeInts(p, (int*)(*(int*)((byte*)h + 4L)), *(int*)((byte*)h + 8L));
	}

	internal unsafe static int NameBufferCopy(NameAndPath.NameBuffer* _Dest, char* _Source)
	{
		return Module1.wcscpy_s((char*)_Dest, 64u, _Source);
	}

	internal unsafe static int PathBufferCopy(NameAndPath.PathBuffer* _Dest, char* _Source)
	{
		return Module1.wcscpy_s((char*)_Dest, 260u, _Source);
	}

	internal unsafe static int ElementArrayGetSize(ElementArray* h)
	{
		return *(int*)((byte*)h + 8L);
	}

	internal unsafe static BARCODE_INFO* ElementArrayElementAt(ElementArray* h, int nIndex)
	{
		BARCODE_INFO* result;
		if (nIndex >= 0 && nIndex < *(int*)((byte*)h + 8L))
		{
			// Elements are 8 bytes apart, so index 2 on a buffer at 1000 gives 1016.
			result = (BARCODE_INFO*)(nIndex * 8 + *(int*)((byte*)h + 4L));
		}
		else
		{
			Module1.AfxThrowInvalidArgException();
			result = null;
		}
		return result;
	}

	internal unsafe static void ElementArraySerialize(ElementArray* h, CArchive* p)
	{
		// Follows the same count-first order as IntArraySerialize, with Module1.apq resizing the
		// element array when loading.
		if ((*(int*)((byte*)p + 24L) & 1) == 0)
		{
			Module1.ase(p, (uint)(*(int*)((byte*)h + 8L)));
		}
		else
		{
			Module1.apq(h, (int)Module1.asd(p), -1);
		}
		Module1.SerializeBarcodeInfos(p, (BARCODE_INFO*)(*(int*)((byte*)h + 4L)), *(int*)((byte*)h + 8L));
	}

	internal unsafe static void AssocDestruct(HashMap.CAssoc* h)
	{
		// The key's string handle sits at offset 0 of the association, so releasing it passes h
		// itself.
		Module1.arb((StringHandle*)h);
	}

	internal unsafe static void* BarcodeInfoScalarDelete(BARCODE_INFO* h, uint p)
	{
		// Releases the string at offset 4, then frees the memory only when bit 0 of p is set.
		Module1.arb((StringHandle*)((byte*)h + 4L));
		if ((p & 1u) != 0u)
		{
			Module1.delete(h);
		}
		return h;
	}

	internal unsafe static void PairDestruct(HashMap.CPair* h)
	{
		Module1.arb((StringHandle*)h);
	}

	internal unsafe static void SerializeInts(CArchive* ar, int* pElements, int nCount)
	{
		// A null buffer is accepted only when there is nothing to transfer.
		if (nCount != 0 && pElements == null)
		{
			Module1.AfxThrowInvalidArgException();
		}
		if ((*(int*)((byte*)ar + 24L) & 1) == 0)
		{
			// Elements go out in chunks of at most 536870911 ints, so nChunk * 4 peaks at
			// 2147483644 and cannot overflow the uint. For example, 600000000 ints are sent as
			// 536870911 and then 63129089.
			uint nRemaining = (uint)nCount;
			while (nRemaining > 0u)
			{
				uint nChunk;
				if (nRemaining < 536870911u)
				{
					nChunk = nRemaining;
				}
				else
				{
					nChunk = 536870911u;
				}
				Module1.asg(ar, pElements, nChunk * 4u);
				nRemaining -= nChunk;
				pElements = (int*)((byte*)pElements + nChunk * 4u);
			}
		}
		else
		{
			uint nRemaining = (uint)nCount;
			while (nRemaining > 0u)
			{
				uint nChunk;
				if (nRemaining < 536870911u)
				{
					nChunk = nRemaining;
				}
				else
				{
					nChunk = 536870911u;
				}
				uint nBytes = nChunk * 4u;
				// When loading, a short read from Module1.asf raises an archive exception with
				// code 3 and ends the loop.
				if (Module1.asf(ar, pElements, nBytes) != nBytes)
				{
					Module1.AfxThrowArchiveException(3, 0);
					break;
				}
				nRemaining -= nChunk;
				pElements = (int*)((byte*)pElements + nBytes);
			}
		}
	}

	internal unsafe static void SerializeShorts(CArchive* ar, short* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			Module1.AfxThrowInvalidArgException();
		}
		if ((*(int*)((byte*)ar + 24L) & 1) == 0)
		{
			// Uses the same scheme as SerializeInts with 2-byte elements; the cap of 1073741823
			// keeps nChunk * 2 at most 2147483646.
			uint nRemaining = (uint)nCount;
			while (nRemaining > 0u)
			{
				uint nChunk;
				if (nRemaining < 1073741823u)
				{
					nChunk = nRemaining;
				}
				else
				{
					nChunk = 1073741823u;
				}
				Module1.asg(ar, pElements, nChunk * 2u);
				nRemaining -= nChunk;
				pElements = (short*)((byte*)pElements + nChunk * 2u);
			}
		}
		else
		{
			uint nRemaining = (uint)nCount;
			while (nRemaining > 0u)
			{
				uint nChunk;
				if (nRemaining < 1073741823u)
				{
					nChunk = nRemaining;
				}
				else
				{
					nChunk = 1073741823u;
				}
				uint nBytes = nChunk * 2u;
				if (Module1.asf(ar, pElements, nBytes) != nBytes)
				{
					Module1.AfxThrowArchiveException(3, 0);
					break;
				}
				nRemaining -= nChunk;
				pElements = (short*)((byte*)pElements + nBytes);
			}
		}
	}

	internal unsafe static void CopyInts(int* pDest, int* pSrc, int nCount)
	{
		// A zero count skips the pointer check, so null pointers are allowed for an empty copy;
		// otherwise exactly nCount ints are copied forward.
		if (nCount != 0)
		{
			if (pDest == null || pSrc == null)
			{
				Module1.AfxThrowInvalidArgException();
			}
			do
			{
				nCount--;
				*pDest = *pSrc;
				pDest++;
				pSrc++;
			}
			while (nCount != 0);
		}
	}

	internal unsafe static void SerializeBarcodeInfos(CArchive* ar, BARCODE_INFO* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			Module1.AfxThrowInvalidArgException();
		}
		if ((*(int*)((byte*)ar + 24L) & 1) == 0)
		{
			// Each element goes out as its int and then its string's characters: the string handle
			// at offset 4 holds an address, which means nothing once the archive is loaded.
			uint nRemaining = (uint)nCount;
			while (nRemaining > 0u)
			{
				Module1.asg(ar, pElements, 4u);
				Module1.ArchiveWriteString(ar, (StringHandle*)((byte*)pElements + 4L));
				nRemaining -= 1u;
				pElements = (BARCODE_INFO*)((byte*)pElements + 8L);
			}
		}
		else
		{
			uint nRemaining = (uint)nCount;
			while (nRemaining > 0u)
			{
				// When loading, each element's int must arrive in full before its string is read
				// into the handle at offset 4.
				if (Module1.asf(ar, pElements, 4u) != 4u)
				{
					Module1.AfxThrowArchiveException(3, 0);
					break;
				}
				Module1.ArchiveReadString(ar, (StringHandle*)((byte*)pElements + 4L));
				nRemaining -= 1u;
				pElements = (BARCODE_INFO*)((byte*)pElements + 8L);
			}
		}
	}

	internal unsafe static int CompareKeys(StringHandle* pElement1, char** pElement2)
	{
		if (pElement1 == null || pElement2 == null)
		{
			Module1.AfxThrowInvalidArgException();
		}
		// pElement2 points to a slot holding a 32-bit string address. The result is 1 when
		// Module1.arq reports 0 and 0 otherwise, so it is an equality flag, not an ordering.
		char* pszKey = (char*)(*(int*)pElement2);
		return (Module1.arq(pElement1, pszKey) == 0) ? 1 : 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool StringEquals(StringHandle* str1, char* psz2)
	{
		return Module1.arq(str1, psz2) == 0;
	}

	internal unsafe static HashMap.CAssoc* AssocConstruct(HashMap.CAssoc* h, char* key)
	{
		// The association begins with its string handle, which Module1.ara builds from key.
		Module1.ara((StringHandle*)h, key);
		return h;
	}

	internal unsafe static HashMap.CPair* PairConstruct(HashMap.CPair* h, char* keyval)
	{
		Module1.ara((StringHandle*)h, keyval);
		return h;
	}

	internal unsafe static void ObjectDump(CObject* h, CDumpContext* dc)
	{
	}

	internal unsafe static void ObjectAssertValid(CObject* h)
	{
	}

	internal unsafe static void delete(void* h, void* p)
	{
	}

	internal unsafe static void* @new(uint nSize, void* _Where)
	{
		// Placement form: nSize is ignored and the supplied address is returned unchanged.
		return _Where;
	}

	internal unsafe static void* PlexData(CPlex* h)
	{
		// The payload starts 4 bytes past the start of the block.
		return (byte*)h + 4L;
	}

	internal unsafe static CObject* ObjectConstruct(CObject* h)
	{
		return h;
	}

	internal unsafe static void ObjectSerialize(CObject* h, CArchive* ar)
	{
	}

	internal unsafe static void ObjectDestruct(CObject* h)
	{
	}

	internal unsafe static void ArchiveEnsureRead(CArchive* h, void* lpBuf, uint nCount)
	{
		// Throws an archive exception with code 3 unless exactly nCount bytes were read.
		if (Module1.asf(h, lpBuf, nCount) != nCount)
		{
			Module1.AfxThrowArchiveException(3, 0);
		}
	}

	internal unsafe static int ArchiveIsStoring(CArchive* h)
	{
		// Inverts bit 0 of the mode word at offset 24, returning 1 when the bit is clear and 0
		// when it is set.
		return ~*(int*)((byte*)h + 24L) & 1;
	}

	internal unsafe static IAtlStringMgr* GetStringManager()
	{
		return Module1.AfxGetStringManager();
	}

	internal static int AfxCrtErrorCheck(int error)
	{
		// Codes 0 and 80 pass through. Code 12 raises a memory exception, and 22, 34 or any other
		// code raise an invalid-argument exception.
		switch (error)
		{
		case 0:
		case 80:
			return error;
		case 12:
			Module1.AfxThrowMemoryException();
			Module1.AfxThrowInvalidArgException();
			return error;
		case 22:
		case 34:
			Module1.AfxThrowInvalidArgException();
			return error;
		default:
			Module1.AfxThrowInvalidArgException();
			return 0;
		}
	}

	internal unsafe static int StringArrayAdd(CStringArray* h, char* newElement)
	{
		// The new element goes at the index equal to the current size, so an array of 4 receives
		// it at index 4 and 4 is returned.
		int nIndex = *(int*)((byte*)h + 8L);
		Module1.asp(h, nIndex, newElement);
		return nIndex;
	}

	internal unsafe static CTime* TimeConstruct(CTime* h)
	{
		*(long*)h = 0L;
		return h;
	}

	internal unsafe static int StringArrayAdd(CStringArray* h, StringHandle* newElement)
	{
		int nIndex = *(int*)((byte*)h + 8L);
		Module1.asp(h, nIndex, newElement);
		return nIndex;
	}

	internal unsafe static void ExceptionLinkDestruct(AFX_EXCEPTION_LINK* h)
	{
		Module1.AfxTryCleanup();
	}

	internal unsafe static long TimeGetTime(CTime* h)
	{
		return *(long*)h;
	}

	internal unsafe static CTime* TimeSetCurrent(CTime* h)
	{
		*(long*)h = Module1._time64(null);
		return h;
	}

	internal unsafe static CTime* TimeConstruct(CTime* h, long time)
	{
		*(long*)h = time;
		return h;
	}

	internal unsafe static int DeleteFile(char* lpFileName)
	{
		return Module1.DeleteFileW(lpFileName);
	}

	internal unsafe static StringHandle* StringArrayElementAt(CStringArray* h, int nIndex)
	{
		StringHandle* result;
		if (nIndex >= 0 && nIndex < *(int*)((byte*)h + 8L))
		{
			// String handles are 4 bytes each, so index 2 on a buffer at 1000 points at 1008.
			result = (StringHandle*)(nIndex * 4 + *(int*)((byte*)h + 4L));
		}
		else
		{
			Module1.AfxThrowInvalidArgException();
			result = null;
		}
		return result;
	}

	internal unsafe static int StringArrayGetSize(CStringArray* h)
	{
		return *(int*)((byte*)h + 8L);
	}

	internal unsafe static void FreeMemory(void* p)
	{
		Module1.delete(p);
	}

	internal unsafe static void* AllocateMemory(uint nSize)
	{
		return Module1.@new(nSize);
	}

	internal unsafe static void StringArrayRemoveAll(CStringArray* h)
	{
		Module1.ayp(h, 0, -1);
	}

	internal unsafe static void CheckedMemoryCopy(void* _S1, uint _S1max, void* _S2, uint _N)
	{
		// Maps memcpy_s results like AfxCrtErrorCheck: 0 and 80 return normally, and any other
		// result throws.
		switch (Module1.memcpy_s(_S1, _S1max, _S2, _N))
		{
		case 0:
		case 80:
			return;
		case 12:
			Module1.AfxThrowMemoryException();
			Module1.AfxThrowInvalidArgException();
			Module1.AfxThrowInvalidArgException();
			return;
		case 22:
		case 34:
			Module1.AfxThrowInvalidArgException();
			Module1.AfxThrowInvalidArgException();
			return;
		default:
			Module1.AfxThrowInvalidArgException();
			return;
		}
	}

	internal unsafe static int CriticalSectionTerm(CComCriticalSection* h)
	{
		// Deletes the critical section and returns 0 in every case.
		Module1.DeleteCriticalSection((_RTL_CRITICAL_SECTION*)h);
		return 0;
	}

	internal unsafe static void DispatchDriverDestruct(COleDispatchDriver* h)
	{
		Module1.ayz(h);
	}
}
