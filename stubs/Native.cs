// Stand-in for the scanning application's engine and its scanner. The profile store is a folder
// (BATCH_PROFILE_DIR, else the current directory) holding NAME.txt for profile NAME, in lines
// "member=value" (nested members as batch_bean.resolution). The scanner's feeder is feeder.txt in
// the same folder, one sheet a line: "jam" jams, "multifeed" is fed with another sheet, anything
// else is a plain sheet. The open document is a list of pages.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using ATL;
using TELDANEX.ScandAllPRO;

internal static class Native
{
	/// <summary>
	/// g_iErrorCode: the feeder had no sheet.
	/// </summary>
	internal const int ERROR_NO_PAPER = 2;

	/// <summary>
	/// g_iErrorCode: a page index outside the open document.
	/// </summary>
	internal const int ERROR_PAGE_INDEX = 3;

	internal static bool g_bJam;

	internal static int g_iErrorCode;

	/// <summary>
	/// The pages of the open document.
	/// </summary>
	internal static readonly List<CPageInfo> g_document = new List<CPageInfo>();

	private unsafe static char* s_pszEmpty;

	private static string ProfileFolder => Environment.GetEnvironmentVariable("BATCH_PROFILE_DIR") ?? "";

	/// <summary>
	/// The file of profile strName in the store.
	/// </summary>
	private static string ProfilePath(string strName) => Path.Combine(ProfileFolder, strName + ".txt");

	/// <summary>
	/// The string's buffer, or an empty string for the empty handle.
	/// </summary>
	internal unsafe static char* GetString(StringHandle* h)
	{
		char* psz = (char*)*(int*)h;
		if (psz == null)
		{
			if (s_pszEmpty == null)
			{
				s_pszEmpty = (char*)Module1.@new(2u);
				*s_pszEmpty = '\0';
			}
			psz = s_pszEmpty;
		}
		return psz;
	}

	internal unsafe static void SetString(StringHandle* h, char* psz)
	{
		Module1.arb(h);
		Module1.ara(h, psz);
	}

	/// <summary>
	/// Fills the bean from the profile's file, every member zero or empty first, and names it.
	/// </summary>
	internal unsafe static void LoadBatchBean(CExtendBatchBean* pBean, char* pszName)
	{
		NativeMemory.Clear(pBean, (nuint)sizeof(CExtendBatchBean));
		string strPath = ProfilePath(new string(pszName));
		string[] lines = File.Exists(strPath) ? File.ReadAllLines(strPath) : Array.Empty<string>();
		foreach (string line in lines)
		{
			int iEquals = line.IndexOf('=');
			if (line.StartsWith("#") || iEquals < 0)
			{
				continue;
			}
			Type type = typeof(CExtendBatchBean);
			byte* p = (byte*)pBean;
			foreach (string strMember in line.Substring(0, iEquals).Trim().Split('.'))
			{
				FieldInfo field = type?.GetField(strMember);
				p += field == null ? 0 : (int)Marshal.OffsetOf(type, strMember);
				type = field?.FieldType;
			}
			string strValue = line.Substring(iEquals + 1);
			if (type == typeof(StringHandle))
			{
				fixed (char* pszValue = strValue)
				{
					SetString((StringHandle*)p, pszValue);
				}
			}
			else if (type == typeof(double))
			{
				*(double*)p = double.Parse(strValue, CultureInfo.InvariantCulture);
			}
			else if (type == typeof(short))
			{
				*(short*)p = short.Parse(strValue, CultureInfo.InvariantCulture);
			}
			else if (type == typeof(int))
			{
				*(int*)p = int.Parse(strValue, CultureInfo.InvariantCulture);
			}
		}
		SetString(&pBean->batch_bean.name, pszName);
	}

	/// <summary>
	/// Releases every string of the bean, nested members included.
	/// </summary>
	internal unsafe static void ReleaseBatchBean(CExtendBatchBean* pBean)
	{
		ReleaseStrings((byte*)pBean, typeof(CExtendBatchBean));
	}

	private unsafe static void ReleaseStrings(byte* p, Type type)
	{
		foreach (FieldInfo field in type.GetFields())
		{
			byte* pMember = p + (int)Marshal.OffsetOf(type, field.Name);
			if (field.FieldType == typeof(StringHandle))
			{
				Module1.arb((StringHandle*)pMember);
			}
			else if (!field.FieldType.IsPrimitive)
			{
				ReleaseStrings(pMember, field.FieldType);
			}
		}
	}

	/// <summary>
	/// Deletes the profile's file from the store.
	/// </summary>
	internal unsafe static void DeleteBatchBean(CBatchBean* pBatchBean)
	{
		File.Delete(ProfilePath(new string(GetString(&pBatchBean->name))));
	}

	/// <summary>
	/// Scans the feeder's sheets into the document as the bean's write mode says: 2 appends, 3
	/// inserts before pageIndex, 4 overwrites from pageIndex on. A jam stops the scan and keeps
	/// the pages before it. Returns the number of pages put into the document.
	/// </summary>
	internal unsafe static int Scan(CExtendBatchBean* pBean, int pageIndex, IntPtr hWnd, int bNotShowImage, short nPaperSupplyStatus)
	{
		string strFeeder = Path.Combine(ProfileFolder, "feeder.txt");
		string[] sheets = File.Exists(strFeeder) ? File.ReadAllLines(strFeeder) : Array.Empty<string>();
		int iWriteMode = pBean->write_mode;
		if (sheets.Length == 0)
		{
			g_iErrorCode = ERROR_NO_PAPER;
			return 0;
		}
		if (iWriteMode != 2 && (pageIndex < 0 || pageIndex >= g_document.Count))
		{
			g_iErrorCode = ERROR_PAGE_INDEX;
			return 0;
		}
		int iPage = iWriteMode == 2 ? g_document.Count : pageIndex;
		int nScanned = 0;
		foreach (string line in sheets)
		{
			string sheet = line.Trim();
			if (sheet == "jam")
			{
				g_bJam = true;
				break;
			}
			CPageInfo page = new CPageInfo();
			page.m_iMarkState = sheet == "multifeed" && pBean->mark_multi_feed_page != 0 ? 1 : 0;
			if (iWriteMode == 4 && iPage < g_document.Count)
			{
				g_document[iPage] = page;
			}
			else
			{
				g_document.Insert(iPage, page);
			}
			iPage++;
			nScanned++;
		}
		for (int i = 0; i < g_document.Count; i++)
		{
			g_document[i].m_iPageIndex = i;
		}
		return nScanned;
	}

	/// <summary>
	/// Clears the mark of one page, or of every page for pageIndex -2 with bOnePage false. Returns
	/// 0, or the error code for a page outside the document.
	/// </summary>
	internal static int DelMark(int pageIndex, bool bOnePage)
	{
		if (!bOnePage && pageIndex == -2)
		{
			g_document.ForEach(page => page.m_iMarkState = 0);
			return 0;
		}
		if (pageIndex < 0 || pageIndex >= g_document.Count)
		{
			g_iErrorCode = ERROR_PAGE_INDEX;
			return g_iErrorCode;
		}
		g_document[pageIndex].m_iMarkState = 0;
		return 0;
	}
}
