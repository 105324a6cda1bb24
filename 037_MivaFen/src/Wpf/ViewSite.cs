/*
 * Numeric COS object built from a double; its RegisterImage override does nothing.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
	internal class ViewSite : PdfCosNumber
	{
		internal ViewSite(double value) : base(value)
		{
		}

		internal override void RegisterImage(ActionEventArgs writer, long objectNumber)
		{
		}
	}
}
