/*
 * Copies coverage bytes straight into rows of a strip-organised 8-bit mask surface, which LoadPath
 * hands out as the mask. ClearBitmap takes the row from DisconnectDomain and the span count from
 * OpenXmlFile, then reads the span descriptors from handlerInstance starting at index 1.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class AspectScope : CommandService
    {
        private PdfGray8StripRenderingSurface maskSurface;

        internal AspectScope(PdfGray8StripRenderingSurface maskSurface) 
        {
            this.maskSurface = maskSurface;
        }

        internal override IMaskRenderingSurface LoadPath()
        {
            return this.maskSurface;
        }

        
        internal override void ClearBitmap(RegistrySite temporaryWorkspaceToken)
        {
            int currentObserver = temporaryWorkspaceToken.DisconnectDomain;

            int rightDelimiter = temporaryWorkspaceToken.OpenXmlFile();

            for (int spanIndex = 1; spanIndex <= rightDelimiter; spanIndex++)
            {
                DeploymentLoader descriptor = temporaryWorkspaceToken.handlerInstance[spanIndex];

               // Each span copies generatorHandle bytes from syncObjectSet at offset filterList
               // into the bounds-relative row and column, and BlockCopy throws if that runs past
               // either array.
               System.Buffer.BlockCopy(temporaryWorkspaceToken.syncObjectSet, descriptor.filterList, this.maskSurface.Bitmap[currentObserver - this.maskSurface.Bounds.Y1], descriptor.activeUserData - this.maskSurface.Bounds.X1, descriptor.generatorHandle);
            }
        }
    }
}
