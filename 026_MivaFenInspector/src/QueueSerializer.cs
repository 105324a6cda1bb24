/*
 * A FileConverter-based PluginType whose DisposeDirectory returns HideSolution(14024) when
 * reasonInstance.OpenDeployment.LoadAspect is true and HideSolution(14020) otherwise.
 */
namespace MivaFen.Inspector
{
	internal class QueueSerializer : PluginType
	{
		internal QueueSerializer(FileConverter firstContainer, BookmarkStack activeAddress)
				: base(firstContainer, activeAddress)
		{
		}

		protected override int DisposeDirectory()
		{
			return reasonInstance.OpenDeployment.LoadAspect ? PaneScopeAspectDesigner.HideSolution(14024) : PaneScopeAspectDesigner.HideSolution(14020);
		}
	}
}
