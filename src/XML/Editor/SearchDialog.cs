/*
 * Runs search and replace for an XML editor by passing the user's choices to the owner form, which
 * must be a Form1 and does the actual matching and editing. The last Search stores the node type
 * and key in fields, and the Replace and Replace All handlers reuse them, so a replace acts on the
 * node the last search selected. A node type list built in the constructor decides whether the key
 * is matched as a name or a value. The Replace button has two roles: its first click reveals the
 * hidden replace controls, and later clicks replace. Options and recent entries are loaded from
 * Configuration when the dialog is built and written back when it closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DotNetExtender.File;
using DotNetExtender.Text;
using DotNetExtender.VO;

namespace xml
{
    /// <summary>
    /// Search and replace dialog that drives the owner form, which must be a Form1; its settings
    /// and recent entries are saved on close.
    /// </summary>
    public class SearchDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set by each text Search and read by both replace handlers; before any search, keyName
        /// and keyValue are null and nodeType is None, and those values are what a replace passes
        /// on.
        /// </summary>
        private string keyName;
        private string keyValue;
        private XmlNodeType nodeType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbNodeType;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cbCompareOption;
        private System.Windows.Forms.CheckBox ckSearchFromRoot;
        private System.Windows.Forms.RadioButton rbXPathSearch;
        private System.Windows.Forms.RadioButton rbSearchString;
        private System.Windows.Forms.Button btSearchNext;
        private System.Windows.Forms.Button btClose;
        private System.Windows.Forms.Button btReplace;
        private System.Windows.Forms.Button btReplaceAll;
        private System.Windows.Forms.ComboBox cbKey;
        private System.Windows.Forms.ComboBox cbNewString;
        private System.Windows.Forms.CheckBox ckDistinctCase;
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        public SearchDialog()
        {
            //
            // Windows Form デザイナ サポートに必要です。
            //
            InitializeComponent();

            // The order of these entries must match the saved searchCbNodeType index, and
            // SetControlCondition and Search compare against these exact display names.
            var nodeTypeList = new System.Collections.ArrayList();
            // Both "all" entries use XmlNodeType.None and differ only by name, which decides
            // whether the key is treated as a name or a value.
            nodeTypeList.Add(new XmlNodeTypeVO("全ての名前", XmlNodeType.None));
            nodeTypeList.Add(new XmlNodeTypeVO("全ての値", XmlNodeType.None));
            nodeTypeList.Add(new XmlNodeTypeVO("要素名（タグ名）", XmlNodeType.Element));
            nodeTypeList.Add(new XmlNodeTypeVO("属性名", XmlNodeType.Attribute));
            nodeTypeList.Add(new XmlNodeTypeVO("属性値", XmlNodeType.Attribute));
            nodeTypeList.Add(new XmlNodeTypeVO("テキスト", XmlNodeType.Text));
            nodeTypeList.Add(new XmlNodeTypeVO("CDATA セクション", XmlNodeType.CDATA));
            nodeTypeList.Add(new XmlNodeTypeVO("コメント", XmlNodeType.Comment));
            nodeTypeList.Add(new XmlNodeTypeVO("処理命令キー", XmlNodeType.ProcessingInstruction));
            nodeTypeList.Add(new XmlNodeTypeVO("処理命令値", XmlNodeType.ProcessingInstruction));

            // The items are XmlNodeTypeVO objects, so SelectedItem can be cast back in Search to
            // read NodeType.
            cbNodeType.Items.Clear();
            cbNodeType.Items.AddRange(nodeTypeList.ToArray());
            // DisplayMember makes cbNodeType.Text return the display name, which is the string
            // that SetControlCondition and Search compare.
            cbNodeType.ValueMember = "NodeType";
            cbNodeType.DisplayMember = "NodeTypeName";

            // Settings that SearchDialog_Closing wrote are read back here.
            Configuration conf = Configuration.Instance();
            // Saved indexes are applied directly, so a stored index outside the item range would
            // throw here.
            cbCompareOption.SelectedIndex = conf.searchCbCompareMethod;
            cbNodeType.SelectedIndex = conf.searchCbNodeType;
            ckDistinctCase.Checked = conf.searchCkDistinctCase;
            ckSearchFromRoot.Checked = conf.searchCkRoot;
            // Checking one radio button unchecks the other because both sit directly on the form,
            // so if both saved flags are true the later rbXPathSearch assignment wins.
            rbSearchString.Checked = conf.searchRbText;
            rbXPathSearch.Checked = conf.searchRbXPath;
            // Refills the key and replacement drop-downs from the history lists that
            // SearchDialog_Closing saves.
            ConfigurationManager.SetConfigToComboBox(cbKey, conf.searchKeyString);
            ConfigurationManager.SetConfigToComboBox(cbNewString, conf.searchReplaceString);

            // Sets the initial enabled state, because the handlers that fired during loading ran
            // before every setting was applied.
            SetControlCondition();
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.btSearchNext = new System.Windows.Forms.Button();
            this.btClose = new System.Windows.Forms.Button();
            this.btReplace = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.rbSearchString = new System.Windows.Forms.RadioButton();
            this.rbXPathSearch = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ckSearchFromRoot = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cbCompareOption = new System.Windows.Forms.ComboBox();
            this.ckDistinctCase = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbNodeType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btReplaceAll = new System.Windows.Forms.Button();
            this.cbKey = new System.Windows.Forms.ComboBox();
            this.cbNewString = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btSearchNext
            // 
            this.btSearchNext.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btSearchNext.Location = new System.Drawing.Point(376, 24);
            this.btSearchNext.Name = "btSearchNext";
            this.btSearchNext.Size = new System.Drawing.Size(88, 23);
            this.btSearchNext.TabIndex = 30;
            this.btSearchNext.Text = "次を検索(&F)";
            this.btSearchNext.Click += new System.EventHandler(this.button1_Click);
            // 
            // btClose
            // 
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btClose.Location = new System.Drawing.Point(376, 56);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(88, 23);
            this.btClose.TabIndex = 31;
            this.btClose.Text = "閉じる";
            this.btClose.Click += new System.EventHandler(this.button2_Click);
            // 
            // btReplace
            // 
            this.btReplace.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btReplace.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btReplace.Location = new System.Drawing.Point(376, 88);
            this.btReplace.Name = "btReplace";
            this.btReplace.Size = new System.Drawing.Size(88, 23);
            this.btReplace.TabIndex = 32;
            this.btReplace.Text = "置換(&R)";
            this.btReplace.Click += new System.EventHandler(this.button3_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 23);
            this.label1.TabIndex = 4;
            this.label1.Text = "検索する文字列:";
            // 
            // rbSearchString
            // 
            this.rbSearchString.Checked = true;
            this.rbSearchString.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbSearchString.Location = new System.Drawing.Point(24, 96);
            this.rbSearchString.Name = "rbSearchString";
            this.rbSearchString.Size = new System.Drawing.Size(96, 16);
            this.rbSearchString.TabIndex = 10;
            this.rbSearchString.TabStop = true;
            this.rbSearchString.Text = "文字列検索(&T)";
            this.rbSearchString.CheckedChanged += new System.EventHandler(this.controlCondition_Change);
            // 
            // rbXPathSearch
            // 
            this.rbXPathSearch.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbXPathSearch.Location = new System.Drawing.Point(24, 168);
            this.rbXPathSearch.Name = "rbXPathSearch";
            this.rbXPathSearch.TabIndex = 10;
            this.rbXPathSearch.Text = "XPATH検索(&X)";
            this.rbXPathSearch.CheckedChanged += new System.EventHandler(this.controlCondition_Change);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ckSearchFromRoot);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.cbCompareOption);
            this.groupBox1.Controls.Add(this.ckDistinctCase);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cbNodeType);
            this.groupBox1.Location = new System.Drawing.Point(8, 96);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(360, 72);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "\u3000\u3000\u3000\u3000\u3000\u3000a";
            // 
            // ckSearchFromRoot
            // 
            this.ckSearchFromRoot.Location = new System.Drawing.Point(200, 16);
            this.ckSearchFromRoot.Name = "ckSearchFromRoot";
            this.ckSearchFromRoot.Size = new System.Drawing.Size(120, 16);
            this.ckSearchFromRoot.TabIndex = 13;
            this.ckSearchFromRoot.Text = "ルートから検索(&O)";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(8, 40);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(56, 24);
            this.label8.TabIndex = 37;
            this.label8.Text = "比較方法:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbCompareOption
            // 
            this.cbCompareOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCompareOption.Items.AddRange(new object[] {
            "完全一致",
            "部分一致",
            "前方一致",
            "後方一致",
            "正規表現",
            "単語単位"});
            this.cbCompareOption.Location = new System.Drawing.Point(72, 40);
            this.cbCompareOption.Name = "cbCompareOption";
            this.cbCompareOption.Size = new System.Drawing.Size(88, 20);
            this.cbCompareOption.TabIndex = 12;
            // 
            // ckDistinctCase
            // 
            this.ckDistinctCase.Location = new System.Drawing.Point(200, 40);
            this.ckDistinctCase.Name = "ckDistinctCase";
            this.ckDistinctCase.Size = new System.Drawing.Size(152, 16);
            this.ckDistinctCase.TabIndex = 14;
            this.ckDistinctCase.Text = "大文字と小文字を区別(&I)";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(48, 23);
            this.label3.TabIndex = 7;
            this.label3.Text = "ノード型:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbNodeType
            // 
            this.cbNodeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbNodeType.Location = new System.Drawing.Point(72, 16);
            this.cbNodeType.Name = "cbNodeType";
            this.cbNodeType.Size = new System.Drawing.Size(120, 20);
            this.cbNodeType.TabIndex = 11;
            this.cbNodeType.SelectedIndexChanged += new System.EventHandler(this.controlCondition_Change);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 23);
            this.label2.TabIndex = 9;
            this.label2.Text = "置換後の文字列:";
            this.label2.Visible = false;
            // 
            // btReplaceAll
            // 
            this.btReplaceAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btReplaceAll.Location = new System.Drawing.Point(376, 120);
            this.btReplaceAll.Name = "btReplaceAll";
            this.btReplaceAll.Size = new System.Drawing.Size(88, 23);
            this.btReplaceAll.TabIndex = 33;
            this.btReplaceAll.Text = "すべて置換(&A)";
            this.btReplaceAll.Visible = false;
            this.btReplaceAll.Click += new System.EventHandler(this.button4_Click);
            // 
            // cbKey
            // 
            this.cbKey.Location = new System.Drawing.Point(8, 24);
            this.cbKey.Name = "cbKey";
            this.cbKey.Size = new System.Drawing.Size(344, 20);
            this.cbKey.TabIndex = 1;
            // 
            // cbNewString
            // 
            this.cbNewString.Location = new System.Drawing.Point(8, 64);
            this.cbNewString.Name = "cbNewString";
            this.cbNewString.Size = new System.Drawing.Size(344, 20);
            this.cbNewString.TabIndex = 2;
            this.cbNewString.Visible = false;
            // 
            // SearchDialog
            // 
            this.AcceptButton = this.btSearchNext;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.CancelButton = this.btClose;
            this.ClientSize = new System.Drawing.Size(466, 195);
            this.Controls.Add(this.cbNewString);
            this.Controls.Add(this.cbKey);
            this.Controls.Add(this.btReplaceAll);
            this.Controls.Add(this.rbXPathSearch);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btReplace);
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.btSearchNext);
            this.Controls.Add(this.rbSearchString);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "検索";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SearchDialog_Closing);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Replace is enabled only for a text search on a node type whose value can be replaced;
        /// XPath disables the whole options group.
        /// </summary>
        private void SetControlCondition()
        {
            // Everything is re-enabled first so a state disabled by an earlier choice does not
            // persist; for example, switching from XPath back to text with "テキスト" enables the
            // group and Replace again.
            groupBox1.Enabled = true;
            btReplace.Enabled = true;
            // Replace All is only touched while visible, that is, after the dialog has entered
            // replace mode.
            if (btReplaceAll.Visible) btReplaceAll.Enabled = true;

            if (rbXPathSearch.Checked)
            {
                btReplace.Enabled = false;
                if (btReplaceAll.Visible) btReplaceAll.Enabled = false;
                groupBox1.Enabled = false;
                return;
            }
            // Name and all-value searches cannot be replaced, so only searching stays available.
            if (cbNodeType.Text == "全ての名前")
            {
                btReplace.Enabled = false;
                btReplaceAll.Enabled = false;
                return;
            }
            if (cbNodeType.Text == "全ての値")
            {
                btReplace.Enabled = false;
                btReplaceAll.Enabled = false;
                return;
            }
            // Attribute names are blocked as well; element names and processing instruction keys
            // fall through with Replace still enabled.
            if (cbNodeType.Text == "属性名")
            {
                btReplace.Enabled = false;
                btReplaceAll.Enabled = false;
                return;
            }

        }

        /// <summary>
        /// Shared by both radio buttons' CheckedChanged and the node type combo's
        /// SelectedIndexChanged, so any change to these controls recomputes the enabled state.
        /// </summary>
        private void controlCondition_Change(object sender, EventArgs e)
        {
            SetControlCondition();
        }

        /// <summary>
        /// Close button, also the form's CancelButton so Escape triggers it; it gives focus back to
        /// the owner, and closing runs SearchDialog_Closing, which saves the settings.
        /// </summary>
        private void button2_Click(object sender, System.EventArgs e)
        {
            Owner.Focus();
            Close();
        }

        /// <summary>
        /// Returns whether the owner found a match; an XPath search always returns false, which
        /// stops the Replace All loop at once.
        /// </summary>
        private bool Search(bool showMessage)
        {
            // The result of SearchXPath is not used; control falls through to return false.
            if (rbXPathSearch.Checked)
            {
                ((Form1)Owner).SearchXPath(cbKey.Text);
            }
            else
            {
                // The compare method comes from the displayed option text, so the item strings in
                // cbCompareOption must be ones GetCheckCondition understands.
                CheckCondition checkCondition = TextCompare.GetCheckCondition(cbCompareOption.Text);
                // Stored in the field for later replaces; both "all" entries yield
                // XmlNodeType.None here.
                nodeType = ((XmlNodeTypeVO)cbNodeType.SelectedItem).NodeType;
                // The owner's flag has the opposite sense to the check box: true means case is
                // ignored.
                bool ignoreCase = !ckDistinctCase.Checked;
                bool searchFromRoot = ckSearchFromRoot.Checked;
                string nodeTypeName = cbNodeType.Text;
                keyName = null;
                keyValue = null;

                // These node types match on the name, all others on the value; the unused field
                // stays null.
                if (nodeTypeName == "全ての名前" ||
                    nodeTypeName == "要素名（タグ名）" ||
                    nodeTypeName == "属性名" ||
                    nodeTypeName == "処理命令キー")
                {
                    // For example, "属性名" with key "id" gives nodeType Attribute, keyName "id",
                    // keyValue null, while "属性値" gives the same node type with keyValue "id"
                    // instead.
                    keyName = cbKey.Text;
                }
                else
                {
                    keyValue = cbKey.Text;
                }
                // Search from root applies to this search only; clearing it lets the next search
                // continue from the current node.
                var rtn = ((Form1)Owner).SearchNode(nodeType, keyName, keyValue, ignoreCase, searchFromRoot, checkCondition, showMessage);
                ckSearchFromRoot.Checked = false;
                return rtn;
            }
            // Reached only after an XPath search.
            return false;
        }

        /// <summary>
        /// Find Next button and the form's AcceptButton, so Enter also runs it; showMessage true
        /// lets the owner report the result.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            // Only a completely empty key is rejected; a key of spaces is still searched.
            if (cbKey.Text.Length < 1)
            {
                MessageBox.Show("空文字での検索は出来ません。", "XmlEditor", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            this.Search(true);
        }

        /// <summary>
        /// The first click only switches into replace mode; later clicks replace the current match
        /// and then move to the next.
        /// </summary>
        private void button3_Click(object sender, System.EventArgs e)
        {
            // Replace All's visibility serves as the replace-mode flag, because ChangeReplaceMode
            // is the only code here that shows it.
            if (!btReplaceAll.Visible)
            {
                ChangeReplaceMode();
                return;
            }
            if (cbKey.Text.Length < 1)
            {
                MessageBox.Show("空文字での検索は出来ません。", "XmlEditor", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // The replacement may be empty.
            string newString = cbNewString.Text;
            CheckCondition checkCondition = TextCompare.GetCheckCondition(cbCompareOption.Text);

            // Uses nodeType, keyName and keyValue from the previous Search, so a replace acts on
            // the last match found.
            if (((Form1)Owner).ReplaceSelectedNode(
                nodeType,
                newString,
                keyName,
                keyValue,
                !ckDistinctCase.Checked,
                checkCondition))
            {
                //ツリービューを更新
                ((Form1)Owner).UpdateSelectedTreeNode();

            }
            // Runs whether or not the replace succeeded, so a click on a selection that did not
            // match still advances to the next match.
            this.Search(true);
        }

        /// <summary>
        /// Replaces the current selection, then restarts from the root and replaces each match
        /// until Search fails.
        /// </summary>
        private void button4_Click(object sender, System.EventArgs e)
        {
            // The same empty-key guard as Find Next, checked before the root flag is changed.
            if (cbKey.Text.Length < 1)
            {
                MessageBox.Show("空文字での検索は出来ません。", "XmlEditor", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            string newString = cbNewString.Text;
            // Makes the first Search in the loop start from the root; Search clears the flag again
            // afterwards.
            ckSearchFromRoot.Checked = true;
            CheckCondition checkCondition = TextCompare.GetCheckCondition(cbCompareOption.Text);

            // Replaces the node the last search selected, using the stored nodeType and keys.
            bool replaced = ((Form1)Owner).ReplaceSelectedNode(
                nodeType,
                newString,
                keyName,
                keyValue,
                !ckDistinctCase.Checked,
                checkCondition);

            // The replace before the loop is counted too, so the tree is updated and the total
            // shown even when the selected node was the only match.
            int replaceCount = replaced ? 1 : 0;

            // Messages are suppressed so the loop shows no dialog per match. The first pass starts
            // at the root and later passes continue from the current node; an XPath search returns
            // false, so the loop never runs.
            while (this.Search(false))
            {
                // Only successful replacements are counted; for example, a matching selection plus
                // three more replaced matches gives 1 + 3 = 4 in the final message.
                if (((Form1)Owner).ReplaceSelectedNode(
                    nodeType,
                    newString,
                    keyName,
                    keyValue,
                    !ckDistinctCase.Checked,
                    checkCondition))
                {

                    replaceCount++;
                }
            }
            // With no replacement there is no tree update and no message.
            if(replaceCount > 0)
            {
                //ツリーを更新
                ((Form1)Owner).UpdateTreeView();
                // The tree is rebuilt once after all replacements instead of once per node.
                MessageBox.Show(replaceCount + "個のノードを置換しました。", "XmlEditor", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Lets a caller prefill the search key, for example before showing the dialog.
        /// </summary>
        public void SetSearchString(string str)
        {
            cbKey.Text = str;
        }
        /// <summary>
        /// Only sets the text; the field stays hidden until ChangeReplaceMode runs.
        /// </summary>
        public void SetReplaceString(string str)
        {
            cbNewString.Text = str;
        }
        /// <summary>
        /// 置換モードへ移行する
        /// </summary>
        public void ChangeReplaceMode()
        {
            // Shows the replace field, its label and Replace All. SetControlCondition is not
            // called, so Replace All keeps the Enabled state it already had.
            cbNewString.Visible = true;
            label2.Visible = true;
            btReplaceAll.Visible = true;
            this.Text = "検索／置換";
        }

        /// <summary>
        /// Saves the options and the combo box history, limited to searchMaxSaveCount entries, for
        /// the next time the dialog opens.
        /// </summary>
        private void SearchDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close, including the Escape and Close button paths, so the settings
            // are saved whichever way the dialog ends.
            Configuration conf = Configuration.Instance();
            conf.searchCbCompareMethod = cbCompareOption.SelectedIndex;
            conf.searchCbNodeType = cbNodeType.SelectedIndex;
            conf.searchCkDistinctCase = ckDistinctCase.Checked;
            // Saves the check box as it is at close time, and each text search resets it to false.
            conf.searchCkRoot = ckSearchFromRoot.Checked;
            conf.searchRbText = rbSearchString.Checked;
            conf.searchRbXPath = rbXPathSearch.Checked;
            // Writes each combo box back to its history list, capped at searchMaxSaveCount
            // entries.
            ConfigurationManager.SetComboBoxToConfig(cbKey, conf.searchKeyString, conf.searchMaxSaveCount);
            ConfigurationManager.SetComboBoxToConfig(cbNewString, conf.searchReplaceString, conf.searchMaxSaveCount);
        }
    }
}
