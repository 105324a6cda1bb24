/*
 * Renders the path collected by a PathEditor. After FindProcess it resets the scanline with two of
 * the accumulator's values, then pulls rows from PublishVector until none remain. DeleteControl
 * passes each row straight to a MenuService, while SelectConnection passes each span through an
 * AssemblyConverter that fills the shared int buffer first.
 */
namespace MivaFen.Render.Win
{	
	internal class ToolbarOptions
	{
		internal ToolbarOptions(int[] namesList)
		{
			this.namesList = namesList;
		}
		
		internal void DeleteControl(PathEditor namesList, QueueDictionary nextUri, MenuService nameInstance, bool lineHeader, double outputID)
		{
			if (namesList.FindProcess())
			{
				nextUri.CheckSelection(namesList.childWindow.outputID, namesList.childWindow.activeVariable, null);
				// Each true result leaves one row in nextUri.
				while (namesList.PublishVector(nextUri, lineHeader, outputID))
				{
					nameInstance.SearchContext(nextUri);
				}
			}
		}
		
		internal void SelectConnection(PathEditor namesList, QueueDictionary nextUri, MenuService nameInstance, AssemblyConverter lineHeader)
		{
			if (namesList.FindProcess())
			{
				nextUri.CheckSelection(namesList.childWindow.outputID, namesList.childWindow.activeVariable, null);
				lineHeader.NavigateBuilder();
				// Coverage here is never forced to 0 or 255 and uses scale 1.0.
				while (namesList.PublishVector(nextUri, false, 1.0))
				{
					this.JoinIcon(nextUri, nameInstance, lineHeader);
				}
			}
		}
		
		internal void JoinIcon(QueueDictionary namesList, MenuService nextUri, AssemblyConverter nameInstance)
		{
			int addDomain = namesList.AddDomain;
			int i = namesList.UpdateTreeNode();
			for (int j = 1; j <= i; j++)
			{
				SolutionHelper solutionHelper = namesList.filterCollection[j];
				// For every span, the converter gets the buffer at offset 0 with the span's x, the
				// row and the span's second value, and the same buffer then goes to Allocate, so
				// every span reuses the start of the buffer.
				nameInstance.SaveEmulator(this.namesList, 0, solutionHelper.namesList, addDomain, solutionHelper.nextUri);
				nextUri.Allocate(solutionHelper.namesList, addDomain, solutionHelper.nextUri, this.namesList, 0, namesList.pathInitialized, solutionHelper.nameInstance);
			}
		}
		
		internal int[] namesList;
	}
}
