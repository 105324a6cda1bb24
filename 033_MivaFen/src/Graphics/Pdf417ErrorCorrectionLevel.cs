namespace MivaFen.Graphics
{
	/// <summary>
	/// PDF417 barcode error correction level.
	/// </summary>
	public enum Pdf417ErrorCorrectionLevel
	{
		/// <summary>
		/// Level 0, 2 code words. Detects up to 2 errors but cannot correct any errors.
		/// </summary>
		Level0 = 0,
		/// <summary>
		/// Level 1, 4 code words. Detects up to 4 errors but cannot correct any errors.
		/// </summary>
		Level1 = 1,
		/// <summary>
		/// Level 2, 8 code words. Detects up to 8 errors but cannot correct any errors.
		/// </summary>
		Level2 = 2,
		/// <summary>
		/// Level 3, 16 code words. Detects up to 16 errors but cannot correct any errors.
		/// </summary>
		Level3 = 3,
		/// <summary>
		/// Level 4, 32 code words. Corrects up to 3 errors and detects up to 32 errors.
		/// </summary>
		Level4 = 4,
		/// <summary>
		/// Level 5, 64 code words. Corrects up to 6 errors and detects up to 64 errors.
		/// </summary>
		Level5 = 5,
		/// <summary>
		/// Level 6, 128 code words, corrects up to 14 errors and detects up to 128 errors.
		/// </summary>
		Level6 = 6,
		/// <summary>
		/// Level 7, 256 code words, corrects up to 32 errors and detects up to 256 errors.
		/// </summary>
		Level7 = 7,
		/// <summary>
		/// Level 8, 512 code words, corrects up to 62 errors and detects up to 512 errors.
		/// </summary>
		Level8 = 8
	}
}
