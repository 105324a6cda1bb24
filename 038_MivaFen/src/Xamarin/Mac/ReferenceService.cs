/*
 * Derives from PackageHelper and declares only an empty public constructor.
 */
using MivaFen;
using MivaFen.Interactive.AcroForms;
using MivaFen.Operations;
using MivaFen.Zoo;

namespace MivaFen.Xamarin.Mac
{
	internal partial class ReferenceService : PackageHelper
	{
		public ReferenceService()
		{
		}
	}
}
