/*
 * Wraps a double as a PDF number whose UpdateBuilder override is empty and does nothing.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
	internal class ActivatorInvoker : PdfCosNumber
	{
		internal ActivatorInvoker(double number)
			: base(number)
		{
		}

		internal override void UpdateBuilder(Assistant writer, long offset)
		{
		}
	}
}
