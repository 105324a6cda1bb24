/*
 * A PdfCosNumber subtype whose CloseNetwork override does nothing, so serializing an instance
 * produces no output.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
	class BitmapDictionary : PdfCosNumber
	{
		internal BitmapDictionary (double value) : base (value)
		{
		}

		internal override void CloseNetwork (PageList serializer, long position)
		{
		}
	}
}
