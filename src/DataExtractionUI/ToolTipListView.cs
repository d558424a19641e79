using System;
using System.Windows.Forms;
using System.Drawing;
namespace Autodesk.AutoCAD.DataExtractionUI
{
	/*
	 *	ToolTipListView class is for internal use only in AxDx.dll only.  It impements
	 *	attaching tooltip info to each item with optional subitem for each item.
	 */
	internal class ToolTipListView : ListView
	{
		/// <summary>
		/// Hover tooltip that shows the text of the item under the pointer. _nPrevHoverIndex is -1
		/// when no item is hovered.
		/// </summary>
		private 		System.Windows.Forms.ToolTip 	_toolTip;
		private			int  							_nPrevHoverIndex;
		private 		Color							_backColor;
		private			Color							_foreColor;

		// constructor
		public ToolTipListView()
		{
			_toolTip = new ToolTip();
			// 300 ms before the first show, and no delay when the tip moves between items.
			_toolTip.InitialDelay	= 300; 	// Set up the delays for the ToolTip.
			_toolTip.ReshowDelay	= 0;
			_nPrevHoverIndex		= -1;	// to store current item under mouse pointer.
			_backColor				= SystemColors.Window;
			_foreColor				= SystemColors.WindowText; 
		}
	
		/// <summary>
		/// The colours are saved on disable and restored on enable, because the control greys
		/// itself out by hand. Setting colours while disabled would be overwritten by the next
		/// disable.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);

			// Restore the colors when the control transitions from disabled to enabled.
			if (Enabled)
			{
				BackColor	= _backColor; 
				ForeColor	= _foreColor;
				return;
			}

			// Save these results for the next transition from disabled to enabled.
			_backColor	= BackColor;
			_foreColor	= ForeColor;

			// Set the new color scheme.
			BackColor	= SystemColors.InactiveBorder;
			ForeColor	= SystemColors.GrayText;
		}
		
		// This method will be called when the mouse is hovering  on the listview control and 
		// every time it moves on two anothing item, tooltip will be calling to update tooltip
		// to use the mouse-over item and tool tip duration.
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			Point pt = PointToClient(MousePosition);
			ListViewItem item = GetItemAt(pt.X, pt.Y); 

			if (item != null)
			{
				// The tooltip is reset only when the pointer moves to a different item, so it does
				// not flicker on every mouse move within one item.
				if(item.Index != _nPrevHoverIndex)
				{
					_nPrevHoverIndex = item.Index;  // store current item index. 

					// The tip is deactivated first, so the new text appears at once and does not
					// keep the old tip's timing.
					if (_toolTip != null && _toolTip.Active)
					{
						_toolTip.Active = false;
					}
				
					// Set up the ToolTip text.
					_toolTip.SetToolTip(this, item.Text);
					_toolTip.Active = true; 
				}
			}
			else
			{
				// if mouse out of listview control, clear prev item index and hide tooltip
				_nPrevHoverIndex = -1; 
				_toolTip.Active = false;
			}
		}

		// Clear the prev item index when the mouse away from the listview control.
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);

			// reset prev item index and hide the tooltip when the mouse leaves our control.
			_nPrevHoverIndex = -1;
			_toolTip.Active  = false;
		}

		// Helper to get the item's text in the listview column.
		protected static string GetListViewItemText(ListViewItem lvi, int colIndex)
		{
			if( colIndex == 0 )
				return lvi.Text;

			// colIndex must be less than the item's SubItems count, or an out-of-range exception
			// is thrown.
			return lvi.SubItems[colIndex].Text;
		}

		private float GetColumnHeaderWidth(int columnIndex)
		{
			float maxColWidth = 0;
			StringFormat sf = new StringFormat(StringFormat.GenericTypographic);
			SizeF stringMeasureNew;

			Graphics gf = Graphics.FromHwnd(Handle);
			using(gf)
			{
				string strCell = Columns[columnIndex].Text;

                // The 500-pixel layout width caps the measured width, so longer text wraps and
                // never reports more than 500.
                stringMeasureNew = gf.MeasureString(strCell, Font, 500, sf);
				maxColWidth = stringMeasureNew.Width;
			}
			sf.Dispose();

			return maxColWidth;
		}

		/// <summary>
		/// Returns the widest cell in the column, optionally including the header, plus 10 pixels
		/// of padding. For example, a 73.6 px cell gives 83.
		/// </summary>
		public virtual int GetMaxCellWidth(int columnIndex, bool bIncludeHeader)
		{
			float maxColWidth = 0;
			StringFormat sf = new StringFormat(StringFormat.GenericTypographic);
			SizeF stringMeasureNew;

			// Measured on the screen until the list has a window, so that measuring a hidden list
			// does not create its window before the page has one (under Mono it then stays outside the page).
			Graphics gf = Graphics.FromHwnd(IsHandleCreated ? Handle : IntPtr.Zero);
			using(gf)
			{
				// Also determine the width of the header (we don't want it getting cut off no matter what)
				if( bIncludeHeader )
				{
					maxColWidth = GetColumnHeaderWidth(columnIndex);
				}

				string strCell;

				foreach (ListViewItem lvi in Items)
				{
					// Note: SubItems[] zero-based, as drawn on user-interface, not Column[] property.
					strCell = GetListViewItemText(lvi, columnIndex);
					stringMeasureNew = gf.MeasureString(strCell, Font, 500, sf);

					if (stringMeasureNew.Width > maxColWidth)
						maxColWidth = stringMeasureNew.Width;
				}
			}
			sf.Dispose();

			// Add 10 since we can't really pass in a right aligned stringformat to measure
			// the string.  This means when sizing the column to match, we acutally make a
			// column slightly larger that the string we measure it by.
			return (int)maxColWidth + 10;
		}
	}
}
