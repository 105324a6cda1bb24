/*
 * Tracks a clip surface with its box and a mask surface, and keeps one combined surface with its
 * box from them. ClearBitmap narrows or unions the clip, and FindContext replaces the mask. Both
 * then call UpdateTreeNode, which rebuilds the combined surface from whichever of clip and mask
 * are present.
 */
using System.Linq;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    class FunctionDictionary
    {
        /// <summary>
        /// Combined surface and its box. UpdateTreeNode rebuilds them, or ClearBitmap cuts them
        /// down with Extract when the clip becomes empty.
        /// </summary>
        internal BoundingBox activeUserData;
        internal IMaskRenderingSurface generatorHandle;

        internal IMaskRenderingSurface filterList;
        internal BoundingBox optionsToken;

        internal IMaskRenderingSurface uriMap;

        /// <summary>
        /// True when the last ClearBitmap call had convert set. Two such calls in a row union the
        /// clip instead of intersecting it.
        /// </summary>
        internal bool rootVersion;

        internal FunctionDictionary() {}

        /// <summary>
        /// Copies the field values, so both instances refer to the same surfaces.
        /// </summary>
        internal FunctionDictionary(FunctionDictionary p)
        {
            activeUserData = p.activeUserData;
            generatorHandle = p.generatorHandle;
            filterList = p.filterList;
            optionsToken = p.optionsToken;
            uriMap = p.uriMap;
            rootVersion = p.rootVersion;
        }

        internal void ClearBitmap(IMaskRenderingSurface bmp, BoundingBox bbox, bool convert)
        {
            bool treeNode = true;
            if (rootVersion & convert)
            {
                EnablePath(bmp);
            }
            else
            {
                // track clip
                optionsToken = BoundingBox.Intersect(optionsToken, bbox);
                // A box without positive width and height leaves no clip, so the clip surface
                // becomes null.
                if (optionsToken.X2 > optionsToken.X1 && optionsToken.Y2 > optionsToken.Y1)
                    filterList = bmp;
                else
                    filterList = null;

                // extract bitmap
                if (filterList == null && generatorHandle != null)
                {
                    // With no clip left, the existing combined surface is cut to the emptied box
                    // instead of being rebuilt, and the rebuild below is skipped.
                    generatorHandle = generatorHandle.Extract(optionsToken);
                    activeUserData = optionsToken;
                    treeNode = false;
                }
            }

            // Set after the branch so that the next call tests against this call's mode.
            rootVersion = convert;

            if (treeNode)
                UpdateTreeNode();
        }

        internal void FindContext(IMaskRenderingSurface mask)
        {
            // Rebuild only if a mask was present before or is set now. Clearing a mask that is
            // already absent changes nothing.
            bool treeNode = uriMap != null || mask != null;

            uriMap = mask;

            if (treeNode)
                UpdateTreeNode();
        }

        internal void EnablePath(IMaskRenderingSurface bmp)
        {
            // union bitmap
            if (filterList != null)
            {
                filterList = filterList.Union(filterList, bmp);
                // After the union, the clip box is taken from the grown surface's Bounds.
                optionsToken = (filterList as PdfRenderingSurface).Bounds;
            }
        }

        private void UpdateTreeNode()
        {
            if (filterList != null && uriMap != null)
            {
                BoundingBox mergeBbox = BoundingBox.Intersect(optionsToken, (uriMap as PdfRenderingSurface).Bounds);
                // The mask is merged only over the area where clip and mask overlap. With no
                // overlap, the clip alone becomes the combined surface.
                if (mergeBbox.Width > 0 && mergeBbox.Height > 0)
                {
                    generatorHandle = filterList.Merge(uriMap, mergeBbox);
                }
                else
                {
                    generatorHandle = filterList;
                }
                activeUserData = optionsToken;
            }
            else if (filterList != null)
            {
                generatorHandle = filterList;
                activeUserData = optionsToken;
            }
            else if (uriMap != null)
            {
                activeUserData = optionsToken;
                generatorHandle = uriMap.Expand(activeUserData);
            }
            else
            {
                activeUserData = optionsToken;
                generatorHandle = null;
            }
        }
    }
}
