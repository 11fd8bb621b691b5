/*
 * Shows an XML file as a tree whose nodes each carry their XML node in Tag, with attributes listed
 * before an element's children when vwShowAttribute is on. currentNode is set by tree selection
 * and by search; it is where the next search resumes and what replace edits, and it may be an
 * attribute the tree hides. Replace edits a value in place, or rebuilds a renamed node and retags
 * its tree node. Window bounds and view options live in Configuration.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Text.RegularExpressions;
using DotNetExtender.Text;

namespace xml
{
	/// <summary>
	/// メインウインドウ。XML 文書をツリービューに表示し、検索・置換・設定の各ダイアログから呼び出されます。
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private Configuration		config;
		private XmlDocument			xmlDocument;
		/// <summary>
		/// 検索・置換の対象となっている現在のノード。属性を表示しないときは属性そのものを指します。
		/// </summary>
		private XmlNode				currentNode;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuFile;
		private System.Windows.Forms.MenuItem menuOpen;
		private System.Windows.Forms.MenuItem menuExit;
		private System.Windows.Forms.MenuItem menuEdit;
		private System.Windows.Forms.MenuItem menuSearch;
		private System.Windows.Forms.MenuItem menuReplace;
		private System.Windows.Forms.MenuItem menuTool;
		private System.Windows.Forms.MenuItem menuConfig;
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// args[0] は開くファイル名です（関連付けの open コマンドが "%1" として渡します）。
		/// </summary>
		public Form1(string[] args)
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			// Set before OpenFile, since building tree text reads the view options from config.
			this.config = Configuration.Instance();

			if(args.Length > 0 && args[0] != "")
			{
				this.OpenFile(args[0]);
			}
		}

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.menuOpen = new System.Windows.Forms.MenuItem();
			this.menuExit = new System.Windows.Forms.MenuItem();
			this.menuEdit = new System.Windows.Forms.MenuItem();
			this.menuSearch = new System.Windows.Forms.MenuItem();
			this.menuReplace = new System.Windows.Forms.MenuItem();
			this.menuTool = new System.Windows.Forms.MenuItem();
			this.menuConfig = new System.Windows.Forms.MenuItem();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuFile,
																					  this.menuEdit,
																					  this.menuTool});
			// 
			// menuFile
			// 
			this.menuFile.Index = 0;
			this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuOpen,
																					 this.menuExit});
			this.menuFile.Text = "ファイル(&F)";
			// 
			// menuOpen
			// 
			this.menuOpen.Index = 0;
			this.menuOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.menuOpen.Text = "開く(&O)...";
			this.menuOpen.Click += new System.EventHandler(this.menuOpen_Click);
			// 
			// menuExit
			// 
			this.menuExit.Index = 1;
			this.menuExit.Text = "終了(&X)";
			this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
			// 
			// menuEdit
			// 
			this.menuEdit.Index = 1;
			this.menuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuSearch,
																					 this.menuReplace});
			this.menuEdit.Text = "編集(&E)";
			// 
			// menuSearch
			// 
			this.menuSearch.Index = 0;
			this.menuSearch.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this.menuSearch.Text = "検索(&F)...";
			this.menuSearch.Click += new System.EventHandler(this.menuSearch_Click);
			// 
			// menuReplace
			// 
			this.menuReplace.Index = 1;
			this.menuReplace.Shortcut = System.Windows.Forms.Shortcut.CtrlH;
			this.menuReplace.Text = "置換(&R)...";
			this.menuReplace.Click += new System.EventHandler(this.menuReplace_Click);
			// 
			// menuTool
			// 
			this.menuTool.Index = 2;
			this.menuTool.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuConfig});
			this.menuTool.Text = "ツール(&T)";
			// 
			// menuConfig
			// 
			this.menuConfig.Index = 0;
			this.menuConfig.Text = "設定(&O)...";
			this.menuConfig.Click += new System.EventHandler(this.menuConfig_Click);
			// 
			// treeView1
			// 
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.HideSelection = false;
			this.treeView1.ImageIndex = -1;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = -1;
			this.treeView1.Size = new System.Drawing.Size(592, 373);
			this.treeView1.TabIndex = 0;
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(592, 373);
			this.Controls.Add(this.treeView1);
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.Text = "XML エディタ";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// The splash is shown and painted at once, so it is visible while the form is built
			// and any file given on the command line loads; it closes before the message loop
			// starts.
			LogoDialog logo = new LogoDialog();
			logo.VersionText = "Version " + Application.ProductVersion;
			logo.CopyrightText = "Copyright (C) " + Application.CompanyName;
			logo.Show();
			logo.Refresh();

			Form1 form = new Form1(args);
			logo.Close();
			Application.Run(form);
		}

		#region ファイル・ツリー表示

		/// <summary>
		/// XML ファイルを読み込み、ツリーに表示します。
		/// </summary>
		public void OpenFile(string fileName)
		{
			// Loading into a local first means a file that fails to parse leaves the current
			// document and tree untouched.
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			this.xmlDocument = doc;
			// The old selection belongs to the old document, so it is cleared before the rebuild
			// would try to select it again.
			this.currentNode = null;
			this.Text = System.IO.Path.GetFileName(fileName) + " - XML エディタ";
			this.UpdateTreeView();
		}

		/// <summary>
		/// 設定ダイアログの OK から呼ばれます。ツリーの表示設定を反映し、設定を保存します。
		/// </summary>
		public void UpdateConfig()
		{
			// Rebuilt because the attribute and value options change which tree nodes exist and
			// their text.
			this.UpdateTreeView();
			this.config.Save();
		}

		/// <summary>
		/// ツリーを作り直します。選択中のノードは作り直した後も選択されます。
		/// </summary>
		public void UpdateTreeView()
		{
			// Kept before clearing, so the same XML node can be found again among the new tree
			// nodes.
			XmlNode selected = this.currentNode;
			this.treeView1.BeginUpdate();
			this.treeView1.Nodes.Clear();
			if(this.xmlDocument != null)
			{
				foreach(XmlNode child in this.xmlDocument.ChildNodes)
				{
					this.treeView1.Nodes.Add(this.CreateTreeNode(child));
				}
			}
			this.treeView1.ExpandAll();
			this.treeView1.EndUpdate();
			if(selected != null)
			{
				this.SelectXmlNode(selected);
			}
		}

		/// <summary>
		/// 選択中のツリーノードの表示を更新します。
		/// </summary>
		public void UpdateSelectedTreeNode()
		{
			TreeNode node = this.treeView1.SelectedNode;
			if(node != null)
			{
				// Tag holds the XML node, so the text is redrawn from its current name and value.
				node.Text = this.GetNodeText((XmlNode)node.Tag);
			}
		}

		private TreeNode CreateTreeNode(XmlNode xmlNode)
		{
			TreeNode treeNode = new TreeNode(this.GetNodeText(xmlNode));
			treeNode.Tag = xmlNode;
			// Attributes become child tree nodes ahead of the element's own children; Attributes
			// is null for non-element nodes.
			if(this.config.vwShowAttribute && xmlNode.Attributes != null)
			{
				foreach(XmlAttribute attr in xmlNode.Attributes)
				{
					treeNode.Nodes.Add(this.CreateTreeNode(attr));
				}
			}
			// An attribute's children are the text of its value, already shown in its label, so
			// they are not listed.
			if(xmlNode.NodeType != XmlNodeType.Attribute)
			{
				foreach(XmlNode child in xmlNode.ChildNodes)
				{
					treeNode.Nodes.Add(this.CreateTreeNode(child));
				}
			}
			return treeNode;
		}

		/// <summary>
		/// ツリーノードの表示文字列。値は vwShowNodeValue のときだけ表示します。
		/// </summary>
		private string GetNodeText(XmlNode xmlNode)
		{
			// Value is null for elements, which fall to the default and show their name; with
			// values on, attribute id="5" reads @id = "5", and with them off just @id.
			string value = this.config.vwShowNodeValue ? xmlNode.Value : null;
			switch(xmlNode.NodeType)
			{
				case XmlNodeType.Attribute:
					return "@" + xmlNode.Name + (value != null ? " = \"" + value + "\"" : "");
				case XmlNodeType.Text:
				case XmlNodeType.CDATA:
				case XmlNodeType.Comment:
					return value != null ? value : xmlNode.Name;
				case XmlNodeType.ProcessingInstruction:
				case XmlNodeType.XmlDeclaration:
					return "<?" + xmlNode.Name + (value != null ? " " + value : "") + "?>";
				default:
					return xmlNode.Name;
			}
		}

		/// <summary>
		/// XML ノードのツリーノードを選択します。属性が表示されていないときはその要素を選択します。
		/// </summary>
		private void SelectXmlNode(XmlNode xmlNode)
		{
			TreeNode treeNode = this.FindTreeNode(this.treeView1.Nodes, xmlNode);
			// An attribute hidden from the tree is not found, so its owner element is selected
			// instead.
			if(treeNode == null && xmlNode.NodeType == XmlNodeType.Attribute)
			{
				treeNode = this.FindTreeNode(this.treeView1.Nodes, ((XmlAttribute)xmlNode).OwnerElement);
			}
			this.treeView1.SelectedNode = treeNode;
			// Assigned after SelectedNode, whose AfterSelect handler sets currentNode to the tree
			// node's tag; this keeps a hidden attribute, not its owner element, as the target.
			this.currentNode = xmlNode;
		}

		private TreeNode FindTreeNode(TreeNodeCollection nodes, XmlNode xmlNode)
		{
			foreach(TreeNode node in nodes)
			{
				if(node.Tag == xmlNode)
				{
					return node;
				}
				TreeNode found = this.FindTreeNode(node.Nodes, xmlNode);
				if(found != null)
				{
					return found;
				}
			}
			return null;
		}

		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// User and programmatic selection alike make the tagged node the current one.
			this.currentNode = (XmlNode)e.Node.Tag;
		}

		#endregion

		#region 検索・置換

		/// <summary>
		/// 選択中のノードの次（searchFromRoot のとき、または未選択のときは文書の先頭）から文書順に、
		/// 条件に合うノードを探して選択します。要素の属性はその要素の直後に調べます。
		/// </summary>
		public bool SearchNode(XmlNodeType nodeType, string keyName, string keyValue, bool ignoreCase, bool searchFromRoot, CheckCondition condition, bool showMessage)
		{
			if(this.xmlDocument != null)
			{
				// The name key wins when given; otherwise the value key is matched against node
				// values.
				Regex regex = TextCompare.CreateRegex(keyName != null ? keyName : keyValue, condition, ignoreCase);
				// When false, nodes are skipped up to and including the current one, so the search
				// resumes after it; it never wraps back to the start.
				bool started = searchFromRoot || this.currentNode == null;
				// For <a x="1"><b/></a> the list is a, x, b, so with x current only b is checked.
				foreach(XmlNode node in this.GetNodesInOrder(this.xmlDocument, new System.Collections.ArrayList()))
				{
					if(!started)
					{
						started = (node == this.currentNode);
						continue;
					}
					if(this.IsMatch(node, nodeType, keyName, regex))
					{
						this.SelectXmlNode(node);
						return true;
					}
				}
			}
			if(showMessage)
			{
				MessageBox.Show("\"" + (keyName != null ? keyName : keyValue) + "\" が見つかりません。", "XmlEditor", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			return false;
		}

		/// <summary>
		/// XPath で最初に見つかったノードを選択します。
		/// </summary>
		public void SearchXPath(string xpath)
		{
			XmlNode node = null;
			if(this.xmlDocument != null)
			{
				try
				{
					// A malformed expression throws XPathException, which is caught and reported
					// as not found.
					node = this.xmlDocument.SelectSingleNode(xpath);
				}
				catch(XPathException)
				{
				}
			}
			if(node == null)
			{
				MessageBox.Show("\"" + xpath + "\" に該当するノードが見つかりません。", "XmlEditor", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			this.SelectXmlNode(node);
		}

		/// <summary>
		/// 選択中のノードが検索条件に合うとき、一致した部分（完全一致では全体）を newString に置き換えます。
		/// 要素名と処理命令のターゲットは名前を、それ以外は値を置き換えます。
		/// </summary>
		public bool ReplaceSelectedNode(XmlNodeType nodeType, string newString, string keyName, string keyValue, bool ignoreCase, CheckCondition condition)
		{
			XmlNode node = this.currentNode;
			string key = keyName != null ? keyName : keyValue;
			// まだ検索していないときは、置き換える条件がありません。
			if(node == null || key == null)
			{
				return false;
			}
			// A tree click can select a node that does not match, so the condition is checked
			// again here.
			Regex regex = TextCompare.CreateRegex(key, condition, ignoreCase);
			if(!this.IsMatch(node, nodeType, keyName, regex))
			{
				return false;
			}
			// 正規表現以外では置換後の文字列をそのまま使います。
			string replacement = condition == CheckCondition.RegularExpression ? newString : newString.Replace("$", "$$");
			if(keyName == null)
			{
				// Every match in the value is replaced: partial key ab with x turns abcab into
				// xcx.
				node.Value = regex.Replace(node.Value, replacement);
				return true;
			}

			// Names are read-only on XmlNode, so a renamed node is rebuilt and swapped in.
			string newName = regex.Replace(node.Name, replacement);
			XmlNode newNode;
			if(node.NodeType == XmlNodeType.Element)
			{
				XmlElement element = this.xmlDocument.CreateElement(newName);
				// Taking index 0 each time works because removing an attribute shifts the rest
				// down; moving rather than copying keeps tree nodes tagged with live attributes.
				while(node.Attributes.Count > 0)
				{
					XmlAttribute attr = node.Attributes[0];
					node.Attributes.Remove(attr);
					element.Attributes.Append(attr);
				}
				// AppendChild takes FirstChild out of the old element, so the loop ends when it is
				// empty.
				while(node.FirstChild != null)
				{
					element.AppendChild(node.FirstChild);
				}
				newNode = element;
			}
			else if(node.NodeType == XmlNodeType.ProcessingInstruction)
			{
				newNode = this.xmlDocument.CreateProcessingInstruction(newName, node.Value);
			}
			else
			{
				// Other node types, attributes among them, are not renamed and the call reports
				// false.
				return false;
			}
			node.ParentNode.ReplaceChild(newNode, node);
			// The tree still holds the old node, so its tree node is found by that reference after
			// the swap.
			TreeNode treeNode = this.FindTreeNode(this.treeView1.Nodes, node);
			if(treeNode != null)
			{
				treeNode.Tag = newNode;
			}
			this.currentNode = newNode;
			return true;
		}

		/// <summary>
		/// 文書順のノード一覧（要素の属性はその要素の直後）。
		/// </summary>
		private System.Collections.ArrayList GetNodesInOrder(XmlNode parent, System.Collections.ArrayList list)
		{
			foreach(XmlNode node in parent.ChildNodes)
			{
				list.Add(node);
				// Attributes go right after their element and before its children; their own text
				// children are not walked.
				if(node.Attributes != null)
				{
					foreach(XmlAttribute attr in node.Attributes)
					{
						list.Add(attr);
					}
				}
				this.GetNodesInOrder(node, list);
			}
			return list;
		}

		/// <summary>
		/// ノード型（None は全ての型）と、名前（keyName があるとき）または値が条件に合うかを調べます。
		/// </summary>
		private bool IsMatch(XmlNode node, XmlNodeType nodeType, string keyName, Regex regex)
		{
			if(nodeType != XmlNodeType.None && node.NodeType != nodeType)
			{
				return false;
			}
			if(keyName != null)
			{
				// "#text" などの名前を持たないノードは名前では探しません。
				return !node.Name.StartsWith("#") && regex.IsMatch(node.Name);
			}
			// Elements have a null value, so a value search never matches them.
			return node.Value != null && regex.IsMatch(node.Value);
		}

		#endregion

		#region メニュー

		private void menuOpen_Click(object sender, System.EventArgs e)
		{
			this.openFileDialog1.Filter = this.config.openFileExtFilter;
			if(this.openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				this.OpenFile(this.openFileDialog1.FileName);
			}
		}

		private void menuExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void menuSearch_Click(object sender, System.EventArgs e)
		{
			// Modeless and owned by the form, so it stays above it while the tree remains usable;
			// each click makes a new dialog.
			SearchDialog dialog = new SearchDialog();
			dialog.Owner = this;
			dialog.Show();
		}

		private void menuReplace_Click(object sender, System.EventArgs e)
		{
			SearchDialog dialog = new SearchDialog();
			dialog.Owner = this;
			dialog.ChangeReplaceMode();
			dialog.Show();
		}

		private void menuConfig_Click(object sender, System.EventArgs e)
		{
			ConfigDialog dialog = new ConfigDialog(ref this.config);
			dialog.Owner = this;
			dialog.ShowDialog(this);
		}

		#endregion

		private void Form1_Load(object sender, System.EventArgs e)
		{
			if(this.config.vwMemoryWindowSize)
			{
				if(!this.config.vwWindowSize.IsEmpty)
				{
					this.Size = this.config.vwWindowSize;
				}
				if(!this.config.vwWindowLocation.IsEmpty)
				{
					// Manual start position lets the stored location take effect instead of one
					// the system picks.
					this.StartPosition = FormStartPosition.Manual;
					this.Location = this.config.vwWindowLocation;
				}
			}
		}

		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Bounds are stored only in the normal state, since a maximized or minimized window
			// would store those bounds instead.
			if(this.config.vwMemoryWindowSize && this.WindowState == FormWindowState.Normal)
			{
				this.config.vwWindowSize = this.Size;
				this.config.vwWindowLocation = this.Location;
			}
			this.config.Save();
		}
	}
}
