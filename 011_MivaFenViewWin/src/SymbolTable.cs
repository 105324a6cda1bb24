/*
 * One background render job for a single tile. The constructor stores the target image, a scale
 * derived from the resolution and the SynchronizationContext to post back to. OpenTextFile runs on
 * a thread-pool thread, renders the page region into the image's pixel array, and then posts this
 * object to outputInstance on that context. AttachPartition can be called from another thread to
 * cancel the job. IsDeleted is volatile so the completion handler sees the cancel.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace MivaFen.View.Win
{
    internal class SymbolTable
    {
        #region Private Fields

        private Dictionary<object, object> syncLock;

        private Dictionary<object, object> intOption;

        private PdfTileRenderer pdfRenderer;

        private double dSourceY;

        #endregion

        #region Internal Property

        internal DirectorySerializer CleanDeployment
        {
            get
            {
                return pRenderImage;
            }
            set
            {
                pRenderImage = value;
            }
        }

        internal IGraphicRenderer BatchBuildTextFile
        {
            get
            {
                return pRendererFactory;
            }
            set
            {
                pRendererFactory = value;
            }
        }

        internal PdfRenderList PrintProject
        {
            get
            {
                return pRenderList;
            }
            set
            {
                pRenderList = value;
            }
        }
        internal PdfRendererSettings AddRegistry
        {
            get
            {
                return settings;
            }
            set
            {
                settings = value;
            }
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// If rendering has not started yet, pdfRenderer is still null and only the flag is set.
        /// The render then still runs, and the completion handler releases the image because
        /// IsDeleted is true.
        /// </summary>
        internal void AttachPartition()
        {
            IsDeleted = true;

            if (pdfRenderer != null)
            {
                pdfRenderer.CancelRendering();
            }
        }

        #endregion
		
        #region Constructors

        internal SymbolTable(DirectorySerializer pRenderImage, double dResolution, SynchronizationContext csync, Dictionary<object, object> dAttachments)
        {
            // The same factor is passed as both the x and y scale. For example, a resolution of
            // 133.33 gives 1.3333.
            this.dSourceY = dResolution / 100;
            this.pRenderImage = pRenderImage;
            this.pCSync = csync;
            this.intOption = dAttachments;
            this.syncLock = new Dictionary<object, object>();

            //create the render settings
            this.settings = new PdfRendererSettings();
        }

        
        #region Private Fields

        private DirectorySerializer pRenderImage;

        private MivaFen.Rendering.Core.IGraphicRenderer pRendererFactory;

        private MivaFen.Rendering.PdfRenderList pRenderList;

        private MivaFen.Rendering.PdfRendererSettings settings;

        internal volatile bool IsDeleted;

        private SynchronizationContext pCSync;
        internal SendOrPostCallback outputInstance;

        #endregion
        #endregion

        #region Private Methods

        /// <summary>
        /// The bounding box is built from tileLinks' origin and extent. Pixels are written into the
        /// shared array at offset (addressInitialized, timerEnabled) with the tile's pixel width
        /// and height. Exceptions are swallowed, so the completion post always happens and the job
        /// always leaves RCTable.
        /// </summary>
        internal void OpenTextFile(object state)
        {
            PdfRenderList tmpRenderList = (PdfRenderList)state;

            PaneCollection tile = this.pRenderImage.childObject;
            DateTime dtNow = DateTime.Now;

            //new renderer
            pdfRenderer = new PdfTileRenderer(0, 1);
            
            pdfRenderer.GraphicRenderer = pRendererFactory;

            try
            {
                // -1 has every bit set, which in the 32-bit ARGB layout is opaque white.
                this.settings.BackgroundColor = -1;

                //render content 
                this.pdfRenderer.RenderTile(this.pRenderImage.childObject.PublishSymbol, this.pRenderImage.BatchBuild, new MivaFen.Rendering.Core.BoundingBox(tile.tileLinks[0], tile.tileLinks[1], tile.tileLinks[0] + tile.tileLinks[2], tile.tileLinks[1] + tile.tileLinks[3]), tile.rect, tile.lstrLinkPathTemplate, tile.addressInitialized, tile.timerEnabled, (tile.containerAvailable - tile.addressInitialized), (tile.variableEnabled - tile.timerEnabled), this.dSourceY, this.dSourceY, tmpRenderList, this.settings);
            }
            catch
            {
            }

            var secondsSpent = (DateTime.Now).Subtract(dtNow);

            // Post is asynchronous, and the handler receives this job as its state.
            this.pCSync.Post(outputInstance, this);
        }

        /// <summary>
        /// The state argument is ignored; the job renders the list stored in PrintProject.
        /// </summary>
        internal void PublishSymbol(object state)
        {
            OpenTextFile(pRenderList);
        }
        #endregion
    }
}
