/*
 * Opens userform and clicks its category list as a user would. Rows joins each row's subitems with
 * "|" so the entry list can be compared whole.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class UserformTests
{
	static string[] Rows(ListView list)
	{
		return list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
	}

	[Fact]
	public void ListsCategoriesThenTheEntriesOfTheOneClicked()
	{
		using (var form = new xml.userform())
		{
			form.Show();
			var categories = Ui.Get<ListView>(form, "lv1");
			var entries = Ui.Get<ListView>(form, "lv2");
			Assert.Equal(new[] { "All", "MyNet", "Family", "Work", "Club" }, Rows(categories));

			// Index 3 lists only the Work entries; index 0 lists all five. Index 1 lists entries
			// whose own category column differs from its name, so the list is not filtered by that
			// column.
			Ui.Click(categories, categories.Items[3]);
			Assert.Equal(new[] { "Boris|Work|5550 1234", "Chen|Work|7922 0202" }, Rows(entries));
			Ui.Click(categories, categories.Items[0]);
			Assert.Equal(5, entries.Items.Count);
			Ui.Click(categories, categories.Items[1]);
			Assert.Equal(new[] { "Anna|Family|7922 0101", "Chen|Work|7922 0202" }, Rows(entries));
			Ui.Click(categories, categories.Items[4]);
			Assert.Equal(new[] { "Emil|Club|110" }, Rows(entries));
		}
	}
}
