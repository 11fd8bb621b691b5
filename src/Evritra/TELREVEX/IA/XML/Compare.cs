/*
 * Checks whether a CHK value stored in one XML document matches the CHK value found at the same
 * place in a second XML document. CompareVersions walks the first document with a forward-only
 * reader and finds the SECTION whose ID equals the section name, plus, when a table name is given,
 * the TABLE with that ID inside it. For each CHK element there it calls GetCHK, which opens the
 * second document, repeats the same search and returns the first CHK text it meets.
 */
using System;
using System.Xml;
using System.Configuration;
using System.Resources;
using Evritra.TELREVEX.IA.XML;

namespace Evritra.TELREVEX.IA.XML
{
	public class Compare
	{
		public Compare()
		{}

		/// <summary>
		/// Returns true when at least one CHK text in the matching section or table equals GetCHK's
		/// result. The flag is never cleared, so one match is enough even if other CHKs differ. An
		/// empty section name, no match, or any exception (written to the console) gives false.
		/// </summary>
		public bool  CompareVersions(string strSectionName,string strTableName,int intVersion1,int intVersion2)
		{
			XmlTextReader xtr = null;
			try
			{
				bool blnResult = false;
				if(strSectionName.Trim() != "")
				{					
					string strXMLFileName = ConfigurationSettings.AppSettings["MetaDataFileName"];

					xtr = new XmlTextReader("d:\\" + "IBM_2668H2U_99C4089_12350415" +".XML");
					xtr.XmlResolver = null;
					xtr.Read();
					while (xtr.Read())
					{
						if (xtr.NodeType == XmlNodeType.Element && xtr.Name.Trim() == "SECTION" && xtr.GetAttribute("ID").Trim() == strSectionName.Trim())//find the section
						{
							if (strTableName.Trim() != "")
							{
								// Scans forward inside the matched section, and the next SECTION
								// start tag ends this search. The outer loop then continues from
								// the node after it, looking for another section with the same ID.
								while(xtr.Read())
								{
									if (xtr.NodeType == XmlNodeType.Element)
									{
										if(xtr.Name.Trim()=="SECTION") break;
										if(xtr.Name.Trim()=="TABLE" && xtr.GetAttribute("ID").Trim() == strTableName.Trim())
										{
											// Only CHK elements before the TABLE end tag, or
											// before a nested TABLE start tag, are compared.
											while(xtr.Read())
											{
												if (xtr.NodeType == XmlNodeType.EndElement && xtr.Name.Trim()=="TABLE") break;
												if (xtr.NodeType == XmlNodeType.Element)
												{
													if(xtr.Name.Trim()=="TABLE") break;
													if(xtr.Name.Trim()=="CHK")
													{																												
														if(xtr.ReadString() == this.GetCHK(strSectionName, strTableName, intVersion2))
															blnResult = true;
													}
												}		
											}
										}
									}									
								}
								continue;
							}
							// With no table name, every CHK up to the next SECTION start tag is
							// compared, including those inside tables.
							while (xtr.Read()) 
							{
								if (xtr.NodeType == XmlNodeType.Element) 
								{
									if(xtr.Name.Trim()=="SECTION") break;
									if(xtr.Name.Trim()=="CHK")
									{																												
										if(xtr.ReadString() == this.GetCHK(strSectionName, strTableName, intVersion2))
											blnResult = true;
									}
								}		
							}
						}
					}
					xtr.Close();
				}
				return blnResult;
			}
			catch(System.Exception ex)
			{
				System.Console.WriteLine("Error:" + ex.Message);
				return false;
			}
			finally
			{
				if(xtr != null)
				{
					xtr.Close();
				}
			}
		}

		/// <summary>
		/// Returns the untrimmed text of the first CHK found by the same search on the second
		/// document, or an empty string when none is found or reading fails.
		/// </summary>
		private string GetCHK(string strSectionName, string strTableName, int intVersion)
		{
			XmlTextReader xtr = null;
			try
			{
				if(strSectionName.Trim() != "")
				{
					string strXMLFileName = ConfigurationSettings.AppSettings["MetaDataFileName"];

					xtr = new XmlTextReader("d:\\" + "IBM_2668H2U_99C4089_12350415_1" + ".XML");
					xtr.XmlResolver = null;
					xtr.Read();
					while (xtr.Read())
					{
						if (xtr.NodeType == XmlNodeType.Element && xtr.Name.Trim() == "SECTION" && xtr.GetAttribute("ID").Trim() == strSectionName.Trim())//find the section
						{
							if (strTableName.Trim() != "")
							{
								while(xtr.Read())
								{
									if (xtr.NodeType == XmlNodeType.Element)
									{
										if(xtr.Name.Trim()=="SECTION") break;
										if(xtr.Name.Trim()=="TABLE" && xtr.GetAttribute("ID").Trim() == strTableName.Trim())
										{
											while(xtr.Read())
											{
												if (xtr.NodeType == XmlNodeType.EndElement && xtr.Name.Trim()=="TABLE") break;
												if (xtr.NodeType == XmlNodeType.Element)
												{
													if(xtr.Name.Trim()=="TABLE") break;
													if(xtr.Name.Trim()=="CHK")
													{
														// The reader is closed in the finally block.
														return xtr.ReadString();
													}
												}		
											}
										}
									}									
								}
								continue;
							}
							while (xtr.Read()) 
							{
								if (xtr.NodeType == XmlNodeType.Element) 
								{
									if(xtr.Name.Trim()=="SECTION") break;
									if(xtr.Name.Trim()=="CHK")
									{
										return xtr.ReadString();
									}
								}		
							}
						}
					}
					xtr.Close();
				}
			}
			catch(System.Exception ex)
			{
				System.Console.WriteLine("Error:" + ex.Message);
			}
			finally
			{
				if(xtr != null)
				{
					xtr.Close();
				}
			}
			return "";
		}
		
	}
}
