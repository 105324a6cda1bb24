/*
 * Reads a record at the given offset and passes offset + 8 to the base. It stores the integer at
 * offset in reasonList and the integer at offset + 4 in both activeKeywords and childQuery.
 */
namespace MivaFen.Mono
{
	internal class StoreInfo : StreamScope
	{
		internal int activeKeywords;
		internal int childQuery;
		internal int reasonList;

		protected internal StoreInfo ( int generatorToken, byte[] userDataSet, int activeKeywords ) : base (
			generatorToken, userDataSet, activeKeywords, activeKeywords + 8 )
		{
			reasonList = ClientManager.AttachBookmark ( userDataSet , activeKeywords );
			this.activeKeywords = ClientManager.AttachBookmark ( userDataSet , activeKeywords + 4 );
			childQuery = ClientManager.AttachBookmark ( userDataSet , activeKeywords + 4 );
		}
	}
}
