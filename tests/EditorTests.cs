/*
 * Drives the editor's main form Form1, its ConfigDialog and two small dialogs through their own
 * controls, using Ui's reflection helpers to reach private fields. Start deletes config.xml and
 * clears Configuration's cached instance, then writes a sample file and opens Form1 on it. Tree
 * flattens the tree view into indented lines so whole trees can be compared as arrays. Settings
 * are checked both in memory and after a Restart that reads them back from config.xml.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using xml;
using Xunit;

public class EditorTests
{
	public const string Sample = "<?xml version=\"1.0\"?><catalog><book id=\"b1\"><title>XML Basics</title><!--note--></book></catalog>";

	// As at a new start of the program: Configuration loads config.xml again on its next use.
	static Configuration Restart()
	{
		// The field is found by its name, so if Configuration loses a static field called
		// "config", GetField returns null and this line throws.
		typeof(Configuration).GetField("config", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		return Configuration.Instance();
	}

	// A fresh start: no config.xml, and Configuration loads it again on its next use.
	public static Form1 Start(string xml = Sample)
	{
		File.Delete(Configuration.configFileName);
		Restart();
		string path = Path.GetFullPath("editor-sample.xml");
		File.WriteAllText(path, xml);
		var form = new Form1(new[] { path, "" });
		form.Show();
		return form;
	}

	public static string[] Tree(Form1 form)
	{
		var list = new System.Collections.Generic.List<string>();
		Action<TreeNodeCollection, string> walk = null;
		// Depth first, one more space per level: " book" is a child of the top node "catalog", and
		// "  @id" belongs to book.
		walk = (nodes, lead) => { foreach (TreeNode n in nodes) { list.Add(lead + n.Text); walk(n.Nodes, lead + " "); } };
		walk(Ui.Get<TreeView>(form, "treeView1").Nodes, "");
		return list.ToArray();
	}

	static void Click(object owner, string button) { Ui.Get<Button>(owner, button).PerformClick(); }

	[Fact]
	public void StartsOnAFileAndShowsItsTree()
	{
		// Attributes show as @name = "value", text as its value and the comment as its text
		// "note".
		using (Form1 form = Start())
			Assert.Equal(new[] { "<?xml version=\"1.0\"?>", "catalog", " book", "  @id = \"b1\"", "  title", "   XML Basics", "  note" }, Tree(form));
	}

	[Fact]
	public void SettingsDialogShowsSavedValuesAndOkAppliesThem()
	{
		using (Form1 form = Start())
		{
			// The value is set in memory only; the dialog showing 7 proves it reads the live
			// Configuration instance.
			Configuration.Instance().numIndent = 7;
			MenuItem menu = Ui.Get<MenuItem>(form, "menuConfig");
			Ui.WhileModal(() => menu.PerformClick(), f => f is ConfigDialog, d =>
			{
				Assert.Same(form, d.Owner);
				Assert.Equal(7, Ui.Get<NumericUpDown>(d, "numericIndent").Value);
				Ui.Get<CheckBox>(d, "CBVTShowAttribute").Checked = false;
				Ui.Get<CheckBox>(d, "CBVTShowValue").Checked = false;
				// button2 leaves the instance untouched and writes no config.xml, as the next two
				// asserts show.
				Click(d, "button2");
			});
			Assert.True(Configuration.Instance().vwShowAttribute);
			Assert.False(File.Exists(Configuration.configFileName));

			Ui.WhileModal(() => menu.PerformClick(), f => f is ConfigDialog, d =>
			{
				Ui.Get<CheckBox>(d, "CBVTShowAttribute").Checked = false;
				Ui.Get<CheckBox>(d, "CBVTShowValue").Checked = false;
				// button1 applies the unticked boxes: the tree redraws without attributes, and the
				// declaration, text and comment fall back to "<?xml?>", "#text" and "#comment".
				Click(d, "button1");
			});
			Assert.Equal(new[] { "<?xml?>", "catalog", " book", "  title", "   #text", "  #comment" }, Tree(form));

			// Closing stores size and location. After Restart, config.xml also holds numIndent 7,
			// which was never set through the dialog, because button1 saved the whole instance.
			form.Size = new Size(500, 300);
			form.Location = new Point(20, 30);
			form.Close();
		}
		Configuration again = Restart();
		Assert.False(again.vwShowAttribute);
		Assert.Equal(7, again.numIndent);
		// No arguments: the form opens without a file, so only the saved window bounds are
		// checked.
		using (var next = new Form1(new string[0]))
		{
			next.Show();
			Assert.Equal(new Size(500, 300), next.Size);
			Assert.Equal(new Point(20, 30), next.Location);
		}
	}

	[Fact]
	public void ApplyRegistersTickedExtensionsAndTheSendToShortcut()
	{
		using (Form1 form = Start())
		{
			Configuration conf = Configuration.Instance();
			// .zzo already belongs to another document type, so the test can check that unticking
			// it never takes it over or deletes it.
			Registry.ClassesRoot.CreateSubKey(".zzo").SetValue("", "Other.Document");
			using (var d = new ConfigDialog(ref conf))
			{
				d.Show(form);
				Ui.Get<TabControl>(d, "tabControl1").SelectedIndex = 2;
				var list = Ui.Get<CheckedListBox>(d, "checkedListBox1");
				var box = Ui.Get<TextBox>(d, "tbExtToAdd");
				// An empty box adds nothing; "zzt" and "zzo" are appended with a leading dot after
				// the four built-in extensions.
				box.Text = "";
				Click(d, "btAddExt");
				box.Text = "zzt";
				Click(d, "btAddExt");
				box.Text = "zzo";
				Click(d, "btAddExt");
				Assert.Equal(new[] { ".xml", ".xsl", ".xhtml", ".xsd", ".zzt", ".zzo" }, list.Items.Cast<string>());

				string lnk = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.SendTo), "XMLEDITOR.NET.lnk");
				// Index 4 is ".zzt", the only extension ticked.
				list.SetItemChecked(4, true);
				Ui.Get<CheckBox>(d, "ckSendTo").Checked = true;
				Click(d, "btRegistExt");
				Assert.Equal("XmlEditor.Net.Document", Registry.ClassesRoot.OpenSubKey(".zzt").GetValue(""));
				Assert.Contains("%1", (string)Registry.ClassesRoot.OpenSubKey(@"XmlEditor.Net.Document\shell\open\command").GetValue(""));
				Assert.Contains("DisplayMode=Minimized", File.ReadAllText(lnk));

				// With every extension unticked and the SendTo box cleared, applying removes .zzt,
				// the document type key and the shortcut.
				for (int i = 0; i < list.Items.Count; i++)
					list.SetItemChecked(i, false);
				Ui.Get<CheckBox>(d, "ckSendTo").Checked = false;
				Click(d, "btRegistExt");
				Assert.Null(Registry.ClassesRoot.OpenSubKey(".zzt"));
				Assert.Null(Registry.ClassesRoot.OpenSubKey("XmlEditor.Net.Document"));
				Assert.False(File.Exists(lnk));
				Assert.Equal("Other.Document", Registry.ClassesRoot.OpenSubKey(".zzo").GetValue(""));
				Registry.ClassesRoot.DeleteSubKey(".zzo");
			}
		}
	}

	[Fact]
	public void SplashAndRecordListClose()
	{
		// The splash's background image is 320 by 76.
		var logo = new LogoDialog { VersionText = "Version 1", CopyrightText = "(C)" };
		logo.Show();
		Assert.Equal(new Size(320, 76), logo.BackgroundImage.Size);
		// A click on label2 disposes the splash, just as leaving listBox1 disposes the record
		// list.
		Ui.Raise(Ui.Get<Label>(logo, "label2"), "OnClick");
		Assert.True(logo.IsDisposed);

		var records = new RecordListDialog();
		records.Show();
		Ui.Raise(Ui.Get<ListBox>(records, "listBox1"), "OnLeave");
		Assert.True(records.IsDisposed);

		// Another window taking the focus deactivates the pop-up.
		records = new RecordListDialog();
		records.Show();
		Ui.Raise(records, "OnDeactivate");
		Assert.True(records.IsDisposed);
	}
}
