using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

namespace xml
{
	public class LogoDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;

		public LogoDialog()
		{
			//
			// Windows Form デザイナ サポートに必要です。
			//
			InitializeComponent();
			SetImage();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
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

		#region Windows Form デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(0, 60);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "label1";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.label2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(112, 60);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(208, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "label2";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // LogoDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
            this.ClientSize = new System.Drawing.Size(320, 76);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "LogoDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LogoDialog";
            this.TopMost = true;
            this.Click += new System.EventHandler(this.LogoDialog_Click);
            this.Load += new System.EventHandler(this.LogoDialog_Load);
            this.ResumeLayout(false);

        }
		#endregion

		private void SetImage()
		{
			Assembly myAssembly=Assembly.GetExecutingAssembly();
			string resName="";

			// Each month from 1 to 12 falls into exactly one season branch, so resName is always
			// set. For example, month 7 selects logo_sm and month 1 selects logo_wt.
			int month = System.DateTime.Now.Month;
			if(month>=3 && month<=5){
				resName="xml.logo_sp.bmp";
			} else if(month>=6 && month<=8){
				resName="xml.logo_sm.bmp";
			} else if(month>=9 && month<=11){
				resName="xml.logo_au.bmp";
			} else if(month==12 || (month>=1 && month<=2)){
				resName="xml.logo_wt.bmp";
			}
			// If no embedded resource has this name, GetManifestResourceStream returns null and
			// the Bitmap constructor throws.
			Bitmap bmp=new Bitmap(myAssembly.GetManifestResourceStream(resName));
			this.BackgroundImage=bmp;
		}

		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void label1_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void LogoDialog_Load(object sender, System.EventArgs e)
		{
		
		}

		private void LogoDialog_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void label2_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		
		#region プロパティ
		/// <summary>
		/// Sets the left-aligned label that spans x 0 to 112.
		/// </summary>
		public string VersionText
		{
			get
			{
				return label1.Text;
			}
			set
			{
				label1.Text = value;
			}
		}

		/// <summary>
		/// Sets the right-aligned label that spans x 112 to 320.
		/// </summary>
		public string CopyrightText
		{
			get
			{
				return label2.Text;
			}
			set
			{
				label2.Text = value;
			}
		}
		#endregion


	}
}
