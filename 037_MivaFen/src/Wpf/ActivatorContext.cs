/*
 * Builds and reads a binary tree of context bytes. ShowDatabase allocates 2^n nodes for n-bit
 * values. SearchPackage starts at node 1, appends one bit per level read through the byte at the
 * current node, then subtracts 2^n; bits 1,0,1 with n=3 give 13-8=5.
 */
namespace MivaFen.Wpf
{
	internal class ActivatorContext
	{
		public ActivatorContext()
		{
		}

		internal static BitmapInfo ShowDatabase(int urlPosition)
		{
			BitmapInfo runData = new BitmapInfo();

			int count = 1 << urlPosition;

			runData.urlPosition = urlPosition;

			runData.filterEnabled = new byte[count];

			return runData;
		}

		internal static int SearchPackage(BitmapInfo urlPosition, PackageOptions filterEnabled, ref int rootReason)
		{
			byte[] contextData = urlPosition.filterEnabled;

			int bitLen = urlPosition.urlPosition;

			int value = 1;

			for (int bitIndex = 0; bitIndex < bitLen; bitIndex++)
			{
				int bit = RegistryContext.ShowSymbol(filterEnabled, ref contextData[value]);

				value = value << 1 | bit;
			}

			value -= 1 << bitLen;

			rootReason = value;

			return 0;
		}
	}
}
