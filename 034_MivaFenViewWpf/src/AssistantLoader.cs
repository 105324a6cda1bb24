/*
 * Holds the ConfigCollection it was built with, read-only, plus an object slot that can be read
 * and replaced at any time.
 */
namespace MivaFen.View.Wpf
{
	internal class AssistantLoader
	{
		protected ConfigCollection activeNode;

		protected object conflictObject;

		internal ConfigCollection UnregisterBuilder => activeNode;

		internal object DisablePackage
		{
			get
			{
				return conflictObject;
			}
			set
			{
				conflictObject = value;
			}
		}

		internal AssistantLoader(ConfigCollection viewItem)
		{
			activeNode = viewItem;
		}
	}
}
