/*
 * Copies coverage bytes directly into a single-array 8-bit mask surface, which LoadPath returns as
 * the mask. ClearBitmap takes the row from DisconnectDomain and walks the span descriptors
 * numbered from 1 to the count OpenXmlFile returns.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class PluginHelper : CommandService
    {
        private PdfGray8RenderingSurface maskSurface;

        internal PluginHelper(PdfGray8RenderingSurface maskSurface) 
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

               // The destination index is (row − Y1) × Width + (column − X1); generatorHandle
               // bytes are copied from syncObjectSet at filterList, and BlockCopy throws if either
               // range is out of bounds.
               System.Buffer.BlockCopy(temporaryWorkspaceToken.syncObjectSet, descriptor.filterList, this.maskSurface.Bitmap, (currentObserver - this.maskSurface.Bounds.Y1) * this.maskSurface.Width + (descriptor.activeUserData - this.maskSurface.Bounds.X1), descriptor.generatorHandle);
            }            
        }
    }
}
