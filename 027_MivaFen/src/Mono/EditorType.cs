/*
 * Reads a record at the given offset and passes offset + 8 to the base as its second position. It
 * fills two integers from offset and offset + 4, and two FunctionContext values plus one integer
 * from offset + 4 and offset + 12.
 */
namespace MivaFen.Mono
{
	internal class EditorType : StreamScope
	{
		internal FunctionContext handlerEnabled;
		internal FunctionContext nextColor;
		internal int childVersion;
		internal int activeKeywords;
		internal int reasonList;

		protected internal EditorType ( int generatorToken, byte[] userDataSet, int activeKeywords ) : 
			base ( generatorToken , userDataSet , activeKeywords, activeKeywords + 8 )
		{
			reasonList = ClientManager.AttachBookmark ( userDataSet, activeKeywords );
			this.activeKeywords = ClientManager.AttachBookmark ( userDataSet, activeKeywords + 4 );
			handlerEnabled = ClientManager.NavigateOptions ( userDataSet, activeKeywords + 4 );
			nextColor = ClientManager.NavigateOptions ( userDataSet, activeKeywords + 12 );
			childVersion = ClientManager.AttachBookmark ( userDataSet, activeKeywords + 12 );
		}
	}
}
