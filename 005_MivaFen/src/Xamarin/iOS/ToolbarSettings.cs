/*
 * Extends NodeEventArgs with two ActionQueue builders and two int properties.
 */
namespace MivaFen.Xamarin.iOS
{
	internal interface ToolbarSettings : NodeEventArgs
	{
		/// <summary>
		/// This hides the inherited AllocateLine, which has the same signature. One public method
		/// in an implementing class satisfies both declarations.
		/// </summary>
		MethodSet AllocateLine(int sessionCount, int activePath);

		/// <summary>
		/// InsertAssistant and PublishXmlFile share one signature: three ints, a MethodSet and an
		/// ActionQueue.
		/// </summary>
		ActionQueue InsertAssistant(int sessionCount, int activePath, int filterInitialized, MethodSet parentQuery, ActionQueue optionsCollection);

		ActionQueue PublishXmlFile(int sessionCount, int activePath, int filterInitialized, MethodSet parentQuery, ActionQueue optionsCollection);

		int IncreaseTemplate { get; }

		int CloseMethod { get; }
	}
}
