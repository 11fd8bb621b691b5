/*
 * Tests Compare.CompareVersions on a base XML file and a "_1" file written into the "d:" folder.
 * It returns true only when the CHK found for the given SECTION ID, or for the given TABLE inside
 * it, is the same in both files. It returns false when the base file is missing or no section
 * matches.
 */
using System.IO;
using Evritra.TELREVEX.IA.XML;
using Xunit;

// CompareVersions reads two fixed files; with MONO_IOMAP=all "d:\..." is the folder "d:" under the working directory.
public class CompareTests
{
	const string A = "<?xml version=\"1.0\"?><ROOT><SECTION ID=\"S1\"><CHK>11</CHK><TABLE ID=\"T1\"><CHK>21</CHK></TABLE></SECTION><SECTION ID=\"S2\"><CHK>12</CHK><TABLE ID=\"T2\"><CHK>22</CHK></TABLE></SECTION></ROOT>";

	[Fact]
	public void ComparesASectionsChkWithAndWithoutATable()
	{
		var c = new Compare();
		Directory.CreateDirectory("d:");
		// Deleting the base file first makes this call see no file.
		File.Delete("d:/IBM_2668H2U_99C4089_12350415.XML");
		Assert.False(c.CompareVersions("S1", "", 1, 2));
		File.WriteAllText("d:/IBM_2668H2U_99C4089_12350415.XML", A);
		// "12" and "22" occur only in S2's and T2's CHK values, so S1 and T1 stay equal while S2
		// and T2 differ.
		File.WriteAllText("d:/IBM_2668H2U_99C4089_12350415_1.XML", A.Replace("12", "13").Replace("22", "23"));
		Assert.True(c.CompareVersions("S1", "", 1, 2));
		Assert.False(c.CompareVersions("S2", "", 1, 2));
		Assert.True(c.CompareVersions("S1", "T1", 1, 2));
		Assert.False(c.CompareVersions("S2", "T2", 1, 2));
		Assert.False(c.CompareVersions(" ", "", 1, 2));

		// A table's scan ends with the table, in both files.
		string b = "<?xml version=\"1.0\"?><ROOT><SECTION ID=\"S1\"><TABLE ID=\"T1\"><CHK>1</CHK></TABLE></SECTION>"
			+ "<SECTION ID=\"S2\"><CHK>2</CHK><TABLE ID=\"T2\"><CHK>2</CHK></TABLE></SECTION><SECTION ID=\"S3\"><CHK>2</CHK></SECTION></ROOT>";
		File.WriteAllText("d:/IBM_2668H2U_99C4089_12350415.XML", b);
		// T2 loses its CHK in the second file; if the scan ran on past the table it would reach
		// S3's CHK 2 and find the values equal.
		File.WriteAllText("d:/IBM_2668H2U_99C4089_12350415_1.XML", b.Replace("<CHK>1</CHK>", "<CHK>2</CHK>").Replace("<TABLE ID=\"T2\"><CHK>2</CHK>", "<TABLE ID=\"T2\">"));
		Assert.False(c.CompareVersions("S1", "T1", 1, 2));
		Assert.False(c.CompareVersions("S2", "T2", 1, 2));
	}
}
