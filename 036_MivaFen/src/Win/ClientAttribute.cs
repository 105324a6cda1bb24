/*
 * Named integer codes: three category values 0 to 2, and a padding option of 0.
 */
namespace MivaFen.Win
{
	internal class ClientAttribute
	{
		internal const int CategoryImported = 0;
		internal const int CategoryDigitRight = 1;
		internal const int CategoryDigitLeft = 2;
		internal const int IgnorePaddingTop = 0;
	}
}
