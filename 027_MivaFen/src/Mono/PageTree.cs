/*
 * A named COS object whose ViewAssembly override writes no output.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
	internal class PageTree : PdfCosName
	{
		internal PageTree(string categoryList)
		: base(categoryList)
		{
		}

		internal override void ViewAssembly(BitmapEventArgs categoryList, long parentValues)
		{
		}
	}
}
