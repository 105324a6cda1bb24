/*
 * A BitmapAttribute whose CloneStore ignores charSize and returns 2*queryID.Length - 1 (length 3
 * gives 5), or 0 when queryID is null.
 */
using MivaFen.Win;

namespace MivaFen.Win
{
	internal class BitmapSettings : BitmapAttribute
	{
		internal BitmapSettings()
				:base()
		{

		}
		
		internal BitmapSettings(char character, int length, byte[] characters)
				: base(character, length, characters)
		{
		}
		
		internal override double CloneStore (double charSize)
		{
				double extent = 0;
				if (queryID != null) {
						extent = 2*queryID.Length - 1;
				}
				return extent;
		}
	}
}
