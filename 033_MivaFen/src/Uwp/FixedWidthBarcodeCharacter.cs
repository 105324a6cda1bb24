/*
 * A barcode character whose width ignores the ratio and the stored widths: n elements measure
 * 2n−1, so three bars give 5, and null bars give 0.
 */
namespace MivaFen.Uwp
{
	internal class FixedWidthBarcodeCharacter : BarcodeCharacter
	{
		#region Constructor
		internal FixedWidthBarcodeCharacter()
		{
		}

		internal FixedWidthBarcodeCharacter(char character, int value, byte[] bars) : base(character, value, bars)
		{
		}
		#endregion

		#region Overriden methods
		internal override double GetWidth(double ratio)
		{
			double rawDataWidth = 0;

			if (bars != null)
				rawDataWidth = ((2 * bars.Length) - 1);

			return rawDataWidth;
		}
		#endregion
	}
}
