using System;
using Evritra.TELREVEX.IA.XML;

// compare SECTION [TABLE]: Compare.CompareVersions on the two fixed files d:\IBM_2668H2U_99C4089_12350415.XML
// and ..._1.XML (with MONO_IOMAP=all, the folder "d:" under the working directory; examples/d: holds a pair).
static class CompareExample
{
	public static int Run(string[] a)
	{
		bool same = new Compare().CompareVersions(a[0], a.Length > 1 ? a[1] : "", 1, 2);
		Console.WriteLine(same ? "CHK equal" : "CHK differs or not found");
		return 0;
	}
}
