/*
 * Compares CHK values between two numbered snapshots of an XML document whose paths come from
 * SnapshotManager. SetCHKList must run first: it parses each snapshot into a list of
 * section/table/CHK entries, al1 for the first version and al2 for the second. The tree-view
 * comparison, the list-based CompareVersions and the HTML report work only on those two lists. The
 * static CompareVersions instead streams the first snapshot and, for each CHK, calls the static
 * GetCHK to rescan the second. GetResource supplies localized messages and sets the thread's
 * cultures on every call.
 */
using System;
using System.Xml;
using System.Configuration;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Collections;
using Evritra.TELREVEX.IA.Pub;
using Evritra.TELREVEX.IA.XML;
using Source.Provider;

namespace Evritra.TELREVEX.IA.XML
{
	/// <summary>
	/// Summary description for XMLCompare.
	/// </summary>
	public class XMLCompare
	{
        /// <summary>
        /// 当前树节点
        /// </summary>
		private ArrayList al1;
        /// <summary>
        /// 参考树节点
        /// </summary>
		private ArrayList al2;
		/// <summary>
		/// With empty lists, CompareVersionsForTreeViewDisplay returns 4 and
		/// CompareVersions(section, table) returns false until SetCHKList runs.
		/// </summary>
		public XMLCompare()
		{
            
            al1 = new ArrayList();
            al2 = new ArrayList();
		}
/// <summary>
/// 编号
/// </summary>
		public void  SetCHKList(int intVersion1,int intVersion2)
		{
			// Each call replaces both lists. An error other than an overflow leaves a list holding
			// only the entries read before it.
			al1 = GetCHKList(intVersion1);
			al2 = GetCHKList(intVersion2);
		}
/// <summary>
/// 获取下表清单
/// </summary>
		private ArrayList GetCHKList(int intVersion)
		{
			XmlTextReader xtr = null;
			ArrayList al = new ArrayList();
			// These flags hold the recorded depth of the open SECTION and TABLE, with 0 meaning
			// none is open. strCurrentName and strCurrentID keep the last start tag's values
			// across the following text and end-tag nodes, so a text node is attributed to the
			// element before it.
			int intFlagSec = 0;
			int intFlagTab = 0;
			string strCurrentName ="";
			string strCurrentEndName = "";
			string strCurrentID="";
			string strCurrentText ="";
			int intCurrentDepth = 0;
			string strCurrentTableName = "";
			string strCurrentSectionName = "";
			XmlNodeType objType = new XmlNodeType();
			// This runs outside the try, so a failure to load resources reaches the caller.
			ResourceManager msgResource =  GetResource();
			try
			{
				SnapshotManager sm = SnapshotManager.Instance();
				string strTargetPath = sm.GetPath(intVersion);
                //把XML文件读取到节点
				xtr = new XmlTextReader(strTargetPath);
				xtr.XmlResolver = null;
				xtr.Read();
				while (xtr.Read())
				{
					objType = xtr.NodeType;
					if(objType == XmlNodeType.Element || objType == XmlNodeType.Text || objType == XmlNodeType.EndElement)
					{
						strCurrentText = "";
						if(objType == XmlNodeType.Element) 
						{
							strCurrentName = xtr.Name.Trim();
							// MoveToFirstAttribute leaves the reader on the attribute, so the
							// Depth read below is one more than the element's. Example: <SECTION
							// ID="A"> at depth 1 records 2, <TABLE ID="T"> at depth 2 records 3 =
							// 2+1, and the text inside <CHK> sits at depth 4 = 3+1, as the CHK
							// checks expect. GetAttribute(0) takes the first attribute whatever
							// its name.
							if(xtr.MoveToFirstAttribute())
							{
								strCurrentID = xtr.GetAttribute(0).Trim();
							}
						}
						else if(objType == XmlNodeType.Text)
						{
							strCurrentText = xtr.Value;
						}
						else if(objType == XmlNodeType.EndElement)
						{
							strCurrentEndName = xtr.Name;
						}
						
						intCurrentDepth = xtr.Depth;
						// End tags are handled first; closing a SECTION or TABLE clears its flag
						// so the next start tag of that kind is recognized.
						if(strCurrentEndName == "SECTION" && objType == XmlNodeType.EndElement)
						{
							intFlagSec = 0;
						}
						else if(strCurrentEndName == "TABLE" && objType == XmlNodeType.EndElement)
						{
							intFlagTab = 0;
						}
						else if(intFlagSec == 0)
						{
							if(strCurrentName == "SECTION" && strCurrentID != "")
							{
								strCurrentSectionName = strCurrentID;
								intFlagSec = intCurrentDepth;
							}
						}
						else if(intFlagTab == 0 && intFlagSec > 0)
						{						
							// A TABLE counts only one level below the section in recorded depths.
							// A CHK whose text sits at section depth + 1 is stored with an empty
							// table name, which marks section-level entries.
							if(strCurrentName == "TABLE" && strCurrentID != "" && intCurrentDepth == intFlagSec + 1)
							{
								strCurrentTableName = strCurrentID;
								intFlagTab = intCurrentDepth;		
							}
							else if(strCurrentName == "CHK" && intCurrentDepth == intFlagSec + 1 && strCurrentText != "")
							{
								XMLCHK xc = new XMLCHK();
								xc.SectionName = strCurrentSectionName;
								xc.TableName = "";
								xc.CHK = strCurrentText;
								al.Add(xc);
							}			
						}
						else if(intFlagTab > 0 && intFlagSec > 0)
						{
							// Inside a table only CHK text directly below the table's recorded
							// depth is kept; nested TABLEs are not tracked while intFlagTab is
							// set.
							if(strCurrentName == "CHK" && intCurrentDepth == intFlagTab + 1 && strCurrentText != "")
							{	
								XMLCHK xc = new XMLCHK();
								xc.SectionName = strCurrentSectionName;
								xc.TableName = strCurrentTableName;
								xc.CHK = strCurrentText;
								al.Add(xc);
							}
						}			
					}	
				}
				xtr.Close();
			}
			catch(System.OverflowException otr)
			{
				// An overflow becomes a localized exception for the caller. Any other error is
				// only written to the console, and the entries read so far are returned.
				throw new Exception(msgResource.GetString("MSG_003"));
			}
			catch(System.Exception ex)
			{
				System.Console.WriteLine(msgResource.GetString("MSG_040") + ex.Message + ex.GetType());
			}
			finally
			{
				if(xtr != null)
				{
					xtr.Close();
				}
			}
			return al;
		}
		/// <summary>
		/// Returns CompareCHKs' code for the first al1 entry matching the section and table
		/// (case-insensitive, only the arguments trimmed), paired with the first matching al2
		/// entry. An empty table name selects the section-level entry. If either list lacks a
		/// match, the result is 4, the same as unchanged.
		/// </summary>
		public int CompareVersionsForTreeViewDisplay(string strSectionName,string strTableName)
		{
			for(int i=0;i<al1.Count;i++)
			{
				XMLCHK xc1 = (XMLCHK)al1[i];
				if(strTableName.Trim() == "")//no tableName
				{
					if(xc1.SectionName.ToLower()==strSectionName.Trim().ToLower() && xc1.TableName.Trim()=="")
					{
						for(int j=0;j<al2.Count;j++)
						{
							XMLCHK xc2 = (XMLCHK)al2[j];
							if(xc2.SectionName.ToLower()==strSectionName.Trim().ToLower() && xc2.TableName.Trim()=="")
							{
								return this.CompareCHKs(xc1,xc2);
							}
						}
					}
				}
				else
				{
					if(xc1.SectionName.ToLower()==strSectionName.Trim().ToLower() && xc1.TableName.ToLower()==strTableName.Trim().ToLower())
					{
						for(int j=0;j<al2.Count;j++)
						{
							XMLCHK xc2 = (XMLCHK)al2[j];
							if(xc2.SectionName.ToLower()==strSectionName.Trim().ToLower() && xc2.TableName.ToLower()==strTableName.Trim().ToLower())
							{
								return this.CompareCHKs(xc1,xc2);
							}
						}
					}
				}
			}				
			return 4;
		}

		/// <summary>
		/// Emptiness is tested on trimmed values but equality on untrimmed, lower-cased ones. For
		/// example, " abc" against "ABC" gives 0, "ABC" against "abc" gives 4, and two empty values
		/// fall through to 4.
		/// </summary>
		private int CompareCHKs(XMLCHK chk1,XMLCHK chk2)
		{
			if(chk1.CHK.Trim()!="" && chk2.CHK.Trim()!="" && chk1.CHK.ToLower() != chk2.CHK.ToLower())
				return 0;	//不同,更新
			else if(chk1.CHK.Trim()=="" && chk2.CHK.Trim()!="")
				return 1;	//删除
			else if(chk1.CHK.Trim()!="" && chk2.CHK.Trim()=="")
				return 2;	//新增
			else if(chk1.CHK.Trim()!="" && chk2.CHK.Trim()!="" && chk1.CHK.ToLower() == chk2.CHK.ToLower())
				return 4;	//未修改
			return 4;
		}

		/// <summary>
		/// With a table name, the first matching pair decides the result. With an empty table name,
		/// each al1 entry in the section is paired with al2 entries having the same section and
		/// table name; any differing CHK returns false at once, and true needs at least one equal
		/// pair. Entries present in only one list are ignored. Example: al1 {(A,T1,x),(A,T2,y)} and
		/// al2 {(A,T1,x),(A,T2,z)} return false at T2.
		/// </summary>
		public bool CompareVersions(string strSectionName,string strTableName)
		{		
			bool blnResult = false;
			for(int i=0;i<al1.Count;i++)
			{
				XMLCHK xc1 = (XMLCHK)al1[i];
				if(strTableName.Trim() == "")//no tableName
				{
					if(xc1.SectionName.ToLower()==strSectionName.Trim().ToLower())
					{
						for(int j=0;j<al2.Count;j++)
						{
							XMLCHK xc2 = (XMLCHK)al2[j];
							if(xc2.SectionName.ToLower()==strSectionName.Trim().ToLower() && xc2.TableName.ToLower()==xc1.TableName.ToLower())
							{
								if(xc1.CHK.ToLower() == xc2.CHK.ToLower())//found
								{
									blnResult = true;
								}
								else//not found
								{
									return false;
								}
							}
						}
					}
				}
				else
				{
					if(xc1.SectionName.ToLower()==strSectionName.Trim().ToLower() && xc1.TableName.ToLower()==strTableName.Trim().ToLower())
					{
						for(int j=0;j<al2.Count;j++)
						{
							XMLCHK xc2 = (XMLCHK)al2[j];
							if(xc2.SectionName.ToLower()==strSectionName.Trim().ToLower() && xc2.TableName.ToLower()==strTableName.Trim().ToLower())
							{
								if(xc1.CHK.ToLower() == xc2.CHK.ToLower())//found
								{
									return true;
								}
								else//not found
								{
									return false;
								}
							}
						}
					}
				}
			}				
			return blnResult;
		}
		/// <summary>
		/// Finds the section by ID (case-insensitive) in the first snapshot. It then compares the
		/// trimmed text of each CHK inside a table, case-sensitively, with GetCHK's value from the
		/// second snapshot, reopening that file for every CHK. Returns true only when at least one
		/// CHK was compared and all matched. A blank section name, a missing section, tables
		/// without CHKs, a CHK with no counterpart, or a logged exception gives false.
		/// </summary>
		public static bool CompareVersions(string strSectionName,string strTableName,int intVersion1,int intVersion2)
		{
			XmlTextReader xtrBase = null;
			bool blnResult = false;
			int iSFlag = 0;
			int iTFlag = 0;
			string strNodeName = "";
			string strEndName = "";
			string strNodeID = "";
			string strNodeText = "";
			int iDepth = 0;
			string strCurrentTableName = "";
			XmlNodeType objType = new XmlNodeType();
			ResourceManager msgResource =  GetResource();//资源
			try
			{
				SnapshotManager smBase = SnapshotManager.Instance();
				string strBasePath = smBase.GetPath(intVersion1);
				xtrBase = new XmlTextReader(strBasePath);//打开第一个版本
				xtrBase.XmlResolver = null;
				xtrBase.Read();
				if(strSectionName.Trim() == "")//目录无效
				{
					return false;
				}
				// Skip already moves to the node after the skipped element, so that node is taken
				// as it is instead of reading past it.
				bool blnSkipped = false;
				while (blnSkipped || xtrBase.Read())
				{	
					blnSkipped = false;
					objType = xtrBase.NodeType;
					if(objType == XmlNodeType.Element || objType == XmlNodeType.Text || objType == XmlNodeType.EndElement)
					{
						strNodeText = "";
						if(objType == XmlNodeType.Element) 
						{
							strNodeName = xtrBase.Name.Trim();
							if(xtrBase.MoveToFirstAttribute())
							{
								strNodeID = xtrBase.GetAttribute(0).Trim();
							}
						}
						else if(objType == XmlNodeType.Text)
						{
							strNodeText = xtrBase.Value;
						}
						else if(objType == XmlNodeType.EndElement)
						{
							strEndName = xtrBase.Name;
						}
						iDepth = xtrBase.Depth;
						// Until the wanted section is found, any other SECTION element is skipped
						// with its whole subtree.
						if(iSFlag == 0)
						{
							if(strNodeName.ToUpper() == "SECTION" && strNodeID.ToLower() == strSectionName.ToLower())
							{
								iSFlag = iDepth;						
							}
							else if(strNodeName.ToUpper() == "SECTION" && objType == XmlNodeType.Element)
                            {
                               xtrBase.Skip();
                               blnSkipped = true;
							}
						}
						else if(iTFlag == 0 && iSFlag > 0)
						{	
							// Outside a table, CHKs directly under the section are never compared.
							// The section end tag stops the scan and returns the result so far.
							if(strEndName.ToUpper() == "SECTION" && objType == XmlNodeType.EndElement)
							{
								xtrBase.Close();
								break;
							}
							if(strTableName.Trim()!="")
							{
								if(strNodeName.ToUpper() == "TABLE" && strNodeID.ToLower()==strTableName.Trim().ToLower() && iDepth == iSFlag+1)
								{
									iTFlag = iDepth;		
								}
							}
							else
							{
								// With no table name, every table with an ID one level below the
								// section (in recorded depths) is entered in turn, and its name is
								// kept for the GetCHK lookup.
								if(strEndName.ToUpper() == "TABLE" && objType == XmlNodeType.EndElement)
								{
									iTFlag = 0;
								}
								if(strNodeName.ToUpper() == "TABLE" && strNodeID != "" && iDepth == iSFlag+1)
								{
									strCurrentTableName = strNodeID;
									iTFlag = iDepth;
								}
							}
						}
						else if(iSFlag > 0)
						{
							if(strEndName.ToUpper() == "SECTION" && objType == XmlNodeType.EndElement)
							{
								xtrBase.Close();
								break;
							}
							if(strEndName.ToUpper() == "TABLE" && objType == XmlNodeType.EndElement)
							{
								iTFlag = 0;
							}
							if(strTableName.Trim()!="")
							{
								if(strNodeName.ToUpper() == "CHK" && iDepth == iTFlag+1 && strNodeText!="")
								{
									// GetCHK returns trimmed text, so both sides of this ordinal
									// comparison are trimmed.
									string strCHK=GetCHK(strSectionName, strTableName, intVersion2);														
									if(strNodeText.Trim()==strCHK)
									{													
										blnResult = true;
									}
									else
									{
										return false;
									}
								}
							}
							else
							{
								if(strNodeName.ToUpper() == "CHK" && iDepth == iTFlag+1 && strNodeText!="")
								{
									// Each CHK is looked up under the table of the same name in
									// the second snapshot, e.g. a CHK in table T2 of section A is
									// compared with the first CHK of (A, T2).
									string strCHK=GetCHK(strSectionName, strCurrentTableName, intVersion2);														
									if(strNodeText.Trim()==strCHK)
									{
										blnResult = true;
									}
									else
									{
										return false;
									}
								}
							}							
						}
					}					
				}
				xtrBase.Close();
				return blnResult;
			}
			catch(System.Exception ex)
			{
				System.Console.WriteLine(msgResource.GetString("MSG_040") + ex.Message);
			}
			finally
			{
				if(xtrBase != null)
				{
					xtrBase.Close();
				}
			}
			return false;
		}
        /// <summary>
        /// 得到结点内的数据
        /// </summary>
		private static string GetCHK(string strSectionName, string strTableName, int intVersion)
		{
			// Returns the trimmed text of the first CHK directly inside the TABLE with the given
			// ID (case-insensitive) within the given section. If the section, table or CHK is not
			// found, or an error occurs, it returns an empty string. Non-matching sections and
			// tables are skipped whole, and CHKs directly under the section are never returned.
			XmlTextReader xtrBase = null;
			ArrayList al = new ArrayList();
			int iSFlag = 0;
			int iTFlag = 0;
			string strNodeName = "";
			string strEndName = "";
			string strNodeID = "";
			string strNodeText = "";
			int iDepth = 0;
			XmlNodeType objType = new XmlNodeType();
			ResourceManager msgResource =  GetResource();
			try
			{
				SnapshotManager smBase = SnapshotManager.Instance();
				string strBasePath = smBase.GetPath(intVersion);
				xtrBase = new XmlTextReader(strBasePath);
				xtrBase.XmlResolver = null;
				xtrBase.Read();
				// As in CompareVersions, the node that Skip lands on is taken without another Read.
				bool blnSkipped = false;
				while (blnSkipped || xtrBase.Read())
				{	
					blnSkipped = false;
					objType = xtrBase.NodeType;
					if(objType == XmlNodeType.Element || objType == XmlNodeType.Text || objType == XmlNodeType.EndElement)
					{
						strNodeText = "";
						if(objType == XmlNodeType.Element) 
						{
							strNodeName = xtrBase.Name.Trim();
							if(xtrBase.MoveToFirstAttribute())
							{
								strNodeID = xtrBase.GetAttribute(0).Trim();
							}
						}
						else if(objType == XmlNodeType.Text)
						{
							strNodeText = xtrBase.Value;
						}
						else if(objType == XmlNodeType.EndElement)
						{
							strEndName = xtrBase.Name;
						}
						iDepth = xtrBase.Depth;
						if(iSFlag == 0)
						{
							if(strNodeName.ToUpper() == "SECTION" && strNodeID.ToLower() == strSectionName.ToLower())
							{
								iSFlag = iDepth;						
							}
							else if(strNodeName.ToUpper() == "SECTION" && objType == XmlNodeType.Element)
							{
								xtrBase.Skip();
								blnSkipped = true;
							}
						}
						else if(iTFlag == 0 && iSFlag > 0)//end-section found
						{	
							if(strEndName.ToUpper() == "SECTION" && objType == XmlNodeType.EndElement)
							{
								xtrBase.Close();
								break;
							}
							if(strNodeName.ToUpper() == "TABLE" && strNodeID.ToLower()==strTableName.Trim().ToLower() && iDepth == iSFlag+1)
							{
								iTFlag = iDepth;		
							}
							else if(strNodeName.ToUpper() == "TABLE" && objType == XmlNodeType.Element)
							{
								xtrBase.Skip();
								blnSkipped = true;
							}
						}
						else if(iSFlag > 0)
						{
							if(strEndName.ToUpper() == "SECTION" && objType == XmlNodeType.EndElement)
							{
								xtrBase.Close();
								break;
							}
							if(strNodeName.ToUpper() == "CHK" && iDepth == iTFlag+1 && strNodeText!="")
							{
								return strNodeText.Trim();
							}
						}
					}					
				}
				xtrBase.Close();
				return "";
			}
			catch(System.Exception ex)
			{
				System.Console.WriteLine(msgResource.GetString("MSG_040") + ex.Message);
			}
			finally
			{
				if(xtrBase != null)
				{
					xtrBase.Close();
				}
			}
			return "";
		}
		/// <summary>
		/// Sections whose entries all compare equal through CompareVersions(section, "") go in the
		/// first block, shown from al1 in both columns. Every other section goes in the second
		/// block, with version-1 entries on the left and version-2 entries on the right. The file
		/// is placed in the DirectoryTemp folder under the current directory and overwrites any
		/// existing one.
		/// </summary>
		public void CompareVersionsAndOutputHtml()
		{
			System.IO.TextWriter textwriter = null;			
			string strFileShort, strFileName;
			ResourceManager msgResource =  GetResource();//资源

			string strHtml = "<TR><TD colSpan=\"2\" align=\"center\" class=\"type1\">" + msgResource.GetString("MSG_019") + "</TD></TR>";
			string strHtml3 = "<TR><TD colSpan=\"2\" align=\"center\" class=\"type2\">" + msgResource.GetString("MSG_020") + "</TD></TR>";
			
			//关联性
			bool blnExist = false;
			ArrayList al3 = new ArrayList();
			ArrayList al4 = new ArrayList();
			ArrayList al5 = new ArrayList();
			

			try
			{
				/////部分关联性
				int i;
				XMLCHK xcObj;
				int j;
				// al3 and al4 collect each distinct lower-cased section name of al1 and al2, so
				// names differing only in case count as one.
				for(i=0;i<al1.Count;i++)
				{					
					blnExist = true;					
					xcObj = (XMLCHK)al1[i];
					for(j=0;j<al3.Count;j++)
					{
						if(xcObj.SectionName.ToLower() == al3[j].ToString()){
							blnExist = false;
							break;
						}
							
					}
					if(blnExist){							
						al3.Add(xcObj.SectionName.ToLower());
					}
				}
				int k;
				XMLCHK xcObj1;
				int L;
				for(k=0;k<al2.Count;k++)
				{
					blnExist = true;
					xcObj1 = (XMLCHK)al2[k];

					for(L=0;L<al4.Count;L++)
					{
						if(xcObj1.SectionName.ToLower() == al4[L].ToString()){
							blnExist = false;
							break;
						}						
					}
					if(blnExist){							
						al4.Add(xcObj1.SectionName.ToLower());
					}
				}
				/////部分关联性
				//文件名
				strFileShort = Public.GetFileName();
				strFileName = System.Environment.CurrentDirectory + @"\" +  System.Configuration.ConfigurationSettings.AppSettings["DirectoryTemp"] + @"\" +  strFileShort + ".html";


				textwriter = new System.IO.StreamWriter(strFileName,false,System.Text.Encoding.Default);
				Console.WriteLine("Create HTML Output File ................. OK");
				textwriter.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">");
				textwriter.WriteLine("<html>");
				textwriter.WriteLine("<head>");
				textwriter.WriteLine("<META CONTENT=\"text/html; charset=" + msgResource.GetString("MSG_022") + "\">");
				textwriter.WriteLine("<title>" + msgResource.GetString("MSG_023") + "</title>");
				textwriter.WriteLine("<style> td { font-size:12px; color:#000000; } .title { font-size:16px; color:#00ccff; } .type1 { font-size:14px; color:#0000ff; } .type2 { font-size:14px; color:#ff0000; } </style>");
				textwriter.WriteLine("</head>");
				textwriter.WriteLine("<body>");
				textwriter.WriteLine("<TABLE id=\"Table1\" cellSpacing=\"0\" cellPadding=\"0\" width=\"760\" border=\"1\" align=\"center\">");
				textwriter.WriteLine("<TR><TD align=\"center\" class=\"title\">" + msgResource.GetString("MSG_024") + "</TD><TD align=\"center\" class=\"title\">" + msgResource.GetString("MSG_025") + "</TD></TR>");

				////新增部分
				for(i = 0; i < al1.Count;i++)
				{
					xcObj = (XMLCHK)al1[i];
					// CompareVersions runs once per entry, so a section is checked as often as it
					// has entries. al5 keeps each unchanged section once, and Remove does nothing
					// once the name is gone.
					if(this.CompareVersions(xcObj.SectionName, ""))
					{
						al3.Remove(xcObj.SectionName.ToLower());
						al4.Remove(xcObj.SectionName.ToLower());
						
						blnExist = true;
						for(j=0;j<al5.Count;j++)
						{
							if(xcObj.SectionName.ToLower() == al5[j].ToString()){
								blnExist = false;
								break;
							}							
						}
						if(blnExist){						
							al5.Add(xcObj.SectionName.ToLower());
						}
					}
				}
				int m;
				XMLCHK xcObj3;
				int n;
				blnExist = true;
				// For each unchanged section the name row is written once, then a table-name row
				// and a CHK row for every al1 entry of it, including section-level entries with an
				// empty table name.
				for(m = 0; m < al5.Count; m++)
				{
					blnExist = true;
					for(n = 0; n < al1.Count; n++)
					{
						xcObj3 = (XMLCHK)al1[n];
						if(xcObj3.SectionName.ToLower() == al5[m].ToString())
						{
							if(blnExist)
							{
								strHtml = strHtml + "<tr><td>" + xcObj3.SectionName + "</td><td>" + xcObj3.SectionName + "</td></tr>";
								blnExist = false;
							}					
							
							strHtml = strHtml + "<tr><td>&nbsp;&nbsp;&nbsp;&nbsp;" + xcObj3.TableName + "</td><td>&nbsp;&nbsp;&nbsp;&nbsp;" + xcObj3.TableName + "</td></tr>";
							strHtml = strHtml + "<tr><td>&nbsp;&nbsp;&nbsp;&nbsp;CHK: " + xcObj3.CHK + "</td><td>&nbsp;&nbsp;&nbsp;&nbsp;CHK: " + xcObj3.CHK + "</td></tr>";
						}
					}
				}


				////新增部分

				

				strHtml3 = strHtml3 + "<tr><td width = \"50%\"><table cellSpacing=\"0\" cellPadding=\"0\" border=\"1\" width = \"100%\">";

				// Sections left in al3 are version-1 sections with a differing or unmatched CHK;
				// al4 holds the same for version 2 in the right column.
				for(int a=0; a<al3.Count; a++)
				{
					blnExist = true;
					for(int b=0; b<al1.Count; b++)
					{
						xcObj = (XMLCHK)al1[b];
						if(xcObj.SectionName.ToLower() == al3[a].ToString())
						{
							if(blnExist)
							{
								strHtml3 = strHtml3 + "<tr><td>" + xcObj.SectionName + "</td></tr>";
								blnExist = false;
							}					
							
							strHtml3 = strHtml3 + "<tr><td>&nbsp;&nbsp;&nbsp;&nbsp;" + xcObj.TableName + "</td></tr>";
							strHtml3 = strHtml3 + "<tr><td>&nbsp;&nbsp;&nbsp;&nbsp;CHK: " + xcObj.CHK + "</td></tr>";
						}
					}
				}
				strHtml3 = strHtml3 + "</table></td>";
				strHtml3 = strHtml3 + "<td width = \"50%\"><table cellSpacing=\"0\" cellPadding=\"0\" border=\"1\" width = \"100%\">";
				for(int c=0; c<al4.Count; c++)
				{
					blnExist = true;
					for(int d=0; d<al2.Count; d++)
					{
						xcObj = (XMLCHK)al2[d];
						if(xcObj.SectionName.ToLower() == al4[c].ToString())
						{
							if(blnExist)
							{
								strHtml3 = strHtml3 + "<tr><td>" + xcObj.SectionName + "</td></tr>";
								blnExist = false;
							}					
							
							strHtml3 = strHtml3 + "<tr><td>&nbsp;&nbsp;&nbsp;&nbsp;" + xcObj.TableName + "</td></tr>";
							strHtml3 = strHtml3 + "<tr><td>&nbsp;&nbsp;&nbsp;&nbsp;CHK: " + xcObj.CHK + "</td></tr>";
						}
					}
				}
				strHtml3 = strHtml3 + "</table></td></tr>";
				textwriter.WriteLine(strHtml);
				textwriter.WriteLine(strHtml3);
				textwriter.WriteLine("</TABLE>");
				textwriter.WriteLine("</body>");
				textwriter.WriteLine("</html>");
			
				// Closing here completes the file before the completion messages. The finally
				// block closes the writer again, also after an exception, which is only written to
				// the console.
				textwriter.Close();
				Console.WriteLine("Close HTML Output File .................. " + strFileShort + ".html");

				Console.WriteLine("Run complete, rc = 0");
			}
			catch(System.Exception ex)
			{
				Console.WriteLine(msgResource.GetString("MSG_040") + ex.Message);
			}
			finally
			{
				if(textwriter != null)
				{
					textwriter.Close();
				}
			}
		}
		/// <summary>
		/// 处理资源文件
		/// </summary>
		private static ResourceManager GetResource()
		{
			// Every call resets the thread's UI and formatting cultures from the Culture setting.
			// It also loads Resource.dll, resolved against the current directory, to build the
			// manager for Resource.Strings.
			string strCultureName = ConfigurationSettings.AppSettings["Culture"];
			System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(strCultureName);
			System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(strCultureName);
			Assembly objAssembly = Assembly.LoadFrom("Resource.dll");
			ResourceManager msgResource = new ResourceManager("Resource.Strings", objAssembly);
			return msgResource;
		}

	}
}
