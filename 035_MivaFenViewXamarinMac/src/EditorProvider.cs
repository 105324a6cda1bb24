using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Helper class for PdfColumnView.
	/// </summary>
	internal class EditorProvider
	{
		/// <summary>
		/// A plain pair of column and row tile positions.
		/// </summary>
		internal int x;
		internal int y;

		/// <summary>
		/// Creates new PdfPageColumnTilesPosition.
		/// </summary>
		internal EditorProvider(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
	}
}
