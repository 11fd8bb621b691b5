using System;
using System.Linq;

// Picks one library's example by its first argument; the rest are that example's own.
static class Program
{
	static int Main(string[] args)
	{
		string[] rest = args.Skip(1).ToArray();
		switch (args.Length > 0 ? args[0] : "")
		{
			case "pivot": return PivotExample.Run(rest);
			case "compare": return CompareExample.Run(rest);
			case "barcode": return BarcodeExample.Run(rest);
		}
		Console.Error.WriteLine("usage: Examples.exe pivot|compare|barcode ARGS (see README.md)");
		return 2;
	}
}
