/*
 * Declares a single boolean test over a ConfigTable, an OtfFont and a SymbolLayout.
 */
namespace MivaFen.Xamarin.iOS
{
	using MivaFen.Graphics.Fonts.Otf;

	internal interface FunctionEditor
	{
		bool UncheckTemplate(ConfigTable sessionCount, OtfFont activePath, SymbolLayout filterInitialized);
	}
}
