/*
 * Runs scans against a feeder file and checks how the pages land in the shared document
 * Native.g_document. Feed writes one line per sheet to feeder.txt, where "jam" and "multifeed"
 * lines stand for those events, and each scan call returns the number of pages it added. The
 * constructor opens one profile for each test with multifeed marking and three bean flags set.
 * ProfileFolder clears the document and the error globals before each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELDANEX.ScandAllPRO;
using Xunit;

public class ScanTests : ProfileFolder
{
    private readonly CScandAllApiCli m_cli;

    public ScanTests()
    {
        m_cli = Open("mark_multi_feed_page=1", "scan_continue_flag=1", "write_mode=7", "ocr_log_confirm_flag=1");
    }

    /// <summary>
    /// Scans two pages into an empty document and returns them.
    /// </summary>
    private List<CPageInfo> ScanTwo()
    {
        Feed("sheet", "sheet");
        Assert.Equal(2, m_cli.AddScan(IntPtr.Zero));
        // The document is copied into a list, so later scans can be compared against these page
        // objects.
        return Native.g_document.ToList();
    }

    [Fact]
    public void AddScanAppendsThePages()
    {
        List<CPageInfo> before = ScanTwo();
        Feed("sheet");
        Assert.Equal(1, m_cli.AddScan(IntPtr.Zero));
        Assert.Equal(3, Native.g_document.Count);
        // The first two pages are the same objects as before, and the page indexes are renumbered
        // 0 to 2 over the whole document.
        Assert.Equal(before, Native.g_document.Take(2));
        Assert.Equal(new[] { 0, 1, 2 }, Native.g_document.Select(page => page.m_iPageIndex));
    }

    [Fact]
    public void InsertScanPutsThePagesBeforeTheIndex()
    {
        List<CPageInfo> before = ScanTwo();
        // Nothing is fed again, yet two pages come in, so the feeder file is read afresh on each
        // scan. The new pages go before index 1, which pushes the old second page to the end.
        Assert.Equal(2, m_cli.InsertScan(1, IntPtr.Zero));
        Assert.Equal(4, Native.g_document.Count);
        Assert.Same(before[0], Native.g_document[0]);
        Assert.Same(before[1], Native.g_document[3]);
    }

    [Fact]
    public void ReplaceScanOverwritesFromTheIndexAndGrows()
    {
        List<CPageInfo> before = ScanTwo();
        Feed("sheet", "sheet", "sheet");
        // Three pages from index 1 replace the old second page and add two more: 1 + 3 = 4 pages.
        Assert.Equal(3, m_cli.ReplaceScan(1, IntPtr.Zero));
        Assert.Equal(4, Native.g_document.Count);
        Assert.Same(before[0], Native.g_document[0]);
        Assert.DoesNotContain(before[1], Native.g_document);
    }

    [Fact]
    public unsafe void ScanPutsTheBeansFlagsBack()
    {
        ScanTwo();
        CExtendBatchBean* pBean = Bean(m_cli);
        // The profile's values for these flags are the same after a scan as before it.
        Assert.Equal((1, 7, 1), (pBean->scan_continue_flag, pBean->write_mode, pBean->ocr_log_confirm_flag));
    }

    [Fact]
    public void JamKeepsThePagesBeforeItAndHoldsErrorCodeOneUntilCleared()
    {
        Feed("sheet", "jam", "sheet");
        // Only the sheet before the jam is scanned. The error code stays 1, even after the global
        // is set to 3, until ClearErrorCode.
        Assert.Equal(1, m_cli.AddScan(IntPtr.Zero));
        Assert.Single(Native.g_document);
        Native.g_iErrorCode = 3;
        Assert.Equal(1, m_cli.GetErrorCode());
        m_cli.ClearErrorCode();
        Assert.Equal(0, m_cli.GetErrorCode());
    }

    [Fact]
    public void EmptyFeederScansNothing()
    {
        Feed();
        Assert.Equal(0, m_cli.AddScan(IntPtr.Zero));
        Assert.Equal(Native.ERROR_NO_PAPER, m_cli.GetErrorCode());
        Assert.Empty(Native.g_document);
    }

    [Fact]
    public void IndexOutsideTheDocumentIsRefused()
    {
        ScanTwo();
        // Index 2 equals the page count and is refused for insertion, as is -1 for replacement;
        // the document keeps its two pages.
        Assert.Equal(0, m_cli.InsertScan(2, IntPtr.Zero));
        Assert.Equal(0, m_cli.ReplaceScan(-1, IntPtr.Zero));
        Assert.NotEqual(0, m_cli.Unmark(2));
        Assert.Equal(Native.ERROR_PAGE_INDEX, m_cli.GetErrorCode());
        Assert.Equal(2, Native.g_document.Count);
    }

    [Fact]
    public void MultifeedPageIsMarkedOnlyWhenTheProfileSaysSo()
    {
        Feed("sheet", "multifeed");
        m_cli.AddScan(IntPtr.Zero);
        m_cli.SetDoMarkMultifeed(false);
        m_cli.AddScan(IntPtr.Zero);
        // The first scan marks the multifeed sheet because the profile sets mark_multi_feed_page.
        // The second scan of the same two sheets, with marking off, marks neither.
        Assert.Equal(new[] { 0, 1, 0, 0 }, Native.g_document.Select(page => page.m_iMarkState));
    }

    [Fact]
    public void UnmarkClearsOnePageAndUnmarkAllEveryPage()
    {
        Feed("multifeed", "multifeed", "multifeed");
        m_cli.AddScan(IntPtr.Zero);
        // Unmark returns 0 on success and leaves the other marked pages as they were.
        Assert.Equal(0, m_cli.Unmark(1));
        Assert.Equal(new[] { 1, 0, 1 }, Native.g_document.Select(page => page.m_iMarkState));
        Assert.Equal(0, m_cli.UnmarkAll());
        Assert.All(Native.g_document, page => Assert.Equal(0, page.m_iMarkState));
    }
}
