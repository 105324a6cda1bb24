/*
 * Reads three consecutive big-endian 32-bit values at offset, offset + 4 and offset + 8, and
 * passes offset + 8 to the ToolbarLoader base.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class PluginContext : ToolbarLoader
	{
		protected internal PluginContext(int tag, byte[] data, int offset) : base(tag, data, offset, offset + 8)
		{
			versionSet = ProjectDictionary.LoadDirectory(data, offset);
			this.keywordsMap = ProjectDictionary.LoadDirectory(data, offset + 4);
			valuesLength = ProjectDictionary.LoadDirectory(data, offset + 8);
		}

		internal int valuesLength;

		internal int keywordsMap;

		internal int versionSet;
	}
}
