/*
 * Checks the clsXML singleton's message builders, file saving, reply parsing and record deletion.
 * Order cases fill its header and detail collections from one of three fixtures, build a message,
 * and compare child element names and text at XPath locations, so the assertions spell out the
 * INR, OUTPIK and QC layouts. Saving runs in INIP and QC folders beside the assembly.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using Xml;
using Xunit;

// clsXML.Instance is shared, so every case stays in this one class and runs in turn.
public class BarcodeTests
{
	static readonly clsXML X = clsXML.Instance;
	static readonly string Dir = Path.GetDirectoryName(typeof(clsXML).Assembly.Location);

	static XmlNode Node(string xml, string path) { var d = new XmlDocument(); d.LoadXml(xml); return d.SelectSingleNode(path); }
	/// <summary>
	/// Lists children as Name=text, or a bare name when the first child is not text;
	/// &lt;A&gt;1&lt;/A&gt;&lt;B/&gt;&lt;C&gt;&lt;D/&gt;&lt;/C&gt; gives A=1,B,C.
	/// </summary>
	static string Names(XmlNode n) { return string.Join(",", n.ChildNodes.Cast<XmlNode>().Select(c => c.Name + (c.FirstChild is XmlText ? "=" + c.InnerText : ""))); }

	/// <summary>
	/// Header Hn gets n details, so H1 has one and H2 two, with quantity equal to position.
	/// </summary>
	static void FillNoRule()
	{
		X.Clear();
		for (int h = 1; h <= 2; h++)
		{
			X.barcodenoruleHeader.Add(new BarcodeNoRuleHeader { Code = "H" + h, PalletNo = "P" + h, PackQty = "6", SupplierCode = "S", DischargePort = "D", Factory = "F", InvoiceNo = "I" + h, Weight = "W", Volume = "V", PalletQty = "2" });
			X.InitDetailItemCollection();
			for (int d = 1; d <= h; d++)
				X.barcodenoruleDetailitem.Add(new BarcodeNoRuleDetail { PO = "O" + h + d, SKU = "K" + h + d, Quantity = "" + d });
			X.barcodenoruleDetails.Add(X.barcodenoruleDetailitem);
		}
	}

	/// <summary>
	/// Each RULE header gets one detail, whose InvoiceNo X is expected never to reach a message.
	/// </summary>
	static void FillRule()
	{
		X.Clear();
		for (int h = 1; h <= 2; h++)
		{
			X.barcoderuleHeader.Add(new BarcodeRuleHeader { InvoiceNo = "I" + h, PalletNo = "P" + h });
			X.InitDetailItemCollection();
			X.barcoderuleDetailitem.Add(new BarcodeRuleDetail { CartonNo = "C" + h, SKU = "K" + h, Quantity = "1", InvoiceNo = "X", Field10 = "F" + h });
			X.barcoderuleDetails.Add(X.barcoderuleDetailitem);
		}
	}

	/// <summary>
	/// Headers with no details, to show that a CONTENT is still built for each header.
	/// </summary>
	static void FillHeadersOnly()
	{
		X.Clear();
		X.barcodenoruleHeader.Add(new BarcodeNoRuleHeader { Code = "H1" });
		X.barcodenoruleHeader.Add(new BarcodeNoRuleHeader { Code = "H2" });
	}

	[Fact]
	public void LogonAndCheckMessagesKeepEmptyElementsAndEscape()
	{
		// Special characters are escaped and an empty password becomes a self-closing element.
		Assert.Equal("<?xml version=\"1.0\" encoding=\"UTF-8\"?><XML><USERINFO><USERNAME>a&amp;&lt;b</USERNAME><USERPASSWORD /></USERINFO></XML>", X.CreateLogonXML("a&<b", ""));
		Assert.Equal("CODE=c1,COMPANYNAME,CONTENTTYPE=INIP", Names(Node(X.CreateCheckXML("c1", null, "INIP"), "/XML/CONTENT")));
	}

	[Fact]
	public void InboundOrderPlacesEachHeaderWithItsDetails()
	{
		FillNoRule();
		string xml = X.CreateInrOrderXML("u", "co", "NORULE", "k", "Y");
		Assert.Equal("USERNAME=u,CONTENTTYPE=INR,COMPANYNAME=co,RULE=NORULE,CODE=k,CONFIRM=Y,CONTENT,CONTENT", Names(Node(xml, "/XML/CONTENTLIST")));
		// For NORULE the pallet number, pack quantity, weight and volume leave the header and are
		// repeated in every detail instead.
		Assert.Equal("CODE=H2,SUPPLIERCODE=S,DISCHARGEPORT=D,FACTORY=F,INVOICENO=I2,PALLETQTY=2", Names(Node(xml, "/XML/CONTENTLIST/CONTENT[2]/HEADER")));
		Assert.Equal(3, Node(xml, "/XML/CONTENTLIST/CONTENT[2]").ChildNodes.Count);
		Assert.Equal("PALLETNO=P2,PO=O22,SKU=K22,QUANTITY=2,CARTONNO,PACKQTY=6,WEIGHT=W,VOLUME=V,FIELD10", Names(Node(xml, "/XML/CONTENTLIST/CONTENT[2]/DETAIL[2]")));

		FillRule();
		xml = X.CreateInrOrderXML("u", "co", "RULE", "k", "Y");
		// RULE headers carry only the invoice number; the other fields stay as empty elements.
		Assert.Equal("CODE,SUPPLIERCODE,DISCHARGEPORT,FACTORY,INVOICENO=I2,PALLETQTY", Names(Node(xml, "/XML/CONTENTLIST/CONTENT[2]/HEADER")));
		Assert.Equal("PALLETNO=P2,PO,SKU=K2,QUANTITY=1,CARTONNO=C2,PACKQTY,WEIGHT,VOLUME,FIELD10=F2", Names(Node(xml, "/XML/CONTENTLIST/CONTENT[2]/DETAIL")));

		FillHeadersOnly();
		Assert.Equal("H2", Node(X.CreateInrOrderXML("u", "co", "NORULE", "k", "Y"), "/XML/CONTENTLIST/CONTENT[2]/HEADER/CODE").InnerText);
	}

	[Fact]
	public void OutboundOrderHasItsOwnLayout()
	{
		FillNoRule();
		string xml = X.CreateOutPikOrderXML("u", "co", "NORULE", "k", "N");
		Assert.Equal("OUTPIK", Node(xml, "/XML/CONTENTLIST/CONTENTTYPE").InnerText);
		Assert.Equal("CODE=H1,DISCHARGEPORT=D,FACTORY=F,PALLETQTY=2", Names(Node(xml, "/XML/CONTENTLIST/CONTENT[1]/HEADER")));
		// OUTPIK moves supplier code and invoice number into each detail.
		Assert.Equal("PALLETNO=P2,PO=O21,SKU=K21,QUANTITY=1,CARTONNO,PACKQTY=6,SUPPLIERCODE=S,SUPPLIERNAME,INVOICENO=I2,FIELD10", Names(Node(xml, "/XML/CONTENTLIST/CONTENT[2]/DETAIL[1]")));

		FillRule();
		xml = X.CreateOutPikOrderXML("u", "co", "RULE", "k", "N");
		Assert.Equal("CODE,DISCHARGEPORT,FACTORY,PALLETQTY", Names(Node(xml, "/XML/CONTENTLIST/CONTENT[1]/HEADER")));
		// INVOICENO=I1 comes from the header, not from the detail's X.
		Assert.Equal("PALLETNO=P1,PO,SKU=K1,QUANTITY=1,CARTONNO=C1,PACKQTY,SUPPLIERCODE,SUPPLIERNAME,INVOICENO=I1,FIELD10=F1", Names(Node(xml, "/XML/CONTENTLIST/CONTENT[1]/DETAIL")));

		FillHeadersOnly();
		Assert.Equal("H2", Node(X.CreateOutPikOrderXML("u", "co", "NORULE", "k", "N"), "/XML/CONTENTLIST/CONTENT[2]/HEADER/CODE").InnerText);
	}

	[Fact]
	public void QcOrderCarriesOnlyEachPalletNumber()
	{
		FillNoRule();
		string xml = X.CreateQcOrderXML("u", "co", "NORULE", "Y");
		// QC takes no code argument, so CODE is empty.
		Assert.Equal("USERNAME=u,CONTENTTYPE=QC,COMPANYNAME=co,RULE=NORULE,CODE,CONFIRM=Y,CONTENT,CONTENT", Names(Node(xml, "/XML/CONTENTLIST")));
		Assert.Equal("HEADER,DETAIL", Names(Node(xml, "/XML/CONTENTLIST/CONTENT[2]")));
		// H2 has two details yet gets one DETAIL, holding only its header's pallet number.
		Assert.Equal("P2", Node(xml, "/XML/CONTENTLIST/CONTENT[2]/DETAIL/PALLETNO").InnerText);
		FillRule();
		Assert.Equal("P1", Node(X.CreateQcOrderXML("u", "co", "RULE", "Y"), "/XML/CONTENTLIST/CONTENT[1]/DETAIL/PALLETNO").InnerText);
	}

	[Fact]
	public void SaveXmlReplacesTheEarlierFileOfTheSameKind()
	{
		string date = DateTime.Now.ToString("yyyyMMdd");
		string inip = Path.Combine(Dir, "INIP", "co"), qc = Path.Combine(Dir, "QC", "co");
		// Start from empty INIP and QC folders so the file list below is exact.
		if (Directory.Exists(Path.Combine(Dir, "INIP"))) Directory.Delete(Path.Combine(Dir, "INIP"), true);
		if (Directory.Exists(Path.Combine(Dir, "QC"))) Directory.Delete(Path.Combine(Dir, "QC"), true);
		// A stale W file of code A1 should be replaced, while XA1's file, whose name also contains
		// A1_, must stay.
		File.WriteAllText(Path.Combine(Directory.CreateDirectory(inip).FullName, "A1_20000101_W.xml"), "<old/>");
		File.WriteAllText(Path.Combine(inip, "XA1_20000101_S.xml"), "<other/>");

		Assert.True(X.SaveXML("A1", "INIP", "co", "<a>1</a>", true));
		Assert.True(X.SaveXML("A1", "INIP", "co", "<a>2</a>", false));
		// true wrote the W file and false the S file, each named code_yyyyMMdd_kind.
		Assert.Equal(new[] { "A1_" + date + "_S.xml", "A1_" + date + "_W.xml", "XA1_20000101_S.xml" }, Directory.GetFiles(inip).Select(Path.GetFileName).OrderBy(n => n).ToArray());
		Assert.Equal("<a>1</a>", File.ReadAllText(Path.Combine(inip, "A1_" + date + "_W.xml")));

		// For QC the code is not in the name, and a second W save overwrites the first.
		Assert.True(X.SaveXML("ignored", "QC", "co", "<q>1</q>", true));
		Assert.True(X.SaveXML("ignored", "QC", "co", "<q>2</q>", true));
		Assert.Equal("<q>2</q>", File.ReadAllText(Path.Combine(qc, date + "_W.xml")));

		string log = Path.Combine(Dir, "error.log");
		long before = File.Exists(log) ? new FileInfo(log).Length : 0;
		// Malformed XML is expected to return false, log an XmlException and leave the saved W
		// file unchanged.
		Assert.False(X.SaveXML("A1", "INIP", "co", "<a>", true));
		Assert.Contains("XmlException", File.ReadAllText(log).Substring((int)before));
		Assert.Equal("<a>1</a>", File.ReadAllText(Path.Combine(inip, "A1_" + date + "_W.xml")));
	}

	[Fact]
	public void ReadReturnXmlTakesCodeTextAndCartons()
	{
		string[] msg = X.ReadReturnXML("<XML><MSGCODE>1</MSGCODE><MSGCONTENT>ok</MSGCONTENT><MSGCARTONNOS>C1</MSGCARTONNOS><MSGCARTONNOS>C2</MSGCARTONNOS></XML>");
		Assert.Equal(new[] { "1", "ok" }, msg);
		Assert.Equal(new[] { "C1", "C2" }, X.rescanpalletno);
		// An unparsable reply returns null and leaves the earlier carton list in place until Clear
		// resets it to null.
		Assert.Null(X.ReadReturnXML("<XML>"));
		Assert.Equal(new[] { "C1", "C2" }, X.rescanpalletno);
		X.Clear();
		Assert.Null(X.rescanpalletno);
	}

	[Fact]
	public void DelSameRecordDropsTheHeaderAndTheWorkingDetails()
	{
		FillNoRule();
		BarcodeNoRuleHeader last = X.barcodenoruleHeader[1];
		Collection<BarcodeNoRuleDetail> first = X.barcodenoruleDetails[0];
		// Deleting the second header leaves the first header and only the first details
		// collection.
		X.DelSameRecord(last);
		Assert.Single(X.barcodenoruleHeader);
		Assert.Equal(new[] { first }, X.barcodenoruleDetails);

		FillRule();
		X.DelSameRecord(X.barcoderuleHeader[0]);
		Assert.Equal("I2", X.barcoderuleHeader.Single().InvoiceNo);
		Assert.Single(X.barcoderuleDetails);

		// Init gives a fresh empty working collection rather than clearing the old one, which
		// still holds its single detail.
		X.InitDetailItemCollection();
		Assert.Empty(X.barcodenoruleDetailitem);
		Assert.Single(first);
	}
}
