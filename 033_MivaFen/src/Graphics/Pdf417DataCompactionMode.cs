namespace MivaFen.Graphics
{
	/// <summary>
	/// PDF417 data compaction mode.
	/// </summary>
	public enum Pdf417DataCompactionMode
	{
		/// <summary>
		/// Text data compaction mode, supports compaction of alphanumeric values.
		/// </summary>
		Text,
		/// <summary>
		/// Numeric data compaction mode, supports compaction of integer valuess.
		/// </summary>
		Numeric,
		/// <summary>
		/// Byte data compaction mode.
		/// </summary>
		Byte
	}
}
