/*
 * Exposes a protected flag and integer as read-only properties, so only derived classes can change
 * them.
 */
namespace MivaFen.Win
{
	internal class ProjectLoader
	{
		protected bool activeLock;
		protected int caption;

		public ProjectLoader()
		{
		}

		internal bool RemoveFunction
		{
			get
			{
				return this.activeLock;
			}
		}

		internal int FindFunction
		{
			get
			{
				return this.caption;
			}
		}
	}
}
