// Stand-in for the C runtime's operator new and delete. Module1 keeps pointers in 4-byte fields, as
// the x86 original did, so every native allocation comes from one region that is mapped once
// below 2 GB, whatever the process's word size.
using System.Runtime.InteropServices;

internal partial class Module1
{
	private const uint HeapSize = 64u << 20;

	private static readonly object s_heapLock = new object();

	private unsafe static byte* s_pHeapNext;

	private unsafe static byte* s_pHeapEnd;

	/// <summary>
	/// Freed blocks, each linked to the next through the word after its size.
	/// </summary>
	private unsafe static uint* s_pFreeList;

	[DllImport("libc")]
	private static extern nint mmap(nint addr, nuint length, int prot, int flags, int fd, nint offset);

	[DllImport("libc")]
	private static extern int munmap(nint addr, nuint length);

	/// <summary>
	/// Maps the region, readable and writable, private and anonymous, at the first address from
	/// 256 MB up where it fits below 2 GB without replacing another mapping.
	/// </summary>
	private unsafe static void MapHeap()
	{
		const int PROT_READ_WRITE = 3, MAP_PRIVATE_ANONYMOUS = 0x22, MAP_FIXED_NOREPLACE = 0x100000;
		for (nint addr = 0x10000000; addr + HeapSize <= 0x80000000L; addr += (nint)HeapSize)
		{
			nint p = mmap(addr, HeapSize, PROT_READ_WRITE, MAP_PRIVATE_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, 0);
			if (p == addr)
			{
				s_pHeapNext = (byte*)p;
				s_pHeapEnd = (byte*)p + HeapSize;
				return;
			}
			// An older kernel takes the address as a hint only and may map elsewhere.
			if (p != -1)
			{
				munmap(p, HeapSize);
			}
		}
		Module1.AfxThrowMemoryException();
	}

	/// <summary>
	/// Each block has an 8-byte header holding its size, so the memory returned is 8-byte
	/// aligned. A freed block that is large enough is taken before the region is used further.
	/// The memory is not cleared.
	/// </summary>
	internal unsafe static void* @new(uint nSize)
	{
		nSize = nSize == 0u ? 8u : (nSize + 7u) & ~7u;
		lock (s_heapLock)
		{
			uint* pPrev = null;
			for (uint* pBlock = s_pFreeList; pBlock != null; pPrev = pBlock, pBlock = (uint*)pBlock[1])
			{
				if (pBlock[0] >= nSize)
				{
					if (pPrev == null)
					{
						s_pFreeList = (uint*)pBlock[1];
					}
					else
					{
						pPrev[1] = pBlock[1];
					}
					return pBlock + 2;
				}
			}
			if (s_pHeapEnd == null)
			{
				MapHeap();
			}
			if (nSize == 0u || nSize > (ulong)(s_pHeapEnd - s_pHeapNext) - 8ul)
			{
				Module1.AfxThrowMemoryException();
			}
			uint* pNew = (uint*)s_pHeapNext;
			pNew[0] = nSize;
			s_pHeapNext += nSize + 8u;
			return pNew + 2;
		}
	}

	/// <summary>
	/// Puts the block back on the free list; a null pointer is ignored.
	/// </summary>
	internal unsafe static void delete(void* p)
	{
		if (p == null)
		{
			return;
		}
		lock (s_heapLock)
		{
			uint* pBlock = (uint*)p - 2;
			pBlock[1] = (uint)s_pFreeList;
			s_pFreeList = pBlock;
		}
	}
}
