/*
 * PageScope variant whose CheckNode takes the EditAction entry at the given index from the
 * SelectionInfo's connection and wraps it in BuilderSettings.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class AssistantToken : PageScope
	{
		private SelectionInfo activeOptions;

		internal AssistantToken( SelectionInfo updateOptions )
		{
			this.cancelID = 1;
			this.activeOptions = updateOptions;

			this.messageCount = true;
		}

		internal override ComponentSerializer CheckNode( int updateOptions )
		{
			return new BuilderSettings( ( MethodService ) this.activeOptions.PrintConnection.EditAction[ updateOptions ] );
		}
	}
}
