namespace TELDANEX.ScandAllPRO
{
	/// <summary>
	/// One public paper code and the driver's value for it. A map is a run of entries that ends
	/// with code 0.
	/// </summary>
	internal struct PaperMapEntry
	{
		public short m_nCode;

		public int m_iValue;
	}
}
