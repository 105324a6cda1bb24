/*
 * A PdfCosName subclass that passes its string to the base constructor and overrides CloneGroup
 * with a body that does nothing.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
	internal class PdfCosNameImpl : PdfCosName
	{
		#region constructors

		internal PdfCosNameImpl(string wrapperPosition)
			: base(wrapperPosition)
		{
		}

		#endregion

        #region methods

        internal override void CloneGroup(SolutionInfo wrapperPosition, long managerHeader)
		{

		}

		#endregion
	}
}
