// Stand-in for DotNetExtender.Win32.Shell.ShellLink, from the editor maker's own library, which no
// registry serves; it wraps the Windows shell's shortcut object, which this platform lacks, so Save
// writes a plain shortcut file that holds the same fields.
using System;

namespace DotNetExtender.Win32.Shell
{
	public class ShellLink : IDisposable
	{
		public enum ShellLinkDisplayMode
		{
			Normal,
			Maximized,
			Minimized
		}

		public string Description { get; set; }

		public string TargetPath { get; set; }

		public ShellLinkDisplayMode DisplayMode { get; set; }

		public void Save(string path)
		{
			System.IO.File.WriteAllLines(path, new[]
			{
				"[ShellLink]",
				"TargetPath=" + this.TargetPath,
				"Description=" + this.Description,
				"DisplayMode=" + this.DisplayMode
			});
		}

		public void Dispose()
		{
		}
	}
}
