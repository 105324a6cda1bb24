namespace MivaFen.Win
{
	/// <summary>
	/// Delegate type for a function that maps one byte array to another.
	/// </summary>
	internal delegate byte[] ServerOptions(byte[] scanLine);
}
