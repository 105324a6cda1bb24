/*
 * Wraps entries of source.CleanPath.AllocateTextFile in XmlFileSettings, and a cast fails for
 * entries that are not AssemblyCollection.
 */
namespace MivaFen.Mono
{
	internal class Network : DeploymentHelper
	{
		private PluginInfo source;
		
		internal Network (PluginInfo source)
		{
			this.handlerID = 1;
			this.source = source;
			this.nodeInstance = true;
		}
		internal override TeltanexList AddOutline (int index)
		{
			return new XmlFileSettings ((AssemblyCollection)(object)this.source.CleanPath.AllocateTextFile[index]);
		}
	}
}
