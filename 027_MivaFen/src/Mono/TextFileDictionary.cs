/*
 * Extends DirectorySite's parsing with three more 4-byte integers read at offset + 8, + 12 and +
 * 16, each stored widened into a long field.
 */
namespace MivaFen.Mono
{
	internal class TextFileDictionary : DirectorySite
	{
		internal long firstPath;
		internal long currentVersion;
		internal long activeWrapper;

		protected internal TextFileDictionary ( int generatorToken , byte[] userDataSet , int activeKeywords , int reasonList ) 
			: base ( generatorToken , userDataSet , activeKeywords , reasonList )
		{
			activeWrapper = ClientManager.AttachBookmark ( userDataSet , activeKeywords + 8 );
			currentVersion = ClientManager.AttachBookmark ( userDataSet , activeKeywords + 12 );
			firstPath = ClientManager.AttachBookmark ( userDataSet , activeKeywords + 16 );
		}
	}
}
