/*
 * Wraps a gray 8-bit strip surface so it can serve as the mask surface, and copies spans into it.
 * For spans 1 through FindActivator(), UncheckSelection block-copies packedCtx.wrapperSet bytes
 * from keywordsInitialized at offset packedCtx.variableHandle into row CopyToolbox − Bounds.Y1,
 * starting at column packedCtx.dataHeader − Bounds.X1.
 */
using System;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Uwp
{
    internal class ComponentSerializer : EmulatorManager
    {
        PdfGray8StripRenderingSurface keywordsHeader;
        
        internal ComponentSerializer(PdfGray8StripRenderingSurface dataHeader)
        {
            keywordsHeader = dataHeader;
        }

        internal override IMaskRenderingSurface OpenBookmark()
        {
            return keywordsHeader;
        }

        internal override void UncheckSelection(DatabaseInvoker dataHeader)
        {
            int dest_y = dataHeader.CopyToolbox;
            for (int count = dataHeader.FindActivator(), i = 1; i <= count; i++)
            {
                PageFactory packedCtx = dataHeader.syncObjectList[i];
                Buffer.BlockCopy(dataHeader.keywordsInitialized, packedCtx.variableHandle, keywordsHeader.Bitmap[dest_y - keywordsHeader.Bounds.Y1], packedCtx.dataHeader - keywordsHeader.Bounds.X1, packedCtx.wrapperSet);
            }
        }
    }
}
