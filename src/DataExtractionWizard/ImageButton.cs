using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	/// <summary>
	/// Push button that draws one of five images, by its state, centred over the plain button.
	/// An image that is not given falls back to the normal one (drawn greyed when disabled);
	/// with no normal image the button is drawn plain.
	/// </summary>
	class ImageButton : Button
	{
		private Bitmap m_normal;
		private Bitmap m_hover;
		private Bitmap m_pressed;
		private Bitmap m_disabled;
		private Bitmap m_focused;

		private bool m_mouseOver = false;
		private bool m_mouseDown = false;

		public ImageButton() : base()
		{
		}

		public void SetImage(Bitmap normal, Bitmap hover, Bitmap pressed, Bitmap disabled, Bitmap focused)
		{
			m_normal = normal;
			m_hover = hover;
			m_pressed = pressed;
			m_disabled = disabled;
			m_focused = focused;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			bool drawDisabled = false;
			Bitmap image = null;
			if (!Enabled)
			{
				image = m_disabled;
				if (image == null)
				{
					image = m_normal;
					drawDisabled = true;
				}
			}
			else if (m_mouseDown && m_mouseOver)
				image = m_pressed;
			else if (m_mouseOver)
				image = m_hover;
			else if (Focused)
				image = m_focused;
			if (image == null && !drawDisabled)
				image = m_normal;
			if (image == null)
				return;

			int x = (ClientSize.Width - image.Width) / 2;
			int y = (ClientSize.Height - image.Height) / 2;
			// The pressed button's face moves down and right by one pixel; so does its image.
			if (Enabled && m_mouseDown && m_mouseOver)
			{
				x++;
				y++;
			}
			if (drawDisabled)
				ControlPaint.DrawImageDisabled(e.Graphics, image, x, y, BackColor);
			else
				e.Graphics.DrawImage(image, x, y, image.Width, image.Height);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			m_mouseOver = true;
			base.OnMouseEnter(e);
			Invalidate();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			m_mouseOver = false;
			base.OnMouseLeave(e);
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				m_mouseDown = true;
			base.OnMouseDown(e);
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				m_mouseDown = false;
			base.OnMouseUp(e);
			Invalidate();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			Invalidate();
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			Invalidate();
		}
	}
}
