/*
 * Draws a byte buffer as a hex editor with an optional header of column numbers, an address
 * column, a hex column and a character column, and keeps the top visible row in step with a
 * vertical scroll bar. The data is stored either as a string or as a byte array:
 * GetHexEditDataBytes encodes the string lazily into a cached array, and SetHexEditData writes
 * every edit back in the same form. A mouse click sets the shared cursor in m_HexMousePos (area 1
 * is a hex nibble, area 2 a character) or selects a whole row in m_AddressPos. ProcessCmdKey and
 * OnKeyPress then change bytes at the cursor and move it through the OnVK_ methods, which scroll
 * by changing m_VScrollBarPos and the bar's Value together. A native Win32 caret marks the edit
 * position. A context menu inserts text, clipboard contents or a file at the cursor, saves the
 * buffer, or zeroes it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace UIControl
{
	#region class HexControl
	public class HexEditControl : System.Windows.Forms.UserControl
	{
		#region class member variable
		/// <summary>
		/// 其中outline是指当前控制的外直色边线宽度
		/// </summary>
		private		float				_fOutLineWidth;
		/// <summary>
		/// OnDrawEditOutLine draws the control's edge with this pen. Replacing it through
		/// OutLinePen does not change fOutLineWidth, and only fOutLineWidth sets the inset that
		/// CalcEditRectangle uses.
		/// </summary>
		private		Pen					_OutLinePen;
		private		Color				_BackgroundColor;
		/// <summary>
		/// Every row is _Font.Height pixels tall, and every column width comes from measuring
		/// strings in this font. Changing it therefore rescales rows, cells, the scroll range and
		/// the caret.
		/// </summary>
		private		Font				_Font;
		/// <summary>
		/// 控制要编辑的二进制数据,默认为ANSI编码
		/// </summary>
		private		byte[]				m_HexEditDataBytes;
		/// <summary>
		/// When this is not null the data lives as a string, and m_HexEditDataBytes is only a cache
		/// encoded from it with the current DataType. Each AddHexEditData overload sets one of the
		/// two fields and clears the other.
		/// </summary>
		private		string				m_HexEditData;
		
		private		VScrollBar			m_VScrollBar;
		/// <summary>
		/// The index of the data row drawn at the top of the view. The ValueChanged handler copies
		/// it from m_VScrollBar.Value, and the keyboard handlers also write it together with Value
		/// when they scroll.
		/// </summary>
		private		int					m_VScrollBarPos;
		/// <summary>
		/// The bar is placed this many pixels in from the right edge of the drawing rectangle. The
		/// address-row highlight also stops short of the bar by this width.
		/// </summary>
		private		int					m_VScrollBarWidth;
		/// <summary>
		/// 其保存了当前控件的风格的属性
		/// </summary>
		private		HexEdit				m_HexEdit;
		/// <summary>
		/// Holds the byte index under the cursor, the area (1 hex, 2 character, -1 none), which
		/// nibble the caret is on, and the selection length. An iPos of -1 means there is no
		/// cursor.
		/// </summary>
		private		POS					m_HexMousePos;
		/// <summary>
		/// The row picked by clicking the address column, or -1. While it is set, ProcessCmdKey
		/// sends Up and Down to this row instead of the cursor.
		/// </summary>
		private		int					m_AddressPos;

		/// <summary>
		/// m_IsCreateCaret records whether CreateCaret has run for this window. m_IsHideCaret
		/// records whether the caret is currently hidden, so that HideCaret is called only after a
		/// ShowCaretEx.
		/// </summary>
		private		bool				m_IsCreateCaret;
		private		bool				m_IsHideCaret;

		private		ContextMenu			m_HexMenu;
		private		MenuItem			m_HexMenuItem0;
		private		MenuItem			m_HexMenuItem1;
		private		MenuItem			m_HexMenuItem2;
		private		MenuItem			m_HexMenuItem3;
		private		MenuItem			m_HexMenuItem4;

		private		System.ComponentModel.IContainer components;

		#endregion

		#region class constructors
		public HexEditControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// User painting with double buffering, together with the WM_ERASEBKGND filter in
			// WndProc, lets OnPaint draw every layer without the background being erased first.
			this.SetStyle(ControlStyles.UserPaint,true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint,true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer,true);
			this.SetStyle(ControlStyles.DoubleBuffer,true);
			this.UpdateStyles();

			// With a width of 2, CalcEditRectangle insets the drawing area by 1 pixel on the left
			// and top and makes it 2 pixels smaller in each dimension.
			_fOutLineWidth = 2;
			_OutLinePen = new Pen(Color.FromArgb(120,130,143),_fOutLineWidth);
			_BackgroundColor = Color.White;
			_Font = new Font("Courier New", 12);

			m_VScrollBarWidth = 20;
			m_VScrollBarPos = 0;	
			m_VScrollBar = new VScrollBar();	
			m_VScrollBar.Visible = true;			
			m_VScrollBar.Enabled = false;		
			// With LargeChange set to 1, a user can drag the bar all the way to Maximum, so one
			// step moves exactly one row. The range stays 0..0 and the bar stays disabled until
			// ResizeVScrollBar finds more rows than fit.
			m_VScrollBar.LargeChange = m_VScrollBar.SmallChange = 1;	
			m_VScrollBar.Minimum = m_VScrollBar.Maximum = 0;
			m_VScrollBar.ValueChanged += new EventHandler(m_VScrollBar_ValueChanged);			
			// Under Mono a click on the bar keeps the focus there, so its typed characters are handed on.
			m_VScrollBar.KeyPress += delegate(object sender, KeyPressEventArgs e) { OnKeyPress(e); };
			this.Controls.Add(m_VScrollBar);


			m_HexEdit = new HexEdit();
			// The address column starts just wide enough for "0000h" in the font. The style starts
			// read-only, with no menu, and with no header tick marks, because an empty
			// HeadStaffColor selects the plain header loop.
			SizeF size = CalcFontSize("0000h",_Font);
			m_HexEdit.AddressWidth		= (int)size.Width;			//地址
			m_HexEdit.HeadStaffColor	= Color.Empty;
			m_HexEdit.IsSupportMenu		= false;
			m_HexEdit.IsReadOnly		= true;
			
			m_HexEditData = null;
			
			// Starts with no cursor, no selection and no address row. Both AddHexEditData
			// overloads repeat this reset.
			m_HexMousePos.iPos = -1;
			m_HexMousePos.iArea = -1;
			m_HexMousePos.bLeftPos = false;
			m_HexMousePos.bRightPos = false;
			m_HexMousePos.iCountSelected = 0;
			m_AddressPos = -1;

			//左边存储了是否创建了插入符
			m_IsCreateCaret = false;
			// Starting as hidden keeps OnHideCaret from calling HideCaret for a caret that was
			// never shown.
			m_IsHideCaret = true;

			//ContextMenu代码
			m_HexMenu  = new ContextMenu();

			m_HexMenuItem0 = new MenuItem();
			m_HexMenuItem0.Text  = "Insert a string...";
			m_HexMenuItem0.Name  = "string";
			m_HexMenuItem0.Click += new EventHandler(MenuItem0_Click);

			m_HexMenuItem1 = new MenuItem();
			m_HexMenuItem1.Text  = "Paste a string from clipboard";
			m_HexMenuItem1.Name  = "paste";
			m_HexMenuItem1.Click += new EventHandler(MenuItem1_Click);

			m_HexMenuItem2 = new MenuItem();
			m_HexMenuItem2.Text  = "Load from file...";
			m_HexMenuItem2.Name  = "Load";
			m_HexMenuItem2.Click += new EventHandler(MenuItem2_Click);

			m_HexMenuItem3 = new MenuItem();
			m_HexMenuItem3.Text  = "Save to file...";
			m_HexMenuItem3.Name  = "save";
			m_HexMenuItem3.Click += new EventHandler(MenuItem3_Click);

			m_HexMenuItem4 = new MenuItem();
			m_HexMenuItem4.Text  = "Clear this memory block";
			m_HexMenuItem4.Name  = "clear";
			m_HexMenuItem4.Click += new EventHandler(MenuItem4_Click);

			// The separators split the menu into insert actions, file actions and the clear
			// action. ShowRightMouseMenu shows the menu only when IsSupportMenu is set. The first
			// three items do nothing when there is no cursor.
			m_HexMenu.MenuItems.Add(m_HexMenuItem0);
			m_HexMenu.MenuItems.Add(m_HexMenuItem1);
			m_HexMenu.MenuItems.Add("-");
			m_HexMenu.MenuItems.Add(m_HexMenuItem2);
			m_HexMenu.MenuItems.Add(m_HexMenuItem3);
			m_HexMenu.MenuItems.Add("-");
			m_HexMenu.MenuItems.Add(m_HexMenuItem4);
		}
		#endregion

		#region attribute declaration area
		/// <summary>
		/// 设置HexEdit控件外边框的宽度
		/// </summary>
		public float fOutLineWidth
		{
			get
			{
				return _fOutLineWidth;
			}
			set
			{
				// The new width moves the drawing rectangle at the next paint. It does not resize
				// the pen or trigger a repaint.
				_fOutLineWidth = value;
			}
		}

		/// <summary>
		/// 设置当前HexEdit控件的外边框的颜色边线
		/// </summary>
		public Pen OutLinePen
		{
			get
			{
				return _OutLinePen;
			}
			set
			{
				_OutLinePen = value;
			}
		}


		/// <summary>
		/// 设置HexEdit控件的背景色
		/// </summary>
		public Color BackgroundColor
		{
			get
			{
				return _BackgroundColor;
			}
			// OnPaint copies this into BackColor at every paint.
			set
			{
				_BackgroundColor = value;
			}
		}

		/// <summary>
		/// This property hides Control.Font, and all drawing reads _Font. Setting it does not
		/// remeasure AddressWidth (only OnDrawHexEditAddress widens that) and does not recompute
		/// the scroll range.
		/// </summary>
		public System.Drawing.Font Font
		{
			get
			{
				return _Font;
			}
			set
			{
				_Font = value;
			}
		}
		/// <summary>
		/// 设置HexEdit控件要显示的二进制数据
		/// </summary>
		public string	 HexEditData
		{
			get
			{
				return m_HexEditData;
			}
			set
			{
				// Assigning a string switches storage to string mode. After edits, the getter
				// returns the string decoded again by SetHexEditData, and it returns null while
				// the data is held as bytes.
				AddHexEditData(value);
			}
		}
		#endregion

		#region HexEdit
		/// <summary>
		/// 设置HexEdit控件的风格
		/// </summary>
		public void		HexEdit(HexEdit hexedit)
		{
			// Swaps the style object that every drawing and hit-test method reads. It neither
			// repaints nor recomputes the scroll range.
			m_HexEdit = hexedit;
		}

		public void		AddHexEditData(string strData)
		{
			//清除当前内存中所有选中的状态
			m_HexMousePos.iPos			= -1;
			m_HexMousePos.iArea			= -1;
			m_HexMousePos.bLeftPos		= false;
			m_HexMousePos.bRightPos		= false;
			m_HexMousePos.iCountSelected = 0;
			m_AddressPos				= -1;

			// Dropping the byte cache makes the next GetHexEditDataBytes encode the new string. A
			// null string yields an empty buffer, and later edits are then stored as bytes.
			m_HexEditDataBytes = null;
			m_HexEditData = strData;
			
			ResizeVScrollBar();

			this.Invalidate();
		}

		public void		AddHexEditData(byte[] data)
		{
			//清除当前内存中所有选中的状态
			m_HexMousePos.iPos			= -1;
			m_HexMousePos.iArea			= -1;
			m_HexMousePos.bLeftPos		= false;
			m_HexMousePos.bRightPos		= false;
			m_HexMousePos.iCountSelected = 0;
			m_AddressPos				= -1;

			// The caller's array is kept, not copied, so in-place edits and the clear action
			// change it directly. Appending a byte at the end replaces it with a new, longer
			// array.
			m_HexEditDataBytes = data;
			m_HexEditData = null;
			
			ResizeVScrollBar();

			this.Invalidate();
		}
		#endregion

		#region event implementation area
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// ResizeVScrollBar also sets the position back to 0, so resizing scrolls the view to
			// the first row.
			ResizeVScrollBar();
		}

		/// <summary>
		/// ResizeVScrollBar does nothing while the control is not shown, so a size set before the
		/// form shows takes effect here.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			ResizeVScrollBar();
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// Setting BackColor here applies any change to BackgroundColor without a separate
			// repaint.
			this.BackColor = _BackgroundColor;

			// Layers are drawn back to front. The header and the address, hex and character
			// columns fill their own backgrounds first. The translucent selection and cursor boxes
			// go on top, and the outline comes last so nothing covers it.
			OnDrawHexEditHead(e);
			OnDrawHexEditAddress(e);
			OnDrawHexEditData(e);
			OnDrawHexEditString(e);

			OnDrawHexEditAddressSelectEdit(e);
			OnDrawHexEditDataSelectEdit(e);

			OnDrawHexEditDataCurrentPos(e);
			
			OnDrawEditOutLine(e);
		}


		/// <summary>
		/// 绘制整个 Edit 的外边框
		/// </summary>
		private void		OnDrawEditOutLine(PaintEventArgs e)
		{
			// The five points follow the client edge and return to the start, which closes the
			// frame.
			Point []pts =
				{
					new Point(0,0),
					new Point(Width,0),
					new Point(Width,Height),
					new Point(0,Height),
					new Point(0,0)
				};
			e.Graphics.DrawLines(OutLinePen,pts);
		}

		/// <summary>
		/// 绘制整个 Edit 的标题头栏
		/// </summary>
		private void		OnDrawHexEditHead(PaintEventArgs e)
		{
			Rectangle r = CalcEditRectangle();
			int iaddressWidth = 0;
			int imaxshownumber = 0;
			string strheadnumber = null;
			
			Point ptHeadNumber;
			ptHeadNumber = new Point();

			Point ptStaff;
			ptStaff = new Point();

			if(m_HexEdit.IsShowHeadColumn)
			{
				Brush brushHead = new SolidBrush(m_HexEdit.HeadBGColor);
				Rectangle rcRect = new Rectangle(r.X,r.Y,r.Width,m_HexEdit.HeadHeight);

				e.Graphics.FillRectangle(brushHead,rcRect);

				if(m_HexEdit.IsShowAddressColumn)
				{
					iaddressWidth = m_HexEdit.AddressWidth;
				}

				brushHead = new SolidBrush(m_HexEdit.HeadFontColor);

				// Header labels start to the right of the address column when it is shown.
				// iaddressWidth is then reused as the running x position of each label.
				ptHeadNumber.X = r.X + iaddressWidth;
				
				SizeF fFontWidthSize = GetHexDataFontSize();
				iaddressWidth = ptHeadNumber.X;
				// (int)HeadShowBit is the number of bytes per row throughout the control, so the
				// header prints that many two-digit labels: 00, 01, and so on.
				imaxshownumber = (int)m_HexEdit.HeadShowBit;

				if(m_HexEdit.HeadStaffColor != Color.Empty)
				{
					Pen pen = new Pen(m_HexEdit.HeadStaffColor);

					// Each label moves one hex cell to the right, plus ColumnPer8Padding after
					// every eighth column, matching GetHexDataPosition. The method returns at the
					// first label whose x reaches the rectangle's width.
					for(int nstaff=0; nstaff<imaxshownumber; nstaff++)
					{
						strheadnumber = nstaff.ToString("X2");
	
						ptHeadNumber.X = iaddressWidth;
						// Labels in this branch sit 2 pixels higher than in the plain branch,
						// which leaves room below for the tick.
						ptHeadNumber.Y = r.Y + m_HexEdit.HeadHeight - _Font.Height - 2 ;

						if(ptHeadNumber.X - r.X >= r.Width)
							return;

						e.Graphics.DrawString(strheadnumber,_Font,brushHead,ptHeadNumber);

						//绘制表头的仿制 staff
						ptHeadNumber.X += (int)fFontWidthSize.Width/2;
						ptHeadNumber.Y += _Font.Height - 4;
						ptStaff.X = ptHeadNumber.X;
						ptStaff.Y = ptHeadNumber.Y + 5;
						e.Graphics.DrawLine(pen,ptHeadNumber,ptStaff);
							
						iaddressWidth += (int)fFontWidthSize.Width;
						if(nstaff%8 == 7)
							iaddressWidth += ColumnPer8Padding;

					}
				}
				else
				{
					for(int nstaff=0; nstaff<imaxshownumber; nstaff++)
					{
						strheadnumber = nstaff.ToString("X2");
	
						ptHeadNumber.X = iaddressWidth;
						
						ptHeadNumber.Y = r.Y + m_HexEdit.HeadHeight - _Font.Height;

						//重新校正可能的错误值
						if(ptHeadNumber.X - r.X >= r.Width)
							return;

						e.Graphics.DrawString(strheadnumber,_Font,brushHead,ptHeadNumber);
							
						iaddressWidth += (int)fFontWidthSize.Width;
						if(nstaff%8 == 7)
							iaddressWidth += ColumnPer8Padding;
					}
				}
			}
		}

		/// <summary>
		/// 绘制整个 Edit 的地址栏
		/// </summary>
		private void		OnDrawHexEditAddress(PaintEventArgs e)
		{
			Rectangle r = CalcEditRectangle();
			int ioffset = 0;
			string stringaddress = null;
			
			Point ptaddress;
			ptaddress = new Point();

			if(m_HexEdit.IsShowAddressColumn)
			{
				//获得最大能显示的行数
				int imaxshowrow = GetMaxDataRow();

				//其中r.Y 是整个区域内的纵坐标起始位置，
				//	r.X 是整个区域内的横坐标起始位置，
				//	r.Width 区域宽度
				//	r.Height 区域高度
	
				int ioldy = r.Y;
				if(m_HexEdit.IsShowHeadColumn)
					ioldy = m_HexEdit.HeadHeight + r.Y;

				//判断
				if(m_HexEdit.AddressShowBit == UIControl.HexEdit.AddressBit.Bit4)
				{
					// AddressWidth grows to fit "0000h" or "00000000h" but never shrinks, and
					// ioffset right-aligns the text inside it. For example, an AddressWidth of 60
					// with text measuring 52 gives an 8-pixel offset.
					SizeF sizef = CalcFontSize("0000h",_Font);
					int iAddrWidth = (int)sizef.Width;

					if(m_HexEdit.AddressWidth < iAddrWidth)
						m_HexEdit.AddressWidth = iAddrWidth;

					ioffset = m_HexEdit.AddressWidth - (int)sizef.Width ;
				}
				else
				{
					SizeF sizef = CalcFontSize("00000000h",_Font);
					int iAddrWidth = (int)sizef.Width;
					
					if(m_HexEdit.AddressWidth < iAddrWidth)
						m_HexEdit.AddressWidth = iAddrWidth;

					ioffset = m_HexEdit.AddressWidth - (int)sizef.Width ; 
				}
			
				Brush brushAddrBG = new SolidBrush(m_HexEdit.AddressBGColor);
				Brush brushAddrFont = new SolidBrush(m_HexEdit.AddressFontColor);
				
				Rectangle rcAddrRect;
				rcAddrRect = new Rectangle();

				// Rows run from the top visible row to the last data row, and each y is measured
				// from the first visible row. The loop stops before a row whose bottom would reach
				// r.Height.
				for(int ndatarow=m_VScrollBarPos; ndatarow <imaxshowrow; ndatarow++)
				{
					rcAddrRect.X = r.X ;
					rcAddrRect.Y = ioldy + (ndatarow - m_VScrollBarPos) * _Font.Height  ;
					rcAddrRect.Width = m_HexEdit.AddressWidth;
					rcAddrRect.Height = _Font.Height ;

					//到底边,一行绘制是否完了则推出绘制
					if(rcAddrRect.Y + _Font.Height >= r.Height )
						return;

					e.Graphics.FillRectangle(brushAddrBG,rcAddrRect);

					ptaddress.X = r.X + ioffset ;
					ptaddress.Y = ioldy + (ndatarow - m_VScrollBarPos) * _Font.Height ;

					if(m_HexEdit.HeadShowBit == UIControl.HexEdit.HeadBit.Bit16)
					{
						if(m_HexEdit.AddressShowBit == UIControl.HexEdit.AddressBit.Bit4)
						{
							// The address is the row's first byte offset, written in 4 or 8 hex
							// digits followed by "h". With a row width of 16, row 3 prints
							// "0030h".
							stringaddress = (ndatarow * (int)UIControl.HexEdit.HeadBit.Bit16).ToString("X4") + "h";
						}
						else
						{
							stringaddress = (ndatarow * (int)UIControl.HexEdit.HeadBit.Bit16).ToString("X8") + "h";
						}
					}
					else
					{
						if(m_HexEdit.AddressShowBit == UIControl.HexEdit.AddressBit.Bit4)
						{
							stringaddress = (ndatarow * (int)UIControl.HexEdit.HeadBit.Bit32).ToString("X4") + "h";
						}
						else
						{
							stringaddress = (ndatarow * (int)UIControl.HexEdit.HeadBit.Bit32).ToString("X8") + "h";
						}
					}
					e.Graphics.DrawString(stringaddress,_Font,brushAddrFont,ptaddress);
				}
			}
		}

		/// <summary>
		/// 绘制整个 Edit 的数据栏
		/// </summary>
		private void		OnDrawHexEditData(PaintEventArgs e)
		{
			Rectangle r = CalcEditRectangle();
			string str = null;
		
			Point pt;
			pt = new Point();

			//确定每行最大的显示数量
			int imaxshow = (int)m_HexEdit.HeadShowBit;
			int ioldy = r.Y ;
			if(m_HexEdit.IsShowHeadColumn)
				ioldy += m_HexEdit.HeadHeight;

			int ioldx = r.X ;
			if(m_HexEdit.IsShowAddressColumn )
				ioldx += m_HexEdit.AddressWidth;
		
			//get hex data font width
			SizeF fontSize = GetHexDataFontSize();
		
			Brush brushFont = new SolidBrush(m_HexEdit.StringFontColor);
			Brush brushBG	= new SolidBrush(m_HexEdit.DataBGColor);					//BackColor
			Rectangle rcDataRect;
			rcDataRect = new Rectangle();

			// iarraypos is the index of the first byte in the top visible row. For example, scroll
			// position 2 with 16 bytes a row starts at byte 32.
			int iarraypos = m_VScrollBarPos * imaxshow;

			//获得最大能显示的行数
			int imaxshowrow = GetMaxDataRow();

			byte[] data = GetHexEditDataBytes();
			for(int ndatarow=m_VScrollBarPos; ndatarow <imaxshowrow; ndatarow++)
			{
				pt.X = r.X + ioldx ;
				pt.Y = ioldy ;

				rcDataRect.X = ioldx ;
				rcDataRect.Y = ioldy ;
				rcDataRect.Width = (int)m_HexEdit.HeadShowBit * (int)fontSize.Width;
				rcDataRect.Height = _Font.Height ;
				e.Graphics.FillRectangle(brushBG,rcDataRect);

				// Each byte prints as two uppercase hex digits, so 10 prints "0A". A gap of
				// ColumnPer8Padding follows each byte whose buffer index ends an eight-byte group,
				// which is the same spacing that GetHexDataPosition uses.
				for(int ndatacolumn=iarraypos; ndatacolumn < (iarraypos+imaxshow); ndatacolumn++)
				{
					// The last row can be partial: drawing stops at the end of the data.
					if( ndatacolumn >= data.Length )
						break;
				
					str = data[ndatacolumn].ToString("X2");
					
					e.Graphics.DrawString(str,_Font,brushFont,pt);

					pt.X += (int)fontSize.Width ;

					if(ndatacolumn%8 == 7)
						pt.X += ColumnPer8Padding;
				}

				iarraypos += imaxshow;

				ioldy += _Font.Height;

				//到底边,一行绘制是否完了则推出绘制
				if(ioldy + _Font.Height >= r.Height )
					return;
			}
		}


		private void		OnDrawHexEditString(PaintEventArgs e)
		{

			Rectangle r = CalcEditRectangle();
			
			Point pt;
			pt = new Point();

			Brush brushFont = new SolidBrush(m_HexEdit.StringFontColor);
			Brush brushBG	= new SolidBrush(m_HexEdit.StringBGColor);
			int imaxshow = (int)m_HexEdit.HeadShowBit;

			string str = null;
			if(m_HexEdit.IsShowStringColumn)
			{
				//get hex data font width
				SizeF fontSize = GetHexDataFontSize();

				//获得最大能显示的行数
				int imaxshowrow = GetMaxDataRow();
				
				int ioldx = r.X;
				int ioldy = r.Y;
				int ilen = 0;
				if(m_HexEdit.IsShowAddressColumn)
					ioldx += m_HexEdit.AddressWidth;
				
				// The character column starts right after the hex column. GetHexCharPosition(0, w,
				// 0) is the full hex column width including its group gaps.
				ioldx += GetHexCharPosition(0,(int)fontSize.Width,0);

				if(m_HexEdit.IsShowHeadColumn)
				{
					ioldy += m_HexEdit.HeadHeight;
				}
				// fontSize now holds the measured width of a full row of '0' characters, which is
				// used as the width of each row's background.
				GetHexCharFontSize(out fontSize);
				Rectangle rcStrRect ;
				rcStrRect = new Rectangle();

				// by_data is reused for every row and zeroed first. A short last row therefore has
				// zero bytes after the data, and only the Unicode path decodes those.
				byte[] by_data = new byte[imaxshow];
				pt.X = ioldx ;
				pt.Y = ioldy ;
				int ipos = m_VScrollBarPos * imaxshow;
				
				byte[] data = GetHexEditDataBytes();
				for(int ndatarow=m_VScrollBarPos; ndatarow <imaxshowrow; ndatarow++)
				{
					pt.X = ioldx ;
					pt.Y = ioldy ;

					rcStrRect.X = ioldx ;
					rcStrRect.Y = ioldy ;
					rcStrRect.Width = (int)fontSize.Width + 1;
					rcStrRect.Height = _Font.Height ;

					e.Graphics.FillRectangle(brushBG,rcStrRect);

					pt.X = ioldx ;
					pt.Y = ioldy ;

					for(int ndatacolumn =0 ;ndatacolumn < by_data.Length ;ndatacolumn++)
						by_data[ndatacolumn] = 0;

					// Copies a full row, or only the bytes that remain, and ilen records how many
					// are real.
					if(data.Length - ipos >=  imaxshow )
					{
						System.Array.Copy(data,ipos,by_data,0,imaxshow);
						ilen = imaxshow;
					}
					else
					{
						System.Array.Copy(data,ipos,by_data,0,data.Length - ipos);
						ilen = data.Length - ipos;
					}

					str = null;

					// In Unicode mode the whole row, zero padding included, is decoded as UTF-16,
					// so each byte pair becomes one character. Otherwise each byte stands alone:
					// codes 32..126 and 255 show as that char and all other bytes as '.'. For
					// example, 0x41 shows 'A' and 0x0A shows '.'.
					if(m_HexEdit.DataType == UIControl.HexEdit.EncodingType.Unicode)
					{
						str = ConvertByteToString(by_data,m_HexEdit.DataType);
					}
					else
					{
						for(int ndatacolumn =0 ;ndatacolumn < ilen ;ndatacolumn++)
						{
							if(by_data[ndatacolumn] > 31 && (by_data[ndatacolumn] <= 126 || by_data[ndatacolumn] >= 255) )
								str += ((char)by_data[ndatacolumn]).ToString(); 
							else
								str += '.'; 
						}
					}
					
					e.Graphics.DrawString(str,_Font,brushFont,pt);

					ipos += imaxshow;
					
					ioldy += _Font.Height;

					//到底边,一行绘制是否完了则推出绘制
					if(ioldy + _Font.Height >= r.Height )
						return;
				}

			}
		}

		/// <summary>
		///	绘制 AddressColumn 栏中整体的选择编辑框
		/// </summary>
		private void 		OnDrawHexEditAddressSelectEdit(PaintEventArgs e)
		{
			//判断AddressPos是否为-1
			if(m_HexEdit.IsSupportClickSelect == true)
			{
				if(m_HexEdit.IsShowAddressColumn == true)
				{
					if(m_AddressPos != -1)
					{
						Rectangle r  = CalcEditRectangle();

						Rectangle rect;
						rect = new Rectangle();

						rect.X = r.X ;
						// The highlight spans the selected row across the full width except the
						// scroll bar, placed relative to the top visible row and below the header.
						rect.Y = r.Y + (m_AddressPos - m_VScrollBarPos) * _Font.Height ;
						if(m_HexEdit.IsShowHeadColumn)
							rect.Y += m_HexEdit.HeadHeight;

						rect.Width = r.Width - m_VScrollBarWidth;	//绘制区域的宽度
						rect.Height = _Font.Height ;				//行高!!!
					
						Brush brushAddSelect = new SolidBrush(Color.FromArgb(60,m_HexEdit.BorderBGColor));		//select color brush
						e.Graphics.FillRectangle(brushAddSelect,rect);

						e.Graphics.DrawRectangle(new Pen(m_HexEdit.BorderLineColor,1),rect);
					}
				}
			}
		}

		/// <summary>
		/// 绘制 DataCloumn 和 StringColumn 的选择框
		/// </summary>
		private void		OnDrawHexEditDataSelectEdit(PaintEventArgs e)
		{
			// A box is drawn only with a cursor and at least two selected bytes. OnMouseUp sets
			// that count while the left button is dragged.
			if(m_HexMousePos.iPos == -1 )
				return;
		
			if(m_HexMousePos.iCountSelected < 2)
				return;

			
			
			int i_row,i_column;		//位置矩阵
			GetRowAndColumn(m_HexMousePos.iPos, out i_row , out i_column);
			
				SizeF fontSize = GetHexDataFontSize();

		
			Rectangle r  = CalcEditRectangle();
			int ioldx = r.X;
			if(m_HexEdit.IsShowAddressColumn)
				ioldx += m_HexEdit.AddressWidth;
			
			int ioldy = r.Y;
			if(m_HexEdit.IsShowHeadColumn)
				ioldy += m_HexEdit.HeadHeight;

			int i_selected_row,i_selected_column;		//位置矩阵
			// iPos + iCountSelected is one past the last selected byte, so the end position is
			// exclusive.
			GetRowAndColumn(m_HexMousePos.iPos + m_HexMousePos.iCountSelected, 
				out i_selected_row , out i_selected_column);	
			
			// When the exclusive end lands in column 0, the selection really ends at the end of
			// the previous row. The code steps back one row, and column -1 makes
			// GetHexDataPosition return the row's right edge. For example, with 16 a row, iPos 5
			// and a count of 11 give end 16, which is row 1 column 0 and becomes row 0, column -1.
			if(i_selected_column == 0)
			{
				i_selected_row -- ;
				i_selected_column = -1;
			}
			//绘制 数据栏部分的 选择框
			Brush brushSelect = new SolidBrush(Color.FromArgb(80,m_HexEdit.BorderBGColor));
			Pen penSelect = new Pen(Color.FromArgb(20,205,196),1);
			
			Point []pts ;
			// A selection on one row is a 4-point rectangle. Across rows it is an 8-point outline:
			// along the first row to the right edge, down to the top of the last row, left to the
			// end column, down one row, left to column 0, up to the bottom of the first row, and
			// back to the start column.
			pts = new Point[((i_selected_row>i_row) ? 8 : 4)];

			pts [0].X = ioldx + GetHexDataPosition(i_column,(int)fontSize.Width);
			pts [0].Y = ioldy + (i_row - m_VScrollBarPos) * _Font.Height;

			if(i_selected_row>i_row)
			{
				pts [1].X = ioldx + GetHexDataPosition(-1,(int)fontSize.Width);
				pts [1].Y = pts[0].Y;
				pts [2].X = pts[1].X;
				pts [2].Y = pts[1].Y + (i_selected_row - i_row) * _Font.Height;
				pts [3].X = ioldx + GetHexDataPosition(i_selected_column,(int)fontSize.Width);
				pts [3].Y = pts[2].Y;
				pts [4].X = pts[3].X;
				pts [4].Y = pts[3].Y + (_Font.Height);
				pts [5].X = ioldx + GetHexDataPosition(0,(int)fontSize.Width);
				pts [5].Y = pts[4].Y;
				pts [6].X = pts[5].X;
				pts [6].Y = pts[0].Y + _Font.Height;
				pts [7].X = pts[0].X;
				pts [7].Y = pts[6].Y;
			}
			else
			{
				pts [1].X = ioldx + GetHexDataPosition(i_selected_column,(int)fontSize.Width);
				pts [1].Y = pts[0].Y;
				pts [2].X = pts[1].X;
				pts [2].Y = pts[1].Y + (_Font.Height);
				pts [3].X = pts[0].X;
				pts [3].Y = pts[2].Y;
			}

			int itempi = 0;

			// Clamping each y between the top of the data area and r.Height below it keeps rows
			// scrolled above the view from painting over the header.
			for(itempi=0;itempi<pts.Length; itempi++)
			{
				if( pts [itempi].Y < ioldy )
					pts [itempi].Y = ioldy;
				if( pts [itempi].Y > r.Height + ioldy )
					pts [itempi].Y = r.Height + ioldy; 
			}

			e.Graphics.FillPolygon(brushSelect,pts);
			e.Graphics.DrawPolygon(penSelect,pts);


			//绘制 字符串部分的 选择框
			int icharwidth = GetHexCharFontSize();

			// The same outline is rebuilt for the character column. Here each column is icharwidth
			// wide, and column 0 starts after the hex column.
			pts [0].X = ioldx + GetHexCharPosition(i_column,(int)fontSize.Width,icharwidth);
			pts [0].Y = ioldy + (i_row - m_VScrollBarPos) * _Font.Height;

			if(i_selected_row>i_row)
			{
				pts [1].X = ioldx + GetHexCharPosition(-1,(int)fontSize.Width,icharwidth);
				pts [1].Y = pts[0].Y;
				pts [2].X = pts[1].X;
				pts [2].Y = pts[1].Y + (i_selected_row - i_row) * _Font.Height;
				pts [3].X = ioldx + GetHexCharPosition(i_selected_column,(int)fontSize.Width,icharwidth);
				pts [3].Y = pts[2].Y;
				pts [4].X = pts[3].X;
				pts [4].Y = pts[3].Y + (_Font.Height);
				pts [5].X = ioldx + GetHexCharPosition(0,(int)fontSize.Width,0);
				pts [5].Y = pts[4].Y;
				pts [6].X = pts[5].X;
				pts [6].Y = pts[0].Y + _Font.Height;
				pts [7].X = pts[0].X;
				pts [7].Y = pts[6].Y;
			}
			else
			{
				pts [1].X = ioldx + GetHexCharPosition(i_selected_column,(int)fontSize.Width,icharwidth);
				pts [1].Y = pts[0].Y;
				pts [2].X = pts[1].X;
				pts [2].Y = pts[1].Y + (_Font.Height);
				pts [3].X = pts[0].X;
				pts [3].Y = pts[2].Y;
			}

			for(int ipoint=0;ipoint<pts.Length; ipoint++)
			{
				if( pts [ipoint].Y < ioldy )
					pts [ipoint].Y = ioldy;
				if( pts [ipoint].Y > r.Height + ioldy )
					pts [ipoint].Y = r.Height + ioldy; 
			}

			e.Graphics.FillPolygon(brushSelect,pts);
			e.Graphics.DrawPolygon(penSelect,pts);
		}

		/// <summary>
		/// 绘制 数据栏 和 字符串栏 中当前光标的位置
		/// </summary>
		private void		OnDrawHexEditDataCurrentPos(PaintEventArgs e)
		{
			if(m_HexMousePos.iPos == -1 )
				return;

			int i_row,i_column;		//位置矩阵

			GetRowAndColumn(m_HexMousePos.iPos, out i_row , out i_column);
			// No cursor box is drawn when the cursor row has scrolled above the view.
			if(i_row < m_VScrollBarPos)
				return;

			SizeF fontSize = GetHexDataFontSize();

			Rectangle			rect;
			rect = new Rectangle();

			Rectangle r  = CalcEditRectangle();
			int ioldx = r.X;
			if(m_HexEdit.IsShowAddressColumn)
				ioldx += m_HexEdit.AddressWidth;
			
			int ioy = r.Y;
			if(m_HexEdit.IsShowHeadColumn)
				ioy += m_HexEdit.HeadHeight;
			
			rect.Y = ioy + (i_row - m_VScrollBarPos) * _Font.Height;
			rect.Height = _Font.Height;

			// When read-only, both columns show a box on the cursor byte. When editable, the hex
			// cell gets the box only while the caret is in the character column (area 2), and the
			// character cell only while it is in the hex column. The box therefore mirrors the
			// caret into the other column.
			if(m_HexEdit.IsReadOnly || m_HexMousePos.iArea == 2)
			{
				rect.X = ioldx + GetHexDataPosition(i_column,(int)fontSize.Width);
				rect.Width = (int)fontSize.Width;

				Brush brushSelect = new SolidBrush(Color.FromArgb(80,143,199,143));
				e.Graphics.FillRectangle(brushSelect,rect);

				e.Graphics.DrawRectangle(new Pen(Color.FromArgb(20,205,196),1),rect);
			}
			
			if(m_HexEdit.IsShowStringColumn)
			{
				if(m_HexEdit.IsReadOnly || m_HexMousePos.iArea == 1)
				{
					SizeF fSize = new SizeF();
					int icharwidth = GetHexCharFontSize(out fSize);

					rect.X = ioldx + GetHexCharPosition(i_column,(int)fontSize.Width,icharwidth);
					rect.Width = icharwidth + 1;

					Brush brushSelect = new SolidBrush(Color.FromArgb(80,143,199,143));
					e.Graphics.FillRectangle(brushSelect,rect);

					e.Graphics.DrawRectangle(new Pen(Color.FromArgb(20,205,196),1),rect);
				}
			}
		}
		#endregion

		#region HexEdit event implement area

		protected override void WndProc(ref Message m)
		{
			// Swallowing this message leaves all background painting to OnPaint.
			if(m.Msg == 0x0014)	//20 = 0x0014 = WM_ERASEBKGND
			{
				return;
			}
			base.WndProc (ref m);
		}

		
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// While an address row is selected, every key is consumed by returning true, and only
			// Up and Down act on the row.
			if(this.m_AddressPos != -1)
			{
				if(keyData == Keys.Up)
					OnVK_Up();
				else if(keyData == Keys.Down)	
					OnVK_Down();

				return true;
			}

			// Arrow keys are handled here because they never reach OnKeyPress. With a cursor set
			// and the control read-only, every other key is consumed without effect.
			if( m_HexMousePos.iPos != -1 && m_HexMousePos.iArea != -1 )
			{
				if(keyData == Keys.Up)
					OnVK_Up();
				else if(keyData == Keys.Down)	
					OnVK_Down();
				else if(keyData == Keys.Left)
					OnVK_Left();
				else if(keyData == Keys.Right)
					OnVK_Right();
				else if(!m_HexEdit.IsReadOnly)
				{
					if (m_HexMousePos.iArea == 1 )
					{
						//0-9 and A-F
						if(keyData < Keys.D0 || keyData > Keys.F)
							return true;

						byte []data_byte = GetHexEditDataBytes();

						byte b_x,b_y;
						b_x = b_y = 0;
						// Inside the data, the typed nibble replaces the high half on the left
						// caret or the low half on the right caret, and keeps the other half. For
						// example, byte 0x3C with the left caret and key '7' gives b_y 0xC and b_x
						// 7, so the byte becomes 0x7C.
						if( m_HexMousePos.iPos < data_byte.Length )
						{
							if(m_HexMousePos.bLeftPos == true)
							{
								b_y = (byte)(data_byte[m_HexMousePos.iPos] & 0x0f); 
								b_x = HexCharValue((byte)keyData);
							}
							if(m_HexMousePos.bRightPos == true)
							{
								b_x = (byte)((data_byte[m_HexMousePos.iPos] & 0xf0) >> 4);
								b_y = HexCharValue((byte)keyData);
							}

							data_byte[m_HexMousePos.iPos] = (byte)(b_x << 4 | b_y);

							SetHexEditData(data_byte);
						}
						else
						{
							// At the end of the data the buffer grows by one zero byte, or by two
							// in Unicode mode so that characters stay paired, and then the nibble
							// is written.
							int i_unicode_count = (m_HexEdit.DataType == UIControl.HexEdit.EncodingType.Unicode) ? 2 : 1;
							byte[] data_new = new byte[data_byte.Length + i_unicode_count] ;
							for(int i_i=0;i_i<i_unicode_count;i_i++)
								data_new[data_byte.Length + i_i ] = 0;
							System.Array.Copy(data_byte,data_new,data_byte.Length);

							if(m_HexMousePos.bLeftPos == true)
							{
								b_y = (byte)(data_new[m_HexMousePos.iPos] & 0x0f); 
								b_x = HexCharValue((byte)keyData);
							}
							if(m_HexMousePos.bRightPos == true)
							{
								b_x = (byte)((data_new[m_HexMousePos.iPos] & 0xf0) >> 4);
								b_y = HexCharValue((byte)keyData);
							}

							data_new[m_HexMousePos.iPos] = (byte)(b_x << 4 | b_y);

							SetHexEditData(data_new);
						}

					
						// Typing the last nibble of a row moves the caret to the next row. When that
						// row falls below the view, the scroll range is extended to reach it and the
						// view scrolls one row.
						if(m_HexMousePos.bRightPos == true 
							&& m_HexMousePos.iPos % (int)m_HexEdit.HeadShowBit == (int)m_HexEdit.HeadShowBit-1)
						{
							Rectangle r  = CalcEditRectangle();
							// Counts the rows from the top of the view through the row after the
							// cursor. For example, the cursor in row 9 with the view at row 0
							// gives 11.
							int imaxshowrow = m_HexMousePos.iPos / (int)m_HexEdit.HeadShowBit + 2 - m_VScrollBarPos;
							int ioldy = r.Y;
							if(m_HexEdit.IsShowHeadColumn)
								ioldy += m_HexEdit.HeadHeight;

							if(imaxshowrow * _Font.Height > (r.Height - ioldy) )
							{
								m_VScrollBar.Enabled = true;
								m_VScrollBar.Maximum = Math.Max(m_VScrollBar.Maximum,m_VScrollBarPos + 1);
								m_VScrollBar.Value = m_VScrollBarPos = m_VScrollBarPos + 1;
							}
						}

						// Repaints, then moves the caret right. After the low nibble of a row's
						// last byte, this moves it to the next row.
						this.Invalidate();
						OnVK_Right();
					}
					// In the character column the key is not consumed, so it goes on to
					// OnKeyPress, which writes the character.
					if (m_HexMousePos.iArea == 2)
					{

						return false;
					}
				}

				return true;
			}
			// Without a cursor, keys keep their default handling.
			return false;
		}



		/// <summary>
		/// 设置垂直滚动条事件，滚动时另外地址编辑栏、数据编辑栏、字符编辑栏均有所变化
		/// </summary>
		private void m_VScrollBar_ValueChanged(object sender,EventArgs e)
		{
			// Every scroll, whether from the user or from code setting Value, passes through here
			// to update the top row and repaint.
			m_VScrollBarPos = m_VScrollBar.Value;

			this.Invalidate();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Movement reruns the mouse-up logic, so moving with the left button held keeps
			// extending the selection to the pointer.
			OnMouseUp(e);

		}


		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if(m_VScrollBar.Enabled == false)
				return;

			// Each wheel event moves one row, whatever the size of Delta; a negative Delta scrolls
			// toward later rows. Setting Value raises ValueChanged, which updates m_VScrollBarPos
			// and repaints.
			int ipos = m_VScrollBarPos + ((e.Delta<0) ? 1 : -1); 

			if(ipos < m_VScrollBar.Minimum)
				ipos = m_VScrollBar.Minimum;	//到头了地
			else if(ipos > m_VScrollBar.Maximum)
				ipos = m_VScrollBar.Maximum ;	//到尾了

			m_VScrollBar.Value = ipos;
		}

		/// <summary>
		/// 处理鼠标按下事件
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			//获取到焦点
			this.Focus();

			// Left and right clicks both pick a position, so a right click moves the cursor before
			// the menu appears and the menu actions work at the clicked byte.
			if(e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
			{
				Point pt = new Point(e.X,e.Y);
				Rectangle r = CalcEditRectangle();
				Rectangle rect = new Rectangle();
				
				int ioldy = 0,ioldx = 0;	//保存当前界限位置
				SizeF fontsize = GetHexDataFontSize();
				int imaxshowrow = GetMaxDataRow();

				//判断 地址栏选择框是否绘制 （如果绘制，则绘制！否则不绘制）
				if(m_HexEdit.IsShowAddressColumn == true)
				{
					ioldy = r.Y;
					if(m_HexEdit.IsShowHeadColumn)
						ioldy += m_HexEdit.HeadHeight;

					// The address column is tested row by row. A hit selects that row, hides the
					// caret (which also clears the cursor) and returns.
					for(int ndatarow=m_VScrollBarPos;ndatarow<imaxshowrow;ndatarow++)
					{
						rect.X		= r.X;
						rect.Y		= ioldy ;
						rect.Width	= m_HexEdit.AddressWidth;
						rect.Height = _Font.Height ;
						
						// Building a Region from the cell and calling IsVisible is a
						// point-in-rectangle test.
						if(new Region(rect).IsVisible(pt))//鼠标在选择区域的范围里面
						{
							m_AddressPos = ndatarow;
							
							OnHideCaret();

							this.Invalidate();
							return;
						}

						ioldy+= _Font.Height ;

						if(ioldy + _Font.Height > r.Height)
							break;
					}

					// A click anywhere else clears the address selection.
					m_AddressPos = -1;
					this.Invalidate();
				}

				//判断 字符栏的是否绘制 （如果绘制，则绘制！否则不绘制）
				if(m_HexEdit.IsShowStringColumn == true)
				{
					SizeF sizef = new SizeF();
					int icharwidth = GetHexCharFontSize(out sizef);

					ioldy = r.Y;
					if(m_HexEdit.IsShowHeadColumn)
						ioldy += m_HexEdit.HeadHeight;

					ioldx = r.X;
					if(m_HexEdit.IsShowAddressColumn)
						ioldx += m_HexEdit.AddressWidth;
					ioldx += GetHexCharPosition(0,(int)fontsize.Width,0);

					// The whole character column is tested first, as tall as the visible data rows
					// and clipped to the drawing rectangle, before the code searches for a single
					// cell.
					rect.X = ioldx;
					rect.Y = ioldy;
					rect.Width = (int)sizef.Width ;
					rect.Height = (imaxshowrow - m_VScrollBarPos) * _Font.Height; 

					//到底边控制
					if(rect.Height > r.Height - rect.Y)
						rect.Height = r.Height - rect.Y;

					if(new Region(rect).IsVisible(pt))
					{
						//创建插入符
						OnCreateCaret();

						m_HexMousePos.iCountSelected = 0;

						byte []data = GetHexEditDataBytes();
						rect.Height = _Font.Height;
						rect.Width = icharwidth;
						// The break comes after a cell is tested, so the cell just past the last
						// byte can still be clicked. That position lets typed characters append.
						for(int ndatarow=m_VScrollBarPos;ndatarow<imaxshowrow;ndatarow++)
						{
							ioldx = r.X;
							if(m_HexEdit.IsShowAddressColumn)
								ioldx += m_HexEdit.AddressWidth;
							ioldx += GetHexCharPosition(0,(int)fontsize.Width,0);

							for(int ndatacolumn = 0;ndatacolumn<(int)m_HexEdit.HeadShowBit;ndatacolumn++)
							{
								rect.X = ioldx;
								rect.Y = ioldy;
							
								if(new Region(rect).IsVisible(pt))
								{
									SetCaretPos(rect.X,rect.Y);
									ShowCaretEx(this.Handle);

									// The character column sets area 2 with neither nibble flag,
									// because a whole byte is typed at once there.
									m_HexMousePos.iPos = ndatacolumn + ndatarow * (int)m_HexEdit.HeadShowBit;
									m_HexMousePos.iArea = 2;
									m_HexMousePos.bLeftPos = false;
									m_HexMousePos.bRightPos = false;

									// A right click also places the cursor first, so the menu actions
									// insert at the clicked byte.
									ShowRightMouseMenu(e,pt);

									return;
								}

								ioldx+= icharwidth;

								if(ndatacolumn + ndatarow * (int)m_HexEdit.HeadShowBit >= data.Length)
									break;
							}
							
							ioldy+= _Font.Height;

							if(ioldy + _Font.Height >= r.Height)
								break;
						}
					}
				}

				ioldy = r.Y;
				if(m_HexEdit.IsShowHeadColumn)
					ioldy += m_HexEdit.HeadHeight;

				ioldx = r.X;
				if(m_HexEdit.IsShowAddressColumn)
					ioldx += m_HexEdit.AddressWidth;

				rect.X = ioldx;
				rect.Y = ioldy;
				
				// Column -1 gives the right edge of the last hex cell, so this rectangle covers
				// the hex column.
				rect.Width = GetHexDataPosition(-1,(int)fontsize.Width);
				rect.Height = (imaxshowrow - m_VScrollBarPos) * _Font.Height; 

				//到底边控制
				if(rect.Height > r.Height - rect.Y)
					rect.Height = r.Height - rect.Y;

				//	判断在数据编辑区域内按下鼠标键
				//			并创建插入符
				if(new Region(rect).IsVisible(pt))
				{
					OnCreateCaret();

					m_HexMousePos.iCountSelected = 0;

					byte []data = GetHexEditDataBytes();

					for(int ndatarow=m_VScrollBarPos;ndatarow<imaxshowrow;ndatarow++)
					{
						ioldx = r.X;
						if(m_HexEdit.IsShowAddressColumn)
							ioldx += m_HexEdit.AddressWidth;
					
						for(int ndatacolumn = 0;ndatacolumn<(int)m_HexEdit.HeadShowBit;ndatacolumn++)
						{
							rect.X = ioldx;
							rect.Y = ioldy;
							rect.Height = _Font.Height;
							
							// Each hex cell is split in two halves: the left half puts the caret
							// on the high nibble and the right half on the low nibble. For
							// example, a cell width of 21 gives halves of 10 and 11 pixels.
							for(int itemp =0;itemp<2;itemp++)
							{
								rect.Width=(itemp==0)?(int)fontsize.Width/2:(int)fontsize.Width - (int)fontsize.Width/2 ;
							
								if(new Region(rect).IsVisible(pt))
								{
									SetCaretPos(rect.X,rect.Y);
									ShowCaretEx(this.Handle);

									m_HexMousePos.iPos = ndatacolumn + ndatarow * (int)m_HexEdit.HeadShowBit;
									m_HexMousePos.iArea = 1; 
									m_HexMousePos.bLeftPos = (itemp==0);
									m_HexMousePos.bRightPos = (itemp==1);

									ShowRightMouseMenu(e,pt);
							
									return;
								}
								rect.X += (int)fontsize.Width/2;
							}
							ioldx+= (int)fontsize.Width;

							if(ndatacolumn%8 == 7)	
								ioldx+= ColumnPer8Padding;

							if(ndatacolumn + ndatarow * (int)m_HexEdit.HeadShowBit >= data.Length)
								break;
						}

						ioldy+= _Font.Height;
						if(ioldy + _Font.Height >= r.Height)
							break;
					}
				}

				// A click outside every area hides the caret and clears the cursor.
				OnHideCaret();
			}
		}


		/// <summary>
		/// 处理鼠标抬起事件 和 鼠标 即 要移动
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			//	m_VScrollBarPos的范围是 0~MaxRow
			
			if(e.Button != MouseButtons.Left)
				return;
			
			// Selection needs a cursor that was set by an earlier click, and only the hex column
			// extends it.
			if(m_HexMousePos.iPos == -1 || m_HexMousePos.iArea == -1)
				return;

			Point pt = new Point(e.X,e.Y);
			Rectangle r = CalcEditRectangle();
			Rectangle rect = new Rectangle();

			SizeF fontsize = GetHexDataFontSize();
			int imaxshowrow = GetMaxDataRow();
			
			int ioldy = r.Y;
			if(m_HexEdit.IsShowHeadColumn)
				ioldy += m_HexEdit.HeadHeight;

			int ioldx = r.X;
			if(m_HexEdit.IsShowAddressColumn)
				ioldx += m_HexEdit.AddressWidth;
					
										
			//判断在数据编辑区域内按下并移动了鼠标键
			//			那么创建选择
			if(m_HexMousePos.iArea == 1)
			{
				rect.X = ioldx;
				rect.Y = ioldy;
				
				rect.Width = GetHexDataPosition(-1,(int)fontsize.Width);
				rect.Height = (imaxshowrow - m_VScrollBarPos) * _Font.Height; 

				//到底边控制
				if(rect.Height > r.Height - rect.Y)
					rect.Height = r.Height - rect.Y;

				if(new Region(rect).IsVisible(pt))
				{

					byte []data = GetHexEditDataBytes();

					for(int ndatarow=m_VScrollBarPos;ndatarow<imaxshowrow;ndatarow++)
					{
						ioldx = r.X;
						if(m_HexEdit.IsShowAddressColumn)
							ioldx += m_HexEdit.AddressWidth;
					
						for(int ndatacolumn = 0;ndatacolumn<(int)m_HexEdit.HeadShowBit;ndatacolumn++)
						{
							rect.X = ioldx;
							rect.Y = ioldy;
							rect.Height = _Font.Height;
							rect.Width = (int)fontsize.Width;
						
							if(new Region(rect).IsVisible(pt))
							{
								int icount = ndatacolumn + ndatarow * (int)m_HexEdit.HeadShowBit;

								// The count runs from the cursor byte through the byte under the
								// pointer, inclusive: cursor at 4 and pointer on 9 give 6. A
								// pointer on or before the cursor gives 1 or less, which the
								// selection drawing skips.
								m_HexMousePos.iCountSelected = icount - m_HexMousePos.iPos + 1;

								this.Invalidate();
								return;
							}

							ioldx+= (int)fontsize.Width;
							if(ndatacolumn%8 == 7)	
								ioldx+= ColumnPer8Padding;

							if(ndatacolumn + ndatarow * (int)m_HexEdit.HeadShowBit >= data.Length)
								break;
						}

						ioldy+= _Font.Height;
						if(ioldy + _Font.Height >= r.Height) 
							break;
					}
				}
			}
		}


		private void OK_Click(object obj,EventArgs e)
		{
			System.Windows.Forms.Button bt = (System.Windows.Forms.Button)obj;

			System.Windows.Forms.Form frm = bt.Parent as System.Windows.Forms.Form;
			// Setting DialogResult on the modal form closes it, and ShowDialog returns that value
			// to MenuItem0_Click.
			frm.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void CANCEL_Click(object obj,EventArgs e)
		{
			System.Windows.Forms.Button bt = (System.Windows.Forms.Button)obj;
			System.Windows.Forms.Form frm = bt.Parent as System.Windows.Forms.Form;
			frm.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		/// <summary>
		/// 处理键盘按下事件
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Writes each typed character to the console.
			Console.WriteLine("keychar: " + e.KeyChar);

			// Only the character column writes typed characters. Hex digits are handled in
			// ProcessCmdKey.
			if( m_HexMousePos.iPos != -1 && m_HexMousePos.iArea != -1 &&
				m_HexMousePos.iArea == 2 )
			{
				// The cast keeps the low 8 bits of the char, so 'A' gives 0x41.
				byte b = (byte)e.KeyChar;

				byte[] data = GetHexEditDataBytes();
				if(m_HexMousePos.iPos < data.Length)
				{
					data[m_HexMousePos.iPos] = b;

					SetHexEditData(data);
				}
				else
				{
					// At the end of the data the buffer grows by one byte, or by two in Unicode
					// mode, and the character goes at the cursor.
					int i_unicode_count = (m_HexEdit.DataType == UIControl.HexEdit.EncodingType.Unicode) ? 2 : 1;
					byte[] data_new = new byte[data.Length + i_unicode_count] ;
					
					for(int i_i=0;i_i<i_unicode_count;i_i++)
						data_new[data.Length + i_i ] = 0;

					System.Array.Copy(data,data_new,data.Length);
					data_new[m_HexMousePos.iPos] = b;

					
					SetHexEditData(data_new);
				}

				// This follows the same rule as hex typing: the last byte of a row scrolls the
				// view down one row when the next row is below it.
				if(m_HexMousePos.iPos % (int)m_HexEdit.HeadShowBit == (int)m_HexEdit.HeadShowBit-1)
				{
					Rectangle r  = CalcEditRectangle();
					int imaxshowrow = m_HexMousePos.iPos / (int)m_HexEdit.HeadShowBit + 2 - m_VScrollBarPos;
					int ioldy = r.Y;
					if(m_HexEdit.IsShowHeadColumn)
						ioldy += m_HexEdit.HeadHeight;

					if(imaxshowrow * _Font.Height > (r.Height - ioldy) )
					{
						m_VScrollBar.Enabled = true;
						m_VScrollBar.Maximum = Math.Max(m_VScrollBar.Maximum,m_VScrollBarPos + 1);
						m_VScrollBar.Value = m_VScrollBarPos = m_VScrollBarPos + 1;
					}
				}

				this.Invalidate();
				OnVK_Right();
			}
			
			//Call the OnKeyPress method of the base class to 
			//ensure that the KeyPress event is raised for the user.
			base.OnKeyPress(e);
		}


		private void MenuItem0_Click(System.Object obj,EventArgs evt)
		{
			if(m_HexMousePos.iPos == -1)
				return;

			int irow=0,icolumn=0;

			GetRowAndColumn(m_HexMousePos.iPos,out irow,out icolumn);

			// The insert dialog is built in code and shown modally. Its two buttons set
			// DialogResult through OK_Click and CANCEL_Click.
			Form frm = new Form();frm.Text = "Insert a string...";frm.ShowIcon = false;
			frm.MaximizeBox = false;	//禁止最大化按钮
			frm.MinimizeBox = false;	//禁止最小化按钮
			frm.StartPosition = FormStartPosition.Manual;
			frm.FormBorderStyle = FormBorderStyle.FixedDialog;
			frm.Size = new Size(470,300);

			SizeF fFontWidthSize = GetHexDataFontSize();
			int ipointx = GetHexDataPosition(icolumn,(int)fFontWidthSize.Width);

			//重新定位 frm
			frm.Location = this.PointToScreen(new Point(ipointx,irow * _Font.Height  ));

			//增加子控件
			Label lb = new Label();lb.Text="插入string的长度: ";
			lb.Location = new Point(20,23);
			lb.Size = new Size(110,20);
			lb.Visible = true;

			frm.Controls.Add(lb);

			TextBox tb = new TextBox();
			tb.Location = new Point(130,20);
			tb.Size = new Size(200,20);
			tb.Visible = true;

			frm.Controls.Add(tb);


			lb = new Label();lb.Text="插入string的内容: ";
			lb.Location = new Point(20,50);
			lb.Size = new Size(110,20);
			lb.Visible = true;

			frm.Controls.Add(lb);

			TextBox tbb = new TextBox();
			tbb.Location = new Point(20,75);
			tbb.Size = new Size(310,180);
			tbb.Visible = true;
			tbb.Multiline = true;

			frm.Controls.Add(tbb);

			System.Windows.Forms.Button bt = new System.Windows.Forms.Button();
			bt.Text = "OK";
			bt.Location = new Point(350,18);
			bt.Size = new Size(100,30);
			bt.Visible = true;
			bt.Click += new EventHandler(OK_Click);

			frm.Controls.Add(bt);

			System.Windows.Forms.Button bt1 = new System.Windows.Forms.Button();
			bt1.Text = "Cancle";
			bt1.Location = new Point(350,50);
			bt1.Size = new Size(100,30);
			bt1.Visible = true;
			bt1.Click += new EventHandler(CANCEL_Click);

			frm.Controls.Add(bt1);


			if(System.Windows.Forms.DialogResult.OK == frm.ShowDialog())
			{
				string str1 = tb.Text;
				string str = tbb.Text;
				int ilength;
				// The typed length must parse and equal the content's character count, otherwise a
				// message box appears. With ANSI, a Chinese character counts once but inserts two
				// bytes.
				if(int.TryParse(str1,out ilength) && ilength == str.Length)
				{
					byte []byte_data = ConvertStringToByte(str,m_HexEdit.DataType);

					byte []byte_olddata = GetHexEditDataBytes();
					byte []byte_data_new = new byte[byte_olddata.Length + byte_data.Length];

					// Bytes before iPos are copied, then the new bytes, then the rest shifted
					// right; a cursor past the end appends. For example, 10 old bytes, iPos 4 and
					// 3 new bytes give old 0..3, new bytes at 4..6, and old 4..9 at 7..12.
					if(m_HexMousePos.iPos > byte_olddata.Length)
					{
						System.Array.Copy(byte_olddata,0,byte_data_new,0,byte_olddata.Length);
						System.Array.Copy(byte_data,0,byte_data_new,byte_olddata.Length,byte_data.Length);
					}
					else
					{
						System.Array.Copy(byte_olddata,0,byte_data_new,0,m_HexMousePos.iPos);
						System.Array.Copy(byte_data,0,byte_data_new,m_HexMousePos.iPos,byte_data.Length);
						System.Array.Copy(byte_olddata,m_HexMousePos.iPos,byte_data_new,m_HexMousePos.iPos + byte_data.Length,byte_olddata.Length-m_HexMousePos.iPos);
					}

					SetHexEditData(byte_data_new);
					this.Invalidate();
				}
				else
					System.Windows.Forms.MessageBox.Show(	"要插入的数据长度与实际数据的数据内容的长度不相等！"  );
			}
			frm.Dispose();
			// The dialog's text boxes take the thread's single Win32 caret, so the caret is
			// destroyed and re-created at the cursor.
			CreateNewCaret();
		}

		//paste string from clipboard
		private void MenuItem1_Click(System.Object obj,EventArgs evt)
		{
			if(m_HexMousePos.iPos == -1)
				return;
		
			IDataObject iData = Clipboard.GetDataObject();
			if(iData.GetDataPresent(DataFormats.Text))
			{
				string sstr = (string)iData.GetData(DataFormats.Text);

				// Clipboard text is encoded with the current DataType and inserted at the cursor,
				// in the same way as the insert dialog.
				byte []byte_data = ConvertStringToByte(sstr,m_HexEdit.DataType);

				byte[] byte_olddata = GetHexEditDataBytes();
				byte[] byte_data_new = new byte[byte_olddata.Length + byte_data.Length];

				if(m_HexMousePos.iPos > byte_olddata.Length)//将数据加到尾部
				{
					System.Array.Copy(byte_olddata,0,byte_data_new,0,byte_olddata.Length);
					System.Array.Copy(byte_data,0,byte_data_new,byte_olddata.Length,byte_data.Length);
				}
				else
				{
					System.Array.Copy(byte_olddata,0,byte_data_new,0,m_HexMousePos.iPos);
					System.Array.Copy(byte_data,0,byte_data_new,m_HexMousePos.iPos,byte_data.Length);
					System.Array.Copy(byte_olddata,m_HexMousePos.iPos,byte_data_new,m_HexMousePos.iPos + byte_data.Length,byte_olddata.Length-m_HexMousePos.iPos);
				}
				
				SetHexEditData(byte_data_new);

				this.Invalidate();
			}
		}

		// load from file
		private void MenuItem2_Click(System.Object obj,EventArgs evt)
		{
			if(m_HexMousePos.iPos == -1)
				return;

			OpenFileDialog fileDialog = new OpenFileDialog();
			fileDialog.Filter = "all file (*.*)|*.*";
			fileDialog.FilterIndex = 1 ;
			fileDialog.RestoreDirectory = true ;
			fileDialog.FileName = null;

			if(DialogResult.OK == fileDialog.ShowDialog())
			{
				byte[] byte_data;

				string sPath = fileDialog.FileName;
				byte_data = ReadHexDataFromFile(sPath);

				// File bytes are read as ANSI text (a byte a char, a GB2312 pair one character) and
				// then encoded with the current DataType, so in Unicode mode a single byte takes two.
				string sstr = ConvertByteToString(byte_data,UIControl.HexEdit.EncodingType.ANSI);

				byte[] byte_converted = ConvertStringToByte(sstr,m_HexEdit.DataType);

				byte[] byte_olddata = GetHexEditDataBytes();
				byte[] byte_data_new = new byte[byte_olddata.Length + byte_converted.Length];
				// Inserts the converted bytes at the cursor, or appends them when the cursor is
				// past the end.
				if(m_HexMousePos.iPos > byte_olddata.Length)
				{
					System.Array.Copy(byte_olddata,0,byte_data_new,0,byte_olddata.Length);
					System.Array.Copy(byte_converted,0,byte_data_new,byte_olddata.Length,byte_converted.Length);
				}
				else
				{
					System.Array.Copy(byte_olddata,0,byte_data_new,0,m_HexMousePos.iPos);
					System.Array.Copy(byte_converted,0,byte_data_new,m_HexMousePos.iPos,byte_converted.Length);
					System.Array.Copy(byte_olddata,m_HexMousePos.iPos,byte_data_new,m_HexMousePos.iPos + byte_converted.Length,byte_olddata.Length-m_HexMousePos.iPos);
				}
	
				SetHexEditData(byte_data_new);

				this.Invalidate();
			}
			CreateNewCaret();
		}

		/// <summary>
		/// save of memory block data to file
		/// </summary>
		private void MenuItem3_Click(System.Object obj,EventArgs evt)
		{
			SaveFileDialog fileDialog = new SaveFileDialog();
			fileDialog.Filter = "all file (*.*)|*.*";
			fileDialog.FilterIndex = 1 ;
			fileDialog.RestoreDirectory = true ;
			fileDialog.FileName = null;
			// Saving needs no cursor and writes the whole buffer. WriteHexDataToFile asks before
			// overwriting an existing file.
			if(DialogResult.OK == fileDialog.ShowDialog())
			{
				byte[] tempBuf = GetHexEditDataBytes();

				WriteHexDataToFile(fileDialog.FileName,tempBuf);

			}
			CreateNewCaret();
		}

		/// <summary>
		/// 格式化为0的数据的编辑框中的数据
		/// </summary>
		private void MenuItem4_Click(System.Object obj,EventArgs evt)
		{
			byte[] data = GetHexEditDataBytes();

			// Zeroes the bytes in place and keeps the length. In string mode SetHexEditData
			// decodes the zeros back into the string.
			for(int i=0;i<data.Length;i++)
			{
				data[i] = 0x00;
			}

			SetHexEditData(data);

			this.Invalidate();
		}
		#endregion

		#region user form functions definition area
		/// <summary>
		/// 计算编辑框的外围边界
		/// </summary>
		private Rectangle	CalcEditRectangle()
		{
			// Insets by half the outline width on the left and top and shrinks by the whole width,
			// so width 2 on a 300x200 control gives (1,1,298,198). The area includes the scroll
			// bar.
			return new Rectangle((int)(fOutLineWidth/2),(int)(fOutLineWidth/2),Width - (int)fOutLineWidth,Height- (int)fOutLineWidth);
		}

		/// <summary>
		/// 计算字符串的绘制尺寸
		/// </summary>
		private SizeF CalcFontSize(string strText,Font font)
		{
			// Creates and disposes a Graphics on every call. Drawing and hit testing call it again
			// and again, so widths are measured anew each time.
			Graphics g = this.CreateGraphics();
			SizeF size = g.MeasureString(strText,font);
			g.Dispose();
			return size;
		}

		/// <summary>
		/// 是否是汉字
		/// </summary>
		private bool IsChineseChar(char character)
		{
			// True only for a single character in the range U+4E00 to U+9FA5.
			System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"[\u4e00-\u9fa5]");
			string strCharacter = character.ToString();
	
			return regex.IsMatch(strCharacter);
		}

		/// <summary>
		/// 转换汉字为对应的字节
		/// </summary>
		private byte[] ConvertChineseToByte(char character,HexEdit.EncodingType dt)
		{
			if(dt == UIControl.HexEdit.EncodingType.ANSI)
			{
				// ANSI uses GB2312, so a Chinese character gives two bytes. Unicode uses the
				// UTF-16 little-endian encoding. Any other type returns null.
				return System.Text.Encoding.GetEncoding("GB2312").GetBytes(character.ToString());
			}
			else if(dt == UIControl.HexEdit.EncodingType.Unicode)
			{
				return System.Text.Encoding.GetEncoding("Unicode").GetBytes(character.ToString());
			}

			return null;
		}
	
		/// <summary>
		/// 转换字符串为对应的字节
		/// </summary>
		private byte[] ConvertStringToByte(string strData,HexEdit.EncodingType dt)
		{
			if(dt == UIControl.HexEdit.EncodingType.ANSI)
			{
				char[] cBuf = strData.ToCharArray();
				int iNumber = 0;

				for(int nPos=0 ; nPos< cBuf.Length ; nPos++ )
				{
					// Characters above 255 take their GB2312 bytes, 2 for a Chinese character, and
					// all others 1. This first pass sizes the array exactly.
					if(cBuf[nPos] > 0xff)
						iNumber += ConvertChineseToByte(cBuf[nPos],dt).Length;
					else
						iNumber += 1;
				}

				byte[] bt = new byte[iNumber];
				int nPos1 = 0;
				int nPos2 = 0;
				for( ; nPos1 < cBuf.Length ; nPos1++ )
				{
					if(cBuf[nPos1] > 0xff)
					{
						// GB2312, which ConvertByteToString reads back. A character it lacks
						// becomes '?'.
						byte[] bc = ConvertChineseToByte(cBuf[nPos1],dt);
						bc.CopyTo(bt,nPos2);
						// nPos2 moves ahead by the byte count of the encoding, and the -1 offsets
						// the shared increment below.
						nPos2 += bc.Length - 1;
					}
					else
						bt[nPos2] = System.Convert.ToByte(cBuf[nPos1]);
				
					nPos2++;
				}

				return bt;
			}
			else if(dt == UIControl.HexEdit.EncodingType.Unicode)
			{
				// UTF-16 little-endian gives two bytes per character, so "A" gives 41 00.
				return System.Text.Encoding.GetEncoding("Unicode").GetBytes(strData);
			}

			return null;
		}

		private string ConvertByteToString(byte[] bData,HexEdit.EncodingType dt)
		{
			if(dt == UIControl.HexEdit.EncodingType.ANSI)
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder(bData.Length);
				for(int nPos=0 ; nPos < bData.Length ; nPos++)
				{
					char c = (char)bData[nPos];
					// A GB2312 pair (both bytes 0xA1..0xFE) that stands for a character above 255
					// is read back as that character. Every other byte becomes the char with the
					// same code (0..255).
					if(nPos + 1 < bData.Length && c >= 0xa1 && c <= 0xfe && bData[nPos+1] >= 0xa1 && bData[nPos+1] <= 0xfe)
					{
						string str = System.Text.Encoding.GetEncoding("GB2312").GetString(bData,nPos,2);
						// A pair that decodes to a char of 255 or below, or to more than one char,
						// is not taken as a pair, and its first byte stays a char of its own.
						if(str.Length == 1 && str[0] > 0xff)
						{
							c = str[0];
							nPos++;
						}
					}
					sb.Append(c);
				}

				return sb.ToString();
			}
			else if(dt == UIControl.HexEdit.EncodingType.Unicode)
			{
				return System.Text.Encoding.GetEncoding("Unicode").GetString(bData);
			}

			return null;
		}

		/// <summary>
		/// convert hex char to byte
		/// </summary>
		private byte HexCharValue(byte b)
		{		
			// Maps ASCII '0'-'9' to 0..9 and 'A'-'F' to 10..15. Unmatched values give 0.
			if( '0' <=b && b <= '9' ) 
				return (byte)(b - '0');
			else if( 'A' <= b && b <= 'F')
				return (byte)(b - 'A' + 10);
			else if( 'a' <= b && b < 'f')
				return (byte)(b - 'a' + 10);

			return 0;
		}

		/// <summary>
		/// left compared
		/// </summary>
		private void OnVK_Left()
		{
			//m_HexMousePos.iArea == 2	即字符串列

			if( m_HexMousePos.iPos != -1 && m_HexMousePos.iArea != -1 )
			{
				int i_row,i_column;		//位置矩阵

				GetRowAndColumn(m_HexMousePos.iPos, out i_row , out i_column);

				Point ptCursorpos;
				ptCursorpos = new Point();

				Rectangle r  = CalcEditRectangle();
				int ioldx = r.X;
				if(m_HexEdit.IsShowAddressColumn)
					ioldx += m_HexEdit.AddressWidth;
				int ioldy = r.Y;
				if(m_HexEdit.IsShowHeadColumn)
					ioldy += m_HexEdit.HeadHeight;

				SizeF hexDataFontSize = GetHexDataFontSize();
		
				this.Focus();

				// In the hex column, a caret on the right nibble moves to the left nibble of the
				// same byte. A caret on the left nibble moves to the right nibble of the previous
				// byte, which is the start of that cell plus half a cell.
				if(m_HexMousePos.iArea == 1)
				{
					if(i_column > 0 )
					{
						if(m_HexMousePos.bRightPos == true)
						{
							ptCursorpos.X = ioldx + GetHexDataPosition(i_column,(int)hexDataFontSize.Width);
							ptCursorpos.Y = ioldy + (i_row - m_VScrollBarPos) * _Font.Height ;

							m_HexMousePos.bRightPos = false;
							m_HexMousePos.bLeftPos = true;
							SetCaretPosEx(ptCursorpos.X,ptCursorpos.Y);

							return;
						}
						else if(m_HexMousePos.bLeftPos == true)
						{
							ptCursorpos.X = ioldx + GetHexDataPosition(i_column-1,(int)hexDataFontSize.Width)+((int)hexDataFontSize.Width/2);
							ptCursorpos.Y = ioldy + (i_row - m_VScrollBarPos) * _Font.Height ;
					
							m_HexMousePos.iPos--;
							m_HexMousePos.bRightPos = true;
							m_HexMousePos.bLeftPos = false;
							SetCaretPosEx(ptCursorpos.X,ptCursorpos.Y);

							return;
						}
					}
					else if(i_column == 0)
					{
						if(m_HexMousePos.bRightPos == true)
						{
							ptCursorpos.X = ioldx;
							ptCursorpos.Y = ioldy + (i_row - m_VScrollBarPos) * _Font.Height ;

							m_HexMousePos.bRightPos = false;
							m_HexMousePos.bLeftPos = true;
							SetCaretPosEx(ptCursorpos.X,ptCursorpos.Y);

							return;
						}
						else if(	m_HexMousePos.bLeftPos == true && i_row > 0)
						{
							i_row -- ;

							if(i_row < m_VScrollBarPos)
								m_VScrollBar.Value = m_VScrollBarPos = m_VScrollBarPos - 1;

							// The right edge of the row minus half a cell is the low-nibble
							// position of the last cell.
							ptCursorpos.X = ioldx + GetHexDataPosition(-1,(int)hexDataFontSize.Width) -((int)hexDataFontSize.Width/2);
							ptCursorpos.Y = ioldy + (i_row - m_VScrollBarPos) * _Font.Height ;
							

							// (i_row+1) * width - 1 is the last index of the row just moved to, so
							// row 2 with 16 a row gives 47.
							m_HexMousePos.iPos = (i_row+1) * (int)m_HexEdit.HeadShowBit - 1;
							m_HexMousePos.bRightPos = true;
							m_HexMousePos.bLeftPos = false;

							SetCaretPosEx(ptCursorpos.X,ptCursorpos.Y);

							return;
						}
					}
				}
				else if(m_HexMousePos.iArea == 2)
				{
					// In the character column the caret moves one character left, or to the last
					// character of the previous row from column 0.
					if(i_column > 0)
					{
						ptCursorpos.X = ioldx + GetHexCharPosition(i_column-1,(int)hexDataFontSize.Width,GetHexCharFontSize());
						ptCursorpos.Y = ioldy + (i_row - m_VScrollBarPos) * _Font.Height ;
						
						m_HexMousePos.iPos--;
						SetCaretPosEx(ptCursorpos.X,ptCursorpos.Y);

						return;
						}
					else if(i_column == 0)
					{
						if(	i_row > 0)
						{
							i_row -- ;

							if(i_row < m_VScrollBarPos)
								m_VScrollBar.Value = m_VScrollBarPos = m_VScrollBarPos - 1;

							ptCursorpos.X = ioldx + GetHexCharPosition((int)m_HexEdit.HeadShowBit-1,
								(int)hexDataFontSize.Width,GetHexCharFontSize());
							ptCursorpos.Y = ioldy + (i_row - m_VScrollBarPos) * _Font.Height ;
							

							m_HexMousePos.iPos = (i_row+1) * (int)m_HexEdit.HeadShowBit - 1;
							SetCaretPosEx(ptCursorpos.X,ptCursorpos.Y);

							return;
						}
					}

				}//IF m_HexMousePos.iArea == 2
				
			}//if m_HexMousePos
		}

		/// <summary>
		/// up compared
		/// </summary>
		private void OnVK_Up()
		{
			if(m_AddressPos != -1)
			{
				this.OnHideCaret();
				
				// When the selected address row is the top visible row, the view and the row both
				// move up one. Setting Value raises ValueChanged, which repaints. At row 0 nothing
				// changes.
				if(m_AddressPos - m_VScrollBarPos == 0)
				{
					if(m_VScrollBarPos > 0)
					{
						m_AddressPos --;
						m_VScrollBar.Value = m_VScrollBarPos = m_VScrollBarPos - 1;
					}
				}
				else if(m_AddressPos - m_VScrollBarPos > 0)
				{
					m_AddressPos --;
					this.Invalidate();
				}
			}
			else
			{
				if( m_HexMousePos.iPos != -1 && m_HexMousePos.iArea != -1 )
				{
					int i_row,i_column;		//位置矩阵

					GetRowAndColumn(m_HexMousePos.iPos, out i_row , out i_column);

					// The cursor cannot move above row 0.
					if(i_row == 0)
						return;

					Point ptCursorpos;
					ptCursorpos = new Point();

					Rectangle r  = CalcEditRectangle();
					int ioldx = r.X;
					if(m_HexEdit.IsShowAddressColumn)
						ioldx += m_HexEdit.AddressWidth;
					int ioldy = r.Y ;
					if(m_HexEdit.IsShowHeadColumn)
						ioldy += m_HexEdit.HeadHeight;
					
					SizeF hexDataFontSize = GetHexDataFontSize();

					this.Focus();

					if(m_HexMousePos.iArea == 1)
					{
					
						// A cursor above the view is ignored. On the top visible row, the view
						// scrolls up one row first so the moved caret stays visible.
						if(i_row < m_VScrollBarPos)
							return;
						if(i_row == m_VScrollBarPos)
							m_VScrollBar.Value = m_VScrollBarPos = m_VScrollBarPos - 1;
						
						{
							i_row--;
							ptCursorpos.Y = ioldy + (i_row - m_VScrollBarPos) * _Font.Height ;
						}

						{
							if(m_HexMousePos.bRightPos == true)
							{
								ptCursorpos.X = ioldx + GetHexDataPosition(i_column,(int)hexDataFontSize.Width)+((int)hexDataFontSize.Width/2);

								// Moving up subtracts one row width from the index and keeps the
								// column and nibble.
								m_HexMousePos.iPos -= (int)m_HexEdit.HeadShowBit;
								m_HexMousePos.bRightPos = true;
								m_HexMousePos.bLeftPos = false;
								SetCaretPosEx(ptCursorpos.X,ptCursorpos.Y);
							}
							else if(m_HexMousePos.bLeftPos == true)
							{
								ptCursorpos.X = ioldx + GetHexDataPosition(i_column,(int)hexDataFontSize.Width);

								m_HexMousePos.iPos -= (int)m_HexEdit.HeadShowBit;
								m_HexMousePos.bRightPos = false;
								m_HexMousePos.bLeftPos = true;
								SetCaretPosEx(ptCursorpos.X,ptCursorpos.Y);
							}
						}
						return;
					}
				
					///// 边栏控制
					else if(m_HexMousePos.iArea == 2)
					{
						if(i_row < m_VScrollBarPos)
							return;
						if(i_row == m_VScrollBarPos)
							m_VScrollBar.Value = m_VScrollBarPos = m_VScrollBarPos - 1;

						{
							i_row--;
							ptCursorpos.Y = ioldy + (i_row - m_VScrollBarPos) * _Font.Height ;
						}

						{
							ptCursorpos.X = ioldx + GetHexCharPosition(i_column,(int)hexDataFontSize.Width,GetHexCharFontSize());

							m_HexMousePos.iPos -= (int)m_HexEdit.HeadShowBit;
							SetCaretPosEx(ptCursorpos.X,ptCursorpos.Y);
						}
						return;
					}
				}
			}

		}

		/// <summary>
		/// right compared (HexData Area and String Area) 
		/// </summary>
		private void OnVK_Right()
		{
			if( m_HexMousePos.iPos != -1 && m_HexMousePos.iArea != -1 )
			{
				int i_row,i_column;		//位置矩阵

				GetRowAndColumn(m_HexMousePos.iPos, out i_row , out i_column);

				Point ptCursorpos;
				ptCursorpos = new Point();

				Rectangle r  = CalcEditRectangle();
				int ioldx = r.X;
				if(m_HexEdit.IsShowAddressColumn)
					ioldx += m_HexEdit.AddressWidth;
				int ioldy = r.Y ;
				if(m_HexEdit.IsShowHeadColumn)
					ioldy += m_HexEdit.HeadHeight;

				SizeF hexDataFontSize = GetHexDataFontSize();
							
				this.Focus();

				//数据区域控制
				if(m_HexMousePos.iArea == 1)
				{
					// Before the last column, the left nibble moves to the right nibble. The right
					// nibble moves to the next byte, but no further than the position just after
					// the last byte, where typing appends.
					if((i_column) < ( (int)m_HexEdit.HeadShowBit-1) )
					{
						if(m_HexMousePos.bLeftPos == true)
						{
							ptCursorpos.X = ioldx + GetHexDataPosition(i_column,(int)hexDataFontSize.Width)+((int)hexDataFontSize.Width/2);
							ptCursorpos.Y = ioldy + (i_row - m_VScrollBarPos) * _Font.Height ;


							m_HexMousePos.bRightPos = true;
							m_HexMousePos.bLeftPos = false;
							SetCaretPosEx(ptCursorpos.X,ptCursorpos.Y);

							return;
						}
						else if(m_HexMousePos.bRightPos == true)
						{
							if(i_row * (int)m_HexEdit.HeadShowBit + i_column+1 > GetHexEditDataBytes().Length )
								return;

							ptCursorpos.X = ioldx + GetHexDataPosition(i_column+1,(int)hexDataFontSize.Width);
							ptCursorpos.Y = ioldy + (i_row - m_VScrollBarPos) * _Font.Height ;
					
							m_HexMousePos.iPos++;
							m_HexMousePos.bRightPos = false;
							m_HexMousePos.bLeftPos = true;
						
							SetCaretPosEx(ptCursorpos.X,ptCursorpos.Y);

							return;
						}
						
					}
					else
					{
						if(m_HexMousePos.bLeftPos == true)
						{
							ptCursorpos.X = ioldx + GetHexDataPosition(i_column,(int)hexDataFontSize.Width)+((int)hexDataFontSize.Width/2);
							ptCursorpos.Y = ioldy + (i_row - m_VScrollBarPos) * _Font.Height ;

							m_HexMousePos.bRightPos = true;
							m_HexMousePos.bLeftPos = false;
							SetCaretPosEx(ptCursorpos.X,ptCursorpos.Y);

							return;
						}
						else if(m_HexMousePos.bRightPos == true)
						{
							// At the last column the right nibble wraps to the first byte of the
							// next row. The view scrolls one row when that row would fall below
							// the rows that fit, which GetMaxShowRow counts.
							if(i_row < GetMaxDataRow())
							{
								i_row ++ ;
								if(i_row - m_VScrollBarPos >= GetMaxShowRow())
									m_VScrollBar.Value = ++m_VScrollBarPos;

								ptCursorpos.X = ioldx;
								ptCursorpos.Y = ioldy + (i_row - m_VScrollBarPos) * _Font.Height ;
							
								m_HexMousePos.iPos++;
								m_HexMousePos.bRightPos = false;
								m_HexMousePos.bLeftPos = true;

								SetCaretPosEx(ptCursorpos.X,ptCursorpos.Y);	
							}
					
							return;
						}
					}
				}
				
				//边栏控制
				else if(m_HexMousePos.iArea == 2)
				{
					// The character column moves one character, with the same end-of-data limit,
					// and wraps to column 0 of the next row.
					if(i_column < (int)m_HexEdit.HeadShowBit-1)
					{
						if(i_row * (int)m_HexEdit.HeadShowBit + i_column+1 > GetHexEditDataBytes().Length )
								return;

						ptCursorpos.X = ioldx + GetHexCharPosition(i_column+1,(int)hexDataFontSize.Width,GetHexCharFontSize());
						ptCursorpos.Y = ioldy + (i_row - m_VScrollBarPos) * _Font.Height ;
					
						m_HexMousePos.iPos++;
						m_HexMousePos.bRightPos = false;
						m_HexMousePos.bLeftPos = true;
					
						SetCaretPosEx(ptCursorpos.X,ptCursorpos.Y);
						
						return;
					}
					else
					{
						if(i_row < GetMaxDataRow())
						{
							i_row ++ ;
							if(i_row - m_VScrollBarPos >= GetMaxShowRow())
								m_VScrollBar.Value = ++m_VScrollBarPos;

							ptCursorpos.X = ioldx + GetHexCharPosition(0,(int)hexDataFontSize.Width,0);
							ptCursorpos.Y = ioldy + (i_row - m_VScrollBarPos) * _Font.Height ;
							
							m_HexMousePos.iPos++;
						
							SetCaretPosEx(ptCursorpos.X,ptCursorpos.Y);
						}

					
						return;
					}
				}
			}
		}

		/// <summary>
		/// Down 状态控制
		/// </summary>
		private void OnVK_Down()
		{
			if(m_AddressPos != -1)
			{
				this.OnHideCaret();
				int imaxrow = GetMaxDataRow();
				int iMaxshowrow = GetMaxShowRow();

				// When the selected address row is the last visible row, the view and the row move
				// down together, but only while data rows remain below. Otherwise the row moves
				// down until the last data row.
				if( m_AddressPos - m_VScrollBarPos == (iMaxshowrow -1) )
				{
					if((m_VScrollBarPos + iMaxshowrow) < imaxrow)
					{
						m_AddressPos ++;
						m_VScrollBar.Value = m_VScrollBarPos = m_VScrollBarPos + 1;
					}
				}
				else if(m_AddressPos < (imaxrow - 1))
				{
					m_AddressPos ++;
					this.Invalidate();
				}
			}
			// A mouse click sets at most one of m_AddressPos and the cursor, because selecting an
			// address row clears the cursor through OnHideCaret.
			if( m_HexMousePos.iPos != -1 && m_HexMousePos.iArea != -1 )
			{
				int i_row,i_column;		//位置矩阵

				GetRowAndColumn(m_HexMousePos.iPos, out i_row , out i_column);

				if(i_row >= GetMaxDataRow())
					return;

				Point ptCursorpos;
				ptCursorpos = new Point();

				Rectangle r  = CalcEditRectangle();
				int ioldx = r.X;
				if(m_HexEdit.IsShowAddressColumn)
					ioldx += m_HexEdit.AddressWidth;
				int ioldy = r.Y ;
				if(m_HexEdit.IsShowHeadColumn)
					ioldy += m_HexEdit.HeadHeight;

				SizeF hexDataFontSize = GetHexDataFontSize();
				this.Focus();

				if(m_HexMousePos.iArea == 1)
				{
					//1.解决了隐藏的最大内容位元数乱跳的Bug
					if( (i_row+1) * (int)m_HexEdit.HeadShowBit + i_column+1 >  (GetHexEditDataBytes().Length +1) )
						return;

					//2.解决了当向下滚动条时导致不显示的BUG
					if(i_row - m_VScrollBarPos == GetMaxShowRow()-1 )
						m_VScrollBar.Value = m_VScrollBarPos = m_VScrollBarPos + 1;
						
					i_row ++;
					if(m_HexMousePos.bRightPos == true)
					{
						ptCursorpos.X = ioldx + GetHexDataPosition(i_column,(int)hexDataFontSize.Width)+((int)hexDataFontSize.Width/2);
						ptCursorpos.Y = ioldy + (i_row - m_VScrollBarPos) * _Font.Height ;

						// Moving down adds one row width to the index and keeps the column and
						// nibble.
						m_HexMousePos.iPos += (int)m_HexEdit.HeadShowBit;
						m_HexMousePos.bRightPos = true;
						m_HexMousePos.bLeftPos = false;
						
						
						SetCaretPosEx(ptCursorpos.X,ptCursorpos.Y);
					}
					else if(m_HexMousePos.bLeftPos == true)
					{
						ptCursorpos.X = ioldx + GetHexDataPosition(i_column,(int)hexDataFontSize.Width);
						ptCursorpos.Y = ioldy + (i_row - m_VScrollBarPos) * _Font.Height ;

						m_HexMousePos.iPos += (int)m_HexEdit.HeadShowBit;
						m_HexMousePos.bRightPos = false;
						m_HexMousePos.bLeftPos = true;
						
						SetCaretPosEx(ptCursorpos.X,ptCursorpos.Y);
					}

					return;
				}
				///// 边栏控制
				else if(m_HexMousePos.iArea == 2)
				{
					//1.解决了隐藏的最大内容位元数乱跳的Bug
					if( (i_row+1) * (int)m_HexEdit.HeadShowBit + i_column+1 > (GetHexEditDataBytes().Length+1) )
						return;

					//2.解决了当向下滚动条时导致不显示的BUG
					if(i_row - m_VScrollBarPos == GetMaxShowRow()-1 )
						m_VScrollBar.Value = m_VScrollBarPos = m_VScrollBarPos + 1;

					i_row ++;
					ptCursorpos.X = ioldx + GetHexCharPosition(i_column,(int)hexDataFontSize.Width,GetHexCharFontSize());
					ptCursorpos.Y = ioldy + (i_row - m_VScrollBarPos) * _Font.Height ;

					m_HexMousePos.iPos += (int)m_HexEdit.HeadShowBit;
					
					SetCaretPosEx(ptCursorpos.X,ptCursorpos.Y);
					return;
				}

			}
		}

		private void OnCreateCaret()
		{
			// Read-only mode creates no caret. Otherwise a solid caret (width (int)_Font.Size, 12
			// for the default font; height the line height) is created once and reused until
			// CreateNewCaret destroys it.
			if(m_HexEdit.IsReadOnly)
				return;
			
			if(!m_IsCreateCaret)
			{
				m_IsCreateCaret = true;
				CreateCaret(this.Handle, System.IntPtr.Zero, (int)_Font.Size,_Font.Height);
			}
		}

		/// <summary>
		/// 隐藏插入符
		/// </summary>
		private void OnHideCaret()
		{
			// Win32 counts HideCaret calls, so the flag limits them to one per ShowCaretEx. The
			// cursor is cleared as well, so hiding the caret always drops the edit position, while
			// the selection count is kept.
			if(!m_IsHideCaret)
			{
				HideCaret(this.Handle);//不显示插入符
			}

			m_IsHideCaret = true;

			m_HexMousePos.iPos = -1;
			m_HexMousePos.iArea = -1;
			m_HexMousePos.bLeftPos = false;
			m_HexMousePos.bRightPos = false;
		}

		/// <summary>
		/// show right mouse menu
		/// </summary>
		private void ShowRightMouseMenu(MouseEventArgs e,Point pt)
		{
			// The menu opens at the pointer, but only for a right click with IsSupportMenu set.
			if((e.Button == MouseButtons.Right) 
				&& m_HexEdit.IsSupportMenu)
			{
				m_HexMenu.Show(this,pt);
			}
		}

		private bool IsFileExist(string path)
		{
			if(File.Exists(path))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// load data from file
		/// </summary>
		private byte[] ReadHexDataFromFile(string path)
		{
			// Returns null for a missing file. Otherwise it reads the whole file into one array,
			// with its length cast to int.
			if(!IsFileExist(path))
				return null;

			FileStream f_input = new FileStream(path,FileMode.Open,FileAccess.Read);
			BinaryReader br = new BinaryReader(f_input);

			byte[] bt = br.ReadBytes((int)f_input.Length);
			br.Close();
	
			return bt;
		}

		private bool WriteHexDataToFile(string path,byte[] bt)
		{
			// Asks before replacing an existing file and returns false if the user declines.
			// FileMode.Create truncates the file before writing.
			if(IsFileExist(path))
			{
				if(DialogResult.OK != System.Windows.Forms.MessageBox.Show(path + " 文件已经存在，是否替换?","",MessageBoxButtons.OKCancel) )
					return false;
			}

			FileStream f_output = new FileStream(path,FileMode.Create);
			BinaryWriter bw = new BinaryWriter(f_output);

			bw.Write(bt,0,bt.Length);
			bw.Close();

			return true;
		}

		/// <summary>
		/// get row and column in data matrix 
		/// iColumn 当此值小于0时，标识取最大值 
		/// 注意，此函数在确定iColumn时并没有设定默认超界限数是否为0，当为0时应该进位进行行操作
		/// 调用出应进行判断
		/// </summary>
		private void GetRowAndColumn(int iPos,out int iRow,out int iColumn)
		{
			// Splits a byte index by the row width, so 37 with 16 a row gives row 2, column 5.
			iRow = iPos / ( (int)m_HexEdit.HeadShowBit);
			iColumn = iPos % ( (int)m_HexEdit.HeadShowBit);
		}

		private void CreateNewCaret()
		{
			Rectangle r = CalcEditRectangle();
			SizeF fontsize = GetHexDataFontSize();

			// Destroys any caret first. When a cursor is in either column, it creates a fresh
			// caret, places it at the cursor's cell (half a cell further on the right nibble),
			// shows it, and resets the bar's Maximum to the data row count.
			if(m_IsCreateCaret)
				DestroyCaret();		//销毁旧的插入符

			m_IsCreateCaret = false;
			if(!m_IsCreateCaret)
			{
				if( m_HexMousePos.iPos != -1 )
				{
					if( m_HexMousePos.iArea == 1 || m_HexMousePos.iArea == 2 )
					{					
						OnCreateCaret();
						m_IsCreateCaret = true;

						int irow = 0,icolumn = 0;

						GetRowAndColumn(m_HexMousePos.iPos,out irow,out icolumn);

						//同前面MouseDown相同代码
						int ioldy = r.Y + (irow - m_VScrollBarPos) * _Font.Height;
						if(m_HexEdit.IsShowHeadColumn)
							ioldy += m_HexEdit.HeadHeight;

						int ioldx = r.X + ((m_HexMousePos.iArea == 2) ? GetHexCharPosition(icolumn,(int)fontsize.Width,GetHexCharFontSize())
							: GetHexDataPosition(icolumn,(int)fontsize.Width));
						if(m_HexEdit.IsShowAddressColumn)
							ioldx += m_HexEdit.AddressWidth;

						if(m_HexMousePos.bRightPos == true)
							ioldx += (int)fontsize.Width / 2;

						SetCaretPos(ioldx,ioldy);
						ShowCaretEx(this.Handle);
				
						m_VScrollBar.Maximum = this.GetMaxDataRow();
					}
				}
			}
		}

		/// <summary>
		/// 获取当前最大的内存行数
		/// </summary>
		private int GetMaxDataRow()
		{
			byte[] data = GetHexEditDataBytes();
			int imaxshowrow = 0;
			
			if(data.Length > 0)
			{
				// Rounds up, so 33 bytes at 16 a row give 3 rows. An empty buffer gives 0.
				imaxshowrow = (data.Length/(int)(m_HexEdit.HeadShowBit));

				//超出边界的行数
				if( (data.Length)%(int)(m_HexEdit.HeadShowBit) != 0)
					imaxshowrow++;
			}

			return imaxshowrow;
		
		}

		private int GetMaxShowRow()
		{
			Rectangle r =	CalcEditRectangle();

			int ioldy = r.Y;
			if(m_HexEdit.IsShowHeadColumn)
				ioldy += m_HexEdit.HeadHeight;
		
			// Counts the whole rows that fit below the header. For example, r.Y 1, a header of 20,
			// height 198 and 19-pixel rows give (198 - 21) / 19 = 9.
			return (r.Height - ioldy )/_Font.Height;
		}

		/// <summary>
		/// 重新确定滚动条的大小，最大、小值，以及滚动时的配置
		/// </summary>
		private	void	ResizeVScrollBar()
		{
			if(m_VScrollBar.Visible == false)
				return;

			//用衣确定位置 地址栏地址的点 和 和最底边的点
			Rectangle r = CalcEditRectangle();
			int imaxshowrow = this.GetMaxDataRow();//对应的一个界面上显示的最大行数，用来确定底部界限

			int ioldy = r.Y;
			if(m_HexEdit.IsShowHeadColumn)
					ioldy += m_HexEdit.HeadHeight;
	
			// The bar sits at the right edge of the drawing rectangle and spans its full height.
			m_VScrollBar.Location = new Point(r.X + r.Width - m_VScrollBarWidth,r.Top);//左上角
			m_VScrollBar.Size = new Size(m_VScrollBarWidth,r.Height);//大小

			// ioldy is reused as the overflow in pixels: all data rows times the line height,
			// minus the space below the header. For example, 30 rows of 19 pixels (570) against
			// 177 pixels of space give 393, so Maximum becomes 393 / 19 + 1 = 21.
			ioldy = imaxshowrow * _Font.Height - (r.Height - ioldy);

			if(ioldy > 0)
			{
				m_VScrollBar.Enabled = true;
				
				m_VScrollBar.Maximum = ioldy/_Font.Height + 1;			//上限
			}
			else
			{
				m_VScrollBar.Maximum = 0;
				m_VScrollBar.Enabled = false;
			}
			
			// Every recomputation returns the view to the first row.
			m_VScrollBarPos = m_VScrollBar.Value = 0;
		}

		/// <summary>
		/// 用以确定二进制字符串的宽度
		/// </summary>
		private SizeF		GetHexDataFontSize()
		{
			// One hex cell is the measured width of "00" plus ColumnWidthPadding. Every hex column
			// position and the caret offsets use this width.
			SizeF size = CalcFontSize("00",_Font);
			size.Width += ColumnWidthPadding;
			return size;
		}

		/// <summary>
		/// 用以确定字符串，根据字节数 1 （ANSI） 和 2 (Unicode)  HexData  位置控制
		/// </summary>
		private int		GetHexCharFontSize(out SizeF sizef)
		{
			int imaxshow = (int)(m_HexEdit.HeadShowBit);
		
			sizef = CalcFontSize(new string('0',imaxshow),_Font);
		
			// Gives the average character width over a full row of '0's, so 16 zeros measuring
			// 160.5 give 10. The out value keeps the full row size.
			return (int)(sizef.Width/imaxshow);
		}

		private int		GetHexCharFontSize()
		{
			int imaxshow = (int)(m_HexEdit.HeadShowBit);
		
			return (int)(CalcFontSize(new string('0',imaxshow),_Font).Width / imaxshow);
		}

		/// <summary>
		/// 函数确定：数据栏在确定二进制数据位置时候的坐标函数，传入的参数：iColumn当此值小于0时，标识取最大值 
		/// 注意，在这里iColumn本已经是当前的行列数，为行单行列数，之后进一步只需进行行操作
		/// 不需要在进行判断，注意iColumn是确定前iColumn列之前的坐标
		/// </summary>
		private int		GetHexDataPosition(int iColumn,int HexFontWidth)
		{
			if(iColumn == -1)
			{
				iColumn = ((int)m_HexEdit.HeadShowBit)-1;
				// Gives the x of a column's start, measured from the hex column's left edge:
				// column * w + (column / 8) * padding. Column -1 gives the right edge of the last
				// cell. For example, with w 21 and padding 9, column 10 gives 219, and -1 with 16
				// a row gives 345.
				return iColumn * HexFontWidth + (iColumn / 8) * ColumnPer8Padding + HexFontWidth;
			}

			return iColumn * HexFontWidth + (iColumn/8) * ColumnPer8Padding;
		}

		/// <summary>
		/// 函数确定：字符栏在确定二进制字符串时候的坐标函数，传入的参数：iColumn当此值小于0时，标识取最大值 
		/// </summary>
		private int		GetHexCharPosition(int iColumn,int HexDataWidth,int HexCharWidth)
		{
			int imaxshow = (int)(m_HexEdit.HeadShowBit);

			// iret is the full hex width including every group gap. With 16 a row, w 21 and
			// padding 9 it is 354, one gap past the hex right edge of 345. Column -1 gives the
			// position just past the last character.
			int iret = imaxshow * HexDataWidth + (imaxshow / 8) * ColumnPer8Padding;

			if(iColumn == -1)
			{
				iColumn = (imaxshow);
			}

			return iret + iColumn * HexCharWidth;
		}

		/// <summary>
		/// 每次获取数据都将重新转换数据为byte型的数据保存起来
		/// </summary>
		private byte[] GetHexEditDataBytes()
		{
			// Returns the cached array when there is one. Otherwise the string is encoded with
			// DataType, or an empty array is used when no data was set, and the result is cached.
			if(m_HexEditDataBytes != null)
				return m_HexEditDataBytes;

			if(m_HexEditData != null)
			{
				m_HexEditDataBytes = ConvertStringToByte(m_HexEditData,m_HexEdit.DataType);
			}
			else
				m_HexEditDataBytes = new byte[0];

			return m_HexEditDataBytes;
		}

		/// <summary>
		/// 每次设置数据时务必将缓存清空
		/// </summary>
		private void SetHexEditData(byte[] bt)
		{
			// In string mode the bytes are decoded back into the string and the cache is dropped,
			// so the next read encodes them again. In byte mode the array replaces the stored one.
			if(m_HexEditData != null)
			{
				m_HexEditDataBytes = null;
				m_HexEditData = ConvertByteToString(bt,m_HexEdit.DataType);
			}
			else
				m_HexEditDataBytes = bt;
		}

		private void ShowCaretEx(IntPtr hWnd)
		{
			// Records that the caret is showing, so the next OnHideCaret calls HideCaret once.
			ShowCaret(hWnd);
			this.m_IsHideCaret = false;
		}

		private void SetCaretPosEx(int x,int y)
		{
			// Moves the native caret and repaints only in read-only mode, where the highlight box
			// must follow the cursor.
			SetCaretPos(x,y);

			if(m_HexEdit.IsReadOnly)
				this.Invalidate();
		}
		#endregion

		#region Code Generated by the Windows Form Designer
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// free managed resources
				if(components != null)
				{
					// Disposes only the designer container.
					components.Dispose();
				}
			}

			// call base class's Dispose
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			// 
			// HexEdit
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}

		#endregion

		#region Other Code Generated by the Windows.form Designer.
		/// <summary>
		/// 创建一个插入符，用以当用户在鼠标按下某个坐标位置是进入编辑模式..
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "CreateCaret")]
		static extern bool CreateCaret(IntPtr hWnd,IntPtr hBitmap,int nWidth,int nHeight);	//插入符函数 一次调用 只能创建一个 插入符

		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "ShowCaret")]
		static extern bool ShowCaret(IntPtr hWnd);								//显示插入符函数  

		/// <summary>
		/// 隐藏插入符
		/// </summary>
		[System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "HideCaret")]
		static extern bool HideCaret(IntPtr hWnd);

		/// <summary>
		/// 设置当前插入符位置
		/// </summary>
		[System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SetCaretPos")]
		static extern bool SetCaretPos(int x,int y);
		
		/// <summary>
		/// 销毁当前的旧的插入符, 通常在重新生成一个位置的插入符时，先销毁旧的在创建新的..
		/// 当不要当前插入符时也可以销毁...
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "DestroyCaret")]
		static extern bool DestroyCaret();
		
		/// <summary>
		/// 自动调节字符栏编辑框的宽度
		/// </summary>
		private static int ColumnWidthPadding = 1;

		/// <summary>
		/// 每降8次时用以调节一次数据栏的宽度
		/// </summary>
		private static int ColumnPer8Padding  = 9 * ColumnWidthPadding;

		/// <summary>
		/// POS is a value type, so the cursor is changed through the m_HexMousePos field itself;
		/// changes made to a copy in a local would not move the cursor.
		/// </summary>
		private struct POS
		{
			/// <summary>
			/// 当前光标在hex控件中的二进制数据中的位置
			/// </summary>
			public int	iPos;
			/// <summary>
			/// 当前光标在那个区域中
			/// </summary>
			public int	iArea;
			/// <summary>
			/// 当前光标是否在当前二进制数据位置的左区域
			/// </summary>
			public bool	bLeftPos;
			/// <summary>
			/// 当前光标是否在当前二进制数据位置的右区域
			/// </summary>
			public bool	bRightPos;
			/// <summary>
			/// 当前选择的count
			/// </summary>
			public int iCountSelected;
		}
		#endregion
	}
	#endregion
}
