/*
 * Keeps seven integer constants and two static string tables, each filled with 25 strings that
 * PluginQueue.DeployAspect returns for the given numbers. The tables are built once, when the
 * type's static fields are initialized, and their first two entries come from the same calls. The
 * instance constructor does nothing, so every value the class holds is static.
 */
namespace MivaFen.Win
{
	internal class ProjectEditor
	{
		internal const int versionAvailable = -1;
		internal const int generator = 63;
		internal const int parentCaption = -1;
		internal const int handlerEnabled = 61;
		internal const int urlInitialized = 125;
		internal const int colorDisposed = 8205;
		internal const int dataInitialized = 8204;



		/// <summary>
		/// The numbers rise by 9 from 82661 to 82877, one call per entry; an exception from any
		/// call surfaces as a TypeInitializationException when the type is first used.
		/// </summary>
		internal static string[] firstAddress = new string[]
		{ 
			PluginQueue.DeployAspect(82661),
			PluginQueue.DeployAspect(82670),
			PluginQueue.DeployAspect(82679),
			PluginQueue.DeployAspect(82688),
			PluginQueue.DeployAspect(82697),
			PluginQueue.DeployAspect(82706),
			PluginQueue.DeployAspect(82715),
			PluginQueue.DeployAspect(82724),
			PluginQueue.DeployAspect(82733),
			PluginQueue.DeployAspect(82742),
			PluginQueue.DeployAspect(82751),
			PluginQueue.DeployAspect(82760),
			PluginQueue.DeployAspect(82769),
			PluginQueue.DeployAspect(82778),
			PluginQueue.DeployAspect(82787),
			PluginQueue.DeployAspect(82796),
			PluginQueue.DeployAspect(82805),
			PluginQueue.DeployAspect(82814),
			PluginQueue.DeployAspect(82823),
			PluginQueue.DeployAspect(82832),
			PluginQueue.DeployAspect(82841),
			PluginQueue.DeployAspect(82850),
			PluginQueue.DeployAspect(82859),
			PluginQueue.DeployAspect(82868),
			PluginQueue.DeployAspect(82877),
		};


		/// <summary>
		/// Same length as firstAddress, so an index valid in one table is valid in the other.
		/// </summary>
		internal static string[] urlPosition = new string[]
		{ 
			PluginQueue.DeployAspect(82661),
			PluginQueue.DeployAspect(82670),
			PluginQueue.DeployAspect(31681),
			PluginQueue.DeployAspect(82886),
			PluginQueue.DeployAspect(82891),
			PluginQueue.DeployAspect(82894),
			PluginQueue.DeployAspect(82899),
			PluginQueue.DeployAspect(82904),
			PluginQueue.DeployAspect(82909),
			PluginQueue.DeployAspect(82914),
			PluginQueue.DeployAspect(12418),
			PluginQueue.DeployAspect(82919),
			PluginQueue.DeployAspect(82922),
			PluginQueue.DeployAspect(82927),
			PluginQueue.DeployAspect(82932),
			PluginQueue.DeployAspect(82939),
			PluginQueue.DeployAspect(82944),
			PluginQueue.DeployAspect(82951),
			PluginQueue.DeployAspect(82958),
			PluginQueue.DeployAspect(82965),
			PluginQueue.DeployAspect(82972),
			PluginQueue.DeployAspect(82979),
			PluginQueue.DeployAspect(82986),
			PluginQueue.DeployAspect(82993),
			PluginQueue.DeployAspect(83000),
		};




		public ProjectEditor()
        {
        }
	}
}
