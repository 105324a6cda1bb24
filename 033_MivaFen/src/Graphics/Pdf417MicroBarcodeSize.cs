namespace MivaFen.Graphics
{
	/// <summary>
	/// Specifies dimensions of MicroPDF417 barcode in rows and columns.
	/// </summary>
	public enum Pdf417MicroBarcodeSize
	{
		/// <summary>
		/// Choose barcode size automatically.
		/// </summary>
		Auto = -1,
		/// <summary>
		/// 11 rows in one column.
		/// </summary>
		Rows11Columns1 = 0,
		/// <summary>
		/// 14 rows in one column.
		/// </summary>
		Rows14Columns1 = 1,
		/// <summary>
		/// 17 rows in one column.
		/// </summary>
		Rows17Columns1 = 2,
		/// <summary>
		/// 20 rows in one column.
		/// </summary>
		Rows20Columns1 = 3,
		/// <summary>
		/// 24 rows in one column.
		/// </summary>
		Rows24Columns1 = 4,
		/// <summary>
		/// 28 rows in one column.
		/// </summary>
		Rows28Columns1 = 5,
		/// <summary>
		/// 8 rows in two columns.
		/// </summary>
		Rows8Columns2 = 6,
		/// <summary>
		/// 11 rows in two columns.
		/// </summary>
		Rows11Columns2 = 7,
		/// <summary>
		/// 14 rows in two columns.
		/// </summary>
		Rows14Columns2 = 8,
		/// <summary>
		/// 17 rows in two columns.
		/// </summary>
		Rows17Columns2 = 9,
		/// <summary>
		/// 20 rows in two columns.
		/// </summary>
		Rows20Columns2 = 10,
		/// <summary>
		/// 23 rows in two columns.
		/// </summary>
		Rows23Columns2 = 11,
		/// <summary>
		/// 26 rows in two columns.
		/// </summary>
		Rows26Columns2 = 12,
		/// <summary>
		/// 6 rows in three columns.
		/// </summary>
		Rows6Columns3 = 13,
		/// <summary>
		/// 8 rows in three columns.
		/// </summary>
		Rows8Columns3 = 14,
		/// <summary>
		/// 10 rows in three columns.
		/// </summary>
		Rows10Columns3 = 15,
		/// <summary>
		/// 12 rows in three columns.
		/// </summary>
		Rows12Columns3 = 16,
		/// <summary>
		/// 15 rows in three columns.
		/// </summary>
		Rows15Columns3 = 17,
		/// <summary>
		/// 20 rows in three columns.
		/// </summary>
		Rows20Columns3 = 18,
		/// <summary>
		/// 26 rows in three columns.
		/// </summary>
		Rows26Columns3 = 19,
		/// <summary>
		/// 32 rows in three columns.
		/// </summary>
		Rows32Columns3 = 20,
		/// <summary>
		/// 38 rows in three columns.
		/// </summary>
		Rows38Columns3 = 21,
		/// <summary>
		/// 44 rows in three columns.
		/// </summary>
		Rows44Columns3 = 22,
		/// <summary>
		/// 4 rows in four columns.
		/// </summary>
		Rows4Columns4 = 23,
		/// <summary>
		/// 6 rows in four columns.
		/// </summary>
		Rows6Columns4 = 24,
		/// <summary>
		/// 8 rows in four columns.
		/// </summary>
		Rows8Columns4 = 25,
		/// <summary>
		/// 10 rows in four columns.
		/// </summary>
		Rows10Columns4 = 26,
		/// <summary>
		/// 12 rows in four columns.
		/// </summary>
		Rows12Columns4 = 27,
		/// <summary>
		/// 15 rows in four columns.
		/// </summary>
		Rows15Columns4 = 28,
		/// <summary>
		/// 20 rows in four columns.
		/// </summary>
		Rows20Columns4 = 29,
		/// <summary>
		/// 26 rows in four columns.
		/// </summary>
		Rows26Columns4 = 30,
		/// <summary>
		/// 32 rows in four columns.
		/// </summary>
		Rows32Columns4 = 31,
		/// <summary>
		/// 38 rows in four columns.
		/// </summary>
		Rows38Columns4 = 32,
		/// <summary>
		/// 44 rows in four columns.
		/// </summary>
		Rows44Columns4 = 33
	}

}
