/*
 * Holds a set of assembly-internal numeric fields and arrays behind an empty constructor; the code
 * here neither reads nor writes them.
 */
namespace MivaFen.Render.Uwp
{
	internal class ClientProvider
	{
		internal double[] activeCategory;
		internal double[] nextLine;
		internal double[] manager;
		internal double[] idToken;
		internal double userDataToken;
		internal int lastReason;
		internal int captionMap;
		internal int idAvailable;
		internal int managerHandle;
		internal double[] generatorHeader;
		internal double[] lockToken;
		internal double userDataLength;
		internal double captionLength;
		internal int messageCount;
		internal int childOutput;
		internal double pathID;
		internal int childCaption;
		internal uint lineCollection;
		internal int propStoreInstance;
		internal int nextLock;
		/// <summary>
		/// Assigns nothing, so every array field starts null and every number starts at zero until
		/// other code fills them.
		/// </summary>
		internal ClientProvider()
		{
		}
	}
}
