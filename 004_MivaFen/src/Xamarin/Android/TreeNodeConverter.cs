/*
 * Gives this part of the partial converter class an empty public parameterless constructor.
 */
namespace MivaFen.Xamarin.Android
{
	internal partial class TreeNodeConverter
	{
		public TreeNodeConverter()
		{
			
		}
	}
}
