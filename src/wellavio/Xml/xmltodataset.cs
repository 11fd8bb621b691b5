/*
 * Loads XML into a DataTable, or into a single DataRow, by matching element names to column names;
 * the constructors do all the work at once. Column names are cached in column order, so the index
 * of a match also selects the column. The node that follows each matched element, normally its
 * text, becomes the column value.
 */
using System;
using System.Xml;
using System.IO;
using System.Data;
using System.Data.OleDb;

namespace wellavio.Xml
{

	public class xmltodataset
	{
		private XmlTextReader readXml;
		private string[] FieldNames;
		private int recno = 0;
		
		public xmltodataset(string vxml,DataTable vtbl,string vline)
		{
			createFieldNames(vtbl);
			createxml(vxml);
			FillData(vtbl,vline);	

		}

		public xmltodataset(string vxml,DataRow vrow)
		{
			createFieldNames(vrow.Table);
			createxml(vxml);
			ChgData(vrow);
		}

		private void createxml(string pXml)
		{
			if(pXml.Substring(pXml.Length-4,4).ToUpper().Equals(".XML"))
				readXml = new XmlTextReader(pXml);
			else
				readXml = new XmlTextReader(new System.IO.StringReader(pXml));
		}

		private void createFieldNames(DataTable vtbl)
		{
			FieldNames = new string[vtbl.Columns.Count];
			for(int i = 0;i<FieldNames.Length;i++)
				FieldNames[i]=vtbl.Columns[i].ColumnName;	
		}
		
		private void ChgData(DataRow vrow)
		{
			while(!readXml.EOF)
			{
				if(readXml.Read())
					if(readXml.NodeType != XmlNodeType.EndElement &&
						readXml.NodeType != XmlNodeType.XmlDeclaration &&
						!readXml.IsEmptyElement)
				{
					for(int j=0;j<FieldNames.Length;j++)
					{
						if(readXml.Name.Equals(FieldNames[j]))
						{
							readXml.Read();
							try
							{

								// Boolean columns read "0" as false and any other text as true. A
								// failed conversion is swallowed, and the column keeps its old
								// value.
								if(vrow.Table.Columns[j].DataType==typeof(Boolean))
									vrow[j]= !(readXml.Value.Equals("0"));
								else
									vrow[j]= readXml.Value;
							}
							catch
							    {}
						}
					}
				}
			}
			readXml.Close();
		}

		private void FillData(DataTable vtbl,string vline)
		{
			// Existing rows are dropped. Each vline element starts a new row, and field values
			// always go to the most recent row.
			vtbl.Rows.Clear();
			DataRow newrow=null;
			while(!readXml.EOF)
			{
				if(readXml.Read())
					if(readXml.NodeType != XmlNodeType.EndElement &&
						readXml.NodeType != XmlNodeType.XmlDeclaration &&
						!readXml.IsEmptyElement)
					if(readXml.Name.Equals(vline))
					{
						recno ++;
						newrow = vtbl.NewRow();
						vtbl.Rows.Add(newrow);
					}
					else
					{
						for(int j=0;j<FieldNames.Length;j++)
						{
							if(readXml.Name.Equals(FieldNames[j]))
							{
								readXml.Read();
								try
								{
									// Fields that appear before any vline element still get a row
									// of their own.
									if(newrow==null)
									{
										newrow = vtbl.NewRow();
										vtbl.Rows.Add(newrow);
									}
									if(vtbl.Columns[j].DataType==typeof(Boolean))
										newrow[j]= !(readXml.Value.Equals("0"));
									else
										newrow[j]= readXml.Value;
								}
								catch
								{}
							}
						}
					}
			}
			readXml.Close();
			// Marks all loaded rows Unchanged, so they do not appear as new additions.
			vtbl.AcceptChanges();
		}

	}

}
