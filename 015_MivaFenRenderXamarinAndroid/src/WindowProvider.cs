/*
 * Keeps a small pool of idle mask surfaces for reuse. CopyClient takes out the smallest one that
 * fits the requested size, and ChangeAssistant puts one back while fewer than eight are held.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class WindowProvider
    {
        /// <summary>
        /// Idle surfaces; being a set, a surface added twice is held once.
        /// </summary>
        private HashSet<IMaskRenderingSurface> containerToken;

        internal WindowProvider()
        {
            containerToken = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface CopyClient(int containerToken, int lastUserData)
        {
            if (this.containerToken.Count == 0)
            {
                return null;
            }

            // Starting at int.MaxValue lets the first fitting surface become the best.
            var copyPixelsFromBuffer = int.MaxValue;
            IMaskRenderingSurface text = null;


            foreach (var keyValuePair in this.containerToken)
            {


                var imageWidth = keyValuePair.MaskBounds.Width;
                var imageHeight = keyValuePair.MaskBounds.Height;

                // For a 100x50 request, 120x60 (7200) beats 200x50 (10000).
                if (imageWidth >= containerToken && imageHeight >= lastUserData)
                {
                    if (imageWidth * imageHeight < copyPixelsFromBuffer)
                    {
                        text = keyValuePair;
                        copyPixelsFromBuffer = imageWidth * imageHeight;
                    }
                }
            }

            if (text != null)
            {
                // Removing it keeps it from being handed out again until it is returned.
                this.containerToken.Remove(text);
            }

            return text;
        }

        internal void ChangeAssistant(IMaskRenderingSurface containerToken)
        {
            // Once eight are held, returned surfaces are not kept.
            if (this.containerToken.Count < 8)
            {
                this.containerToken.Add(containerToken);
            }
        }
    }
}
