/*
 * A window that lists the categories found in iCategory.xml and, when one is clicked, fills a
 * second list with name, category and number rows read from iBook.xml. Both files are parsed whole
 * into an XmlDocument and walked recursively. The book walk keeps the latest NAME and CATEGORY in
 * fields, and each NUMBER node turns them into a row, so the order of elements in the file decides
 * which values pair up.
 */
namespace xml {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Resources;
using System.Xml;
public class userform : System.Windows.Forms.Form {
		private XCtrls.BitmapButton bitmapButton1;
		private ListViewEx.ListViewEx lv1;
		private ListViewEx.ListViewEx lv2;
		private System.Windows.Forms.ColumnHeader Group;
		private System.Windows.Forms.ColumnHeader Category;
		private System.Windows.Forms.ColumnHeader Number;
		private Dataset1 dataset11;
		private System.Windows.Forms.ColumnHeader Nam;
		private XCtrls.BitmapButton bitmapButton2;
		private XCtrls.BitmapButton bitmapButton3;
		private XCtrls.BitmapButton bitmapButton4;
public string entryName;
public string entryCategory;
public string selectedCategory;
public string mask;
public string numberPrefix;
public int categoryCount;
public int row;

/// <summary>
/// Visits nodes depth-first in document order. A NUMBER uses whatever NAME and CATEGORY were seen
/// last, so an entry missing one of them inherits the previous entry's value. level is passed down
/// but never read.
/// </summary>
void User(XmlNode xnod, int level)
{
    if (xnod.Name == "NAME")
    entryName=xnod.InnerText;
    if (xnod.Name == "CATEGORY")
    entryCategory=xnod.InnerText;
    if (xnod.Name == "NUMBER")
    {
        // The first four characters, or the whole text when it is shorter.
        numberPrefix= xnod.InnerText.Substring(0, Math.Min(4, xnod.InnerText.Length));
        // The names All and MyNet are tested before category matching, so a real category with
        // either name gets the special filter instead.
        if ("All" == selectedCategory)
        {
          lv2.Items.Add(entryName);
          // Items[row] is the row just added only while row equals lv2.Items.Count, which is why the
          // list is cleared and row reset together.
          lv2.Items[row].SubItems.Add(entryCategory);
          lv2.Items[row].SubItems.Add(xnod.InnerText);
          row++;
        }
        else if (selectedCategory == "MyNet")
        {
            // MyNet filters on the number, not the category. For example, "79221234" has the
            // prefix "7922" and is listed, while "792" has the prefix "792" and is not.
            if ("7922" == numberPrefix)
            {
                lv2.Items.Add(entryName);
                lv2.Items[row].SubItems.Add(entryCategory);
                lv2.Items[row].SubItems.Add(xnod.InnerText);
                row++;
            }
        }
           else
        if (entryCategory==selectedCategory )
        {

          lv2.Items.Add(entryName);
          lv2.Items[row].SubItems.Add(entryCategory);
          lv2.Items[row].SubItems.Add(xnod.InnerText);
          row++;
        }
        }
    // Recursion also reaches NAME, CATEGORY and NUMBER nodes' own text children, whose name
    // "#text" matches no test above.
    if (xnod.HasChildNodes)
    {
        XmlNode xn = xnod.FirstChild;
        while (xn != null)
        {
            User(xn, level + 1);
            xn = xn.NextSibling;
        }
    }
}

/// <summary>
/// Fills lv1 and counts its rows in categoryCount, which userform_Load sets to zero before the
/// walk.
/// </summary>
void AddChildren(XmlNode xnod, int level)
{
    if (xnod.Name == "CATEGORY")
    {
        // Every CATEGORY at any depth becomes a row, duplicates included.
        lv1.Items.Add(xnod.InnerText);
        categoryCount++;
    }
    if (xnod.HasChildNodes)
    {
        XmlNode xn = xnod.FirstChild;
        while (xn != null)
        {
            AddChildren(xn, level + 1);
            xn = xn.NextSibling;
        }
    }
}




		private System.ComponentModel.Container components = null;

		public userform() {
			InitializeComponent();		
		}

		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(userform));
			this.lv1 = new ListViewEx.ListViewEx();
			this.Group = new System.Windows.Forms.ColumnHeader();
			this.bitmapButton1 = new XCtrls.BitmapButton();
			this.lv2 = new ListViewEx.ListViewEx();
			this.Nam = new System.Windows.Forms.ColumnHeader();
			this.Category = new System.Windows.Forms.ColumnHeader();
			this.Number = new System.Windows.Forms.ColumnHeader();
			this.dataset11 = new xml.Dataset1();
			this.bitmapButton2 = new XCtrls.BitmapButton();
			this.bitmapButton3 = new XCtrls.BitmapButton();
			this.bitmapButton4 = new XCtrls.BitmapButton();
			((System.ComponentModel.ISupportInitialize)(this.dataset11)).BeginInit();
			this.SuspendLayout();
			// 
			// lv1
			// 
			this.lv1.AllowColumnReorder = true;
			this.lv1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																				  this.Group});
			this.lv1.DoubleClickActivation = false;
			this.lv1.FullRowSelect = true;
			this.lv1.Location = new System.Drawing.Point(11, 32);
			this.lv1.Name = "lv1";
			this.lv1.Size = new System.Drawing.Size(184, 408);
			this.lv1.TabIndex = 0;
			this.lv1.View = System.Windows.Forms.View.Details;
			this.lv1.SubItemClicked += new ListViewEx.SubItemEventHandler(this.lv1_SubItemClicked);
			// 
			// Group
			// 
			this.Group.Text = "Category";
			this.Group.Width = 180;
			// 
			// bitmapButton1
			// 
			this.bitmapButton1.BorderColor = System.Drawing.Color.DarkBlue;
			this.bitmapButton1.FocusRectangleEnabled = true;
			this.bitmapButton1.Image = null;
			this.bitmapButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.bitmapButton1.ImageBorderColor = System.Drawing.Color.Chocolate;
			this.bitmapButton1.ImageBorderEnabled = true;
			this.bitmapButton1.ImageDropShadow = true;
			this.bitmapButton1.ImageFocused = ((System.Drawing.Image)(resources.GetObject("bitmapButton1.ImageFocused")));
			this.bitmapButton1.ImageInactive = ((System.Drawing.Image)(resources.GetObject("bitmapButton1.ImageInactive")));
			this.bitmapButton1.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("bitmapButton1.ImageMouseOver")));
			this.bitmapButton1.ImageNormal = ((System.Drawing.Image)(resources.GetObject("bitmapButton1.ImageNormal")));
			this.bitmapButton1.ImagePressed = ((System.Drawing.Image)(resources.GetObject("bitmapButton1.ImagePressed")));
			this.bitmapButton1.InnerBorderColor = System.Drawing.Color.LightGray;
			this.bitmapButton1.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.bitmapButton1.InnerBorderColor_MouseOver = System.Drawing.Color.Gold;
			this.bitmapButton1.Location = new System.Drawing.Point(536, 32);
			this.bitmapButton1.Name = "bitmapButton1";
			this.bitmapButton1.OffsetPressedContent = true;
			this.bitmapButton1.Padding = 5;
			this.bitmapButton1.Size = new System.Drawing.Size(104, 40);
			this.bitmapButton1.StretchImage = false;
			this.bitmapButton1.TabIndex = 1;
			this.bitmapButton1.Text = "Append";
			this.bitmapButton1.TextDropShadow = true;
			// 
			// lv2
			// 
			this.lv2.AllowColumnReorder = true;
			this.lv2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																				  this.Nam,
																				  this.Category,
																				  this.Number});
			this.lv2.DoubleClickActivation = false;
			this.lv2.FullRowSelect = true;
			this.lv2.Location = new System.Drawing.Point(195, 32);
			this.lv2.Name = "lv2";
			this.lv2.Size = new System.Drawing.Size(333, 408);
			this.lv2.TabIndex = 2;
			this.lv2.View = System.Windows.Forms.View.Details;
			// 
			// Nam
			// 
			this.Nam.Text = "Nam";
			this.Nam.Width = 150;
			// 
			// Category
			// 
			this.Category.Text = "Category";
			this.Category.Width = 80;
			// 
			// Number
			// 
			this.Number.Text = "Number";
			this.Number.Width = 80;
			// 
			// dataset11
			// 
			this.dataset11.DataSetName = "Dataset1";
			this.dataset11.Locale = new System.Globalization.CultureInfo("en-US");
			// 
			// bitmapButton2
			// 
			this.bitmapButton2.BorderColor = System.Drawing.Color.DarkBlue;
			this.bitmapButton2.FocusRectangleEnabled = true;
			this.bitmapButton2.Image = null;
			this.bitmapButton2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.bitmapButton2.ImageBorderColor = System.Drawing.Color.Chocolate;
			this.bitmapButton2.ImageBorderEnabled = true;
			this.bitmapButton2.ImageDropShadow = true;
			this.bitmapButton2.ImageFocused = ((System.Drawing.Image)(resources.GetObject("bitmapButton2.ImageFocused")));
			this.bitmapButton2.ImageInactive = ((System.Drawing.Image)(resources.GetObject("bitmapButton2.ImageInactive")));
			this.bitmapButton2.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("bitmapButton2.ImageMouseOver")));
			this.bitmapButton2.ImageNormal = ((System.Drawing.Image)(resources.GetObject("bitmapButton2.ImageNormal")));
			this.bitmapButton2.ImagePressed = ((System.Drawing.Image)(resources.GetObject("bitmapButton2.ImagePressed")));
			this.bitmapButton2.InnerBorderColor = System.Drawing.Color.LightGray;
			this.bitmapButton2.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.bitmapButton2.InnerBorderColor_MouseOver = System.Drawing.Color.Gold;
			this.bitmapButton2.Location = new System.Drawing.Point(536, 80);
			this.bitmapButton2.Name = "bitmapButton2";
			this.bitmapButton2.OffsetPressedContent = true;
			this.bitmapButton2.Padding = 5;
			this.bitmapButton2.Size = new System.Drawing.Size(104, 40);
			this.bitmapButton2.StretchImage = false;
			this.bitmapButton2.TabIndex = 3;
			this.bitmapButton2.Text = "Edit";
			this.bitmapButton2.TextDropShadow = true;
			// 
			// bitmapButton3
			// 
			this.bitmapButton3.BorderColor = System.Drawing.Color.DarkBlue;
			this.bitmapButton3.FocusRectangleEnabled = true;
			this.bitmapButton3.Image = null;
			this.bitmapButton3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.bitmapButton3.ImageBorderColor = System.Drawing.Color.Chocolate;
			this.bitmapButton3.ImageBorderEnabled = true;
			this.bitmapButton3.ImageDropShadow = true;
			this.bitmapButton3.ImageFocused = ((System.Drawing.Image)(resources.GetObject("bitmapButton3.ImageFocused")));
			this.bitmapButton3.ImageInactive = ((System.Drawing.Image)(resources.GetObject("bitmapButton3.ImageInactive")));
			this.bitmapButton3.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("bitmapButton3.ImageMouseOver")));
			this.bitmapButton3.ImageNormal = ((System.Drawing.Image)(resources.GetObject("bitmapButton3.ImageNormal")));
			this.bitmapButton3.ImagePressed = ((System.Drawing.Image)(resources.GetObject("bitmapButton3.ImagePressed")));
			this.bitmapButton3.InnerBorderColor = System.Drawing.Color.LightGray;
			this.bitmapButton3.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.bitmapButton3.InnerBorderColor_MouseOver = System.Drawing.Color.Gold;
			this.bitmapButton3.Location = new System.Drawing.Point(536, 128);
			this.bitmapButton3.Name = "bitmapButton3";
			this.bitmapButton3.OffsetPressedContent = true;
			this.bitmapButton3.Padding = 5;
			this.bitmapButton3.Size = new System.Drawing.Size(104, 40);
			this.bitmapButton3.StretchImage = false;
			this.bitmapButton3.TabIndex = 4;
			this.bitmapButton3.Text = "Delete";
			this.bitmapButton3.TextDropShadow = true;
			// 
			// bitmapButton4
			// 
			this.bitmapButton4.BorderColor = System.Drawing.Color.DarkBlue;
			this.bitmapButton4.FocusRectangleEnabled = true;
			this.bitmapButton4.Image = null;
			this.bitmapButton4.ImageBorderColor = System.Drawing.Color.Chocolate;
			this.bitmapButton4.ImageBorderEnabled = true;
			this.bitmapButton4.ImageDropShadow = true;
			this.bitmapButton4.ImageFocused = null;
			this.bitmapButton4.ImageInactive = null;
			this.bitmapButton4.ImageMouseOver = null;
			this.bitmapButton4.ImageNormal = null;
			this.bitmapButton4.ImagePressed = null;
			this.bitmapButton4.InnerBorderColor = System.Drawing.Color.LightGray;
			this.bitmapButton4.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.bitmapButton4.InnerBorderColor_MouseOver = System.Drawing.Color.Gold;
			this.bitmapButton4.Location = new System.Drawing.Point(536, 200);
			this.bitmapButton4.Name = "bitmapButton4";
			this.bitmapButton4.OffsetPressedContent = true;
			this.bitmapButton4.Padding = 5;
			this.bitmapButton4.Size = new System.Drawing.Size(104, 40);
			this.bitmapButton4.StretchImage = false;
			this.bitmapButton4.TabIndex = 5;
			this.bitmapButton4.Text = "Add Categogy";
			this.bitmapButton4.TextDropShadow = true;
			// 
			// userform
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.DodgerBlue;
			this.ClientSize = new System.Drawing.Size(648, 469);
			this.ControlBox = false;
			this.Controls.Add(this.bitmapButton4);
			this.Controls.Add(this.bitmapButton3);
			this.Controls.Add(this.bitmapButton2);
			this.Controls.Add(this.lv2);
			this.Controls.Add(this.bitmapButton1);
			this.Controls.Add(this.lv1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "userform";
			this.Opacity = 0.75;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "userform";
			this.Load += new System.EventHandler(this.userform_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataset11)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main() {
			Application.Run(new userform());
		}

		private void userform_Load(object sender, System.EventArgs e) {
            categoryCount = 0;
            // A relative name is resolved against the working directory.
            XmlTextReader xtr = new XmlTextReader("iCategory.xml");
            // Dropping whitespace keeps formatting text nodes out of the tree. A null XmlResolver
            // stops the reader from loading external DTDs or entities.
            xtr.WhitespaceHandling = WhitespaceHandling.None;
            xtr.XmlResolver = null;
            XmlDocument xd = new XmlDocument();
            xd.Load(xtr);
            XmlNode root = xd.DocumentElement;
            AddChildren(root, 0);
            xtr.Close();
        }

    private void lv1_SubItemClicked(object sender, ListViewEx.SubItemEventArgs e)
    {
        // Every click rebuilds lv2 by rereading iBook.xml, so edits made to the file on disk show
        // up.
        lv2.Items.Clear();
        row = 0;
        // The chosen category comes from the focused row of lv1, not from the event arguments.
        selectedCategory = lv1.FocusedItem.Text;
        XmlTextReader xtr = new XmlTextReader("iBook.xml");
        xtr.WhitespaceHandling = WhitespaceHandling.None;
        xtr.XmlResolver = null;
        XmlDocument xd = new XmlDocument();
        xd.Load(xtr);
        XmlNode root = xd.DocumentElement;
        User(root, 0);

        xtr.Close();
    }

}
}
