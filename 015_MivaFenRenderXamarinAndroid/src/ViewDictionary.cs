/*
 * Keeps a pool of at most eight mask rendering surfaces: ReduceTeltanex hands surfaces in, and
 * UnregisterIcon takes out the smallest one big enough for a request, removing it so it cannot be
 * handed out twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android{
internal class ViewDictionary{
        private HashSet<IMaskRenderingSurface> surfaces;
        internal ViewDictionary(){
            surfaces = new HashSet<IMaskRenderingSurface>();
        }
        /// <summary>
        /// Keeps the fitting surface with the least area, e.g. for 100x50, 120x60 (7200) beats
        /// 200x100 (20000) and 90x90 fails on height; ties keep the first found. Returns null when
        /// nothing fits.
        /// </summary>
        internal IMaskRenderingSurface UnregisterIcon(int minWidth, int minHeight){
            if (this.surfaces.Count == 0){
                return null;
            }
            int sourceIndex = int.MaxValue;
            IMaskRenderingSurface surface = null;
            int width, height;
            foreach (IMaskRenderingSurface currentSurface in this.surfaces){
                width = currentSurface.MaskBounds.Width;
                height = currentSurface.MaskBounds.Height;
                if (width >= minWidth && height >= minHeight){
                    if (width * height < sourceIndex){
                        surface = currentSurface;
                        sourceIndex = width * height;    
                    }
                }
            }
            if (surface != null){
                bool result = this.surfaces.Remove(surface);
            }
            return surface;
        }
        internal void ReduceTeltanex(IMaskRenderingSurface surface){
        // At eight surfaces the new one is not kept, and a surface already in the set is not added
        // again.
        if (this.surfaces.Count < 8){
            bool result = this.surfaces.Add(surface);}
        }
    }
}
