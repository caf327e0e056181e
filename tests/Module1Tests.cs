/*
 * xUnit tests that call Module1's native helpers directly through pointers: int, string and
 * element arrays, string handles, a hash map, archive serialization, bounded copies, file deletion
 * and time. Each test builds zeroed native objects with New, fills them through Module1 calls and
 * checks the results through the same calls. Some checks read raw fields at fixed byte offsets.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ATL;
using Xunit;

public unsafe class Module1Tests
{
    /// <summary>
    /// Zeroed native memory for one T, as the native side's constructors find it.
    /// </summary>
    private static T* New<T>() where T : unmanaged
    {
        // The memory is cleared right after allocation, so every field starts at zero before any
        // Module1 call sees it.
        T* p = (T*)Module1.@new((uint)sizeof(T));
        NativeMemory.Clear(p, (nuint)sizeof(T));
        return p;
    }

    private static IntArray* Ints(params int[] values)
    {
        IntArray* array = New<IntArray>();
        // apn with the value count sizes the array. The test below shows that new slots read 0.
        Module1.apn(array, values.Length, -1);
        for (int i = 0; i < values.Length; i++)
        {
            *Module1.IntArrayElementAt(array, i) = values[i];
        }
        return array;
    }

    private static int[] Values(IntArray* array)
    {
        // The span covers GetSize ints starting at element 0, and ToArray copies them, so the
        // result stays valid if the array grows later.
        return new Span<int>(Module1.IntArrayElementAt(array, 0), Module1.IntArrayGetSize(array)).ToArray();
    }

    [Fact]
    public void IntArraysAppendAndCopyAcrossGrowth()
    {
        IntArray* array = Ints(1, 2, 3);
        // IntArrayAppend returns the index where the appended values begin, here 3, the old size.
        Assert.Equal(3, Module1.IntArrayAppend(array, Ints(4, 5, 6, 7, 8)));
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, Values(array));
        Module1.IntArrayCopy(array, Ints(9));
        Assert.Equal(new[] { 9 }, Values(array));
        Module1.apn(array, 3, -1);
        Assert.Equal(new[] { 9, 0, 0 }, Values(array));
        // Index 3 is one past the end of the three-element array.
        Assert.Throws<ArgumentException>(() => Module1.IntArrayElementAt(array, 3));
        // Appending an array to itself is refused with ArgumentException.
        Assert.Throws<ArgumentException>(() => Module1.IntArrayAppend(array, array));
    }

    [Fact]
    public void StringArraysOwnTheirCopies()
    {
        CStringArray* array = New<CStringArray>();
        StringHandle text;
        fixed (char* psz = "second")
        {
            Module1.ara(&text, psz);
            // A null string still adds an element, at index 0, and it reads back as empty.
            Assert.Equal(0, Module1.StringArrayAdd(array, (char*)null));
        }
        Assert.Equal(1, Module1.StringArrayAdd(array, &text));
        // After this call on text, element 1 must still read "second".
        Module1.arb(&text);
        Module1.asp(array, 1, Module1.StringArrayElementAt(array, 1));
        fixed (char* psz = "fourth")
        {
            // Setting index 3 on a two-element array grows it to four and leaves index 2 empty.
            Module1.asp(array, 3, psz);
            Assert.True(Module1.StringEquals(Module1.StringArrayElementAt(array, 3), psz));
        }
        Assert.Equal(4, Module1.StringArrayGetSize(array));
        Assert.Equal(new[] { "", "second", "", "fourth" }, new[] { 0, 1, 2, 3 }.Select(i => new string(Native.GetString(Module1.StringArrayElementAt(array, i)))));
        CIndexInfo* info = (CIndexInfo*)Module1.@new((uint)sizeof(CIndexInfo));
        *(CStringArray*)info = *array;
        Module1.IndexInfoScalarDelete(info, 1);
        Assert.Equal(0, Module1.StringArrayGetSize((CStringArray*)info));
    }

    [Fact]
    public void StringsCompareOrdinally()
    {
        StringHandle text, copy;
        fixed (char* psz = "abc")
        {
            Module1.ara(&text, psz);
        }
        StringHandle.CopyFrom(&copy, &text);
        StringHandle.Release(&text);
        fixed (char* pszLess = "abb", pszMore = "abcd", pszEmpty = "")
        {
            // The comparison is ordinal: "abc" sorts after "abb" and before "abcd", which extends
            // it.
            Assert.True(Module1.arq(&copy, pszLess) > 0 && Module1.arq(&copy, pszMore) < 0);
            // After Release, text compares equal both to the empty string and to null.
            Assert.True(Module1.StringEquals(&text, pszEmpty) && Module1.StringEquals(&text, null));
        }
        // Passing copy as both arguments must leave its text unchanged.
        Module1.ayl(&copy, &copy);
        Assert.Equal("abc", new string(Native.GetString(&copy)));
    }

    [Fact]
    public void MapSetAtAddsAKeyOnceAndUpdatesIt()
    {
        HashMap* map = New<HashMap>();
        fixed (char* pszA = "A4", pszB = "A4 ", pszC = "A4")
        {
            Module1.HashMapSetAt(map, pszA, 1);
            Module1.HashMapSetAt(map, pszB, 2);
            Module1.HashMapSetAt(map, pszC, 3);
            // The int at byte 12 is read as the entry count. It must be 2 because the third call
            // reuses "A4" and only updates it, while the trailing space keeps "A4 " a separate
            // key.
            Assert.Equal(2, *(int*)((byte*)map + 12));
            Assert.Equal(3, *Module1.apk(map, pszA));
            Assert.Equal(2, *Module1.apk(map, pszB));
        }
    }

    [Fact]
    public void ArchiveRoundTripsArraysAndRefusesShortReads()
    {
        CArchive* archive = New<CArchive>();
        int[] values = new int[70000];
        // The first and last values are nonzero, so a truncated or shifted read fails the
        // comparison.
        values[0] = 1;
        values[69999] = -1;
        IntArray* stored = Ints(values);
        Module1.IntArraySerialize(stored, archive);
        ElementArray* barcodes = New<ElementArray>();
        Module1.apq(barcodes, 2, -1);
        *(int*)Module1.ElementArrayElementAt(barcodes, 1) = 128;
        // Element 1 holds an int at offset 0 and a StringHandle at offset 4.
        StringHandle* code = (StringHandle*)((byte*)Module1.ElementArrayElementAt(barcodes, 1) + 4);
        fixed (char* psz = "CODE")
        {
            Module1.ara(code, psz);
        }
        Module1.ElementArraySerialize(barcodes, archive);
        // The text changes after writing, yet the read-back must still give "CODE", so the archive
        // kept what was there when it was serialized.
        fixed (char* psz = "EDIT")
        {
            Module1.arb(code);
            Module1.ara(code, psz);
        }

        *(int*)((byte*)archive + 8) = *(int*)((byte*)archive + 4);
        *(int*)((byte*)archive + 4) = *(int*)archive;
        *(int*)((byte*)archive + 24) = 1;
        // The three writes above turn the archive from writing to reading over the same data,
        // after which ArchiveIsStoring must report 0.
        Assert.Equal(0, Module1.ArchiveIsStoring(archive));
        IntArray* loaded = New<IntArray>();
        Module1.IntArraySerialize(loaded, archive);
        Assert.Equal(values, Values(loaded));
        ElementArray* loadedBarcodes = New<ElementArray>();
        Module1.ElementArraySerialize(loadedBarcodes, archive);
        Assert.Equal(128, *(int*)Module1.ElementArrayElementAt(loadedBarcodes, 1));
        fixed (char* psz = "CODE")
        {
            Assert.Equal(0, Module1.arq((StringHandle*)((byte*)Module1.ElementArrayElementAt(loadedBarcodes, 1) + 4), psz));
        }
        short* s = New<short>();
        // Everything written has already been read, so asking for one more short throws
        // IOException.
        Assert.Throws<IOException>(() => Module1.SerializeShorts(archive, s, 1));
    }

    [Fact]
    public void CopiesReportTheRuntimesErrorCodes()
    {
        NameAndPath* names = New<NameAndPath>();
        fixed (char* pszShort = "scan", pszLong = new string('x', 64))
        {
            Assert.Equal(0, Module1.NameBufferCopy(&names->Name, pszShort));
            // 64 characters do not fit the name buffer, which reports 34. The path buffer takes
            // all 64.
            Assert.Equal(34, Module1.NameBufferCopy(&names->Name, pszLong));
            Assert.Equal(0, Module1.PathBufferCopy(&names->Path, pszLong));
            Assert.Equal(64, new string((char*)&names->Path).Length);
        }
        long* source = New<long>(), target = New<long>();
        *source = 42;
        Module1.CheckedMemoryCopy(target, 8, source, 8);
        Assert.Equal(42, *target);
        // A destination size smaller than the count throws, and the target is then 0 rather than
        // keeping 42.
        Assert.Throws<ArgumentException>(() => Module1.CheckedMemoryCopy(target, 4, source, 8));
        Assert.Equal(0, *target);
        // A code of 80 comes back unchanged, while 12 raises OutOfMemoryException.
        Assert.Equal(80, Module1.AfxCrtErrorCheck(80));
        Assert.Throws<OutOfMemoryException>(() => Module1.AfxCrtErrorCheck(12));
    }

    [Fact]
    public void DeleteFileAnswersWhetherItDeleted()
    {
        string strPath = Path.GetTempFileName();
        fixed (char* psz = strPath)
        {
            // The first call deletes the temp file and returns 1. The second finds nothing to
            // delete and returns 0.
            Assert.Equal(1, Module1.DeleteFile(psz));
            Assert.Equal(0, Module1.DeleteFile(psz));
        }
    }

    [Fact]
    public void TimeIsSecondsSince1970()
    {
        CTime* time = Module1.TimeConstruct(New<CTime>());
        Module1.TimeSetCurrent(time);
        // The stored time may lag UtcNow by up to 5 seconds but must never be ahead of it.
        Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - Module1.TimeGetTime(time), 0, 5);
    }
}
