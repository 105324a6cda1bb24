/*
 * Three-entry ActionLayout, built only through ClearStub. Its RemoveProject of 1 is what
 * ViewDesigner requires when an image has three components.
 */
namespace MivaFen.Uwp
{
	internal class ViewCollection : ActionLayout
	{
		/// <summary>
		/// Passes all six entries through, so the base class fills slots 0, 1 and 2 of both arrays.
		/// </summary>
		protected internal ViewCollection(TreeNodeSite versionID, TreeNodeSite lastData, TreeNodeSite colorInitialized, TextFileEditor reasonHeader, TextFileEditor currentData, TextFileEditor pathInstance)
			: base(versionID, lastData, colorInitialized, reasonHeader, currentData, pathInstance)
		{
		}

		internal override int RemoveProject
		{
			get
			{
				return 1;
			}
		}

		internal static ActionLayout ClearStub(TreeNodeSite versionID, TreeNodeSite lastData, TreeNodeSite colorInitialized, TextFileEditor reasonHeader, TextFileEditor currentData, TextFileEditor pathInstance)
		{
			return new ViewCollection(versionID, lastData, colorInitialized, reasonHeader, currentData, pathInstance);
		}
	}
}
