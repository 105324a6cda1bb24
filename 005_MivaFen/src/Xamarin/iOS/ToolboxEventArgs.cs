/*
 * Base matcher whose two virtual checks both report no match; subclasses such as ViewTree override
 * them.
 */
namespace MivaFen.Xamarin.iOS
{
	using MivaFen;
	using MivaFen.Rendering;

	internal class ToolboxEventArgs : DialogSerializer
	{
		public ToolboxEventArgs ()
		{
		}

		public virtual bool QuoteTemplate (BookmarkOptions uriCollection)
		{
			return false;
		}

		public virtual bool OpenStream (DomainConverter uriCollection)
		{
			return false;
		}
	}
}
