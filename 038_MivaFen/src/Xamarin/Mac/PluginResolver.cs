/*
 * Parses a table whose header gives two record counts and two offsets, both relative to the table
 * start. It seeks to the first offset to read GroupSerializer records into a dictionary keyed by
 * their first value. It then seeks to the second offset to read ConnectionAttribute records into
 * an array. The stream is left after the last record that was read.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class PluginResolver : OtfTable
	{
		private ushort nextWindow;

		/// <summary>
		/// Keyed by each record's GenerateSelection value. When two records share a key, the later
		/// one replaces the earlier one.
		/// </summary>
		private Dictionary<ushort, GroupSerializer> nodeToken;

		private ConnectionAttribute[] windowLength;

		internal Dictionary<ushort, GroupSerializer> RemoveProject => nodeToken;

		internal ConnectionAttribute[] SplitImage => windowLength;

		internal PluginResolver()
		{
			tag = 1129270354u;
			nodeToken = new Dictionary<ushort, GroupSerializer>();
		}

		internal static PluginResolver BuildComponent(Stream addressInstance, uint queryHeader)
		{
			// The start position is kept because both offsets in the header are added to it when
			// seeking.
			long position = addressInstance.Position;
			PluginResolver pluginResolver = new PluginResolver();
			if (queryHeader > 0)
			{
				pluginResolver.IsValid = position + (long)(ulong)queryHeader <= addressInstance.Length;
			}
			pluginResolver.nextWindow = BuildStream(addressInstance, ref pluginResolver.isValid);
			ushort glyphRecordCount = BuildStream(addressInstance, ref pluginResolver.isValid);
			uint offset = DeletePackage(addressInstance, ref pluginResolver.isValid);
			uint offset2 = DeletePackage(addressInstance, ref pluginResolver.isValid);
			ushort layerRecordCount = BuildStream(addressInstance, ref pluginResolver.isValid);
			addressInstance.Seek(position + offset, SeekOrigin.Begin);
			for (int i = 0; i < glyphRecordCount; i++)
			{
				GroupSerializer serializer = GroupSerializer.BuildComponent(addressInstance, 0u);
				// The indexer assignment, unlike Add, does not throw on a duplicate key; the last
				// record read for a key wins.
				pluginResolver.nodeToken[serializer.GenerateSelection] = serializer;
			}
			pluginResolver.windowLength = new ConnectionAttribute[layerRecordCount];
			// The layer records are located independently of where the first list ended, so the
			// two arrays may appear in either order in the table.
			addressInstance.Seek(position + offset2, SeekOrigin.Begin);
			for (int j = 0; j < layerRecordCount; j++)
			{
				pluginResolver.windowLength[j] = ConnectionAttribute.BuildComponent(addressInstance, 0u);
			}
			return pluginResolver;
		}
	}
}
