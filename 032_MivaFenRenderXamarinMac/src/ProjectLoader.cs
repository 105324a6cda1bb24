/*
 * Drives scanline filling: while the converter yields scanlines, each goes either straight to a
 * device manager's EnablePage or, in FormatMemory, through a pixel converter and the shared int
 * buffer m_data to its ToggleFile.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ProjectLoader
	{
		internal int[] m_data;
		internal ProjectLoader(int[] data)
		{
			m_data = data;
		}

		internal void ShowComponent(EditorConverter colorScanlineConverter, DialogHelper scanline, DeviceManager fillPathHandler, bool maskingEnabled)
		{
			if (colorScanlineConverter.OpenBookmark())
			{
				// The scanline is prepared from the converter's lineHeader only after OpenBookmark
				// succeeds; if it returns false, nothing is drawn.
				scanline.SplitMemory(colorScanlineConverter.lineHeader.uriHandle, colorScanlineConverter.lineHeader.addressHandle, null);

				while (colorScanlineConverter.ListPlugin(scanline, maskingEnabled))
				{
					fillPathHandler.EnablePage(scanline);
				}
			}
		}

		internal void FormatMemory(EditorConverter colorScanlineConverter, DialogHelper scanline, DeviceManager fillPathHandler, StoreEditor pixelConverter)
		{
			if (colorScanlineConverter.OpenBookmark())
			{
				scanline.SplitMemory(colorScanlineConverter.lineHeader.uriHandle, colorScanlineConverter.lineHeader.addressHandle, null);

				// FreeComponent runs once before the loop, and masking is always off in this path.
				pixelConverter.FreeComponent();

				while (colorScanlineConverter.ListPlugin(scanline, false))
				{
					InsertDialog(scanline, fillPathHandler, pixelConverter);
				}
			}
		}

		internal void InsertDialog(DialogHelper scanline, DeviceManager fillPathHandler, StoreEditor pixelConverter)
		{
			int y = scanline.ViewBookmark;

			int count = scanline.FindNetwork();

			int i = 1;

			for (; i <= count; i++)
			{
				// ToggleTextFile gets m_data first and ToggleFile then reads the same buffer from
				// index 0, so the order matters and m_data must fit the longest span.
				pixelConverter.ToggleTextFile(m_data, 0, scanline.urlHeader[i].x1, y, scanline.urlHeader[i].y1);

				fillPathHandler.ToggleFile(scanline.urlHeader[i].x1,
										 y,
										 scanline.urlHeader[i].y1,
										 m_data,
										 0,
										 scanline.currentLine,
										 scanline.urlHeader[i].y2);
			}
		}
	}
}
