/*
 * Carries one render request from the queue to its callbacks. It holds the tiles, their bounding
 * box, two scale factors, the renderer pair chosen for the page or annotation, the shared pixel
 * buffer and the UI SynchronizationContext. The order, request number and thumbnail flag are set
 * after construction.
 */
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using System.Threading;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf
{
    internal class ImageContext
    {
        List<ConditionScope> m_Tiles;
        uint m_uiPage;

        PluginFactory m_PageRendererProvider;
        PdfRenderList m_SolutionRendererProvider;

        int[] m_BufferOffset;
        int[] m_PreviousBuffer;

        int m_InsertToolbox;
        bool m_bIsThumbnail;

        SynchronizationContext m_UISyncContext;

        /// <summary>
        /// In QueueList these come from AddPackage's dScaleX and dScaleY.
        /// </summary>
        double m_dDpiX;
        double m_dDpiY;

        /// <summary>
        /// Note the crossing. The offsets argument is stored in m_PreviousBuffer and returned by
        /// UnregisterActivator, while bitmap is stored in m_BufferOffset and returned by
        /// UnregisterTemplate. QueueList passes the tiles' bounding box as offsets and its pixel
        /// buffer as bitmap.
        /// </summary>
        internal ImageContext(SynchronizationContext UISyncContext, List<ConditionScope> tile, int[] offsets, double dDpiX, double dDpiY, PluginFactory procedureRenderer, PdfRenderList solutionRenderer, int[] bitmap)
        {
            this.m_UISyncContext = UISyncContext;

            this.m_Tiles = tile;
            this.m_PreviousBuffer = offsets;
            this.m_dDpiX = dDpiX;
            this.m_dDpiY = dDpiY;
            this.m_PageRendererProvider = procedureRenderer;
            this.m_SolutionRendererProvider = solutionRenderer;
            this.m_BufferOffset = bitmap;
        }

        internal SynchronizationContext IncreaseFile { get { return this.m_UISyncContext; } }

        internal List<ConditionScope> CloneView { get { return this.m_Tiles; } }

        internal uint UncheckPage
        {
            get { return this.m_uiPage; }
            set { this.m_uiPage = value; }
        }

        internal int[] UnregisterActivator
        {
            get { return this.m_PreviousBuffer; }
        }

        internal PluginFactory UnregisterMethod
        {
            get { return this.m_PageRendererProvider; }
        }

        internal PdfRenderList JoinToolbar
        {
            get { return this.m_SolutionRendererProvider; }
        }

        internal int[] UnregisterTemplate
        {
            get { return this.m_BufferOffset; }
        }

        internal int InsertToolbox
        {
            get { return m_InsertToolbox; }
            set { m_InsertToolbox = value; }
        }

        internal bool GenerateBuilder
        {
            get { return this.m_bIsThumbnail; }
            set { this.m_bIsThumbnail = value; }
        }

        internal double ToggleAssistant
        {
            get { return this.m_dDpiX; }
        }

        internal double UncheckAssembly
        {
            get { return this.m_dDpiY; }
        }
    }
}
