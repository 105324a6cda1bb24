/*
 * Mutable state of the MenuItemTable decoder: registers, bit counter, buffered input word and read
 * position.
 */
namespace MivaFen.Uwp
{
  internal class XmlFileResolver
{
    internal uint activeCategory;
		internal int nextLine;
		internal int manager;
		internal uint idToken;
		internal int userDataToken;
		internal byte[] lastReason;
		internal int captionMap;
		public XmlFileResolver()
		{
		}
	}
}
