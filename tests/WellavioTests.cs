/*
 * Tests the wellavio.Xml helpers. xmldone edits an XmlDocument in place, xmlrst reads records one
 * at a time, xmltodataset fills a DataTable, and XmlToPivotTable.ChgPivot builds a grid of
 * strings. All input is built inline, and xmlrst is also read from a temp file.
 */
using System.Data;
using System.IO;
using System.Xml;
using wellavio.Xml;
using Xunit;

public class XmlDoneTests
{
	static XmlDocument Doc(string xml) { var d = new XmlDocument(); d.LoadXml(xml); return d; }

	[Fact]
	public void RemoveNodeKeepsOrDropsChildren()
	{
		var keep = Doc("<r><w><a/><b/></w><c/><w>t</w></r>");
		// false unwraps each "w", leaving its children, including the text "t", in its place; true
		// removes each one with its children.
		xmldone.RemoveNode(keep, "w", false);
		Assert.Equal("<r><a /><b /><c />t</r>", keep.OuterXml);
		var drop = Doc("<r><w><a/></w><c/></r>");
		xmldone.RemoveNode(drop, "w", true);
		Assert.Equal("<r><c /></r>", drop.OuterXml);
	}

	[Fact]
	public void AttributesAndNodesAreEditedInPlace()
	{
		var d = Doc("<r><e x=\"1\" y=\"2\"><p name=\"k\">v1<q/>v2</p><o/><z/></e></r>");
		var e = d.DocumentElement.FirstChild;
		// Setting the existing x removes it and adds it again, so it moves after y with the value
		// 9.
		xmldone.addAttrib(d, e, "x", "9");
		Assert.Equal("<e y=\"2\" x=\"9\">", e.OuterXml.Substring(0, 15));
		// p becomes attribute "k", named by its name attribute, whose value joins p's texts "v1"
		// and "v2" and drops q; p itself is removed, so o comes first.
		xmldone.NodetoAttrib(d, e.FirstChild);
		Assert.Equal("v1v2", e.Attributes["k"].Value);
		Assert.Equal("o", e.FirstChild.Name);
		// Each addNode inserts at the front: after adding n1 and then the text, the order is t,
		// n1, o.
		xmldone.addNode(d, e, "n1", "", XmlNodeType.Element);
		xmldone.addNode(d, e, "#text", "t", XmlNodeType.Text);
		Assert.Equal("t", e.FirstChild.Value);
		Assert.Equal("n1", e.ChildNodes[1].Name);
		// Index 2 is o; m takes its place and is returned.
		var rep = xmldone.ReplaceNode(d, e.ChildNodes[2], "m", null, XmlNodeType.Element);
		Assert.Same(rep, e.ChildNodes[2]);
		Assert.Equal("t<n1 /><m /><z />", e.InnerXml);
	}

	[Fact]
	public void NoxmlRoundTripsOnlyAngleBrackets()
	{
		// Only angle brackets are escaped, and "&amp;" passes through unchanged both ways.
		Assert.Equal("&lt;a&gt;&amp;&lt;/a&gt;", xmldone.XmltoNoxml("<a>&amp;</a>"));
		Assert.Equal("<a>&amp;</a>", xmldone.NoxmltoXml(xmldone.XmltoNoxml("<a>&amp;</a>")));
	}

	[Fact]
	public void AddNodeByOtherNodeCopiesIntoAnotherDocument()
	{
		var src = Doc("<s><a k=\"1\"><b>x</b><!--c--></a><d/></s>");
		var dst = Doc("<t/>");
		// The source root's children are deep copied into dst, not the root itself. A null source
		// throws nothing.
		xmldone.AddNodeByOtherNode(dst.DocumentElement, src.DocumentElement);
		Assert.Equal("<t><a k=\"1\"><b>x</b><!--c--></a><d /></t>", dst.OuterXml);
		Assert.Same(dst, dst.DocumentElement.FirstChild.OwnerDocument);
		xmldone.AddNodeByOtherNode(dst.DocumentElement, null);
	}
}

public class XmlRecordTests
{
	const string Data = "<NewDataSet><Table><NAME>a</NAME><QTY>N/A</QTY></Table><Table><NAME>b</NAME><QTY>3</QTY><NOTE></NOTE></Table></NewDataSet>";

	[Fact]
	public void ReadsRecordsOneByOneFromTextAndFile()
	{
		var r = new xmlrst(Data);
		// getValue returns the default for "N/A", for a missing element and for the empty NOTE;
		// otherwise it returns the element's text.
		Assert.True(r.Next());
		Assert.Equal("a", r.getValue("NAME"));
		Assert.Equal("0", r.getValue("QTY", "0"));
		Assert.Equal("x", r.getValue("MISSING", "x"));
		Assert.True(r.Next());
		Assert.Equal("3", r.getValue("QTY", "0"));
		Assert.Equal("-", r.getValue("NOTE", "-"));
		Assert.False(r.Next());

		string path = Path.Combine(Path.GetTempPath(), "xmlrst_test.XML");
		File.WriteAllText(path, Data.Replace("Table", "Row"));
		// The file constructor names the record element "Row". The one-argument constructor reads
		// Table records from text.
		var f = new xmlrst(path, "Row");
		Assert.True(f.Next());
		Assert.True(f.Next());
		Assert.Equal("b", f.getValue("NAME"));
		Assert.False(f.Next());

		// Whitespace between elements does not break reading by record name.
		var indented = new xmlrst("<T>\n  <Row>\n    <ID>7</ID>\n    <NAME>c</NAME>\n  </Row>\n</T>\n", "Row");
		Assert.True(indented.Next());
		Assert.Equal("7", indented.getValue("ID"));
		Assert.Equal("c", indented.getValue("NAME"));
		Assert.False(indented.Next());
	}

	[Fact]
	public void FillsATableAndUpdatesARow()
	{
		var t = new DataTable();
		t.Columns.Add("NAME", typeof(string));
		t.Columns.Add("OK", typeof(bool));
		// One row per Row element, with "0" and "1" turned into false and true; the new rows are
		// left Unchanged.
		new xmltodataset("<d><Row><NAME>a</NAME><OK>0</OK></Row><Row><NAME>b</NAME><OK>1</OK></Row></d>", t, "Row");
		Assert.Equal(2, t.Rows.Count);
		Assert.Equal(false, t.Rows[0]["OK"]);
		Assert.Equal(true, t.Rows[1]["OK"]);
		Assert.Equal(DataRowState.Unchanged, t.Rows[1].RowState);
		// The DataRow overload overwrites that row's fields from a single record.
		new xmltodataset("<Row><NAME>c</NAME><OK>0</OK></Row>", t.Rows[1]);
		Assert.Equal("c", t.Rows[1]["NAME"]);
		Assert.Equal(false, t.Rows[1]["OK"]);
	}

	[Fact]
	public void PivotsWithAndWithoutAnXField()
	{
		string xml = "<d>\n <T><Y>Kyoto</Y><X>Tea</X><V>5</V></T>\n <T><Y>Osaka</Y><X>Rice</X><V>6</V></T>\n <T><Y>Osaka</Y><X>Tea</X><V>7</V></T>\n <T><Y>Osaka</Y><X>Tea</X><V>8</V></T>\n</d>\n";
		// Without X: a "-" header row, then one row per record in document order, so row 4 is
		// Osaka with 8.
		var flat = XmlToPivotTable.ChgPivot(xml, "T", "V", "Y", null);
		Assert.Equal(5, flat.Length);
		Assert.Equal(new[] { "-", "-" }, flat[0]);
		Assert.Equal(new[] { "Osaka", "8" }, flat[4]);
		// With X: the columns are Rice then Tea, although Tea comes first. A missing pair gives
		// "0", and Osaka/Tea gives 8, the last value, not 7 + 8 = 15.
		var grid = XmlToPivotTable.ChgPivot(xml, "T", "V", "Y", "X");
		Assert.Equal(new[] { "-", "Rice", "Tea" }, grid[0]);
		Assert.Equal(new[] { "Kyoto", "0", "5" }, grid[1]);
		Assert.Equal(new[] { "Osaka", "6", "8" }, grid[2]);
		// A record without X is skipped, so Nara gets no row.
		var partial = XmlToPivotTable.ChgPivot("<d><T><Y>Nara</Y><V>1</V></T><T><Y>Kyoto</Y><X>Tea</X><V>5</V></T></d>", "T", "V", "Y", "X");
		Assert.Equal(new[] { new[] { "-", "Tea" }, new[] { "Kyoto", "5" } }, partial);
	}
}
