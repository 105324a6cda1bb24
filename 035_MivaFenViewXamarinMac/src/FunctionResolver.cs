/*
 * PageRenderContext places a page's visual in viewer pixel space, maps viewer points into page
 * coordinates and derives a visible-area fraction stored as zoom. TileBufferCache keeps rendered
 * TileBuffer objects keyed by TileInfo.Key, stamped with DateTime.Now ticks on every put and hit.
 * Once more than BufferCapacity entries exist, the one with the smallest stamp is cleaned up and
 * dropped. Get also discards an entry whose zoom differs from the requested one unless forceLoad
 * is set, and RemoveOtherZooms prunes every entry not at a given zoom.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
    internal class PageRenderContext
    {
        #region Internal Fields

        internal int x;

        internal int y;

        internal int width;

        internal int height;

        internal int offsetX;

        internal int offsetY;

        internal double zoom;

        /// <summary>
        /// Compared by RenderContextComparer when ordering contexts.
        /// </summary>
        internal int lastAccess;

        internal PdfVisualPage visualPage;

        internal object data;

        #endregion Internal Fields

        #region Internal Constructors

        internal PageRenderContext(PdfVisualPage visualPage, int x, int y, int width, int height)
        {
            this.visualPage = visualPage;
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.offsetX = 0;
            this.offsetY = 0;
        }

        #endregion Internal Constructors

        #region Internal Methods

        /// <summary>
        /// Scales the offset from the rectangle's top-left into page units; e.g. x=100, width=200,
        /// page width 612 and input x=200 gives (100/200)*612 = 306.
        /// </summary>
        internal MivaFen.Graphics.PdfPoint PointToWorkspaceCoords(double x, double y)
        {
            return new MivaFen.Graphics.PdfPoint
            {
                X = (x - this.x) / this.width * this.visualPage.Page.Width,
                Y = (y - this.y) / this.height * this.visualPage.Page.Height
            };
        }

        /// <summary>
        /// Measures how much of this rectangle falls in the band from viewer size to viewer size
        /// plus workspace size on each axis. Horizontally: if x starts before viewerWidth, the
        /// overlap is the part past viewerWidth, capped at workspaceWidth; otherwise it is the full
        /// width, trimmed where it runs past the band's end. Example: viewerWidth 100,
        /// workspaceWidth 500, x 300, width 400 gives 200+400 &gt; 500, so commonWidth = 500-200 =
        /// 300.
        /// </summary>
        internal void UpdateZoomValue(double viewerWidth, double viewerHeight, double workspaceWidth, double workspaceHeight)
        {
            double commonWidth = 0.0;
            double commonHeight = 0.0;

            if (this.x < viewerWidth)
            {
                commonWidth = this.x + this.width - viewerWidth;
                if (commonWidth > workspaceWidth)
                    commonWidth = workspaceWidth;
            }
            else
            {
                commonWidth = this.width;
                if (this.x - viewerWidth + commonWidth > workspaceWidth)
                    commonWidth = workspaceWidth - (this.x - viewerWidth);
            }

            if (this.y < viewerHeight)
            {
                commonHeight = this.y + this.height - viewerHeight;
                if (commonHeight > workspaceHeight)
                    commonHeight = workspaceHeight;
            }
            else
            {
                commonHeight = this.height;

                if (this.y - viewerHeight + commonHeight > workspaceHeight)
                    commonHeight = workspaceHeight - (this.y - viewerHeight);
            }

            // Zoom is the overlap area divided by the rectangle's area; a fully inside rectangle
            // gives 1.0.
            this.zoom = (commonHeight * commonWidth) / (this.width * this.height);
        }

        #endregion Internal Methods
    }

    internal class TileBufferCache
    {
        #region Private Classes

        private class CacheEntry
        {
            #region Internal Fields

            internal TileBuffer deviceBuffer;

            /// <summary>
            /// DateTime.Now ticks of the last put or hit; the smallest value is evicted first.
            /// </summary>
            internal long time;

            #endregion Internal Fields

            #region Internal Constructors

            internal CacheEntry(TileBuffer deviceBuffer)
            {
                this.deviceBuffer = deviceBuffer;
            }

            #endregion Internal Constructors
        }

        #endregion Private Classes

        #region Private Fields

        private int m_bufferCapacity;

        private Dictionary<int, CacheEntry> m_buffer;

        #endregion Private Fields

        #region Internal Constructors

        internal TileBufferCache()
        {
            // Default capacity of 32 tiles.
            m_bufferCapacity = 2 * 16;
            m_buffer = new Dictionary<int, CacheEntry>();
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal int BufferCapacity
        {
            get { return m_bufferCapacity; }
            set { m_bufferCapacity = value; }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal void Put(TileBuffer deviceBuffer)
        {
            // Replacing an existing key cleans the old buffer and refreshes the stamp; the count
            // does not grow, so no eviction is needed.
            if (m_buffer.ContainsKey(deviceBuffer.tileInfo.Key))
            {
                CacheEntry cv = m_buffer[deviceBuffer.tileInfo.Key];
                cv.deviceBuffer.Cleanup();
                cv.deviceBuffer = deviceBuffer;
                cv.time = (DateTime.Now).Ticks;
                return;
            }
            CacheEntry newV = new CacheEntry(deviceBuffer);
            newV.time = (DateTime.Now).Ticks;

            m_buffer[deviceBuffer.tileInfo.Key] = newV;
            // Eviction runs after insertion, so the new entry, stamped last, is normally not the
            // one chosen.
            if (m_buffer.Count > m_bufferCapacity)
            {
                long minTime = Int64.MaxValue;
                int delKey = 0;
                foreach (KeyValuePair<int, CacheEntry> kv in m_buffer)
                {
                    // Strict less-than keeps the first entry met on a tie in dictionary
                    // enumeration order.
                    if (kv.Value.time < minTime)
                    {
                        minTime = kv.Value.time;
                        delKey = kv.Key;
                    }
                }
                m_buffer[delKey].deviceBuffer.Cleanup();
                bool ret = m_buffer.Remove(delKey);
            }
        }

        /// <summary>
        /// Returns null on a miss. On a zoom mismatch without forceLoad the stale entry is cleaned
        /// and removed, so a later call also misses. Zoom is compared by exact double equality.
        /// </summary>
        internal TileBuffer Get(int key, double zoom, bool forceLoad)
        {
            TileBuffer deviceBuffer = null;
            if (m_buffer.ContainsKey(key))
            {
                CacheEntry cv = m_buffer[key];
                if (cv.deviceBuffer.zoom == zoom || forceLoad)
                {
                    cv.time = (DateTime.Now).Ticks;
                    deviceBuffer = cv.deviceBuffer;
                }
                else
                {
                    cv.deviceBuffer.Cleanup();
                    bool ret = m_buffer.Remove(key);
                }
            }
            return deviceBuffer;
        }

        /// <summary>
        /// Unlike Get, Clear and RemoveOtherZooms, this does not call Cleanup on the removed
        /// buffer.
        /// </summary>
        internal void Remove(TileInfo tileInfo)
        {
            if (m_buffer.ContainsKey(tileInfo.Key))
            {
                bool ret = m_buffer.Remove(tileInfo.Key);
            }
        }

        internal void Clear()
        {
            foreach (CacheEntry cv in m_buffer.Values)
            {
                cv.deviceBuffer.Cleanup();
            }
            m_buffer.Clear();
        }

        internal void RemoveOtherZooms(double zoom)
        {
            // Keys are copied first because removing from a Dictionary while enumerating it throws
            // InvalidOperationException.
            int[] keyarr = new int[m_buffer.Count];
            m_buffer.Keys.CopyTo(keyarr, 0);

            for (int i = 0; i < keyarr.Length; i++)
            {
                CacheEntry cv = m_buffer[keyarr[i]];
                if (cv.deviceBuffer.zoom != zoom)
                {
                    cv.deviceBuffer.Cleanup();
                    bool ret = m_buffer.Remove(keyarr[i]);
                }
            }
        }

        #endregion Internal Methods
    }
}
