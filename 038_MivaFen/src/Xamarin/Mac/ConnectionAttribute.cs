/*
 * Reads a two-value record from the current stream position and exposes both values read-only.
 * PluginResolver uses it for each entry of its second record array.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class ConnectionAttribute : OtfTable
	{
		private ushort lockInitialized;

		private ushort currentQuery;

		internal ushort GenerateSelection => lockInitialized;

		internal ushort ViewToolbox => currentQuery;

		internal ConnectionAttribute()
		{
		}

		internal static ConnectionAttribute BuildComponent(Stream addressInstance, uint queryHeader)
		{
			ConnectionAttribute connectionAttribute = new ConnectionAttribute();
			if (queryHeader > 0)
			{
				// The bounds check applies only when a nonzero length is passed. PluginResolver
				// passes zero, so nested records skip it.
				connectionAttribute.IsValid = addressInstance.Position + (long)(ulong)queryHeader <= addressInstance.Length;
			}
			connectionAttribute.lockInitialized = BuildStream(addressInstance, ref connectionAttribute.isValid);
			connectionAttribute.currentQuery = BuildStream(addressInstance, ref connectionAttribute.isValid);
			return connectionAttribute;
		}
	}
}
