/*
 * Holds one indexing configuration as 28 short index fields plus four text fields. The constructor
 * starts every index at -1 and each text at a placeholder. The class only stores data and has no
 * methods beyond its constructor.
 */
namespace TELDANEX.ScandAllPRO
{
	public class CIndexingInfoItem
	{
		/// <summary>
		/// Equals the number of short m_nldx fields declared below (28). Adding or removing one of
		/// those fields leaves this value out of step unless it is updated too.
		/// </summary>
		public static int INDEX_KIND_NUM = 28;

		public short m_nldxJobSepNo;

		public short m_nldxNumPage;

		public short m_nldxPageInDocument;

		public short m_nldxPageCounter;

		public short m_nldxActualPageNumber;

		public short m_nldxDateAndTime;

		public short m_nldxComputerName;

		public short m_nldxUserName;

		public short m_nldxFullFilePath;

		public short m_nldxFileName;

		public short m_nldxFolderName;

		public short m_nldxBatchFolderName;

		public short m_nldxBatchProfileName;

		public short m_nldxScannerName;

		public short m_nldxResolution;

		public short m_nldxWidth;

		public short m_nldxHeight;

		public short m_nldxPixelType;

		public short m_nldxBarcode;

		public short m_nldxBarcodeType;

		public short m_nldxZoneOcr;

		public short m_nldxMarkUser;

		public short m_nldxMarkMultifeed;

		public short m_nldxMarkAIQC;

		public short m_nldxString1;

		public short m_nldxString2;

		public short m_nldxString3;

		public short m_nldxString4;

		/// <summary>
		/// Four text values whose names line up with m_nldxString1 to m_nldxString4.
		/// </summary>
		public string m_strldxString1;

		public string m_strldxString2;

		public string m_strldxString3;

		public string m_strldxString4;

		/// <summary>
		/// All 28 index fields start at -1, and the four text fields start at string1 through
		/// string4.
		/// </summary>
		public CIndexingInfoItem()
		{
			this.m_nldxJobSepNo = -1;
			this.m_nldxNumPage = -1;
			this.m_nldxPageInDocument = -1;
			this.m_nldxPageCounter = -1;
			this.m_nldxActualPageNumber = -1;
			this.m_nldxDateAndTime = -1;
			this.m_nldxComputerName = -1;
			this.m_nldxUserName = -1;
			this.m_nldxFullFilePath = -1;
			this.m_nldxFileName = -1;
			this.m_nldxFolderName = -1;
			this.m_nldxBatchFolderName = -1;
			this.m_nldxBatchProfileName = -1;
			this.m_nldxScannerName = -1;
			this.m_nldxResolution = -1;
			this.m_nldxWidth = -1;
			this.m_nldxHeight = -1;
			this.m_nldxPixelType = -1;
			this.m_nldxBarcode = -1;
			this.m_nldxBarcodeType = -1;
			this.m_nldxZoneOcr = -1;
			this.m_nldxMarkUser = -1;
			this.m_nldxMarkMultifeed = -1;
			this.m_nldxMarkAIQC = -1;
			this.m_nldxString1 = -1;
			this.m_nldxString2 = -1;
			this.m_nldxString3 = -1;
			this.m_nldxString4 = -1;
			this.m_strldxString1 = "string1";
			this.m_strldxString2 = "string2";
			this.m_strldxString3 = "string3";
			this.m_strldxString4 = "string4";
		}
	}
}
