/*
 * Reads a three-value record from the current stream position and exposes the values read-only.
 * PluginResolver keys each record by its first value, GenerateSelection.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class GroupSerializer : OtfTable
	{
		private ushort lockInitialized;

		private ushort idPosition;

		private ushort currentPropStore;

		internal ushort GenerateSelection => lockInitialized;

		internal ushort CopyXmlFile => idPosition;

		internal ushort ShowRegistry => currentPropStore;

		internal GroupSerializer()
		{
		}

		internal static GroupSerializer BuildComponent(Stream addressInstance, uint queryHeader)
		{
			GroupSerializer groupSerializer = new GroupSerializer();
			if (queryHeader > 0)
			{
				// Only a nonzero length triggers the bounds check. PluginResolver passes zero for
				// every record.
				groupSerializer.IsValid = addressInstance.Position + (long)(ulong)queryHeader <= addressInstance.Length;
			}
			groupSerializer.lockInitialized = BuildStream(addressInstance, ref groupSerializer.isValid);
			groupSerializer.idPosition = BuildStream(addressInstance, ref groupSerializer.isValid);
			groupSerializer.currentPropStore = BuildStream(addressInstance, ref groupSerializer.isValid);
			return groupSerializer;
		}
	}
}
