/*
 * Reads a fixed run of twelve single-byte fields from a stream into an OtfTable-derived object.
 * Ten are stored, nine as signed bytes and the third unsigned. The last two are read and
 * discarded, only advancing the stream. A nonzero length argument first checks that this many
 * bytes fit between the current position and the end of the stream, and the result goes to
 * IsValid.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.iOS
{
	internal class PluginResolver : OtfTable
	{
		private sbyte userDataID;

		private sbyte windowSet;

		private byte handlerHandle;

		private sbyte idInitialized;

		private sbyte windowList;

		private sbyte containerCache;

		private sbyte namesPosition;

		private sbyte managerSet;

		private sbyte versionAvailable;

		private sbyte optionsMap;

		internal PluginResolver()
		{
			// The same tag value that ProjectHelper sets.
			this.tag = 1128418371u;
		}

		internal static PluginResolver ToggleDevice(Stream previousOutput, uint activeLock)
		{
			long position = previousOutput.Position;
			PluginResolver pluginResolver = new PluginResolver();
			if (activeLock > 0u)
			{
				pluginResolver.IsValid = (position + (long)((ulong)activeLock) <= previousOutput.Length);
			}
			pluginResolver.userDataID = (sbyte)OtfTable.ReplaceProcess(previousOutput, ref pluginResolver.isValid);
			pluginResolver.windowSet = (sbyte)OtfTable.ReplaceProcess(previousOutput, ref pluginResolver.isValid);
			// Kept unsigned, unlike the other fields, so values above 127 stay positive.
			pluginResolver.handlerHandle = OtfTable.ReplaceProcess(previousOutput, ref pluginResolver.isValid);
			pluginResolver.idInitialized = (sbyte)OtfTable.ReplaceProcess(previousOutput, ref pluginResolver.isValid);
			pluginResolver.windowList = (sbyte)OtfTable.ReplaceProcess(previousOutput, ref pluginResolver.isValid);
			pluginResolver.containerCache = (sbyte)OtfTable.ReplaceProcess(previousOutput, ref pluginResolver.isValid);
			pluginResolver.namesPosition = (sbyte)OtfTable.ReplaceProcess(previousOutput, ref pluginResolver.isValid);
			pluginResolver.managerSet = (sbyte)OtfTable.ReplaceProcess(previousOutput, ref pluginResolver.isValid);
			pluginResolver.versionAvailable = (sbyte)OtfTable.ReplaceProcess(previousOutput, ref pluginResolver.isValid);
			pluginResolver.optionsMap = (sbyte)OtfTable.ReplaceProcess(previousOutput, ref pluginResolver.isValid);
			// The results are discarded; these reads move the stream past two bytes and pass
			// isValid by reference like every other read.
			OtfTable.ReplaceProcess(previousOutput, ref pluginResolver.isValid);
			OtfTable.ReplaceProcess(previousOutput, ref pluginResolver.isValid);
			return pluginResolver;
		}
	}
}
