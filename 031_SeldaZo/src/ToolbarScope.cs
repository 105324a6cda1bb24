/*
 * Runs the row-by-row rasterization loop: it prepares the converter, sizes the scanline for the
 * table's x range, and hands each non-empty row to a painter. SearchEditor paints spans directly
 * with the given binary and opacity settings. SortAddin first fills the coverage array in
 * logPosition from a TextFileStream for every span and then paints it.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
namespace SeldaZo {
    internal class ToolbarScope {
        internal int[] logPosition;
        internal ToolbarScope(int[] coverage) {
            this.logPosition = coverage;
        }
        internal void SearchEditor(ToolboxConverter converter, ReferenceProvider scanline, OutlineResolver painter, bool binary, double opacity) {
            if (!converter.ViewAspect()) {
                return;
            }

            // The table's lockMap and nextPath serve as the minimum and maximum x. A null mask
            // keeps the alpha in the scanline's own buffer.
            scanline.TestAssembly(converter.handlerPosition.lockMap, converter.handlerPosition.nextPath, null);

            while (converter.FindSymbol(scanline, binary, opacity)) {
                painter.ProcessAssistant(scanline);
            }

        }
        internal void SortAddin(ToolboxConverter converter, ReferenceProvider scanline, OutlineResolver painter, TextFileStream coverageStream) {
            if (!converter.ViewAspect()) {
                return;
            }
            scanline.TestAssembly(converter.handlerPosition.lockMap, converter.handlerPosition.nextPath, null);
            coverageStream.ToggleToolbar();

            while (converter.FindSymbol(scanline, false, 1.0)) {
                this.CopyAddin(scanline, painter, coverageStream);
            }
        }
        internal void CopyAddin(ReferenceProvider scanline, OutlineResolver painter, TextFileStream coverageStream) {
            var row = scanline.UncheckGroup;
            var count = scanline.CleanContext();
            for (var i = 1; i <= count; i++) {
                var x = scanline.nextHandler[i].logPosition;
                var length = scanline.nextHandler[i].managerInitialized;

                // The same coverage array is refilled at offset 0 for each span, so the painter
                // must use it before the next span is processed.
                coverageStream.DisablePackage(this.logPosition, 0, x, row, length);
                painter.PublishComponent(x, row, length, this.logPosition, 0, scanline.nextReason, scanline.nextHandler[i].pathHeader);
            }
        }
    }
}
