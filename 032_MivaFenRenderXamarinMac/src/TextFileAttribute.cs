/*
 * Keeps a combined mask built from two sources: a per-call mask held in messageToken with bounds
 * in outputHeader, and a separate mask held in dataList. ShowDisk and DeleteView each change one
 * source, then call UnregisterView to rebuild the result into reasonPosition, with its bounds in
 * fontHeader. Consecutive ShowDisk calls in union mode grow the current mask through
 * UncheckPartition instead of replacing it. nodeCollection records whether the previous ShowDisk
 * call was in union mode.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class TextFileAttribute
    {
        internal BoundingBox fontHeader;
        internal IMaskRenderingSurface reasonPosition;
        internal IMaskRenderingSurface messageToken;
        internal BoundingBox outputHeader;
        internal IMaskRenderingSurface dataList;
        internal bool nodeCollection;
        internal TextFileAttribute()
        {
        }
        internal TextFileAttribute(TextFileAttribute other)
        {
            this.fontHeader = other.fontHeader;
            reasonPosition = other.reasonPosition;
            messageToken = other.messageToken;
            outputHeader = other.outputHeader;
            dataList = other.dataList;
            nodeCollection = other.nodeCollection;
        }
        internal void ShowDisk(IMaskRenderingSurface surface, BoundingBox clipBox, bool unionMode)
        {
            bool needsUpdate = true;

            // Union happens only when both the previous and the current call are in union mode.
            // The first union-mode call after a non-union call takes the replace path.
            if (nodeCollection && unionMode)
            {
                UncheckPartition(surface);
            }
            else
            {
                // outputHeader is only narrowed by clipBox here, never widened. An empty result,
                // such as X2 <= X1, drops the current mask.
                outputHeader = BoundingBox.Intersect(outputHeader, clipBox);

                if (outputHeader.X2 > outputHeader.X1 && outputHeader.Y2 > outputHeader.Y1)
                {
                    this.messageToken = surface;
                }
                else
                {
                    this.messageToken = null;
                }

                // With no current mask, the existing result is cut to the clipped bounds and the
                // full rebuild is skipped.
                if (this.messageToken == null && this.reasonPosition != null)
                {
                    this.reasonPosition = this.reasonPosition.Extract(outputHeader);
                    this.fontHeader = outputHeader;
                    needsUpdate = false;
                }
            }

            nodeCollection = unionMode;

            if (needsUpdate) { UnregisterView(); }

        }
        internal void DeleteView(IMaskRenderingSurface mask)
        {
            // Rebuild only when a mask existed before or after the change. Replacing null with
            // null leaves everything as it was.
            bool needsUpdate = dataList != null || mask != null;

            dataList = mask;

            if (needsUpdate) { UnregisterView(); }
        }
        internal void UncheckPartition(IMaskRenderingSurface surface)
        {
            if (messageToken != null)
            {
                messageToken = messageToken.Union(messageToken, surface);
                // The new bounds are read from the union result through a cast to
                // PdfRenderingSurface.
                outputHeader = (messageToken as PdfRenderingSurface).Bounds;
            }
        }
        private void UnregisterView()
        {
            // When both masks exist, they are merged only over their overlap. With no overlap, the
            // current mask is used alone.
            if (messageToken != null && dataList != null)
            {
                BoundingBox intersection = BoundingBox.Intersect(outputHeader, (dataList as PdfRenderingSurface).Bounds);

                if (intersection.Width > 0 && intersection.Height > 0)
                {
                    reasonPosition = messageToken.Merge(dataList, intersection);
                }
                else
                {
                    reasonPosition = messageToken;
                }

                fontHeader = outputHeader;
            }
            else if (messageToken != null)
            {
                reasonPosition = messageToken;
                fontHeader = outputHeader;
            }
            else if (dataList != null)
            {
                // When only dataList exists, it is expanded to outputHeader to form the result.
                fontHeader = outputHeader;
                reasonPosition = dataList.Expand(fontHeader);
            }
            else
            {
                fontHeader = outputHeader;
                reasonPosition = null;
            }
        }
    }
}
