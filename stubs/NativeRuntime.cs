// Stand-in for the C runtime, Win32, COM and MFC functions that Module1 calls. The MFC throws
// become .NET exceptions; there is no COM here, so a VARIANT holding an interface or an array is
// refused as a bad type.
using System;
using System.IO;
using System.Runtime.InteropServices;
using ATL;

internal partial class Module1
{
	private const int EINVAL = 22, ERANGE = 34;

	private unsafe static IAtlStringMgr* s_pStringManager;

	/// <summary>
	/// Copies src with its terminator into a buffer of nSize wide characters. A null buffer or
	/// source gives EINVAL and one too small gives ERANGE, both leaving the buffer empty.
	/// </summary>
	internal unsafe static int wcscpy_s(char* dest, uint nSize, char* src)
	{
		if (dest == null || nSize == 0u)
		{
			return EINVAL;
		}
		int nLength = MemoryMarshal.CreateReadOnlySpanFromNullTerminated(src).Length;
		if (src == null || nLength >= nSize)
		{
			*dest = '\0';
			return src == null ? EINVAL : ERANGE;
		}
		Buffer.MemoryCopy(src, dest, nSize * 2L, (nLength + 1) * 2L);
		return 0;
	}

	/// <summary>
	/// Copies nCount bytes. A null destination gives EINVAL; a null source (EINVAL) or a
	/// destination smaller than nCount (ERANGE) clears the destination.
	/// </summary>
	internal unsafe static int memcpy_s(void* dest, uint nDestSize, void* src, uint nCount)
	{
		if (nCount == 0u)
		{
			return 0;
		}
		if (dest == null)
		{
			return EINVAL;
		}
		if (src == null || nDestSize < nCount)
		{
			NativeMemory.Clear(dest, nDestSize);
			return src == null ? EINVAL : ERANGE;
		}
		Buffer.MemoryCopy(src, dest, nDestSize, nCount);
		return 0;
	}

	/// <summary>
	/// Deletes the file: 1 when it was deleted, 0 when it could not be.
	/// </summary>
	internal unsafe static int DeleteFileW(char* lpFileName)
	{
		string strPath = new string(lpFileName);
		try
		{
			if (!File.Exists(strPath))
			{
				return 0;
			}
			File.Delete(strPath);
			return 1;
		}
		catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
		{
			return 0;
		}
	}

	/// <summary>
	/// Seconds since 1970 (UTC), also stored in *pTime when it is not null.
	/// </summary>
	internal unsafe static long _time64(long* pTime)
	{
		long lNow = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		if (pTime != null)
		{
			*pTime = lNow;
		}
		return lNow;
	}

	/// <summary>
	/// Runs the function when the process exits.
	/// </summary>
	internal unsafe static int _atexit_m(delegate*<void> pfn)
	{
		nint pfnExit = (nint)pfn;
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => ((delegate*<void>)pfnExit)();
		return 0;
	}

	/// <summary>
	/// Releases the managed class factories at exit. No class factory is registered here, so there
	/// is nothing to release.
	/// </summary>
	internal static void aja()
	{
	}

	/// <summary>
	/// The destructor of COleDispatchDriver: lets go of the dispatch pointer.
	/// </summary>
	internal unsafe static void ayz(COleDispatchDriver* h)
	{
		*(int*)h = 0;
	}

	internal unsafe static void VariantInit(tagVARIANT* pvarg)
	{
		*(ushort*)pvarg = 0;
	}

	/// <summary>
	/// Frees the destination's string, then copies the source; a string is copied into a new
	/// BSTR (a 4-byte byte length before the characters). Returns DISP_E_BADVARTYPE for an
	/// interface, record or array, which need COM.
	/// </summary>
	internal unsafe static int VariantCopy(tagVARIANT* pvargDest, tagVARIANT* pvargSrc)
	{
		const ushort VT_BSTR = 8, VT_DISPATCH = 9, VT_UNKNOWN = 13, VT_RECORD = 36, VT_ARRAY = 0x2000;
		ushort vt = *(ushort*)pvargSrc;
		if ((vt & VT_ARRAY) != 0 || (vt & 0xFFF) == VT_DISPATCH || (vt & 0xFFF) == VT_UNKNOWN || (vt & 0xFFF) == VT_RECORD)
		{
			return unchecked((int)0x80020008);
		}
		if (pvargDest == pvargSrc)
		{
			return 0;
		}
		int* pDestBstr = (int*)((byte*)pvargDest + 8);
		if (*(ushort*)pvargDest == VT_BSTR && *pDestBstr != 0)
		{
			Module1.delete((byte*)*pDestBstr - 4);
		}
		Buffer.MemoryCopy(pvargSrc, pvargDest, 16, 16);
		if (vt == VT_BSTR && *pDestBstr != 0)
		{
			uint nBytes = *(uint*)(*pDestBstr - 4);
			byte* pCopy = (byte*)Module1.@new(nBytes + 6u);
			Buffer.MemoryCopy((byte*)*pDestBstr - 4, pCopy, nBytes + 6u, nBytes + 6u);
			*pDestBstr = (int)(pCopy + 4);
		}
		return 0;
	}

	internal static void _com_issue_error(int hr)
	{
		throw new COMException("COM error", hr);
	}

	/// <summary>
	/// No lock here holds any resource, so deleting one leaves it cleared.
	/// </summary>
	internal unsafe static void DeleteCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection)
	{
		NativeMemory.Clear(lpCriticalSection, 24);
	}

	/// <summary>
	/// The process's one string manager.
	/// </summary>
	internal unsafe static IAtlStringMgr* AfxGetStringManager()
	{
		if (s_pStringManager == null)
		{
			s_pStringManager = (IAtlStringMgr*)Module1.@new(4u);
		}
		return s_pStringManager;
	}

	/// <summary>
	/// .NET unwinds its own exceptions, so there is no exception link to clean up.
	/// </summary>
	internal static void AfxTryCleanup()
	{
	}

	internal static void AfxThrowInvalidArgException()
	{
		throw new ArgumentException("Invalid argument.");
	}

	internal static void AfxThrowMemoryException()
	{
		throw new OutOfMemoryException();
	}

	/// <summary>
	/// Cause 3 is the end of the archive.
	/// </summary>
	internal static void AfxThrowArchiveException(int cause, int lpszArchiveName)
	{
		throw new IOException("Archive exception, cause " + cause + ".");
	}
}
