/*
 * A plain data holder with two ints, a PdfTextDirection and an int array, and no behaviour.
 */
namespace MivaFen.Xamarin.Mac 
{
	internal class StreamHelper 
	{
#pragma warning disable 0169, 0649
		internal int addressInstance;

		internal int queryHeader;

		internal MivaFen.Graphics.Text.PdfTextDirection currentCategory;

		internal int[] urlHandle;
#pragma warning restore 0169, 0649
	}
}
