/*
 * Serves as the base for three record formats and provides a factory that peeks at the leading
 * 16-bit type and rewinds. The subclass chosen by the type then parses the whole record from its
 * first byte. The parent passed in is attached to the result afterwards, so subclasses such as
 * ResourceService can reach sibling records through CopyAssembly. Unknown types and failed reads
 * yield null.
 */
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class ConfigEventArgs : OptionsSerializer
	{
		protected ushort currentNames;
		private ComponentService variableHeader;

		public ConfigEventArgs()
		{
		}

		internal virtual ushort LoadDatabase { get { return currentNames; } set { currentNames = value; } }
		internal ComponentService CopyAssembly { get { return variableHeader; } set { variableHeader = value; } }

		internal static ConfigEventArgs ClearSymbol(Stream activeOptions, ComponentService parentFilter)
		{
			long originalPosition = activeOptions.Position;
			bool isValid = true;
			ConfigEventArgs result = null;

			ushort type = ShowControl(activeOptions, ref isValid);
			if (isValid)
			{
				// The rewind is needed because each subclass parser reads the type again into
				// currentNames, as ResourceService.ListStream does.
				activeOptions.Seek(-2, SeekOrigin.Current);
				switch (type)
				{
					case 1:
						result = SolutionTree.SortPath(activeOptions);
						break;
					case 2:
						result = DeviceSettings.ClearReference(activeOptions);
						break;
					case 3:
						result = ResourceService.ListStream(activeOptions);
						break;
				}
			}

			if (result != null)
			{
				result.variableHeader = parentFilter;
			}

			return result;
		}

		internal override ushort[] FindToolbox(params ushort[] activeOptions)
		{
			// The base returns null; ResourceService overrides this with real work.
			return null;
		}

		public override string ToString()
		{
			return TreeNodeService.ClearVector(0x1ff6d);
		}
	}
}
