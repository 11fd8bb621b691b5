using System;
using System.IO;
using Xml;

// barcode CODE SKU1 QTY1 SKU2 QTY2 REPLY: one NORULE header with two details, its INR order message
// printed and saved (INIP/DEMO beside the library), then the reply file REPLY read back.
static class BarcodeExample
{
	public static int Run(string[] a)
	{
		clsXML x = clsXML.Instance;
		x.Clear();
		x.barcodenoruleHeader.Add(new BarcodeNoRuleHeader { Code = a[0], PalletNo = "P001", PackQty = "12", PalletQty = "1" });
		x.InitDetailItemCollection();
		x.barcodenoruleDetailitem.Add(new BarcodeNoRuleDetail { PO = "PO1", SKU = a[1], Quantity = a[2] });
		x.barcodenoruleDetailitem.Add(new BarcodeNoRuleDetail { PO = "PO1", SKU = a[3], Quantity = a[4] });
		x.barcodenoruleDetails.Add(x.barcodenoruleDetailitem);

		string xml = x.CreateInrOrderXML("demo", "DEMO", "NORULE", a[0], "Y");
		Console.WriteLine(xml);
		Console.WriteLine("saved: " + x.SaveXML(a[0], "INIP", "DEMO", xml, false));
		string[] reply = x.ReadReturnXML(File.ReadAllText(a[5]));
		Console.WriteLine("reply: " + reply[0] + " " + reply[1] + "; cartons to rescan: " + string.Join(", ", x.rescanpalletno));
		return 0;
	}
}
