namespace Mivoza.Graphics.Wpf.Gdi
{
	/// <summary>
	/// One shading vertex: the position after the matrix transform, then red, green and blue in the
	/// range 0 to 1.
	/// </summary>
	internal class ActionEventArgs
	{
		internal double nextValues;

		internal double messageSet;

		internal double lineCount;

		internal double optionsToken;

		internal double nameInstance;
	}
}
