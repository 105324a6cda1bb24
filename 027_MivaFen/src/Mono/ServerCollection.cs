/*
 * Reads a record at the given offset and passes offset + 8 to the base. It fills reasonList from
 * the integer at offset and fills both other fields from the integer at offset + 4.
 */
namespace MivaFen.Mono
{
	internal class ServerCollection : StreamScope
	{
		internal int categoryPosition;
		internal int activeKeywords;
		internal int reasonList;

		protected internal ServerCollection ( int generatorToken, byte[] userDataSet, int activeKeywords ) : base (
			generatorToken, userDataSet, activeKeywords, activeKeywords + 8 )
		{
			reasonList = ClientManager.AttachBookmark ( userDataSet , activeKeywords );
			this.activeKeywords = ClientManager.AttachBookmark ( userDataSet , activeKeywords + 4 );
			categoryPosition = ClientManager.AttachBookmark ( userDataSet , activeKeywords + 4 );
		}
	}
}
