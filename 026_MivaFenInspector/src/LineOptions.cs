/*
 * Keeps a capped pool of menu item tables and hands out the best fit for a requested width and
 * height. NavigateXmlFile removes and returns the smallest-area table large enough for the
 * request, and SaveLine returns tables to the pool.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.Collections.Generic;

    internal class LineOptions
    {
        private HashSet<MenuItemTable> items;

        internal LineOptions()
        {
            items = new HashSet<MenuItemTable>();
        }

        internal MenuItemTable NavigateXmlFile(int width, int height)
        {
            // Returns null when the pool size equals the value from SaveLine.
            if (items.Count == PaneManagerContextEditor.SaveLine(74226))
            {
                return null;
            }
            else
            {
                int smallestArea = PaneManagerContextEditor.SaveLine(74230);
                MenuItemTable best = null;
                using (HashSet<MenuItemTable>.Enumerator enumerator = items.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        MenuItemTable candidate = enumerator.Current;
                        int candidateWidth = candidate.PublishReference.ReplaceComponent;
                        int candidateHeight = candidate.PublishReference.AttachDrive;
                        // A candidate that covers the request replaces best only with a strictly
                        // smaller area. With a 10 by 10 request, 12 by 10 (area 120) beats 20 by
                        // 20 (area 400) if the starting bound exceeds 120.
                        if ((byte)(!(candidateWidth >= width && candidateHeight >= height) ? PaneManagerContextEditor.SaveLine(74234) : candidateWidth * candidateHeight < smallestArea ? 1 : 0) != 0)
                        {
                            best = candidate;
                            smallestArea = candidateWidth * candidateHeight;
                        }
                    }
                }

                if (best != null)
                {
                    // The chosen table leaves the pool, so a caller owns it until passing it back
                    // through SaveLine.
                    items.Remove(best);
                }

                return best;
            }
        }

        internal void SaveLine(MenuItemTable item)
        {
            // Tables are added only below the size cap, and HashSet.Add ignores a table already in
            // the pool.
            if (items.Count < PaneManagerContextEditor.SaveLine(74238))
            {
                bool flag = items.Add(item);
            }
        }
    }
}
