namespace TELDANEX.ScandAllPRO
{
	/// <summary>
	/// Holds one page's record: its index, file path, separator index, mark state, barcode and zone
	/// text, stream counter and page side.
	/// </summary>
	public class CPageInfo
	{
		public int m_iPageIndex;

		public string m_strFilePath;

		public int m_iSeparatorIndex;

		public int m_iMarkState;

		public string m_strBarcodeString;

		public string m_strZoneocrString;

		public int m_iStreamCounter;

		public string m_strPageSide;

		public CPageInfo()
		{
			// Index fields start at -1, and the string fields start empty.
			this.m_iPageIndex = -1;
			this.m_strFilePath = "";
			this.m_iSeparatorIndex = -1;
			// The mark state starts at 0, the stream counter at 1 and the page side at F.
			this.m_iMarkState = 0;
			this.m_strBarcodeString = "";
			this.m_strZoneocrString = "";
			this.m_iStreamCounter = 1;
			this.m_strPageSide = "F";
		}
	}
}
