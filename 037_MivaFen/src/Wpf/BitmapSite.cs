/*
 * Defines an internal enum valued zero to four, where firstId and parentFilter both equal 4.
 */
namespace MivaFen.Wpf
	{
	internal enum BitmapSite
	{
	valuesEnabled = 0,
	optionsCollection = 1,
	currentMessage = 2,
	currentLog =3,
	firstId = 4,
	parentFilter = 4
	}
}
