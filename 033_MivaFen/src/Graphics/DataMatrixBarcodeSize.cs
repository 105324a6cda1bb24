namespace MivaFen.Graphics
{
	/// <summary>
	/// Data matrix barcode size, in rows and columns - available sizes are defined in ISO/IEC 16022
	/// </summary>
	public enum DataMatrixBarcodeSize
	{
		/// <summary>
		/// Choose rows and columns automatically.
		/// </summary>
		Auto = -1,
		/// <summary>
		/// 10x10
		/// </summary>
		Rows10Columns10 = 0,
		/// <summary>
		/// 12x12
		/// </summary>
		Rows12Columns12 = 1,
		/// <summary>
		/// 14x14
		/// </summary>
		Rows14Columns14 = 2,
		/// <summary>
		/// 16x16
		/// </summary>
		Rows16Columns16 = 3,
		/// <summary>
		/// 18x18
		/// </summary>
		Rows18Columns18 = 4,
		/// <summary>
		/// 20x20
		/// </summary>
		Rows20Columns20 = 5,
		/// <summary>
		/// 22x22
		/// </summary>
		Rows22Columns22 = 6,
		/// <summary>
		/// 24x24
		/// </summary>
		Rows24Columns24 = 7,
		/// <summary>
		/// 26x26
		/// </summary>
		Rows26Columns26 = 8,
		/// <summary>
		/// 32x32
		/// </summary>
		Rows32Columns32 = 9,
		/// <summary>
		/// 36x36
		/// </summary>
		Rows36Columns36 = 10,
		/// <summary>
		/// 40x40
		/// </summary>
		Rows40Columns40 = 11,
		/// <summary>
		/// 44x44
		/// </summary>
		Rows44Columns44 = 12,
		/// <summary>
		/// 48x48
		/// </summary>
		Rows48Columns48 = 13,
		/// <summary>
		/// 52x52
		/// </summary>
		Rows52Columns52 = 14,
		/// <summary>
		/// 64x64
		/// </summary>
		Rows64Columns64 = 15,
		/// <summary>
		/// 72x72
		/// </summary>
		Rows72Columns72 = 16,
		/// <summary>
		/// 80x80
		/// </summary>
		Rows80Columns80 = 17,
		/// <summary>
		/// 88x88
		/// </summary>
		Rows88Columns88 = 18,
		/// <summary>
		/// 96x96
		/// </summary>
		Rows96Columns96 = 19,
		/// <summary>
		/// 104x104
		/// </summary>
		Rows104Columns104 = 20,
		/// <summary>
		/// 120x120
		/// </summary>
		Rows120Columns120 = 21,
		/// <summary>
		/// 132x132
		/// </summary>
		Rows132Columns132 = 22,
		/// <summary>
		/// 144x144
		/// </summary>
		Rows144Columns144 = 23,
		/// <summary>
		/// 8x18
		/// </summary>
		Rows8Columns18 = 24,
		/// <summary>
		/// 8x32
		/// </summary>
		Rows8Columns32 = 25,
		/// <summary>
		/// 12x26
		/// </summary>
		Rows12Columns26 = 26,
		/// <summary>
		/// 12x36
		/// </summary>
		Rows12Columns36 = 27,
		/// <summary>
		/// 16x36
		/// </summary>
		Rows16Columns36 = 28,
		/// <summary>
		/// 16x48
		/// </summary>
		Rows16Columns48 = 29
	}
}
