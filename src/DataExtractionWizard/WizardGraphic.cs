using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	/// <summary>
	/// The banner across the top of the wizard. No banner image ships with the project, so it is a
	/// blank white band with a separator line along its bottom edge.
	/// </summary>
	public class WizardGraphic : Control
	{
		public WizardGraphic() : base()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint |
				ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.Selectable, false);
			this.BackColor = SystemColors.Window;
			this.TabStop = false;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int bottom = this.ClientSize.Height - 1;
			using (Pen line = new Pen(SystemColors.ControlDark))
			{
				e.Graphics.DrawLine(line, 0, bottom, this.ClientSize.Width, bottom);
			}
		}
	}
}
