/*
 * A PdfCosNumber built from a double, with ViewActivator overridden to do nothing.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

#pragma warning disable 1591

namespace MivaFen.Win
{
	internal class PageList : PdfCosNumber
	{
		internal PageList(double dataSet) : base(dataSet) {}

		internal override void ViewActivator(ContextDictionary dataSet, long keywordsList)
		{
				
		}
	}
}
