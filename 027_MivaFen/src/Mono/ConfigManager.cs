/*
 * Identity-byte encoding like its siblings, so byte b decodes to handlerSet[b]. LoadConnection
 * returns one shared instance, and no name is set.
 */
using MivaFen.Core.Encodings;



namespace MivaFen.Mono
{
	internal class ConfigManager : BuilderSite
	{

		internal ConfigManager()
		{
			handlerSet = EmulatorEventArgs.EditComponent(620334);

			for (int i = 0; i < pathID.Length; ++i)
			{
				pathID[i] = (byte)i;

			}

		}



		private static ConfigManager rootVersion = new ConfigManager();



		internal static ConfigManager LoadConnection

		{
			get

			{
				return rootVersion;

			}

		}

	}

}
