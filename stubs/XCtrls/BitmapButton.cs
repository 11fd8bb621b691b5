// Stand-in for the outside XCtrls library's BitmapButton (no registry serves it): a Button that shows
// the picture for its state. Only the members that the code here sets; the border, shadow and offset
// settings are kept but not drawn.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace XCtrls
{
	public class BitmapButton : Button
	{
		private bool mouseOver;
		private bool pressed;

		public Image ImageNormal { get; set; }
		public Image ImageMouseOver { get; set; }
		public Image ImagePressed { get; set; }
		public Image ImageFocused { get; set; }
		public Image ImageInactive { get; set; }

		public Color BorderColor { get; set; }
		public Color ImageBorderColor { get; set; }
		public Color InnerBorderColor { get; set; }
		public Color InnerBorderColor_Focus { get; set; }
		public Color InnerBorderColor_MouseOver { get; set; }
		public bool FocusRectangleEnabled { get; set; }
		public bool ImageBorderEnabled { get; set; }
		public bool ImageDropShadow { get; set; }
		public bool TextDropShadow { get; set; }
		public bool OffsetPressedContent { get; set; }
		public bool StretchImage { get; set; }

		/// <summary>Space in pixels around the content.</summary>
		public new int Padding { get; set; }

		/// <summary>The picture for the button's state: inactive, pressed, mouse over, focused, else normal.</summary>
		private Image StateImage
		{
			get
			{
				if (!this.Enabled) return this.ImageInactive;
				if (this.pressed) return this.ImagePressed;
				if (this.mouseOver) return this.ImageMouseOver;
				if (this.Focused) return this.ImageFocused;
				return this.ImageNormal;
			}
		}

		protected override void OnMouseEnter(EventArgs e) { this.mouseOver = true; base.OnMouseEnter(e); this.Invalidate(); }
		protected override void OnMouseLeave(EventArgs e) { this.mouseOver = false; base.OnMouseLeave(e); this.Invalidate(); }
		protected override void OnMouseDown(MouseEventArgs e) { this.pressed = true; base.OnMouseDown(e); this.Invalidate(); }
		protected override void OnMouseUp(MouseEventArgs e) { this.pressed = false; base.OnMouseUp(e); this.Invalidate(); }
		protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); this.Invalidate(); }
		protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); this.Invalidate(); }
		protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); this.Invalidate(); }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Image image = this.StateImage;
			if (image == null)
				return;
			if (this.StretchImage)
				e.Graphics.DrawImage(image, this.Padding, this.Padding, this.Width - 2 * this.Padding, this.Height - 2 * this.Padding);
			else
				e.Graphics.DrawImage(image, this.Padding, (this.Height - image.Height) / 2);
		}
	}
}
