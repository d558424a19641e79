using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	/// <summary>
	/// Column header created by ExListView's column collection, so that the headers of an
	/// ExListView can be read back as ExColumnHeader.
	/// </summary>
	public class ExColumnHeader : ColumnHeader
	{
		public ExColumnHeader() : base()
		{
		}
	}

	/// <summary>
	/// List view in details view that keeps its own sort state (a sort column and an order
	/// marked by an arrow image on the sorted header), sorts on a header click through the
	/// virtual Sort(), and edits a header's text in place.
	/// </summary>
	public class ExListView : ListView
	{
		protected const int ascendingImageIndex = 0;
		protected const int descendingImageIndex = 1;

		/// <summary>
		/// The arrows of the sorted header: ascendingImageIndex and descendingImageIndex.
		/// </summary>
		protected ImageList m_imageList;

		private ExColumnHeaderCollection m_columns;
		private int m_sortColumn = -1;
		// Kept here and not in base.Sorting: setting base.Sorting makes the list view sort its
		// items by their text on its own.
		private SortOrder m_sorting = SortOrder.None;

		// Mono raises ColumnClick for every mouse button on a header, .NET for the left one
		// only; under Mono the button is told from the application's last button-up message.
		private static readonly bool s_isMono = Type.GetType("Mono.Runtime") != null;
		private HeaderButtonFilter m_buttonFilter = null;

		// The header being edited in place; m_editColumn is -1 when no edit is open.
		private ColumnLabelTextBox m_editBox = null;
		private int m_editColumn = -1;
		private string m_editOriginalText = null;

		public ExListView() : base()
		{
			m_columns = new ExColumnHeaderCollection(this);
			m_imageList = new ImageList();
			m_imageList.ColorDepth = ColorDepth.Depth32Bit;
			m_imageList.ImageSize = new Size(16, 16);
			m_imageList.Images.Add(CreateArrowBitmap(true));
			m_imageList.Images.Add(CreateArrowBitmap(false));
			// Headers draw their image from the small image list of the list view.
			this.SmallImageList = m_imageList;
			this.View = View.Details;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_editBox != null)
			{
				m_editBox.Dispose();
				m_editBox = null;
			}
			RemoveButtonFilter();
			base.Dispose(disposing);
			if (disposing && m_imageList != null)
			{
				m_imageList.Dispose();
				m_imageList = null;
			}
		}

		/// <summary>
		/// A small grey triangle in the middle of a transparent 16 x 16 bitmap, pointing up for
		/// ascending and down for descending.
		/// </summary>
		private static Bitmap CreateArrowBitmap(bool up)
		{
			Bitmap bmp = new Bitmap(16, 16, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.Transparent);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				Point[] triangle = up
					? new Point[] { new Point(4, 10), new Point(12, 10), new Point(8, 5) }
					: new Point[] { new Point(4, 6), new Point(12, 6), new Point(8, 11) };
				using (Brush brush = new SolidBrush(SystemColors.ControlDarkDark))
				{
					g.FillPolygon(brush, triangle);
				}
			}
			return bmp;
		}

		/// <summary>
		/// The headers, created as ExColumnHeader by the Add overloads that take a text.
		/// </summary>
		public new ExColumnHeaderCollection Columns
		{
			get
			{
				return m_columns;
			}
		}

		// The list view's own collection, which the list view draws from.
		private ListView.ColumnHeaderCollection BaseColumns
		{
			get
			{
				return base.Columns;
			}
		}

		/// <summary>
		/// Index of the sorted column, -1 for none.
		/// </summary>
		public virtual int SortColumn
		{
			get
			{
				return m_sortColumn;
			}
			set
			{
				m_sortColumn = value;
				UpdateSortImages();
			}
		}

		public new virtual SortOrder Sorting
		{
			get
			{
				return m_sorting;
			}
			set
			{
				m_sorting = value;
				UpdateSortImages();
			}
		}

		/// <summary>
		/// Sorts the items by SortColumn and Sorting. The base class keeps the items in the order
		/// they were added; derived classes that hold the data override this.
		/// </summary>
		public new virtual void Sort()
		{
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (s_isMono && m_buttonFilter == null)
			{
				m_buttonFilter = new HeaderButtonFilter();
				Application.AddMessageFilter(m_buttonFilter);
			}
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			RemoveButtonFilter();
			base.OnHandleDestroyed(e);
		}

		private void RemoveButtonFilter()
		{
			if (m_buttonFilter != null)
			{
				Application.RemoveMessageFilter(m_buttonFilter);
				m_buttonFilter = null;
			}
		}

		/// <summary>
		/// A click on the sorted header flips the order; a click on another header sorts by that
		/// column, ascending. Only the left mouse button clicks a header.
		/// </summary>
		protected override void OnColumnClick(ColumnClickEventArgs e)
		{
			if (m_buttonFilter != null && !m_buttonFilter.LastButtonWasLeft)
				return;

			base.OnColumnClick(e);

			if (e.Column == this.SortColumn)
			{
				this.Sorting = (this.Sorting == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending;
			}
			else
			{
				this.SortColumn = e.Column;
				this.Sorting = SortOrder.Ascending;
			}
			this.Sort();
		}

		/// <summary>
		/// Puts the arrow of the current order on the sorted header and takes it off the others.
		/// </summary>
		protected void UpdateSortImages()
		{
			int count = BaseColumns.Count;
			for (int i = 0; i < count; i++)
			{
				int imageIndex = -1;
				if (i == m_sortColumn)
				{
					if (m_sorting == SortOrder.Ascending)
						imageIndex = ascendingImageIndex;
					else if (m_sorting == SortOrder.Descending)
						imageIndex = descendingImageIndex;
				}
				if (BaseColumns[i].ImageIndex != imageIndex)
					BaseColumns[i].ImageIndex = imageIndex;
			}
		}

		/// <summary>
		/// The headers from left to right as shown, which differs from the index order once the
		/// user has dragged columns.
		/// </summary>
		public ExColumnHeader[] GetColumnHeadersInDisplayOrder()
		{
			int count = BaseColumns.Count;
			ExColumnHeader[] headers = new ExColumnHeader[count];
			int[] displayIndices = new int[count];
			for (int i = 0; i < count; i++)
			{
				headers[i] = BaseColumns[i] as ExColumnHeader;
				displayIndices[i] = BaseColumns[i].DisplayIndex;
			}
			Array.Sort(displayIndices, headers);
			return headers;
		}

		/// <summary>
		/// Width of the widest text of the column, optionally including the header text, plus 10
		/// pixels of padding.
		/// </summary>
		public int GetMaxCellWidth(int col, bool includeHeader)
		{
			float maxWidth = 0;
			using (StringFormat sf = new StringFormat(StringFormat.GenericTypographic))
			using (Graphics g = Graphics.FromHwnd(this.Handle))
			{
				if (includeHeader && col >= 0 && col < BaseColumns.Count)
				{
					maxWidth = g.MeasureString(BaseColumns[col].Text, this.Font, 500, sf).Width;
				}

				// The cells of the first column are indented by the width of the small images.
				float indent = (col == 0 && this.SmallImageList != null) ? this.SmallImageList.ImageSize.Width : 0;
				foreach (ListViewItem lvi in this.Items)
				{
					if (col < 0 || col >= lvi.SubItems.Count)
						continue;
					float width = indent + g.MeasureString(lvi.SubItems[col].Text, this.Font, 500, sf).Width;
					if (width > maxWidth)
						maxWidth = width;
				}
			}
			return (int)maxWidth + 10;
		}

		#region Header label editing

		/// <summary>
		/// Opens a text box over the header of the column. Enter or leaving the box ends the edit
		/// with the typed text, Escape ends it without a label; OnAfterColumnLabelEdit is then
		/// raised, and the header takes the trimmed text unless the edit was cancelled there.
		/// </summary>
		public void EditColumnLabel(int col)
		{
			if (col < 0 || col >= BaseColumns.Count)
				return;

			// Only one edit at a time: an open one ends with its text first.
			if (m_editBox != null)
				EndColumnLabelEdit(true);

			ColumnHeader header = BaseColumns[col];
			Rectangle bounds = GetColumnHeaderBounds(col);

			m_editColumn = col;
			m_editOriginalText = header.Text;
			m_editBox = new ColumnLabelTextBox();
			m_editBox.BorderStyle = BorderStyle.FixedSingle;
			m_editBox.Font = this.Font;
			m_editBox.Text = header.Text;
			m_editBox.Bounds = new Rectangle(bounds.X, bounds.Y, Math.Max(bounds.Width, 40), bounds.Height);
			m_editBox.KeyDown += new KeyEventHandler(EditBox_KeyDown);
			m_editBox.Leave += new EventHandler(EditBox_Leave);
			m_editBox.LostFocus += new EventHandler(EditBox_Leave);
			this.Controls.Add(m_editBox);
			m_editBox.BringToFront();
			m_editBox.Focus();
			m_editBox.SelectAll();
		}

		/// <summary>
		/// The header's rectangle in client coordinates: the widths of the columns shown left of
		/// it, moved by the horizontal scroll position.
		/// </summary>
		private Rectangle GetColumnHeaderBounds(int col)
		{
			int x = 0;
			int displayIndex = BaseColumns[col].DisplayIndex;
			foreach (ColumnHeader ch in BaseColumns)
			{
				if (ch.DisplayIndex < displayIndex)
					x += ch.Width;
			}

			int height = this.Font.Height + 6;
			if (this.Items.Count > 0)
			{
				// The rows start under the header and are shifted left as far as the view is
				// scrolled.
				Rectangle row = this.Items[0].GetBounds(ItemBoundsPortion.Entire);
				x += row.Left;
				ListViewItem top = this.TopItem;
				if (top != null && top.Bounds.Top > 0)
					height = top.Bounds.Top;
			}
			return new Rectangle(x, 0, BaseColumns[col].Width, height);
		}

		private void EditBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				EndColumnLabelEdit(true);
			}
			else if (e.KeyCode == Keys.Escape)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				EndColumnLabelEdit(false);
			}
		}

		private void EditBox_Leave(object sender, EventArgs e)
		{
			if (sender == m_editBox)
				EndColumnLabelEdit(true);
		}

		/// <summary>
		/// Closes the text box, then raises OnAfterColumnLabelEdit with the new text, or with a
		/// null label when the edit was abandoned or the text is unchanged. The edit state is
		/// cleared before the event, so a handler may open a new edit.
		/// </summary>
		private void EndColumnLabelEdit(bool accept)
		{
			ColumnLabelTextBox box = m_editBox;
			if (box == null)
				return;
			int col = m_editColumn;
			string label = accept ? box.Text : null;
			if (label != null && label == m_editOriginalText)
				label = null;

			m_editBox = null;
			m_editColumn = -1;
			m_editOriginalText = null;
			box.KeyDown -= new KeyEventHandler(EditBox_KeyDown);
			box.Leave -= new EventHandler(EditBox_Leave);
			box.LostFocus -= new EventHandler(EditBox_Leave);
			bool hadFocus = box.Focused;
			this.Controls.Remove(box);
			box.Dispose();
			if (hadFocus)
				this.Focus();

			if (col < 0 || col >= BaseColumns.Count)
				return;

			LabelEditEventArgs ea = new LabelEditEventArgs(col, label);
			OnAfterColumnLabelEdit(ea);

			// The header is renamed only after the handlers have had their say: a derived class
			// checks the name after calling the base method and may still cancel the edit.
			if (!ea.CancelEdit && ea.Label != null && col < BaseColumns.Count)
				BaseColumns[col].Text = ea.Label.Trim();
		}

		/// <summary>
		/// Raised when an in-place edit of a header ends. e.Item is the column index, e.Label the
		/// new text or null. Setting e.CancelEdit keeps the old header text.
		/// </summary>
		protected virtual void OnAfterColumnLabelEdit(LabelEditEventArgs e)
		{
		}

		/// <summary>
		/// Text box that handles Enter and Escape itself, so that they end the edit and do not
		/// press the dialog's accept or cancel button.
		/// </summary>
		private class ColumnLabelTextBox : TextBox
		{
			protected override bool IsInputKey(Keys keyData)
			{
				Keys key = keyData & Keys.KeyCode;
				if (key == Keys.Enter || key == Keys.Escape)
					return true;
				return base.IsInputKey(keyData);
			}

			protected override bool ProcessDialogKey(Keys keyData)
			{
				Keys key = keyData & Keys.KeyCode;
				if (key == Keys.Enter || key == Keys.Escape)
				{
					OnKeyDown(new KeyEventArgs(keyData));
					return true;
				}
				return base.ProcessDialogKey(keyData);
			}
		}

		#endregion

		/// <summary>
		/// Remembers whether the last mouse button released in the application was the left one.
		/// </summary>
		private class HeaderButtonFilter : IMessageFilter
		{
			private const int WM_LBUTTONUP = 0x0202;
			private const int WM_RBUTTONUP = 0x0205;
			private const int WM_MBUTTONUP = 0x0208;
			private const int WM_XBUTTONUP = 0x020C;

			public bool LastButtonWasLeft = true;

			public bool PreFilterMessage(ref Message m)
			{
				if (m.Msg == WM_LBUTTONUP)
					LastButtonWasLeft = true;
				else if (m.Msg == WM_RBUTTONUP || m.Msg == WM_MBUTTONUP || m.Msg == WM_XBUTTONUP)
					LastButtonWasLeft = false;
				return false;
			}
		}

		/// <summary>
		/// Column collection of an ExListView. It works on the list view's own collection and
		/// creates ExColumnHeader for every header added by text.
		/// </summary>
		public class ExColumnHeaderCollection : ListView.ColumnHeaderCollection, IEnumerable
		{
			private ExListView m_owner;

			public ExColumnHeaderCollection(ExListView owner) : base(owner)
			{
				m_owner = owner;
			}

			private ListView.ColumnHeaderCollection Inner
			{
				get
				{
					return m_owner.BaseColumns;
				}
			}

			private ExColumnHeader Create(string key, string text, int width, HorizontalAlignment textAlign)
			{
				ExColumnHeader ch = new ExColumnHeader();
				if (key != null)
					ch.Name = key;
				ch.Text = text;
				ch.Width = width;
				ch.TextAlign = textAlign;
				return ch;
			}

			private ColumnHeader AddHeader(ColumnHeader ch)
			{
				Inner.Add(ch);
				m_owner.UpdateSortImages();
				return ch;
			}

			public new int Count
			{
				get
				{
					return Inner.Count;
				}
			}

			public override ColumnHeader this[int index]
			{
				get
				{
					return Inner[index];
				}
			}

			public override ColumnHeader this[string key]
			{
				get
				{
					return Inner[key];
				}
			}

			public override int Add(ColumnHeader value)
			{
				AddHeader(value);
				return Inner.IndexOf(value);
			}

			public override ColumnHeader Add(string text, int width, HorizontalAlignment textAlign)
			{
				return AddHeader(Create(null, text, width, textAlign));
			}

			public override ColumnHeader Add(string text)
			{
				return AddHeader(Create(null, text, 60, HorizontalAlignment.Left));
			}

			public override ColumnHeader Add(string text, int width)
			{
				return AddHeader(Create(null, text, width, HorizontalAlignment.Left));
			}

			public override ColumnHeader Add(string key, string text)
			{
				return AddHeader(Create(key, text, 60, HorizontalAlignment.Left));
			}

			public override ColumnHeader Add(string key, string text, int width)
			{
				return AddHeader(Create(key, text, width, HorizontalAlignment.Left));
			}

			public override ColumnHeader Add(string key, string text, int width, HorizontalAlignment textAlign, int imageIndex)
			{
				ColumnHeader ch = Create(key, text, width, textAlign);
				ch.ImageIndex = imageIndex;
				return AddHeader(ch);
			}

			public override ColumnHeader Add(string key, string text, int width, HorizontalAlignment textAlign, string imageKey)
			{
				ColumnHeader ch = Create(key, text, width, textAlign);
				ch.ImageKey = imageKey;
				return AddHeader(ch);
			}

			public override void AddRange(ColumnHeader[] values)
			{
				Inner.AddRange(values);
				m_owner.UpdateSortImages();
			}

			public new void Insert(int index, ColumnHeader value)
			{
				Inner.Insert(index, value);
				m_owner.UpdateSortImages();
			}

			public new void Insert(int index, string text, int width, HorizontalAlignment textAlign)
			{
				Insert(index, Create(null, text, width, textAlign));
			}

			public override void Clear()
			{
				Inner.Clear();
			}

			public override void Remove(ColumnHeader column)
			{
				Inner.Remove(column);
			}

			public override void RemoveAt(int index)
			{
				Inner.RemoveAt(index);
			}

			public override void RemoveByKey(string key)
			{
				Inner.RemoveByKey(key);
			}

			public new bool Contains(ColumnHeader value)
			{
				return Inner.Contains(value);
			}

			public override bool ContainsKey(string key)
			{
				return Inner.ContainsKey(key);
			}

			public new int IndexOf(ColumnHeader value)
			{
				return Inner.IndexOf(value);
			}

			public override int IndexOfKey(string key)
			{
				return Inner.IndexOfKey(key);
			}

			public new IEnumerator GetEnumerator()
			{
				return Inner.GetEnumerator();
			}
		}
	}
}
