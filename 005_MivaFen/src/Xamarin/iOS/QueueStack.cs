/*
 * Plain holder of two integers, a text direction and an int array.
 */
using MivaFen.Graphics.Text;
namespace MivaFen.Xamarin.iOS
{
	internal class QueueStack
	{
		internal int previousOutput;

		internal int activeLock;

		internal PdfTextDirection lastNames;

		internal int[] firstColor;
	}
}
