/*
 * Decodes image data held in a byte array into a PaneList of equally sized MemoryLoader slices.
 * OrderActivity parses a 7-byte header. SearchPackage decodes the rest into one buffer as wide as
 * all slices together, through DockingPaneDesigner.ShowReference or ServerInvoker.FormatPane
 * depending on a header flag, and ShowDatabase cuts that buffer into slices. ShowSymbol parses a
 * longer header, 17 bytes then a flag byte and 20 more, and passes the remainder to OpenPackage.
 * Input that is too short throws MemoryTable.
 */
using System.Windows;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class ResourceManager
	{
		public ResourceManager()
		{
		}

		internal static PaneList ShowDatabase(TreeNodeEventArgs urlPosition, PathInvoker filterEnabled, MemoryLoader rootReason)
		{
			// The header stores the slice count minus one.
			uint componentCount = filterEnabled.versionID + 1;

			uint componentWidth = filterEnabled.filterEnabled;

			uint componentHeight = filterEnabled.rootReason;

			PaneList resource = new PaneList();

			resource.filterEnabled = new MemoryLoader[componentCount];

			resource.urlPosition = (int) componentCount;

			resource.rootReason = (int) componentWidth;

			resource.versionID = (int) componentHeight;

			for (int componentIndex = 0; componentIndex < componentCount; componentIndex++)
			{
				resource.filterEnabled[componentIndex] = MemoryLoader.ShowSymbol(urlPosition, (int) componentWidth, (int) componentHeight);

				// Example: width 16 and versionID 2 give three slices, copied from the shared
				// buffer at horizontal offsets 0, -16 and -32.
				MemoryLoader.ClearDeployment(urlPosition, resource.filterEnabled[componentIndex], rootReason, -componentIndex * (int) componentWidth, 0, VectorEditor.keywordsInstance);
			}

			return resource;
		}

		internal static PaneList SearchPackage(TreeNodeEventArgs urlPosition, ActivityType filterEnabled, PathInvoker rootReason, byte[] versionID, int keywordsInstance, int captionEnabled, byte[] filterLength)
		{
			WindowType windowData = new WindowType();

			// One buffer holds all slices side by side.
			MemoryLoader buffer = MemoryLoader.ShowSymbol(urlPosition, (int) rootReason.filterEnabled * ((int) rootReason.versionID + 1), (int) rootReason.rootReason);

			windowData.urlPosition = rootReason.urlPosition;
			windowData.filterEnabled = rootReason.keywordsInstance;

			windowData.rootReason = false;
			windowData.versionID = false;

			// The first entry depends on the width; the rest are fixed.
			windowData.keywordsInstance[0] = (byte) -(int) rootReason.filterEnabled;
			windowData.keywordsInstance[1] = 0;
			windowData.keywordsInstance[2] = 253;
			windowData.keywordsInstance[3] = 255;
			windowData.keywordsInstance[4] = 2;
			windowData.keywordsInstance[5] = 254;
			windowData.keywordsInstance[6] = 254;
			windowData.keywordsInstance[7] = 254;

			// The header flag chooses the decoder; when the flag is clear, the extra buffer
			// allocated by OrderActivity is passed on.
			if (rootReason.urlPosition)
			{
				int status = DockingPaneDesigner.ShowReference(urlPosition, filterEnabled, windowData, versionID, keywordsInstance, captionEnabled, buffer);
			}
			else
			{
				PackageOptions functionOptions = RegistryContext.OrderActivity(versionID, keywordsInstance);

				int state = ServerInvoker.FormatPane(urlPosition, filterEnabled, windowData, functionOptions, buffer, filterLength);
			}

			return ShowDatabase(urlPosition, rootReason, buffer);
		}

		internal static int OrderActivity(TreeNodeEventArgs urlPosition, ActivityType filterEnabled, byte[] rootReason)
		{
			PathInvoker header = new PathInvoker();

			byte[] windowList = null;

			int index = 0;

			// filterEnabled.versionID is the data length; anything shorter than the 7-byte header
			// is rejected with a message formatted with filterEnabled.urlPosition.
			if (filterEnabled.versionID < 7u)
			{
				throw new MemoryTable(string.Format(MenuProvider.SearchPackage(506741), filterEnabled.urlPosition));
			}

			byte flag = rootReason[0];

			// Bit 0 of the first byte selects the decoder, and bits 1 and 2 give the size code for
			// the extra buffer.
			header.urlPosition = (flag & 1) != 0;
			header.keywordsInstance = (flag & 6) >> 1;

			header.filterEnabled = rootReason[1];
			header.rootReason = rootReason[2];
			// Offsets 1 and 2 hold the per-slice dimensions, and the value from offset 3 is the
			// slice count minus one.
			header.versionID = (uint) MenuResolver.SearchPackage(rootReason, 3);

			index += 7;

			if (!header.urlPosition)
			{
				windowList = new byte[ServerInvoker.ShowDatabase(header.keywordsInstance)];
			}

			filterEnabled.filterLength = SearchPackage(urlPosition, filterEnabled, header, rootReason, index, (int) (filterEnabled.versionID - index), windowList);

			// Returns 1 when no PaneList was produced and 0 otherwise; the PaneList is also stored
			// on filterEnabled.filterLength.
			return filterEnabled.filterLength == null ? 1 : 0;
		}

		internal static int OpenPackage(TreeNodeEventArgs urlPosition, ActivityType filterEnabled, ControlResolver rootReason, byte[] versionID, int keywordsInstance, int captionEnabled, MemoryLoader filterLength, byte[] windowList)
		{
			return 0;
		}

		internal static int ShowSymbol(TreeNodeEventArgs urlPosition, ActivityType filterEnabled, byte[] rootReason, int versionID)
		{
			int index = versionID;

			OptionsHelper dropHeader = new OptionsHelper();

			ControlResolver renderOptions = new ControlResolver();

			MemoryLoader decoded = null;

			byte[] windowList = null;

			// Each check throws MemoryTable before the bytes it guards are read.
			if (filterEnabled.versionID < 17u)
			{
				throw new MemoryTable(string.Format(MenuProvider.SearchPackage(506741), filterEnabled.urlPosition));
			}

			ActivityType.DisableDevice(dropHeader, rootReason, versionID);

			index += 17;

			if (filterEnabled.versionID < 18u)
			{
				throw new MemoryTable(string.Format(MenuProvider.SearchPackage(506741), filterEnabled.urlPosition));
			}

			// Example: flag byte 45 (binary 00101101) gives windowList true, messageLength 2,
			// rootUri true, currentMessage 2 and logHeader false.
			renderOptions.urlPosition = rootReason[index];
			renderOptions.windowList = (renderOptions.urlPosition & 1) != 0;
			renderOptions.messageLength = (renderOptions.urlPosition & 6) >> 1;
			renderOptions.rootUri = (renderOptions.urlPosition & 8) >> 3 != 0;
			renderOptions.currentMessage = (VectorEditor) ((renderOptions.urlPosition & 112) >> 4);
			renderOptions.logHeader = (renderOptions.urlPosition & 128) >> 7 != 0;

			index++;

			if (filterEnabled.versionID - index < 16)
			{
				throw new MemoryTable(string.Format(MenuProvider.SearchPackage(506741), filterEnabled.urlPosition));
			}

			// Four values are read at 4-byte steps here and two at 2-byte steps below, matching
			// the 16 and 4 bytes that each check requires.
			renderOptions.filterEnabled = (uint) MenuResolver.SearchPackage(rootReason, index);
			renderOptions.rootReason = (uint) MenuResolver.SearchPackage(rootReason, index + 4);
			renderOptions.versionID = MenuResolver.SearchPackage(rootReason, index + 8);
			renderOptions.keywordsInstance = MenuResolver.SearchPackage(rootReason, index + 12);

			index += 16;

			if (filterEnabled.versionID - index < 4L)
			{
				throw new MemoryTable(string.Format(MenuProvider.SearchPackage(506741), filterEnabled.urlPosition));
			}

			renderOptions.captionEnabled = (uint) MenuResolver.OrderActivity(rootReason, index);
			renderOptions.filterLength = (uint) MenuResolver.OrderActivity(rootReason, index + 2);

			index += 4;

			// As in OrderActivity, the extra buffer exists only when bit 0 is clear.
			if (!renderOptions.windowList)
			{
				windowList = new byte[ServerInvoker.ShowDatabase(renderOptions.messageLength)];
			}

			// Sized from the first header's fields, not from the render options.
			decoded = MemoryLoader.ShowSymbol(urlPosition, dropHeader.urlPosition, dropHeader.filterEnabled);

			return OpenPackage(urlPosition, filterEnabled, renderOptions, rootReason, index, (int) (filterEnabled.versionID - index), decoded, windowList);
		}
	}
}
