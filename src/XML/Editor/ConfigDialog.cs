/*
 * A settings dialog that copies a Configuration object into check boxes, a number box and a list
 * of file extensions, then writes the edited values back when OK is pressed. The constructor also
 * reads HKEY_CLASSES_ROOT to tick each extension whose default value names DOCTYPE. The Apply
 * button on the association tab works on its own: it rewrites the document type key, the extension
 * keys and the Send To shortcut at once, and then notifies the shell. OK stores settings and calls
 * the owner's UpdateConfig. Cancel only closes, so registry changes already made by Apply stay in
 * place.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;

using Microsoft.Win32;
using DotNetExtender.Win32.Shell;

namespace xml
{
	/// <summary>
	/// Summary description for ConfigDialog.
	/// </summary>
	public class ConfigDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Name of the registry document type. Each associated extension key under
		/// HKEY_CLASSES_ROOT holds this string as its default value, and the constructor and Apply
		/// both compare against it.
		/// </summary>
		private const string		DOCTYPE = "XmlEditor.Net.Document";
		/// <summary>
		/// Only the constructor reads this field and only the OK handler writes to it.
		/// </summary>
		private Configuration		config;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		/// <summary>
		/// Each check box maps to one Configuration flag. The constructor copies the flags in, and
		/// button1_Click copies them back in the same pairs.
		/// </summary>
		private System.Windows.Forms.CheckBox CBVTShowValue;
		private System.Windows.Forms.CheckBox CBVSSpaceSymbol;
		private System.Windows.Forms.CheckBox CBVSRowLine;
		private System.Windows.Forms.CheckBox CBVSTextColor;
		private System.Windows.Forms.CheckBox CBVSShowSelectedNodeOnly;
		private System.Windows.Forms.CheckBox CBGBEncFileOut;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.CheckBox CBGBDecFileOut;
		/// <summary>
		/// Hidden in the designer, so the user never changes it and OK writes back the value the
		/// constructor loaded.
		/// </summary>
		private System.Windows.Forms.CheckBox CBGBLProtocol;
		/// <summary>
		/// Disabled in the designer, so its loaded value round-trips through OK unchanged.
		/// </summary>
		private System.Windows.Forms.CheckBox CBGXWellFormed;
		private System.Windows.Forms.CheckBox CBGXSchema;
		private System.Windows.Forms.CheckBox CBGFIndent;
		private System.Windows.Forms.CheckBox CBGODragDrop;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.NumericUpDown numericIndent;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox CBVTShowAttribute;
		private System.Windows.Forms.TabPage tabPage3;
		/// <summary>
		/// Lists extension names. A tick means the extension is, or after Apply will be, mapped to
		/// DOCTYPE.
		/// </summary>
		private System.Windows.Forms.CheckedListBox checkedListBox1;
		private System.Windows.Forms.Button btRegistExt;
		private System.Windows.Forms.Button btAddExt;
		private System.Windows.Forms.TextBox tbExtToAdd;
		private System.Windows.Forms.Button btDelExt;
		private System.Windows.Forms.CheckBox ckSendTo;
		private System.Windows.Forms.GroupBox groupBox7;
		private System.Windows.Forms.CheckBox CBVWMemory;
		private System.Windows.Forms.GroupBox groupBox8;
		private System.Windows.Forms.CheckBox CBGTTagAsText;
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// conf is changed in place and only by OK; Cancel closes without touching it.
		/// </summary>
		public ConfigDialog(ref Configuration conf)
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			this.config = conf;

			this.CBVWMemory.Checked			= this.config.vwMemoryWindowSize;
			this.CBGBDecFileOut.Checked		= this.config.opBase64DecFileOut;
			this.CBGBEncFileOut.Checked		= this.config.opBase64EncFileOut;
			this.CBGBLProtocol.Checked		= this.config.opBase64LProtocol;
			this.CBGODragDrop.Checked		= this.config.opEnableDragDrop;
			this.CBGFIndent.Checked			= this.config.opFileOutIndent;
			this.CBGXSchema.Checked			= this.config.opXmlSchemaValidation;
			this.CBGXWellFormed.Checked		= this.config.opXmlValidation;
			this.CBGTTagAsText.Checked		= this.config.opHandleTagAsText;
			this.CBVTShowValue.Checked		= this.config.vwShowNodeValue;
			this.CBVTShowAttribute.Checked	= this.config.vwShowAttribute;
			this.CBVSShowSelectedNodeOnly.Checked = this.config.vwShowSelectedNodeOnly;
			this.CBVSTextColor.Checked		= this.config.vwSourceViewColor;
			this.CBVSRowLine.Checked		= this.config.vwSourceViewLine;
			this.CBVSSpaceSymbol.Checked	= this.config.vwSourceViewSpace;
			// numericIndent allows 0 to 99, and assigning a value outside that range throws.
			this.numericIndent.Value		= this.config.numIndent;
			this.ckSendTo.Checked			= this.config.sendTo;

			//
			// チェックリスト初期化
			//
			if(this.config.extNameList != null && this.config.extNameList.Count > 0)
			{
				// The designer's four default extensions stay in place only when the stored list
				// is null or empty. A non-empty stored list replaces them entirely.
				this.checkedListBox1.Items.Clear();
				this.checkedListBox1.Items.AddRange(this.config.extNameList.ToArray());
			}

			// One handle is reused for each extension, and it is closed inside the loop whenever
			// OpenSubKey found the key.
			RegistryKey	regAssoc = null;

			//
			// 関連付け状態取得
			for(int cnt = 0; cnt < checkedListBox1.Items.Count; cnt++)
			{
				// Items are cast to string, so the list must hold only extension strings.
				string		keyName = (string)checkedListBox1.Items[cnt];
				CheckState	chkStat = CheckState.Unchecked;

				regAssoc = Registry.ClassesRoot.OpenSubKey(keyName);
				if(regAssoc != null)
				{
					string val = (string)regAssoc.GetValue("");
					// An extension counts as associated only when its default value equals DOCTYPE
					// exactly. A missing key or any other value leaves it unchecked.
					if(val == DOCTYPE)
					{
						chkStat = CheckState.Checked;
					}
					regAssoc.Close();
				}
				this.checkedListBox1.SetItemCheckState(cnt, chkStat);
			}
		}

		#region ネイティブメソッド呼び出し

		/// <summary>
		/// Called once after Apply has changed associations. Both item arguments are passed empty.
		/// </summary>
		[DllImport("shell32.dll")]
		private static extern void SHChangeNotify(Int32 wEventId, Int32 uFlags, [MarshalAs( UnmanagedType.LPWStr)]String dwItem1, IntPtr dwItem2);

		private const Int32 SHCNE_ASSOCCHANGED = 0x08000000;
		private const Int32 SHCNF_IDLIST = 0x00000000;
		#endregion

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
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.CBVWMemory = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.CBVTShowAttribute = new System.Windows.Forms.CheckBox();
			this.CBVTShowValue = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.numericIndent = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.CBVSSpaceSymbol = new System.Windows.Forms.CheckBox();
			this.CBVSRowLine = new System.Windows.Forms.CheckBox();
			this.CBVSTextColor = new System.Windows.Forms.CheckBox();
			this.CBVSShowSelectedNodeOnly = new System.Windows.Forms.CheckBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.CBGODragDrop = new System.Windows.Forms.CheckBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.CBGFIndent = new System.Windows.Forms.CheckBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.CBGXSchema = new System.Windows.Forms.CheckBox();
			this.CBGXWellFormed = new System.Windows.Forms.CheckBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.CBGBLProtocol = new System.Windows.Forms.CheckBox();
			this.CBGBDecFileOut = new System.Windows.Forms.CheckBox();
			this.CBGBEncFileOut = new System.Windows.Forms.CheckBox();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.ckSendTo = new System.Windows.Forms.CheckBox();
			this.btDelExt = new System.Windows.Forms.Button();
			this.btAddExt = new System.Windows.Forms.Button();
			this.tbExtToAdd = new System.Windows.Forms.TextBox();
			this.btRegistExt = new System.Windows.Forms.Button();
			this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.groupBox8 = new System.Windows.Forms.GroupBox();
			this.CBGTTagAsText = new System.Windows.Forms.CheckBox();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBox7.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericIndent)).BeginInit();
			this.tabPage2.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.groupBox8.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Top;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(464, 273);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.groupBox7);
			this.tabPage1.Controls.Add(this.groupBox2);
			this.tabPage1.Controls.Add(this.groupBox1);
			this.tabPage1.Location = new System.Drawing.Point(4, 21);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(456, 248);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "表示";
			// 
			// groupBox7
			// 
			this.groupBox7.Controls.Add(this.CBVWMemory);
			this.groupBox7.Location = new System.Drawing.Point(224, 8);
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.Size = new System.Drawing.Size(216, 88);
			this.groupBox7.TabIndex = 5;
			this.groupBox7.TabStop = false;
			this.groupBox7.Text = "ウインドウ";
			// 
			// CBVWMemory
			// 
			this.CBVWMemory.Location = new System.Drawing.Point(8, 16);
			this.CBVWMemory.Name = "CBVWMemory";
			this.CBVWMemory.Size = new System.Drawing.Size(192, 16);
			this.CBVWMemory.TabIndex = 1;
			this.CBVWMemory.Text = "ウインドウサイズと位置を記憶(&M)";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.CBVTShowAttribute);
			this.groupBox2.Controls.Add(this.CBVTShowValue);
			this.groupBox2.Location = new System.Drawing.Point(8, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(208, 88);
			this.groupBox2.TabIndex = 4;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "ツリービュー";
			// 
			// CBVTShowAttribute
			// 
			this.CBVTShowAttribute.Location = new System.Drawing.Point(8, 32);
			this.CBVTShowAttribute.Name = "CBVTShowAttribute";
			this.CBVTShowAttribute.Size = new System.Drawing.Size(136, 16);
			this.CBVTShowAttribute.TabIndex = 1;
			this.CBVTShowAttribute.Text = "属性を表示(&A)";
			// 
			// CBVTShowValue
			// 
			this.CBVTShowValue.Location = new System.Drawing.Point(8, 16);
			this.CBVTShowValue.Name = "CBVTShowValue";
			this.CBVTShowValue.Size = new System.Drawing.Size(136, 16);
			this.CBVTShowValue.TabIndex = 0;
			this.CBVTShowValue.Text = "要素値を表示(&V)";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.numericIndent);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.CBVSSpaceSymbol);
			this.groupBox1.Controls.Add(this.CBVSRowLine);
			this.groupBox1.Controls.Add(this.CBVSTextColor);
			this.groupBox1.Controls.Add(this.CBVSShowSelectedNodeOnly);
			this.groupBox1.Location = new System.Drawing.Point(8, 104);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(432, 128);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "ソースビュー";
			// 
			// numericIndent
			// 
			this.numericIndent.Location = new System.Drawing.Point(288, 16);
			this.numericIndent.Maximum = new System.Decimal(new int[] {
																		  99,
																		  0,
																		  0,
																		  0});
			this.numericIndent.Name = "numericIndent";
			this.numericIndent.Size = new System.Drawing.Size(48, 19);
			this.numericIndent.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(168, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 12);
			this.label1.TabIndex = 6;
			this.label1.Text = "インデントのスペース数:";
			// 
			// CBVSSpaceSymbol
			// 
			this.CBVSSpaceSymbol.Location = new System.Drawing.Point(8, 64);
			this.CBVSSpaceSymbol.Name = "CBVSSpaceSymbol";
			this.CBVSSpaceSymbol.Size = new System.Drawing.Size(144, 16);
			this.CBVSSpaceSymbol.TabIndex = 4;
			this.CBVSSpaceSymbol.Text = "空白を記号で表示(&P)";
			// 
			// CBVSRowLine
			// 
			this.CBVSRowLine.Location = new System.Drawing.Point(8, 48);
			this.CBVSRowLine.Name = "CBVSRowLine";
			this.CBVSRowLine.Size = new System.Drawing.Size(152, 16);
			this.CBVSRowLine.TabIndex = 3;
			this.CBVSRowLine.Text = "選択行を強調表示(&L)";
			// 
			// CBVSTextColor
			// 
			this.CBVSTextColor.Location = new System.Drawing.Point(8, 32);
			this.CBVSTextColor.Name = "CBVSTextColor";
			this.CBVSTextColor.Size = new System.Drawing.Size(136, 16);
			this.CBVSTextColor.TabIndex = 2;
			this.CBVSTextColor.Text = "テキスト強調表示(&C)";
			// 
			// CBVSShowSelectedNodeOnly
			// 
			this.CBVSShowSelectedNodeOnly.Location = new System.Drawing.Point(8, 16);
			this.CBVSShowSelectedNodeOnly.Name = "CBVSShowSelectedNodeOnly";
			this.CBVSShowSelectedNodeOnly.Size = new System.Drawing.Size(144, 16);
			this.CBVSShowSelectedNodeOnly.TabIndex = 1;
			this.CBVSShowSelectedNodeOnly.Text = "選択ノードのみ表示(&S)";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.groupBox8);
			this.tabPage2.Controls.Add(this.groupBox6);
			this.tabPage2.Controls.Add(this.groupBox5);
			this.tabPage2.Controls.Add(this.groupBox4);
			this.tabPage2.Controls.Add(this.groupBox3);
			this.tabPage2.Location = new System.Drawing.Point(4, 21);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(456, 248);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "全般";
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.CBGODragDrop);
			this.groupBox6.Location = new System.Drawing.Point(256, 80);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(192, 80);
			this.groupBox6.TabIndex = 3;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "操作";
			// 
			// CBGODragDrop
			// 
			this.CBGODragDrop.Location = new System.Drawing.Point(8, 16);
			this.CBGODragDrop.Name = "CBGODragDrop";
			this.CBGODragDrop.Size = new System.Drawing.Size(184, 16);
			this.CBGODragDrop.TabIndex = 0;
			this.CBGODragDrop.Text = "ツリーノードのドラッグを許可(&G)";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.CBGFIndent);
			this.groupBox5.Location = new System.Drawing.Point(256, 168);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(192, 72);
			this.groupBox5.TabIndex = 2;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "ファイル出力";
			// 
			// CBGFIndent
			// 
			this.CBGFIndent.Location = new System.Drawing.Point(8, 16);
			this.CBGFIndent.Name = "CBGFIndent";
			this.CBGFIndent.Size = new System.Drawing.Size(112, 16);
			this.CBGFIndent.TabIndex = 0;
			this.CBGFIndent.Text = "インデント付加(&I)";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.CBGXSchema);
			this.groupBox4.Controls.Add(this.CBGXWellFormed);
			this.groupBox4.Location = new System.Drawing.Point(256, 0);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(192, 80);
			this.groupBox4.TabIndex = 1;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "XML検証";
			// 
			// CBGXSchema
			// 
			this.CBGXSchema.Location = new System.Drawing.Point(8, 32);
			this.CBGXSchema.Name = "CBGXSchema";
			this.CBGXSchema.Size = new System.Drawing.Size(144, 16);
			this.CBGXSchema.TabIndex = 1;
			this.CBGXSchema.Text = "スキーマ整合性検証(&S)";
			// 
			// CBGXWellFormed
			// 
			this.CBGXWellFormed.Enabled = false;
			this.CBGXWellFormed.Location = new System.Drawing.Point(8, 16);
			this.CBGXWellFormed.Name = "CBGXWellFormed";
			this.CBGXWellFormed.Size = new System.Drawing.Size(112, 16);
			this.CBGXWellFormed.TabIndex = 0;
			this.CBGXWellFormed.Text = "整形式検証(&W)";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.CBGBLProtocol);
			this.groupBox3.Controls.Add(this.CBGBDecFileOut);
			this.groupBox3.Controls.Add(this.CBGBEncFileOut);
			this.groupBox3.Location = new System.Drawing.Point(8, 168);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(248, 72);
			this.groupBox3.TabIndex = 0;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "BASE64";
			// 
			// CBGBLProtocol
			// 
			this.CBGBLProtocol.Location = new System.Drawing.Point(8, 48);
			this.CBGBLProtocol.Name = "CBGBLProtocol";
			this.CBGBLProtocol.Size = new System.Drawing.Size(152, 16);
			this.CBGBLProtocol.TabIndex = 2;
			this.CBGBLProtocol.Text = "L-Protocol(&L)";
			this.CBGBLProtocol.Visible = false;
			// 
			// CBGBDecFileOut
			// 
			this.CBGBDecFileOut.Location = new System.Drawing.Point(8, 32);
			this.CBGBDecFileOut.Name = "CBGBDecFileOut";
			this.CBGBDecFileOut.Size = new System.Drawing.Size(152, 16);
			this.CBGBDecFileOut.TabIndex = 1;
			this.CBGBDecFileOut.Text = "デコード時ファイル出力(&D)";
			// 
			// CBGBEncFileOut
			// 
			this.CBGBEncFileOut.Location = new System.Drawing.Point(8, 16);
			this.CBGBEncFileOut.Name = "CBGBEncFileOut";
			this.CBGBEncFileOut.Size = new System.Drawing.Size(168, 16);
			this.CBGBEncFileOut.TabIndex = 0;
			this.CBGBEncFileOut.Text = "エンコード時ファイル出力(&E)";
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.ckSendTo);
			this.tabPage3.Controls.Add(this.btDelExt);
			this.tabPage3.Controls.Add(this.btAddExt);
			this.tabPage3.Controls.Add(this.tbExtToAdd);
			this.tabPage3.Controls.Add(this.btRegistExt);
			this.tabPage3.Controls.Add(this.checkedListBox1);
			this.tabPage3.Location = new System.Drawing.Point(4, 21);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(456, 248);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "関連付け";
			// 
			// ckSendTo
			// 
			this.ckSendTo.Location = new System.Drawing.Point(176, 168);
			this.ckSendTo.Name = "ckSendTo";
			this.ckSendTo.Size = new System.Drawing.Size(232, 24);
			this.ckSendTo.TabIndex = 5;
			this.ckSendTo.Text = "｢送る｣メニューにショートカットを作成(&S)";
			// 
			// btDelExt
			// 
			this.btDelExt.Location = new System.Drawing.Point(160, 56);
			this.btDelExt.Name = "btDelExt";
			this.btDelExt.Size = new System.Drawing.Size(24, 23);
			this.btDelExt.TabIndex = 4;
			this.btDelExt.Text = "＞";
			this.btDelExt.Click += new System.EventHandler(this.btDelExt_Click);
			// 
			// btAddExt
			// 
			this.btAddExt.Location = new System.Drawing.Point(160, 24);
			this.btAddExt.Name = "btAddExt";
			this.btAddExt.Size = new System.Drawing.Size(24, 23);
			this.btAddExt.TabIndex = 3;
			this.btAddExt.Text = "＜";
			this.btAddExt.Click += new System.EventHandler(this.btAddExt_Click);
			// 
			// tbExtToAdd
			// 
			this.tbExtToAdd.Location = new System.Drawing.Point(192, 24);
			this.tbExtToAdd.Name = "tbExtToAdd";
			this.tbExtToAdd.Size = new System.Drawing.Size(56, 19);
			this.tbExtToAdd.TabIndex = 2;
			this.tbExtToAdd.Text = "";
			this.tbExtToAdd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbExtToAdd_KeyDown);
			// 
			// btRegistExt
			// 
			this.btRegistExt.Location = new System.Drawing.Point(168, 200);
			this.btRegistExt.Name = "btRegistExt";
			this.btRegistExt.TabIndex = 1;
			this.btRegistExt.Text = "適用(&A)";
			this.btRegistExt.Click += new System.EventHandler(this.btRegistExt_Click);
			// 
			// checkedListBox1
			// 
			this.checkedListBox1.Items.AddRange(new object[] {
																 ".xml",
																 ".xsl",
																 ".xhtml",
																 ".xsd"});
			this.checkedListBox1.Location = new System.Drawing.Point(16, 8);
			this.checkedListBox1.Name = "checkedListBox1";
			this.checkedListBox1.Size = new System.Drawing.Size(136, 214);
			this.checkedListBox1.TabIndex = 0;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(288, 280);
			this.button1.Name = "button1";
			this.button1.TabIndex = 1;
			this.button1.Text = "OK";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(376, 280);
			this.button2.Name = "button2";
			this.button2.TabIndex = 2;
			this.button2.Text = "キャンセル";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// groupBox8
			// 
			this.groupBox8.Controls.Add(this.CBGTTagAsText);
			this.groupBox8.Location = new System.Drawing.Point(8, 0);
			this.groupBox8.Name = "groupBox8";
			this.groupBox8.Size = new System.Drawing.Size(248, 160);
			this.groupBox8.TabIndex = 4;
			this.groupBox8.TabStop = false;
			this.groupBox8.Text = "編集";
			// 
			// CBGTTagAsText
			// 
			this.CBGTTagAsText.Location = new System.Drawing.Point(8, 16);
			this.CBGTTagAsText.Name = "CBGTTagAsText";
			this.CBGTTagAsText.Size = new System.Drawing.Size(200, 32);
			this.CBGTTagAsText.TabIndex = 1;
			this.CBGTTagAsText.Text = "追加・変更する要素内容をテキストとして扱う(&T)";
			// 
			// ConfigDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(464, 309);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConfigDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "設定";
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.groupBox7.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericIndent)).EndInit();
			this.tabPage2.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.groupBox8.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Copies every control back into config and replaces extNameList with all listed
		/// extensions, whether ticked or not. It then has the owner reload settings and closes.
		/// Registry associations are not written here; only Apply writes them.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			this.config.vwMemoryWindowSize				= this.CBVWMemory.Checked;
			this.config.opBase64DecFileOut				= this.CBGBDecFileOut.Checked;
			this.config.opBase64EncFileOut				= this.CBGBEncFileOut.Checked;
			this.config.opBase64LProtocol				= this.CBGBLProtocol.Checked;
			this.config.opEnableDragDrop				= this.CBGODragDrop.Checked;
			this.config.opFileOutIndent					= this.CBGFIndent.Checked;
			this.config.opXmlSchemaValidation			= this.CBGXSchema.Checked;
			this.config.opXmlValidation					= this.CBGXWellFormed.Checked;
			this.config.opHandleTagAsText				= this.CBGTTagAsText.Checked;
			this.config.vwShowNodeValue					= this.CBVTShowValue.Checked;
			this.config.vwShowAttribute					= this.CBVTShowAttribute.Checked;
			this.config.vwShowSelectedNodeOnly			= this.CBVSShowSelectedNodeOnly.Checked;
			this.config.vwSourceViewColor				= this.CBVSTextColor.Checked;
			this.config.vwSourceViewLine				= this.CBVSRowLine.Checked;
			this.config.vwSourceViewSpace				= this.CBVSSpaceSymbol.Checked;
			// The box has zero decimal places and a range of 0 to 99, so the cast yields an int
			// from 0 to 99.
			this.config.numIndent						= (int)this.numericIndent.Value;
			this.config.extNameList.Clear();
			// Only the extension names are stored. Their checked state is read back from the
			// registry each time the dialog opens.
			this.config.extNameList.AddRange(this.checkedListBox1.Items);
			this.config.sendTo							= this.ckSendTo.Checked;

			//
			// 親フォームの処理を呼び出す

			Form1				parentForm;

			// Owner must be a Form1 that has already been set, or the cast fails.
			parentForm = (Form1)Owner;
			// Runs after every field has been assigned, so the owner reads the complete new
			// settings.
			parentForm.UpdateConfig();

			this.Close();
		}

		/// <summary>
		/// Closes without writing to config. Any associations or shortcut already written by Apply
		/// are kept.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Rebuilds the associations for every listed extension from the current ticks. It then
		/// creates or removes the Send To shortcut. Nothing is rolled back, so an exception part
		/// way through leaves the earlier steps applied, and the rethrow lets it leave the handler.
		/// </summary>
		private void btRegistExt_Click(object sender, System.EventArgs e)
		{
			// The shell substitutes %1 with the file path and %2 with a second argument. The
			// executable path and both placeholders are quoted so paths with spaces stay one
			// argument each.
			string		strOpen = "\"" + Assembly.GetEntryAssembly().Location + "\" \"%1\" \"%2\"";

			RegistryKey		regFileType = null;

			try
			{
				if(checkedListBox1.CheckedItems.Count > 0)
				{
					//
					// Registering file type.

					regFileType = Registry.ClassesRoot.CreateSubKey(DOCTYPE);
					regFileType = regFileType.CreateSubKey("DefaultIcon");
					// The icon is resource index 1 of xeresource.dll, which must sit in the same
					// folder as the entry executable.
					regFileType.SetValue("" , System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\xeresource.dll" + ",1");

					// regFileType now points at DefaultIcon, so the document type key is reopened
					// writable to build the shell\open\command chain under it.
					regFileType = Registry.ClassesRoot.OpenSubKey(DOCTYPE, true);
					// The shell key's default value "open" makes that verb the default. The open
					// key's default "&Open" is the menu text, with an access key on O.
					regFileType = regFileType.CreateSubKey("shell");
					regFileType.SetValue("" , "open");
					regFileType = regFileType.CreateSubKey("open");
					regFileType.SetValue("" , "&Open");
					regFileType = regFileType.CreateSubKey("command");

					regFileType.SetValue("" , strOpen);
				}
				else
				{
					// Opened only to test whether the key exists, because DeleteSubKeyTree throws
					// when the key is absent.
					regFileType = Registry.ClassesRoot.OpenSubKey(DOCTYPE, true);
					if(regFileType != null)
					{
						// With nothing checked, the whole document type tree is removed, including
						// DefaultIcon and shell.
						Registry.ClassesRoot.DeleteSubKeyTree(DOCTYPE);
					}
				}

				// Closes the last key this branch opened: either the command key or the document
				// type key.
				if(regFileType != null)
				{
					regFileType.Close();
				}

				//
				// 関連付けの解除
				for(int cnt = 0; cnt < checkedListBox1.Items.Count; cnt++)
				{
					string		keyName = (string)checkedListBox1.Items[cnt];
					regFileType = Registry.ClassesRoot.OpenSubKey(keyName, true);
					// 他のアプリケーションに関連付けられている拡張子はそのまま
					if(regFileType != null && (string)regFileType.GetValue("") == DOCTYPE)
					{
						// A key with subkeys is also used by other applications and cannot be
						// removed with DeleteSubKey, so only its default value is cleared. A key
						// without subkeys is removed entirely.
						if(regFileType.SubKeyCount > 0)
						{
							// 他のアプリケーションに依存しているので、Nullで関連付ける
							regFileType.SetValue("", "");
						}
						else
						{
							// 他の依存対象なし
							Registry.ClassesRoot.DeleteSubKey(keyName);
						}
					}
					// Closed whether or not it matched DOCTYPE, because it was opened for every
					// extension key that exists.
					if(regFileType != null)
					{
						regFileType.Close();
					}
				}
				

				// Every listed extension that pointed at DOCTYPE was detached in the loop above; only
				// the checked ones are now pointed back at DOCTYPE.
				foreach(string ob in checkedListBox1.CheckedItems)
				{
					// CreateSubKey opens the key if it exists. Example: a ticked ".xml" whose key
					// had no subkeys was deleted in the detach loop, and it is recreated here with
					// DOCTYPE as its default value.
					regFileType = Registry.ClassesRoot.CreateSubKey(ob);
					regFileType.SetValue("" , DOCTYPE);
					regFileType.Close();
				}

				// regFileType is non-null here if any extension was written or an existing
				// extension key was opened in the loop. The shell is then told once that
				// associations changed, so icons and open commands refresh.
				if(regFileType != null)
				{
					// With nothing ticked, this depends only on whether the last listed
					// extension's key exists. If it does not, the shell is not notified.
					regFileType.Close();

					//
					// update registory.
					SHChangeNotify(SHCNE_ASSOCCHANGED, SHCNF_IDLIST, null, IntPtr.Zero);
				}

				//
				// ｢送る｣対応
				string lnkName = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.SendTo), "XMLEDITOR.NET" + "." + "lnk");
				// The shortcut is rewritten on every apply while checked, and deleted only if it
				// exists while unchecked.
				if(ckSendTo.Checked)
				{
					// The link is saved under the Send To folder and targets the running
					// executable. Saving over an existing file refreshes it.
					using(ShellLink link = new ShellLink())
					{
						link.Description = "XMLEDITOR.NETのショートカットです。";
						link.TargetPath  = Assembly.GetEntryAssembly().Location;
						link.DisplayMode = ShellLink.ShellLinkDisplayMode.Minimized;
						link.Save(lnkName);
					}
				}
				else
				{
					if(System.IO.File.Exists(lnkName))
					{
						System.IO.File.Delete(lnkName);
					}
				}
			}
			catch(Exception)
			{
				// Rethrows unchanged, keeping the original stack trace.
				throw;
			}
		}

		/// <summary>
		/// Adds an entry to the list only. Its association is decided at the next Apply from its
		/// tick.
		/// </summary>
		private void btAddExt_Click(object sender, System.EventArgs e)
		{
			if(tbExtToAdd.Text != "")
			{
				string extName = tbExtToAdd.Text;
				// An entry such as "xml" becomes ".xml". Empty text is ignored, and duplicates are
				// not filtered.
				if(extName[0] != '.')
				{
					extName = "." + extName;
				}
				// A new entry always starts unticked. If its key already names DOCTYPE, the next
				// Apply without a tick detaches it.
				checkedListBox1.Items.Add(extName, CheckState.Unchecked);
			}
		}

		private void tbExtToAdd_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only Enter triggers an add. Other keys are typed into the box as usual.
			if(e.KeyCode == Keys.Enter)
			{
				// The handler does not use its arguments, so Enter can reuse it with nulls.
				this.btAddExt_Click(null, null);
			}
		}

		private void btDelExt_Click(object sender, System.EventArgs e)
		{
			// Does nothing when no row is selected. Apply visits only listed extensions, so an
			// entry removed here keeps whatever association it had in the registry.
			if(checkedListBox1.SelectedItem != null)
			{
				// Removing an entry here only edits the list; the registry changes only when Apply
				// is pressed.
				checkedListBox1.Items.Remove(checkedListBox1.SelectedItem);
			}
		}
	}
}
