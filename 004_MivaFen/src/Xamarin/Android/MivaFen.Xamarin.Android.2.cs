/*
 * Pairs two small helpers with an empty FormOptions subclass. WindowEditor fills two uint slots
 * with MemoryDictionary.SplitTextFile, one for each of the first two ConfigResolver.outputList
 * entries, and compares those slots between editors. ClientQueue.FreeDialog checks two flag bits
 * and looks up 9676 in the font. It then walks the serializer's items from position zero and hands
 * UpdateDisk a copy of one DeviceEventArgs template for each accepted SortCommand.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class WindowEditor
	{
		/// <summary>
		/// NavigateMenuItem compares only these two slots; fresh editors compare equal because both
		/// start at zero.
		/// </summary>
		internal uint[] versionCache = new uint[2];
		public WindowEditor()
		{
		}
		internal void OpenNode(OtfFont versionCache, int[] rootContainer, uint containerCache)
		{
			// containerCache is passed by ref, so whatever value the first call leaves becomes the
			// second call's input.
			for (uint index = 0U; index < 2U; index += 1U)
			{
				MemoryDictionary.SplitTextFile(versionCache, ConfigResolver.outputList[(int)index], rootContainer, ref containerCache, out this.versionCache[(int)index]);
			}
		}
		internal bool NavigateMenuItem(WindowEditor versionCache)
		{
			return this.versionCache[0] == versionCache.versionCache[0] && this.versionCache[1] == versionCache.versionCache[1];
		}
	}
	internal class ClientQueue
	{
		public ClientQueue()
		{
		}
		internal static bool FreeDialog(OtfFont versionCache, ActivatorSerializer rootContainer, int containerCache, int cancelEnabled, int outputList, int activeCancel)
		{
			bool result;
			// Returns false without the font lookup when bit 16 of address is set or bit 64 of
			// nodeID is clear.
			if ((rootContainer.address & 16) != 0)
			{
				result = false;
			}
			else if ((rootContainer.nodeID & 64) == 0)
			{
				result = false;
			}
			else
			{
				int featureIndex = versionCache.EditView(9676, null);
				if (featureIndex == -1)
				{
					result = false;
				}
				else
				{
					DeviceEventArgs editFlags = new DeviceEventArgs();
					editFlags.OpenReference = 9676;
					editFlags.TestOptions = (byte)cancelEnabled;
					// Here -1 means not given, so DisconnectNetwork keeps whatever the constructor
					// set.
					if (activeCancel != -1)
					{
						editFlags.DisconnectNetwork = (byte)activeCancel;
					}
					editFlags.OpenReference = featureIndex;
					rootContainer.ListRegistry();
					rootContainer.AttachPartition = 0;
					// Starts at 0, so SortCommand 0 is never accepted. Example: containerCache 3
					// accepts 0x23 (low four bits 3) unless 0x23 was the last accepted value.
					int lastCommand = 0;
					while (rootContainer.AttachPartition < rootContainer.SplitXmlFile)
					{
						int sortCommand = rootContainer.DeleteLine().SortCommand;
						if (lastCommand != sortCommand && (sortCommand & 15) == containerCache)
						{
							lastCommand = sortCommand;
							DeviceEventArgs editFlags2 = new DeviceEventArgs(editFlags);
							editFlags2.AttachAspect = rootContainer.DeleteLine().AttachAspect;
							editFlags2.SearchView = rootContainer.DeleteLine().SearchView;
							editFlags2.SortCommand = rootContainer.DeleteLine().SortCommand;
							if (outputList != -1)
							{
								// Items that follow with the same SortCommand and TestOptions
								// equal to outputList are passed to SearchReference before the
								// copy is sent.
								while (rootContainer.AttachPartition < rootContainer.SplitXmlFile
									&& lastCommand == rootContainer.DeleteLine().SortCommand
									&& rootContainer.DeleteLine().TestOptions == outputList)
								{
									rootContainer.SearchReference();
								}
							}
							rootContainer.UpdateDisk(editFlags2);
						}
						else
						{
							rootContainer.SearchReference();
						}
					}
					// Closes the walk begun by ListRegistry; true is returned even when no item
					// matched.
					rootContainer.RebuildDatabase();
					result = true;
				}
			}
			return result;
		}
	}
	internal class IconSerializer : FormOptions
	{
		public IconSerializer()
		{
		}
	}
}
