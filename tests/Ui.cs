using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Windows Forms under Mono keeps to one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the programs' forms as a user does, through their own handlers.
static class Ui
{
	public static T Get<T>(object owner, string field)
	{
		return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
	}

	public static void Raise(Control control, string onEvent)
	{
		control.GetType().GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { System.EventArgs.Empty });
	}

	// A left click on an item: it takes the focus and the mouse comes up over it.
	public static void Click(ListView list, ListViewItem item)
	{
		item.Focused = true;
		item.Selected = true;
		var at = item.Bounds;
		typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.Left + 2, at.Top + at.Height / 2, 0) });
	}

	// Runs start, which opens a modal form (a dialog or a message box); once one that matches is up,
	// act gets it and closes it.
	public static void WhileModal(System.Action start, System.Predicate<Form> match, System.Action<Form> act)
	{
		var timer = new Timer { Interval = 50 };
		timer.Tick += (s, e) =>
		{
			foreach (Form f in Application.OpenForms)
				if (f.Visible && match(f))
				{
					timer.Stop();
					act(f);
					return;
				}
		};
		timer.Start();
		start();
		timer.Stop();
	}
}
