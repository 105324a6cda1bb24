/*
 * Sets up a Builder-based GroupContext. HideTreeNode fills two slots of the lastColor array with
 * Int64-keyed DatabaseType dictionaries. DeployRegistry picks between two HideSolution values by
 * the Builder's SearchConnection flag.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
	internal class IconSite : GroupContext
	{
		internal IconSite(Builder firstContainer, BookmarkStack activeAddress)
				: base(firstContainer, activeAddress)
		{
		}

		internal override int JoinFile => PaneScopeAspectDesigner.HideSolution(13976);

		protected override void HideTreeNode()
		{
			lastColor = new Dictionary<Int64, DatabaseType>[PaneScopeAspectDesigner.HideSolution(13980)];
			// Both indices must lie below the array length set above, else the store throws
			// IndexOutOfRangeException.
			lastColor[PaneScopeAspectDesigner.HideSolution(13984)] = new Dictionary<Int64, DatabaseType>();
			lastColor[PaneScopeAspectDesigner.HideSolution(13988)] = new Dictionary<Int64, DatabaseType>();
		}

		internal override int DeployRegistry()
		{
			// If reasonInstance is not a Builder, the cast yields null and reading
			// SearchConnection throws.
			Builder issue = reasonInstance as Builder;
			return issue.SearchConnection ? PaneScopeAspectDesigner.HideSolution(13996) : PaneScopeAspectDesigner.HideSolution(13992);
		}
	}
}
