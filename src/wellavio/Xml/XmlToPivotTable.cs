/*
 * Turns a stream of XML records into a string grid for display. With no X field it lists each
 * record's Y and value. Otherwise it makes two passes over the data with xmlrst. The first pass
 * collects distinct Y and X values, plus ordering pairs taken from consecutive records, and
 * SortArray reorders both axes to respect those pairs. The second pass writes the values into the
 * cells, while row 0 and column 0 hold the headers.
 */
using System;
using System.Xml;
using System.Collections;
using System.Data.OleDb;

namespace wellavio.Xml
{
	public class XmlToPivotTable
    {
        public XmlToPivotTable()
        {

        }

        public static string[][] ChgPivot(string XmlData,string Line,string ValueField,string GroupYField,string GroupXField)
		{
			if(GroupXField==null)
				GroupXField="";

			// Records are kept in read order and duplicates are not merged; a missing Y or value
			// gives a null entry.
			if(GroupXField.Equals(""))
			{
				ArrayList mep=new ArrayList();
				ArrayList mepval=new ArrayList();

				xmlrst vrst=new xmlrst(XmlData,Line);
				while(vrst.Next())
				{
					string tmpy=vrst.getValue(GroupYField);
					string tmpval=vrst.getValue(ValueField);
					mep.Add(tmpy);
					mepval.Add(tmpval);
				}
				string[][] retString= new string[mep.Count+1][];
				retString[0]=new string[2];
				retString[0][0]="-";
				retString[0][1]="-";

				for(int i=0;i<mep.Count;i++)
				{
					retString[i+1]=new string[2];
					retString[i+1][0]=(string)mep[i];
					retString[i+1][1]=(string)mepval[i];
				}
				return retString;
			}
			else
			{
				ArrayList mepy=new ArrayList();
				ArrayList mepx=new ArrayList();
				// mepyb and mepxb hold "before->->->after" pairs. Consecutive records with the
				// same Y give an ordering for X, and consecutive records with the same X give an
				// ordering for Y.
				ArrayList mepyb=new ArrayList();
				ArrayList mepxb=new ArrayList();

				string lastmy = "";
				string lastmx = "";

				xmlrst vrst=new xmlrst(XmlData,Line);
				while(vrst.Next())
				{
					string tmpy=vrst.getValue(GroupYField);
					string tmpx=vrst.getValue(GroupXField);
					// A record without the Y or X field has no cell, so it is left out here as in the
					// second pass.
					if(tmpy==null||tmpx==null)
						continue;

					bool found = false;
					for(int i=0;i<mepy.Count;i++)
						if(mepy[i].Equals(tmpy))
							found=true;
						
					if(!found)
						mepy.Add(tmpy);

					found = false;
					for(int i=0;i<mepx.Count;i++)
						if(mepx[i].Equals(tmpx))
							found=true;
						
					if(!found)
						mepx.Add(tmpx);

					// The empty check skips the first record, which has no predecessor. For
					// example, (A,Jan),(A,Feb),(B,Jan) gives the X pair Jan->Feb and no Y pair.
					if((!lastmx.Equals(""))&&lastmy.Equals(tmpy))
					{
						found=false;
						for(int i=0;i<mepxb.Count;i++)
							if(mepxb[i].Equals(lastmx+"->->->"+tmpx))
								found=true;

						if(!found)
							mepxb.Add(lastmx+"->->->"+tmpx);
					}

					if((!lastmy.Equals(""))&&lastmx.Equals(tmpx))
					{
						found=false;
						for(int i=0;i<mepyb.Count;i++)
							if(mepyb[i].Equals(lastmy+"->->->"+tmpy))
								found=true;

						if(!found)
							mepyb.Add(lastmy+"->->->"+tmpy);
					}
						
					lastmy=tmpy;
					lastmx=tmpx;
				}
				SortArray(mepy,mepyb);
				SortArray(mepx,mepxb);

				string[][] retString= new string[mepy.Count+1][];

				for(int i=0;i<mepy.Count+1;i++)
					retString[i]=new string[mepx.Count+1];

				for(int i=0;i<mepy.Count;i++)
					retString[i+1][0]=mepy[i].ToString();

				for(int i=0;i<mepx.Count;i++)
					retString[0][i+1]=mepx[i].ToString();

				// Cells with no matching record stay "0", and a later record for the same cell
				// overwrites an earlier one.
				for(int i=0;i<mepy.Count;i++)
					for(int j=0;j<mepx.Count;j++)
						retString[i+1][j+1]="0";

				
				xmlrst vrstb=new xmlrst(XmlData,Line);
				while(vrstb.Next())
				{
					string tmpy=vrstb.getValue(GroupYField);
					string tmpx=vrstb.getValue(GroupXField);
					// A record without the value field leaves null in its cell.
					string tmpv=vrstb.getValue(ValueField);
					
					int yIndex=-1;
					int xIndex=-1;

					for(int i=0;i<mepy.Count;i++)
						if(mepy[i].Equals(tmpy))
						{
							yIndex=i;
							// Moving i past the end stops the search at the first match.
							i=mepy.Count+100;
						}

					for(int i=0;i<mepx.Count;i++)
						if(mepx[i].Equals(tmpx))
						{
							xIndex=i;
							i=mepx.Count+100;
						}
					
					if(yIndex>=0&&xIndex>=0)
						retString[yIndex+1][xIndex+1]=tmpv;
				}
				retString[0][0]="-";
				return retString;
			}
		}

		/// <summary>
		/// Orders a1 by the pairs in a2: whenever a pair's "before" value sits after its "after"
		/// value in a1, the two are swapped. Passes repeat until one makes no swap, capped at 100
		/// so that contradictory pairs cannot loop forever. For example, a1=[Feb,Jan] with the pair
		/// Jan-&gt;Feb becomes [Jan,Feb].
		/// </summary>
		private static void SortArray(ArrayList a1,ArrayList a2)
		{
			if(a2.Count>0)
			{
				int AChg = -1;
				int j=0;
				while(AChg!=0&&j<100)
				{
					j++;
					AChg = 0;

					for(int i=0;i<a2.Count;i++)
					{
						// Takes the values before and after "->->->" in the pair string.
						string ab =a2[i].ToString().Substring(0,a2[i].ToString().IndexOf("->->->"));
						// 6 is the length of "->->->".
						string ae =a2[i].ToString().Substring(a2[i].ToString().IndexOf("->->->")+6);
						int nab = -1;
						int nae = -1;
						for(int k=0;k<a1.Count;k++)
						{
							if (a1[k].ToString().Equals(ab))
								nab=k;
							if (a1[k].ToString().Equals(ae))
								nae=k;
						}
						// Pairs that name a value not in a1 are ignored.
						if(nab>=0&&nae>=0&&nab>nae)
						{
							a1[nab] = ae;
							a1[nae] = ab;
							AChg ++;
						}
					}
				}
			}
		}
	}
}
