/*
 * Wraps an EditorProvider as a MenuType, compares instances by their EditBuilder and copies itself
 * through that same provider.
 */
namespace MivaFen.Inspector
{
	public class ToolboxLoader : MenuType
	{
		public ToolboxLoader(EditorProvider lineAvailable)
		:base(lineAvailable)
		{
		}

		public override bool Equals(object obj)
		{
			ToolboxLoader toolboxLoader = obj as ToolboxLoader;
			bool result;
			if (toolboxLoader == null)
			{
				result = false;
			}
			else
			{
				// Two loaders match when their EditBuilder values compare equal with ==.
				if (this.EditBuilder == toolboxLoader.EditBuilder == false)
				{
					result = false;
				}
				else
				{
					result = true;
				}
			}
			return result;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		internal override int PublishReference(double[] lineAvailable, int managerInitialized)
		{
			// Returns the same constant whatever its arguments.
			return 4372823;
		}

		public override MenuType DetachStore()
		{
			return new ToolboxLoader(this.EditBuilder as EditorProvider);
		}
	}
}
