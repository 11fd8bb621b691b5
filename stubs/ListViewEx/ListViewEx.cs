// Stand-in for the outside ListViewEx control (no registry serves it): a ListView that tells which
// item and sub-item was clicked. Only the members that the code here calls.
using System;
using System.Windows.Forms;

namespace ListViewEx
{
	public delegate void SubItemEventHandler(object sender, SubItemEventArgs e);

	public class SubItemEventArgs : EventArgs
	{
		public SubItemEventArgs(ListViewItem item, int subItem)
		{
			this.Item = item;
			this.SubItem = subItem;
		}

		public ListViewItem Item { get; private set; }

		/// <summary>Index of the clicked sub-item (column), 0 for the item's own text.</summary>
		public int SubItem { get; private set; }
	}

	public class ListViewEx : ListView
	{
		/// <summary>When set, a double click raises SubItemClicked; otherwise a single click does.</summary>
		public bool DoubleClickActivation { get; set; }

		public event SubItemEventHandler SubItemClicked;

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (!this.DoubleClickActivation)
				this.RaiseSubItemClicked(e.X, e.Y);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if (this.DoubleClickActivation)
				this.RaiseSubItemClicked(e.X, e.Y);
		}

		private void RaiseSubItemClicked(int x, int y)
		{
			ListViewItem item = this.GetItemAt(x, y);
			if (item == null || this.SubItemClicked == null)
				return;
			// Columns are walked in the order shown, since AllowColumnReorder may move them.
			int subItem = 0;
			int right = item.Bounds.Left;
			for (int shown = 0; shown < this.Columns.Count; shown++)
			{
				foreach (ColumnHeader column in this.Columns)
				{
					if (column.DisplayIndex != shown)
						continue;
					right += column.Width;
					subItem = column.Index;
				}
				if (x < right)
					break;
			}
			this.SubItemClicked(this, new SubItemEventArgs(item, subItem));
		}
	}
}
