/*
 * Drives scanline rasterization from a queue into a SymbolList output. Nothing is done unless
 * queue.ListNetwork() is true. The scanline is then reset, and each scanline produced by
 * queue.EditStub is handed to the output. The int buffer is scratch space that DetachSelection
 * reuses for every span.
 */
using MivaFen.Fonts;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class MethodLoader
	{
		internal int[] activeWindow;

		internal MethodLoader(int[] buffer) { this.activeWindow = buffer; }

		internal void PublishPlugin(SolutionQueue queue, FileType scanLine, SymbolList output, bool option)
		{
			if (queue.ListNetwork())
			{
				// The scanline must be reset with the queue's values before the first EditStub
				// call.
				scanLine.ReducePackage(queue.childCancel.messageEnabled, queue.childCancel.syncObjectAvailable, null);

				while (queue.EditStub(scanLine, option))
				{
					output.TestVector(scanLine);
				}
			}
		}

		internal void ConnectXmlFile(SolutionQueue queue, FileType scanLine, SymbolList output,
			DialogService service)
		{
			if (queue.ListNetwork())
			{
				scanLine.ReducePackage(queue.childCancel.messageEnabled, queue.childCancel.syncObjectAvailable, null);

				// The service is prepared once, before any span is filled.
				service.PrintPlugin();

				while (queue.EditStub(scanLine, false))
				{
					DetachSelection(scanLine, output, service);
				}
			}
		}

		internal void DetachSelection(FileType scanLine, SymbolList output, DialogService service)
		{
			int row = scanLine.ConnectMemory;

			int bands = scanLine.FormatWindow();
			for (int i = 1; i <= bands; ++i)
			{
				// The same buffer is filled from index 0 for each span, then immediately passed to
				// the output with that span's alpha bytes.
				service.DisconnectStore(this.activeWindow, 0, scanLine.containerDisposed[i].activeWindow, row, scanLine.containerDisposed[i].optionsAvailable);

				output.DetachFunction(scanLine.containerDisposed[i].activeWindow, row, scanLine.containerDisposed[i].optionsAvailable,
					this.activeWindow, 0, scanLine.captionSet, scanLine.containerDisposed[i].handler);
			}
		}

	}
}
