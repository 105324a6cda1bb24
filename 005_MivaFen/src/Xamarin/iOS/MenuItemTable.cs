/*
 * Base for tables of computed integers. BuildPage picks the subclass from the source's
 * urlInstance: 1 selects TeltanexContext and any other value ServerResolver. The subclass
 * constructor fills containerSet, which SplitBookmark indexes directly.
 */
namespace MivaFen.Xamarin.iOS
{
    internal abstract class MenuItemTable : ActivatorLayout
	{
		#region Methods

		internal static MenuItemTable BuildPage(DomainTree nodeInitialized, int nextData, int childId)
		{
			if (nodeInitialized.urlInstance == 1)
				return new TeltanexContext(nodeInitialized, nextData, childId);
			else
				return new ServerResolver(nodeInitialized, nextData, childId);
		}

		internal int SplitBookmark(int nodeInitialized) { return containerSet[nodeInitialized]; }

		#endregion

		#region Properties

		internal int sessionLength;
		internal int[] containerSet;

		#endregion

		#region Constructors

		/// <summary>
		/// Builds a table with no source, and the ActivatorLayout count gets the same value as the
		/// array size.
		/// </summary>
		protected internal MenuItemTable(int nodeInitialized, int nextData)
            :base(null, nodeInitialized)		
        {
			containerSet = new int[nodeInitialized];
			sessionLength = nextData;
		}

		/// <summary>
		/// sessionLength holds the scale that both subclasses multiply each computed value by.
		/// </summary>
		protected internal MenuItemTable(DomainTree nodeInitialized, int nextData, int childId)
            : base(nodeInitialized, nextData)		
        {
            sessionLength = childId;
			containerSet = new int[nextData];
		}

		#endregion
	}

}
