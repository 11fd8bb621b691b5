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
		typeof(Control).GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { System.EventArgs.Empty });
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
}

static class UiModal
{
	// Runs start, which opens a modal form of type T (a dialog or a message box), and hands that form to
	// act once it is up; act closes it. Returns the form's text.
	public static string While<T>(System.Action start, System.Action<Form> act, string typeName = null) where T : Form
	{
		string text = null;
		var timer = new Timer { Interval = 50 };
		timer.Tick += (s, e) =>
		{
			foreach (Form f in Application.OpenForms)
				if (f.Visible && (typeName == null ? f is T : f.GetType().Name == typeName))
				{
					timer.Stop();
					text = f.Text;
					act(f);
					return;
				}
		};
		timer.Start();
		start();
		timer.Stop();
		return text;
	}
}
