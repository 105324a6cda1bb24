/*
 * Looks the current item up in ViewNetwork, applies one DeploymentHelper to the current OpenPane
 * entry through PluginDesigner.OrderNetwork, and moves SearchDatabase past the item. LoadDatabase
 * picks the source: 1 uses the single ProcessResource of the object seen as QueueStream, and 2
 * uses OpenCondition[index] of the object seen as EditorLayout. Any other value, or an index
 * outside OpenCondition, returns false without advancing.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class MemorySet : DiskStream
	{
		private ProjectQueue activeOptions;

		internal MemorySet(ProjectQueue activeOptions)
			: base(TreeNodeService.ClearVector(82987))
		{
			this.activeOptions = activeOptions;
		}

		public override bool CheckNode(SelectionEditor activeOptions)
		{
			FormScope pageEditor = activeOptions.DetachQueue;
			int index = this.activeOptions.ViewNetwork.IncreaseDrive(pageEditor.FreeAddin().ClearBookmark);
			if (index == -1)
			{
				return false;
			}
			if (this.activeOptions.LoadDatabase == 1)
			{
				return this.PrintXmlFile(activeOptions);
			}
			if (this.activeOptions.LoadDatabase == 2)
			{
				return this.ClearBookmark(activeOptions, index);
			}
			return false;
		}

		private bool PrintXmlFile(SelectionEditor activeOptions)
		{
			FormScope pageEditor = activeOptions.DetachQueue;
			DeploymentHelper ownerChannel = ((QueueStream)(object)this.activeOptions).ProcessResource;
			bool applied = PluginDesigner.OrderNetwork(activeOptions, ownerChannel, pageEditor.OpenPane[pageEditor.SearchDatabase]);
			FormScope formScope = pageEditor;
			int searchDatabase = pageEditor.SearchDatabase;
			formScope.SearchDatabase = searchDatabase + 1;
			return true;
		}

		private bool ClearBookmark(SelectionEditor activeOptions, int parentFilter)
		{
			FormScope pageEditor = activeOptions.DetachQueue;
			// The same object is cast to EditorLayout here; a type mismatch throws
			// InvalidCastException.
			EditorLayout layout = (EditorLayout)(object)this.activeOptions;
			if (parentFilter >= layout.OpenCondition.Length)
			{
				return false;
			}
			DeploymentHelper ownerChannel = layout.OpenCondition[parentFilter];
			bool applied = PluginDesigner.OrderNetwork(activeOptions, ownerChannel, pageEditor.OpenPane[pageEditor.SearchDatabase]);
			FormScope formScope = pageEditor;
			int searchDatabase = pageEditor.SearchDatabase;
			formScope.SearchDatabase = searchDatabase + 1;
			return true;
		}
	}
}
