/*
 * Pools reusable mask surfaces: RegisterContext takes out the smallest pooled surface whose mask
 * bounds fit the requested width and height, and UpdateImage puts one back.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Uwp
{
    internal class TemplateEditor
    {
        /// <summary>
        /// Once the pool holds this many, a returned surface is not kept.
        /// </summary>
        private const int MaxItemsCount = 8;

        HashSet<IMaskRenderingSurface> logCollection;

        internal TemplateEditor()
        {
            logCollection = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface RegisterContext(int logCollection, int childUrl)
        {
            if (this.logCollection.Count == 0)
                return null;

            int resultArea = int.MaxValue;
            IMaskRenderingSurface result = null;

            foreach (var item in this.logCollection)
            {
                int width = item.MaskBounds.Width;
                int height = item.MaskBounds.Height;
                // Best fit by area: asking for 10x10 from 12x12 and 20x10 picks 12x12, since 144
                // beats 200; on a tie the first one found stays.
                if (width >= logCollection && height >= childUrl)
                {
                    int area = width * height;
                    if (area < resultArea)
                    {
                        result = item;
                        resultArea = area;
                    }
                }
            }

            if (result != null)
            {
                // The surface leaves the pool, so it cannot be handed out twice before it is
                // returned.
                this.logCollection.Remove(result);
            }

            return result;
        }

        internal void UpdateImage(IMaskRenderingSurface logCollection)
        {
            if(this.logCollection.Count < MaxItemsCount)
            {
                // A surface already in the set is not added twice.
                this.logCollection.Add(logCollection);
            }
        }
    }
}
