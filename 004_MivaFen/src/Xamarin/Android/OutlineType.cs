/*
 * Declares part of an internal partial class whose public parameterless constructor does nothing.
 */
namespace MivaFen.Xamarin.Android
{
	#region internal

	internal partial class OutlineType
	{
		public OutlineType()
		{
		}
	}
	#endregion
}
