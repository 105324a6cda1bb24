/*
 * Declares two yes-or-no checks, one on a ComponentCollection and one on an IconList.
 */
namespace MivaFen.Xamarin.iOS
{
	internal interface DialogStack
	{
		bool EditAspect(ComponentCollection nodeInitialized);

		bool DeleteAddin(IconList nodeInitialized);
	}
}
