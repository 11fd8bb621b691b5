namespace Evritra.TELREVEX.IA.XML
{
	/// <summary>
	/// Summary description for XMLCHK.
	/// </summary>
	public class XMLCHK
	{
		/// <summary>
		/// Holds one CHK value and where it came from. An empty TableName marks a CHK placed
		/// directly under its SECTION.
		/// </summary>
		private string strSectionName;
		private string strTableName;
		private string strCHK;

		/// <summary>
		/// All three start as empty strings, so the comparison code can call Trim and ToLower on an
		/// unset entry without a null check.
		/// </summary>
		public XMLCHK()
		{
			strSectionName = "";
			strTableName = "";
			strCHK = "";
		}
		/// <summary>
		/// SectionName
		/// </summary>
		public string SectionName
		{
			get
			{
				return this.strSectionName;
			}
			set
			{
				this.strSectionName = value;
			}
		}

		/// <summary>
		/// TableName
		/// </summary>
		public string TableName
		{
			get
			{
				return this.strTableName;
			}
			set
			{
				this.strTableName = value;
			}
		}

		/// <summary>
		/// CHK
		/// </summary>
		public string CHK
		{
			get
			{
				return this.strCHK;
			}
			set
			{
				this.strCHK = value;
			}
		}

	}
}
