/*
 * Base for records that begin with a PackageInvoker header. Join reads the header and uses its
 * UpdateSolution value, 1 to 5, to choose which subtype parses the rest. It then attaches the
 * header to the result.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	internal class ResourceCollection : OtfTable
	{
		protected PackageInvoker syncObjectCount;

		internal ResourceCollection()
		{
		}

		internal PackageInvoker GenerateBookmark
		{
			get
			{
				return syncObjectCount;
			}
		}

		internal static ResourceCollection Join(Stream activeCategory, uint nextLine)
		{
			ResourceCollection a = null;
			PackageInvoker b = PackageInvoker.Join(activeCategory, 0);

			switch (b.UpdateSolution)
			{
				case 1:
					a = DomainType.Join(activeCategory, nextLine);
					break;
				case 2:
					a = ControlTree.Join(activeCategory);
					break;
				case 3:
					a = IconManager.Join(activeCategory, nextLine);
					break;
				case 4:
					a = MemoryLayout.Join(activeCategory);
					break;
				case 5:
					a = SolutionService.Join(activeCategory);
					break;
			}

			// For any other UpdateSolution value, a stays null, the header is dropped and null is
			// returned, so callers must check the result.
			if (a != null)
			{
				a.syncObjectCount = b;
			}

			return a;
		}

		/// <summary>
		/// Subtypes that do not override this add nothing, so TestServer's offset is just the
		/// header's QuoteIcon.
		/// </summary>
		internal virtual uint PublishConnection(ushort activeCategory, ushort nextLine)
		{
			return 0;
		}
	}
}
