/*
 * Holds one record pairing a BookmarkInvoker value with a ToolbarService, both filled in by
 * ConfigTable after parsing; ToString shows only the BookmarkInvoker value.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	internal class StoreContext : OtfTable
	{
		internal StoreContext() {}

		private BookmarkInvoker childNode;
		internal BookmarkInvoker RemoveStore
		{
			get
			{
				return childNode;
			}
			set
			{
				childNode = value;
			}
		}

		private ToolbarService namesToken;
		internal ToolbarService UncheckEditor
		{
			get
			{
				return namesToken;
			}
			set
			{
				namesToken = value;
			}
		}

		public override string ToString()
		{
			return childNode.ToString();
		}
	}
}
