namespace MivaFen.Graphics
{
	/// <summary>
	/// Specified data encoding used in Data Matrix 
	/// </summary>
	public enum DataMatrixEncoding
	{
		/// <summary>
		/// Automatically select encoding format.
		/// </summary>
		Auto = 0,
		/// <summary>
		/// ASCII encoding - each character is encoded using one byte.
		/// </summary>
		ASCII = 1,
		/// <summary>
		/// 8-bit encoding - each character is encoded using one byte.
		/// </summary>
		Base256 = 2,
		/// <summary>
		/// Numeric encoding - each two digits are encoded using one byte.
		/// </summary>
		Numeric = 3
	}
}
