using System.Drawing;

namespace UIControl
{
	#region class HexEdit
	/// <summary>
	/// Style of a HexEditControl: which columns it shows, how many bytes a row, the address width,
	/// the encoding of the character column and the colours it paints with.
	/// </summary>
	public class HexEdit
	{
		/// <summary>
		/// The value is the number of bytes shown in a row.
		/// </summary>
		public enum HeadBit { Bit16 = 16, Bit32 = 32 }
		public enum AddressBit { Bit4, Bit8 }
		public enum EncodingType { ANSI, Unicode }

		#region class member variable
		private		int	m_AddressWidth = 0;
		private		int	m_HeadHeight = 25;
		private		HeadBit	m_HeadShowBit = HeadBit.Bit16;
		private		AddressBit	m_AddressShowBit = AddressBit.Bit4;
		private		EncodingType	m_DataType = EncodingType.ANSI;
		private		bool	m_IsShowHeadColumn = true;
		private		bool	m_IsShowAddressColumn = true;
		private		bool	m_IsShowStringColumn = true;
		private		bool	m_IsSupportClickSelect = true;
		private		bool	m_IsSupportMenu = false;
		private		bool	m_IsReadOnly = true;
		private		Color	m_HeadBGColor = Color.FromArgb(236,233,216);
		private		Color	m_HeadFontColor = Color.Black;
		private		Color	m_HeadStaffColor = Color.Empty;
		private		Color	m_AddressBGColor = Color.FromArgb(236,233,216);
		private		Color	m_AddressFontColor = Color.Navy;
		private		Color	m_DataBGColor = Color.White;
		private		Color	m_StringBGColor = Color.White;
		private		Color	m_StringFontColor = Color.Black;
		private		Color	m_BorderBGColor = Color.RoyalBlue;
		private		Color	m_BorderLineColor = Color.Blue;
		#endregion

		#region attribute declaration area
		public int AddressWidth
		{
			get { return m_AddressWidth; }
			set { m_AddressWidth = value; }
		}

		public int HeadHeight
		{
			get { return m_HeadHeight; }
			set { m_HeadHeight = value; }
		}

		public HeadBit HeadShowBit
		{
			get { return m_HeadShowBit; }
			set { m_HeadShowBit = value; }
		}

		public AddressBit AddressShowBit
		{
			get { return m_AddressShowBit; }
			set { m_AddressShowBit = value; }
		}

		public EncodingType DataType
		{
			get { return m_DataType; }
			set { m_DataType = value; }
		}

		public bool IsShowHeadColumn
		{
			get { return m_IsShowHeadColumn; }
			set { m_IsShowHeadColumn = value; }
		}

		public bool IsShowAddressColumn
		{
			get { return m_IsShowAddressColumn; }
			set { m_IsShowAddressColumn = value; }
		}

		public bool IsShowStringColumn
		{
			get { return m_IsShowStringColumn; }
			set { m_IsShowStringColumn = value; }
		}

		public bool IsSupportClickSelect
		{
			get { return m_IsSupportClickSelect; }
			set { m_IsSupportClickSelect = value; }
		}

		public bool IsSupportMenu
		{
			get { return m_IsSupportMenu; }
			set { m_IsSupportMenu = value; }
		}

		public bool IsReadOnly
		{
			get { return m_IsReadOnly; }
			set { m_IsReadOnly = value; }
		}

		public Color HeadBGColor
		{
			get { return m_HeadBGColor; }
			set { m_HeadBGColor = value; }
		}

		public Color HeadFontColor
		{
			get { return m_HeadFontColor; }
			set { m_HeadFontColor = value; }
		}

		public Color HeadStaffColor
		{
			get { return m_HeadStaffColor; }
			set { m_HeadStaffColor = value; }
		}

		public Color AddressBGColor
		{
			get { return m_AddressBGColor; }
			set { m_AddressBGColor = value; }
		}

		public Color AddressFontColor
		{
			get { return m_AddressFontColor; }
			set { m_AddressFontColor = value; }
		}

		public Color DataBGColor
		{
			get { return m_DataBGColor; }
			set { m_DataBGColor = value; }
		}

		public Color StringBGColor
		{
			get { return m_StringBGColor; }
			set { m_StringBGColor = value; }
		}

		public Color StringFontColor
		{
			get { return m_StringFontColor; }
			set { m_StringFontColor = value; }
		}

		public Color BorderBGColor
		{
			get { return m_BorderBGColor; }
			set { m_BorderBGColor = value; }
		}

		public Color BorderLineColor
		{
			get { return m_BorderLineColor; }
			set { m_BorderLineColor = value; }
		}
		#endregion
	}
	#endregion
}
