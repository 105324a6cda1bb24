/*
 * A SolutionManager subclass with no state of its own that forwards both overridden calls
 * unchanged to the inherited userDataID.
 */
namespace MivaFen.Mono
{
	internal class DatabaseLoader : SolutionManager
	{
		protected internal DatabaseLoader(BookmarkResolver wrapper, ConfigStack pathEnabled)
			: base(wrapper, pathEnabled)
		{
		}
		
		/// <summary>
		/// Factory that builds a DatabaseLoader around wrapper and returns it as a
		/// BookmarkResolver.
		/// </summary>
		internal static BookmarkResolver ExitOutline(BookmarkResolver wrapper, ConfigStack pathEnabled)
		{
			return new DatabaseLoader(wrapper, pathEnabled);
		}
		
		/// <summary>
		/// Returns userDataID's result as is.
		/// </summary>
		internal override WindowHelper EditBuilder(WindowHelper wrapper, int pathEnabled)
		{
			return userDataID.EditBuilder(wrapper, pathEnabled);
		}
		
		internal override WindowHelper LoadContext(WindowHelper wrapper, int pathEnabled)
		{
			return userDataID.LoadContext(wrapper, pathEnabled);
		}
	}
}
