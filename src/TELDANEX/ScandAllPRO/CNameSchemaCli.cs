/*
 * Stores a file-naming schema: 13 short index fields, document-counter, page-counter and date-time
 * settings, four text parts and a file name. The constructor gives all of them defaults.
 */
namespace TELDANEX.ScandAllPRO
{
	public class CNameSchemaCli
	{
		/// <summary>
		/// Equals the count of short m_nIdx fields (13), so it must be kept in step with them.
		/// </summary>
		public static int SCHEMA_KIND_NUM = 13;

		public short m_nIdxDocCounter;

		public short m_nIdxSepFolder;

		public short m_nIdxStr1;

		public short m_nIdxStr2;

		public short m_nIdxStr3;

		public short m_nIdxStr4;

		public short m_nIdxDateTime;

		public short m_nIdxPageCounter;

		public short m_nIdxSeparator;

		public short m_nIdxRecognizeBarcode;

		public short m_nIdxZoneOcr;

		public short m_nIdxStreamCounter;

		public short m_nIdxPageSide;

		/// <summary>
		/// The document counter starts at value 1 with at least 1 digit and no auto-update; the
		/// page counter fields below get matching defaults.
		/// </summary>
		public int m_iDcStartingValue;

		public int m_iDcMinDigit;

		public bool m_bDcStartingValueAutoUpdate;

		public int m_iPcStartingValue;

		public int m_iPcMinDigit;

		public bool m_bPcStartingValueAutoUpdate;

		public bool m_bPcLinkingImprinter;

		public bool m_bPcStartingValueDigitsFix;

		/// <summary>
		/// The date-time format and separator both start at 0, with no time added.
		/// </summary>
		public short m_nDtFormat;

		public short m_nDtSeparator;

		public bool m_bDtAddTime;

		public string m_strStr1;

		public string m_strStr2;

		public string m_strStr3;

		public string m_strStr4;

		public string m_strFileName;

		public CNameSchemaCli()
		{
			this.m_nIdxDocCounter = -1;
			this.m_nIdxSepFolder = -1;
			this.m_nIdxStr1 = -1;
			this.m_nIdxStr2 = -1;
			this.m_nIdxStr3 = -1;
			this.m_nIdxStr4 = -1;
			this.m_nIdxDateTime = -1;
			this.m_nIdxPageCounter = -1;
			this.m_nIdxSeparator = -1;
			this.m_nIdxRecognizeBarcode = -1;
			this.m_nIdxZoneOcr = -1;
			this.m_nIdxStreamCounter = -1;
			this.m_nIdxPageSide = -1;
			this.m_iDcStartingValue = 1;
			this.m_iDcMinDigit = 1;
			this.m_bDcStartingValueAutoUpdate = false;
			this.m_iPcStartingValue = 1;
			this.m_iPcMinDigit = 1;
			this.m_bPcStartingValueAutoUpdate = false;
			this.m_bPcLinkingImprinter = false;
			this.m_bPcStartingValueDigitsFix = false;
			this.m_nDtFormat = 0;
			this.m_nDtSeparator = 0;
			this.m_bDtAddTime = false;
			// The first text part defaults to image, the other three to placeholders, and the file
			// name to empty.
			this.m_strStr1 = "image";
			this.m_strStr2 = "string2";
			this.m_strStr3 = "string3";
			this.m_strStr4 = "string4";
			this.m_strFileName = "";
		}
	}
}
