/*
 * Only two shared instances exist, and the private constructor blocks any others.
 */
namespace MivaFen.Uwp
{
	internal sealed class ViewLoader
	{
		private ViewLoader()
		{

		}

		internal static readonly ViewLoader captionPosition = new ViewLoader();
		internal static readonly ViewLoader syncObject = new ViewLoader();
	}
}
