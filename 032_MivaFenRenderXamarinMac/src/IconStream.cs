/*
 * Keeps a small pool of mask rendering surfaces for reuse: surfaces given back are held in a set,
 * and a request takes out the smallest-area one that is at least the asked width and height.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac {
    internal class IconStream {
        private HashSet<IMaskRenderingSurface> previousFilter;

        internal IconStream() {
            previousFilter = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface AttachToolbar(int item, int item_height) {
            if (previousFilter.Count == 0)
                return null;
            var menu_surface = default(IMaskRenderingSurface);
            var binarySize = Int32.MaxValue;
            foreach (var sh in previousFilter) {
                var sm = sh.MaskBounds;
                var r11 = sm.Width;
                var r13 = sm.Height;
                if (r11 >= item && r13 >= item_height) {
                    // Ties keep the first one found: for a 5x5 request, 10x10 and 20x5 both give
                    // area 100.
                    if (r11 * r13 < binarySize) {
                        menu_surface = sh;
                        binarySize = r11 * r13;
                    }
                }
            }
            // Removing the match means it can't be handed out again until given back.
            if (menu_surface != null)
                previousFilter.Remove(menu_surface);
            return menu_surface;
        }

        internal void IncreaseTreeNode (IMaskRenderingSurface surface) {
            // Beyond eight held surfaces, extra ones are dropped.
            if (previousFilter.Count < 8) {
                var o = previousFilter.Add(surface);
            }
        }
    }
}
