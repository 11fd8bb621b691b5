using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace xml
{
	/// <summary>
	/// Borderless pop-up list that closes as soon as the list box or the pop-up loses focus.
	/// </summary>
	public class RecordListDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public RecordListDialog()
		{
			//
			// Windows Form デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.ItemHeight = 12;
            this.listBox1.Location = new System.Drawing.Point(0, 0);
            this.listBox1.Name = "listBox1";
            this.listBox1.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBox1.Size = new System.Drawing.Size(240, 184);
            this.listBox1.TabIndex = 0;
            this.listBox1.Leave += new System.EventHandler(this.listBox1_Leave);
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label1.Location = new System.Drawing.Point(0, 161);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(240, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "label1";
            // 
            // RecordListDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(240, 184);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RecordListDialog";
            this.Text = "RecordListDialog";
            this.Deactivate += new System.EventHandler(this.listBox1_Leave);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Leaving the list, or another window taking the focus, closes the pop-up, so it behaves
        /// like a drop-down.
        /// </summary>
        private void listBox1_Leave(object sender, EventArgs e)
        {
            Close();
        }
	}
}
