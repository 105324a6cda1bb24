/*
 * PageScope variant that resolves an index to the EditAction entry of its ComponentService's
 * connection, treats it as a FunctionList and wraps it in a FileCollection.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class PageDictionary : PageScope
	{
		private ComponentService parentFilter;

		internal PageDictionary( ComponentService updateOptions )
		{
			this.cancelID = 0;
			this.parentFilter = updateOptions;

			this.messageCount = false;
		}

		internal override ComponentSerializer CheckNode( int updateOptions )
		{
			return this.CheckNode( ( FunctionList ) this.parentFilter.PrintConnection.EditAction[ updateOptions ] );
		}

		internal ComponentSerializer CheckNode( FunctionList updateOptions )
		{
			return new FileCollection( updateOptions );
		}
	}
}
