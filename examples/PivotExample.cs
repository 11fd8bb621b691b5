using System;
using System.IO;
using wellavio.Xml;

// pivot FILE LINE VALUE Y [X]: XmlToPivotTable.ChgPivot on the records of FILE, printed as a grid.
static class PivotExample
{
	public static int Run(string[] a)
	{
		string[][] grid = XmlToPivotTable.ChgPivot(File.ReadAllText(a[0]), a[1], a[2], a[3], a.Length > 4 ? a[4] : null);
		foreach (string[] row in grid)
			Console.WriteLine(string.Join("\t", row));
		return 0;
	}
}
