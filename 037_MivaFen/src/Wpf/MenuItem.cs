/*
 * Base for lookup objects. It holds a ServerType in managerInitialized for subclasses to set, and
 * each of its virtual methods returns false until overridden.
 */
namespace MivaFen.Wpf
{
	class MenuItem
	{
		protected ServerType managerInitialized;

		public MenuItem()
		{
		}

		internal ServerType ShowCondition
		{
			get
			{
				return this.managerInitialized;
			}
		}

		internal virtual bool ProcessSelection(NetworkTable context)
		{
			return false;
		}

		internal virtual bool SortAddin(RegistryEventArgs context)
		{
			return false;
		}

		internal virtual bool CopyAddin(int glyphId)
		{
			return false;
		}
	}
}
