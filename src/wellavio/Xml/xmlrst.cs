/*
 * Reads XML one record at a time. Each Next call consumes nodes up to the closing tag of the
 * record element (linename, "Table" by default). It stores each non-empty node value in a
 * hashtable keyed by the name of the node read just before it, so <id>5</id> yields id = "5".
 * getValue and getDataHash then read from that current record.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Data.OleDb;

namespace wellavio.Xml
{
	public class xmlrst
	{
		private XmlTextReader readXml;
		private string linename;
		private Hashtable readdata;

		public Hashtable getDataHash()
		{
			// A shallow copy, so changes made by callers do not alter the current record.
			return (Hashtable)readdata.Clone();
		}

		private int recno = 0;
		
		public xmlrst(string vxml,string vline)
		{
			readdata=new Hashtable();
			linename=vline;
			createxml(vxml);
		}

		public xmlrst(string vxml)
		{
			readdata=new Hashtable();
			linename="Table";
			createxml(vxml);
		}

		private void createxml(string pXml)
		{
			// A string ending in ".xml", in any case, is opened as a file or URL; anything else is
			// parsed as XML text. Input shorter than four characters throws here.
			if(pXml.Substring(pXml.Length-4,4).ToUpper().Equals(".XML"))
				readXml = new XmlTextReader(pXml);
			else
				readXml = new XmlTextReader(new System.IO.StringReader(pXml));
			// Without this, the newline after </id> would be stored under "id" and overwrite its
			// value.
			readXml.WhitespaceHandling = WhitespaceHandling.None;
		}

		public string getValue(string Field,string Default)
		{
			string retVal=(string)readdata[Field];
			if(retVal!=null)
			{
				// Empty strings and "N/A" are treated the same as a missing field.
				if(retVal.Equals("")||retVal.Equals("N/A"))
					retVal=Default;
			}
			else
				retVal=Default;
			return retVal;
		}

		public string getValue(string Field)
		{
			return (string)readdata[Field];
		}

		public string getName()
		{
			return  readXml.Name;
		}

		public bool Next()
		{
			if(readXml.EOF)
				return false;
			readdata.Clear();
			string lastname="";
			recno++;
			try
			{
				while(!readXml.EOF)
				if(readXml.Read())
					{
                        if (readXml.NodeType == XmlNodeType.EndElement && readXml.Name.Equals(linename))
                        {
                            break;
                        }
                        else if ((readXml.NodeType != XmlNodeType.EndElement &&
										readXml.NodeType != XmlNodeType.XmlDeclaration &&
										!readXml.IsEmptyElement &&
										readXml.Value!=null &&
										!readXml.Value.Equals(""))&&
										!lastname.Equals(""))
						{
							readdata.Remove(lastname);
                            readdata.Add(lastname,readXml.Value);
						}
						lastname=readXml.Name;
					}
			}
			catch(Exception msg)
			{
                throw new Exception(msg.Message);
			}
			// A record with no values returns false, which ends a while(Next()) loop even if more
			// records follow.
			return readdata.Count!=0;
		}

    }

}
