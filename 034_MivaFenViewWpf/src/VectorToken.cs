/*
 * Holds the provider given at construction, exposed read-only, alongside one settable object slot
 * of any type.
 */
namespace MivaFen.View.Wpf
{
	internal class VectorToken
	{
		protected PaneProvider colorHeader;

		protected object propStoreAvailable;

		internal PaneProvider SearchAspect => colorHeader;

		internal object DisconnectPage
		{
			get
			{
				return propStoreAvailable;
			}
			set
			{
				propStoreAvailable = value;
			}
		}

		internal VectorToken(PaneProvider provider)
		{
			colorHeader = provider;
		}
	}
}
