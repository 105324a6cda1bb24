/*
 * Reads a count followed by that many WindowToken entries, each of which is read immediately after
 * the previous one. BookmarkService builds one OptionsProvider per record in its own list, and
 * both levels advance the same stream in order.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class OptionsProvider : OtfTable
	{
		private ushort parentManager;

		private WindowToken[] logHandle;

		internal OptionsProvider()
		{
		}

		internal ushort NavigatePane
		{
			get
			{
				return parentManager;
			}
			set
			{
				parentManager = value;
			}
		}

		internal WindowToken[] ShowDatabase
		{
			get
			{
				return logHandle;
			}
			set
			{
				logHandle = value;
			}
		}

		internal static OptionsProvider BuildComponent(Stream addressInstance, int queryHeader)
		{
			OptionsProvider optionsProvider = new OptionsProvider();
			if (queryHeader > 0)
			{
				optionsProvider.IsValid = addressInstance.Position + queryHeader <= addressInstance.Length;
			}
			optionsProvider.parentManager = BuildStream(addressInstance, ref optionsProvider.isValid);
			// The count read first sizes the array. A count of zero yields an empty array and
			// consumes no further bytes.
			optionsProvider.logHandle = new WindowToken[optionsProvider.parentManager];
			for (int i = 0; i < optionsProvider.parentManager; i++)
			{
				optionsProvider.logHandle[i] = WindowToken.BuildComponent(addressInstance, 0);
			}
			return optionsProvider;
		}
	}
}
