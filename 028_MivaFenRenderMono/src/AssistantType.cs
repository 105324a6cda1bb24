/*
 * Extracts a palette index from pixels packed 1, 2 or 4 bits per byte, for the palette sampler in
 * DockingPaneSettings. The constructor derives the mask, the pixels per byte and the bytes per row
 * from BitsPerComponent.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal class AssistantType : DockingPaneSettings
	{
		int dimmerValue;
		int pluginId;
		int viewStud;
		int headerLength;
		internal AssistantType(MivaFen.Content.PdfVisualImage imageWrapper, ProcessFactory filterManager, byte[] tableView, byte restoreType) : base(imageWrapper, filterManager, tableView, restoreType)
		{
			nextFilter = 1;

			headerLength = imageWrapper.BitsPerComponent;
			pluginId = 8 / headerLength;

			switch (headerLength)
			{
				case 1:
					dimmerValue = 0x01;
					viewStud = (imageWrapper.Width + 7) / 8;
					break;
				case 2:
					dimmerValue = 0x03;
					viewStud = (imageWrapper.Width + 3) / 4;
					break;
				case 4:
					dimmerValue = 0x0f;
					viewStud = (imageWrapper.Width + 1) / 2;
					break;
				default:
					dimmerValue = 0xff;
					break;
			}
		}

		internal override int FormatAssembly(int x, int y)
		{
			byte[] streamData = (currentWrapper.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			// The leftmost pixel is in the high bits: at 2 bits and width 10 a row is 3 bytes, and
			// x=5 reads byte y*3+1 shifted right by 4, masked with 0x03.
			int index = y * viewStud + x / pluginId;
			int subindex = x % pluginId;
			int shift = (pluginId - 1 - subindex) * headerLength;
			if (index < 0 || index >= streamData.Length)
			{
				return 0;
			}
			return (streamData[index] >> shift) & dimmerValue;
		}
	}
}
