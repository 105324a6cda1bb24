/*
 * Holds two shared StoreLoader instances, one built with false and one with true, returned by
 * CopyPartition and TestFile.
 */
namespace MivaFen.Mono
{
	internal class PaneAttribute : StoreLoader
	{
		private static PaneAttribute nodeCache = new PaneAttribute(false);

		internal PaneAttribute(bool categoryList)
		: base(categoryList)
		{
		}

		private static PaneAttribute variableID = new PaneAttribute(true);

		internal static PaneAttribute CopyPartition
		{
			get
			{
				return nodeCache;
			}
		}

		internal static PaneAttribute TestFile
		{
			get
			{
				return variableID;
			}
		}
	}
}
