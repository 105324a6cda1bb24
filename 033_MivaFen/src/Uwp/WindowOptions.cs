/*
 * Base encoding that maps nothing: lookups return -1 or null, encoding returns null or 0, and
 * updates are ignored. Subclasses override the members they support, such as the code-to-text
 * lookups.
 */
using MivaFen.Core.Encodings;

namespace MivaFen.Uwp
{
	internal class WindowOptions : PdfEncoding
	{
		public WindowOptions()
		{
		}

		internal override void UpdateFile(int activeCategory, string nextLine)
		{
			
		}

		internal override int QuoteResource(char activeCategory)
		{
			return -1;
		}

		internal override char[] BatchBuildComponent(int activeCategory)
		{
			return null;
		}

		internal override byte[] OrderPage(string activeCategory)
		{
			return null;
		}

		internal override int OrderPage(string activeCategory, byte[] nextLine, int manager)
		{
			return 0;
		}

		internal override string SearchPlugin(byte[] activeCategory, int nextLine, int manager)
		{
			return null;
		}
	}
}
