/*
 * Holds an 8-bit gray strip surface, returns it as the mask surface, and fills its rows from an
 * EditorLayout with raw byte copies.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class DialogEditor : PaneConverter
    {
        private PdfGray8StripRenderingSurface _renderingSurface;

        internal DialogEditor(PdfGray8StripRenderingSurface surface)
        {
            _renderingSurface = surface;
        }

        internal override IMaskRenderingSurface UpdateOptions()
        {
            return _renderingSurface;
        }

        internal override void BuildPage(EditorLayout config)
        {
            var row = config.ChangeResource;

            var count = config.FreeAddin();

            for (int i = 1; i <= count; i++)
            {
                var s = config.filterAvailable[i];

                // Buffer.BlockCopy counts bytes, so each span of nextData pixels moves as the same
                // number of bytes at one byte per pixel; parentSession is not used here.
                Buffer.BlockCopy(config.parentAddress, s.childId, _renderingSurface.Bitmap[row - _renderingSurface.Bounds.Y1], 
                    s.nodeInitialized - _renderingSurface.Bounds.X1, s.nextData);
            }
        }
    }
}
