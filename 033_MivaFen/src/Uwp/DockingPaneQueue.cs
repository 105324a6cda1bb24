/*
 * Walks the first CopyPane entries of a DialogList; for each entry whose SortProject() holds, it
 * stamps CopyPane with 9 or 8 and sets bit 24 of childUri. Both return paths give false.
 */
namespace MivaFen.Uwp
{
	internal class DockingPaneQueue : ActivatorManager
	{
		#region DockingPaneQueue
		public DockingPaneQueue()
		{
		} 
		#endregion

		#region Methods
		public bool ResolveSymbol(DiskFactory keywordsToken, MivaFen.Graphics.Fonts.Otf.OtfFont idInitialized, DialogList pathAvailable)
		{
			if (!((ToolboxCollection)keywordsToken.PublishTemplate).GenerateServer) return false;

			int contentResult = pathAvailable.CopyPane;

			DatabaseManager[] statusMap = pathAvailable.CheckNode;

			for (int index = 0; index < contentResult; index++)
			{
				if (statusMap[index].SortProject())
				{
					int symbolFor = statusMap[index].AttachSelection();

					// An odd result gives 9 and an even one gives 8, so 3 gives 9 and 4 gives 8.
					statusMap[index].CopyPane = (byte)((symbolFor % 2) != 0 ? 9 : 8);

					pathAvailable.childUri |= 1 << 24;
				}
			}

			return false;
		} 
		#endregion
	}
}
