/*
 * Runs searches and replacements in SearchDialog on a small catalog document opened through
 * EditorTests.Start. Open clicks a menu item and returns the dialog. Set picks the node type and
 * compare method by index, then fills the key and checkboxes. Click presses a button while
 * WhileModal closes any message box and returns its text. Found renders Form1's currentNode.
 * Because a search continues from the current node unless ckSearchFromRoot is ticked, the order of
 * steps within a test matters.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using xml;
using Xunit;

// SearchDialog drives Form1 as a user does: the menu opens it, its fields are filled, its buttons clicked.
public class SearchTests
{
	const string Book = "<?xml version=\"1.0\"?><catalog><book id=\"b1\" lang=\"en\"><title>XML Basics</title></book>"
		+ "<book id=\"B2\"><title>Trees and xml</title><!--XML note--></book><magazine id=\"m1\"><title>Basic XML</title></magazine></catalog>";

	/// <summary>
	/// Set uses Array.IndexOf as SelectedIndex, so these arrays must list the labels in the combo
	/// boxes' item order; an unknown label gives -1.
	/// </summary>
	static readonly string[] Types = { "全ての名前", "全ての値", "要素名（タグ名）", "属性名", "属性値", "テキスト" };
	static readonly string[] Methods = { "完全一致", "部分一致", "前方一致", "後方一致", "正規表現", "単語単位" };

	static SearchDialog Open(Form1 form, string menu)
	{
		Ui.Get<MenuItem>(form, menu).PerformClick();
		return Application.OpenForms.OfType<SearchDialog>().Last();
	}

	static void Set(SearchDialog d, string type, string method, string key, bool distinctCase = false, bool fromRoot = false)
	{
		Ui.Get<ComboBox>(d, "cbNodeType").SelectedIndex = Array.IndexOf(Types, type);
		Ui.Get<ComboBox>(d, "cbCompareOption").SelectedIndex = Array.IndexOf(Methods, method);
		Ui.Get<ComboBox>(d, "cbKey").Text = key;
		Ui.Get<CheckBox>(d, "ckDistinctCase").Checked = distinctCase;
		Ui.Get<CheckBox>(d, "ckSearchFromRoot").Checked = fromRoot;
	}

	// The node that Form1 found, as "<name id>", "@name=value" or the text.
	static string Found(Form1 form)
	{
		XmlNode n = Ui.Get<XmlNode>(form, "currentNode");
		// Titles carry no id, so a title shows its parent's, as in "<title b1>"; other elements
		// show their own.
		if (n is XmlElement) return "<" + n.Name + " " + ((XmlElement)(n.Name == "title" ? n.ParentNode : n)).GetAttribute("id") + ">";
		return n is XmlAttribute ? "@" + n.Name + "=" + n.Value : n.Value;
	}

	// Clicks a button of the dialog; a message box that it opens is closed, and its message returned.
	static string Click(SearchDialog d, string button)
	{
		string text = null;
		// The message box is matched by type name and its text read from a private field. If none
		// opens, text stays null.
		Ui.WhileModal(() => Ui.Get<Button>(d, button).PerformClick(), f => f.GetType().Name == "MessageBoxForm", f => { text = Ui.Get<string>(f, "msgbox_text"); f.Close(); });
		return text;
	}

	[Fact]
	public void FindsByNameValueAndTextWithEachCompareMethod()
	{
		using (Form1 form = EditorTests.Start(Book))
		{
			SearchDialog d = Open(form, "menuSearch");
			Set(d, "要素名（タグ名）", "完全一致", "title", fromRoot: true);
			// The first hit from the root is b1's title. The search then clears ckSearchFromRoot,
			// so the next click goes on to B2's title.
			Click(d, "btSearchNext");
			Assert.Equal("<title b1>", Found(form));
			Assert.Equal("title", Ui.Get<TreeView>(form, "treeView1").SelectedNode.Text);
			Assert.False(Ui.Get<CheckBox>(d, "ckSearchFromRoot").Checked);
			Click(d, "btSearchNext");
			Assert.Equal("<title B2>", Found(form));

			// Without case distinction "b2" matches "B2"; with distinctCase ticked nothing matches
			// and a message box reports it.
			Set(d, "属性値", "完全一致", "b2", fromRoot: true);
			Click(d, "btSearchNext");
			Assert.Equal("@id=B2", Found(form));
			Set(d, "属性値", "完全一致", "b2", distinctCase: true, fromRoot: true);
			Assert.Contains("見つかりません", Click(d, "btSearchNext"));

			// Each row is a method, a key and the text it finds first from the root. Prefix
			// "Basic" skips "XML Basics" and finds "Basic XML". Word-wise "basic" also skips "XML
			// Basics". "^T.*L$" fits "Trees and xml" only because case is ignored.
			var expected = new[] { new[] { "部分一致", "Basic", "XML Basics" }, new[] { "前方一致", "Basic", "Basic XML" },
				new[] { "後方一致", "xml", "Trees and xml" }, new[] { "単語単位", "basic", "Basic XML" }, new[] { "正規表現", "^T.*L$", "Trees and xml" } };
			foreach (string[] c in expected)
			{
				Set(d, "テキスト", c[0], c[1], fromRoot: true);
				Click(d, "btSearchNext");
				Assert.Equal(c[2], Found(form));
			}
			// All values include the comment, whose text "XML note" contains "note".
			Set(d, "全ての値", "部分一致", "note", fromRoot: true);
			Click(d, "btSearchNext");
			Assert.Equal("XML note", Found(form));
			// All names include attribute names, so "lang" finds the attribute.
			Set(d, "全ての名前", "完全一致", "lang", fromRoot: true);
			Click(d, "btSearchNext");
			Assert.Equal("@lang=en", Found(form));

			Set(d, "テキスト", "完全一致", "");
			Assert.Equal("空文字での検索は出来ません。", Click(d, "btSearchNext"));

			// In XPath mode the key is an expression, and the first node it selects becomes
			// current.
			Ui.Get<RadioButton>(d, "rbXPathSearch").Checked = true;
			Ui.Get<ComboBox>(d, "cbKey").Text = "//book[@id='B2']/title";
			Click(d, "btSearchNext");
			Assert.Equal("<title B2>", Found(form));
			Ui.Get<ComboBox>(d, "cbKey").Text = "//none";
			Assert.Contains("見つかりません", Click(d, "btSearchNext"));
			d.Close();
		}
	}

	[Fact]
	public void ReplacesValuesTextsAndNamesOneByOneOrAll()
	{
		using (Form1 form = EditorTests.Start(Book))
		{
			SearchDialog d = Open(form, "menuReplace");
			// One by one: search for the b1 value, then replace it with "x1".
			Ui.Get<ComboBox>(d, "cbNewString").Text = "x1";
			Set(d, "属性値", "完全一致", "b1", fromRoot: true);
			Click(d, "btSearchNext");
			Click(d, "btReplace");
			// Partial match replaces only the matched part: "XML Basics" becomes "XML Advanced",
			// as the tree below shows.
			Set(d, "テキスト", "部分一致", "Basics", fromRoot: true);
			Ui.Get<ComboBox>(d, "cbNewString").Text = "Advanced";
			Click(d, "btSearchNext");
			Click(d, "btReplace");
			Set(d, "要素名（タグ名）", "完全一致", "magazine", fromRoot: true);
			Ui.Get<ComboBox>(d, "cbNewString").Text = "journal";
			Click(d, "btSearchNext");
			Click(d, "btReplace");
			Assert.Equal("journal", Ui.Get<TreeView>(form, "treeView1").SelectedNode.Text);

			// Without fromRoot, all three titles are renamed, including the two before the current
			// node.
			Set(d, "要素名（タグ名）", "完全一致", "title");
			Ui.Get<ComboBox>(d, "cbNewString").Text = "name";
			Assert.Equal("3個のノードを置換しました。", Click(d, "btReplaceAll"));
			Assert.Equal(new[] { "<?xml version=\"1.0\"?>", "catalog", " book", "  @id = \"x1\"", "  @lang = \"en\"", "  name", "   XML Advanced",
				" book", "  @id = \"B2\"", "  name", "   Trees and xml", "  XML note", " journal", "  @id = \"m1\"", "  name", "   Basic XML" }, EditorTests.Tree(form));

			Set(d, "テキスト", "完全一致", "Trees and xml", fromRoot: true);
			Click(d, "btSearchNext");
			Ui.Get<ComboBox>(d, "cbNewString").Text = "Forests";
			Assert.Equal("1個のノードを置換しました。", Click(d, "btReplaceAll"));
			Assert.Equal("   Forests", EditorTests.Tree(form)[10]);
			d.Close();
		}
	}

	[Fact]
	public void OptionsAndKeysAreKeptForTheNextTime()
	{
		using (Form1 form = EditorTests.Start(Book))
		{
			SearchDialog d = Open(form, "menuSearch");
			// Index 3 in Methods is the suffix option checked after reopening.
			Set(d, "テキスト", "後方一致", "Basics", distinctCase: true);
			Click(d, "btSearchNext");
			Click(d, "btClose");
			Assert.True(d.IsDisposed);

			// A new dialog restores the previous node type, method and case option, and puts the
			// last key first in cbKey's history.
			d = Open(form, "menuSearch");
			Assert.Equal("テキスト", Ui.Get<ComboBox>(d, "cbNodeType").Text);
			Assert.Equal(3, Ui.Get<ComboBox>(d, "cbCompareOption").SelectedIndex);
			Assert.True(Ui.Get<CheckBox>(d, "ckDistinctCase").Checked);
			Assert.Equal("Basics", Ui.Get<ComboBox>(d, "cbKey").Items[0]);
			d.Close();
		}
	}
}
