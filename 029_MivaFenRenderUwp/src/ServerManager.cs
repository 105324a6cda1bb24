/*
 * Splits a page render across several bands. UnregisterActivity moves the band to start at 0,0 and
 * splits it into _bandsCount pieces. For each piece it prepares a PdfTileRenderer with its own
 * cloned graphic renderer, a FileFactory wrapper and a fresh ready event stored at readyEvents[i +
 * 1]. SaveEmulator, GenerateBitmap and CloseActivity then fan out to every band in order, and
 * DetachNode gathers the errors they report. UnregisterActivity must run first, because the other
 * methods index rendererHelper.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    #region Renderer Class
    internal class ServerManager : PdfTileRenderer
    {
        private int engines;
        private int _bandsCount;
        private FileFactory[] rendererHelper;
        private ManualResetEventSlim[] readyEvents;

        /// <summary>
        /// The readyEvents array needs at least bandsCount + 1 slots. Slot 0 is never assigned
        /// here.
        /// </summary>
        internal ServerManager(int engines, int bandsCount, IGraphicRenderer parent, ManualResetEventSlim[] readyEvents) : base(0, bandsCount)
        {
            this.engines = engines;
            this._bandsCount = bandsCount;
            this.graphicRenderer = parent;
            this.readyEvents = readyEvents;
        }

        internal override void UnregisterActivity(PdfRenderingSurface surface, BoundingBox bandBound, BoundingBox margin, PdfStandardRectangle cropBox, PdfRendererSettings settings, int groups, double rotate)
        {
            // A DeviceTable is created only when no parent renderer was supplied.
            if (this.graphicRenderer == null)
                this.graphicRenderer = new DeviceTable(this._bandsCount, settings);

            // Moves the box to the origin while keeping its size. For example, (100,200)-(300,500)
            // becomes (0,0)-(200,300).
            bandBound.X2 -= bandBound.X1;
            bandBound.Y2 -= bandBound.Y1;
            bandBound.X1 = 0;
            bandBound.Y1 = 0;
            surface.Bounds = bandBound;

            // A single band uses the whole box without calling Split.
            BoundingBox[] _bands = this._bandsCount > 1 ? bandBound.Split(this._bandsCount) : new BoundingBox[] { bandBound };

            rendererHelper = new FileFactory[this._bandsCount];

            for (int i = 0; i < this._bandsCount; ++i)
            {
                MivaFen.Rendering.PdfTileRenderer renderer = new MivaFen.Rendering.PdfTileRenderer(i, this._bandsCount, settings.EnableRenderingCache);
                // Each band's renderer gets the result of its own Clone call.
                renderer.GraphicRenderer = this.graphicRenderer.Clone();
                renderer.UnregisterActivity(surface, bandBound, _bands[i], cropBox, settings, groups, rotate);

                // Each band's event starts unsignaled, and the FileFactory built for that band is
                // handed the same event.
                readyEvents[i + 1] = new ManualResetEventSlim(false);

                rendererHelper[i] = new FileFactory(renderer, this.engines, settings, readyEvents[i + 1]);
                rendererHelper[i].UnregisterActivity = "Renderer " + i.ToString();
                rendererHelper[i].SaveEmulator();

            }
        }


        #region SaveEmulator()
        internal override void SaveEmulator()
        {
            for (int i = 0; i < this._bandsCount; ++i)
            {
                rendererHelper[i].CopyMemory.SaveEmulator();
            }
        }
        #endregion


        #region GenerateBitmap()
        internal void GenerateBitmap()
        {
            for (int i = 0; i < this._bandsCount; ++i)
                rendererHelper[i].CopyMemory.GraphicRenderer.PostProcessRenderingSurface();
        }
        #endregion


        #region CloseActivity()
        internal override void CloseActivity(PdfRenderNode renderNode, PdfRendererSettings settings)
        {
            for (int i = 0; i < this._bandsCount; ++i)
                rendererHelper[i].CloseActivity((ActionLayout)renderNode);
        }
        #endregion


        #region DetachNode()
        internal List<PdfRenderingError> DetachNode()
        {
            System.Collections.Generic.List<PdfRenderingError> list = new System.Collections.Generic.List<PdfRenderingError>();
            // The list is empty when no band recorded an error.
            for (int i = 0; i < this.rendererHelper.Length; ++i)
                if (this.rendererHelper[i].AttachStore != null)
                    list.Add(this.rendererHelper[i].AttachStore);
            return list;
        }
        #endregion
    }
    #endregion
}
