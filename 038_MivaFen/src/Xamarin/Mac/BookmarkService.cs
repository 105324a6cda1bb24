/*
 * Reads a table header of four values, the last of which is a count. It then reads that many
 * OptionsProvider records back to back from the current position. Each OptionsProvider in turn
 * reads its own list of WindowToken pairs, so the whole structure is consumed in one forward pass.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class BookmarkService : OtfTable
	{
		private ushort addressInstance;

		private ushort queryHeader;

		private ushort currentCategory;

		private ushort urlHandle;

		private OptionsProvider[] lockHeader;

		internal BookmarkService()
		{
			tag = 1635148146u;
		}

		internal ushort SearchPane
		{
			get
			{
				return addressInstance;
			}
			set
			{
				addressInstance = value;
			}
		}

		internal ushort ExtractOptions
		{
			get
			{
				return queryHeader;
			}
			set
			{
				queryHeader = value;
			}
		}

		internal ushort DisposeToolbar
		{
			get
			{
				return currentCategory;
			}
			set
			{
				currentCategory = value;
			}
		}

		internal ushort UpdateBookmark
		{
			get
			{
				return urlHandle;
			}
			set
			{
				urlHandle = value;
			}
		}

		internal OptionsProvider[] ReduceReference
		{
			get
			{
				return lockHeader;
			}
			set
			{
				lockHeader = value;
			}
		}

		internal static BookmarkService BuildComponent(Stream addressInstance, uint queryHeader)
		{
			BookmarkService bookmarkService = new BookmarkService();
			if (queryHeader > 0)
			{
				bookmarkService.IsValid = addressInstance.Position + queryHeader <= addressInstance.Length;
			}
			bookmarkService.addressInstance = BuildStream(addressInstance, ref bookmarkService.isValid);
			bookmarkService.queryHeader = BuildStream(addressInstance, ref bookmarkService.isValid);
			bookmarkService.currentCategory = BuildStream(addressInstance, ref bookmarkService.isValid);
			bookmarkService.urlHandle = BuildStream(addressInstance, ref bookmarkService.isValid);
			// The fourth header value sizes the record array, and the records follow the header
			// immediately, with no seek.
			bookmarkService.lockHeader = new OptionsProvider[bookmarkService.urlHandle];
			for (int i = 0; i < bookmarkService.urlHandle; i++)
			{
				bookmarkService.lockHeader[i] = OptionsProvider.BuildComponent(addressInstance, 0);
			}
			return bookmarkService;
		}
	}
}
