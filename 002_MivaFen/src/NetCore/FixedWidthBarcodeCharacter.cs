/*
 * Gives every pattern width 2n−1 for n entries, ignoring element values and wideRatio; a null
 * pattern has width 0.
 */
namespace MivaFen.NetCore
{
	internal class FixedWidthBarcodeCharacter : BarcodeCharacter {
		internal FixedWidthBarcodeCharacter() { }
		internal FixedWidthBarcodeCharacter(char symbol, int value, byte[] pattern) : 
			base(symbol, value, pattern){ }

		internal override double GetWidth(double wideRatio)
		{
			double width = 0;
			if (bars != null)
			{
				width = (2 * bars.Length - 1);
			}

			return width;
		}
	}
}
