namespace MivaFen.View.Xamarin.Android
{
    using System;
    using System.Collections.Generic;

    using MivaFen;
    using MivaFen.Graphics;
    using MivaFen.Rendering;

#if ANDROID
    using RectangleF = System.Drawing.RectangleF;
#endif

    class ProjectStream
    {
        private int maxSize;
        private Dictionary<PdfPage, DeploymentCollection> pageRenderLists;

        internal ProjectStream()
        {
            this.maxSize = 32;
            this.pageRenderLists = new Dictionary<PdfPage, DeploymentCollection>();
        }

        internal int JoinImage
        {
            get{ return maxSize; }
            set{ maxSize = value; }
        }

        internal void ReduceOutline(PdfPage key, PdfRenderList renderList)
        {
            if (pageRenderLists.ContainsKey(key))
            {
                DeploymentCollection entry = pageRenderLists[key];
                entry.renderList = renderList;
                entry.usageTime = DateTime.Now.Ticks;
            }
            else
            {
                DeploymentCollection entry = new DeploymentCollection(renderList);
                entry.usageTime = DateTime.Now.Ticks;
                pageRenderLists[key] = entry;
                if (pageRenderLists.Count > maxSize)
                {
                    long leastUsageTime = long.MaxValue;
                    PdfPage leastKey = null;
                    foreach (KeyValuePair<PdfPage, DeploymentCollection> pair in pageRenderLists)
                    {
                        if (pair.Value.usageTime < leastUsageTime)
                        {
                            leastUsageTime = pair.Value.usageTime;
                            leastKey = pair.Key;
                        }
                    }

                    if (leastKey != null)
                    {
                        bool b = pageRenderLists.Remove(leastKey);
                    }
                }
            }
        }

        internal PdfRenderList ConnectServer(PdfPage key)
        {
            PdfRenderList renderList = null;
            if (pageRenderLists.ContainsKey(key))
            {
                DeploymentCollection entry = pageRenderLists[key];
                entry.usageTime = DateTime.Now.Ticks;
                renderList = entry.renderList;
            }
            return renderList;
        }

        internal void ChangePage(PdfPage key)
        {
            if (pageRenderLists.ContainsKey(key))
            {
                bool b = pageRenderLists.Remove(key);
            }
        }

        internal void EditComponent()
        {
            pageRenderLists.Clear();
        }

        private class DeploymentCollection
        {
            internal PdfRenderList renderList;
            internal long usageTime;

            internal DeploymentCollection(PdfRenderList renderList)
            {
                this.renderList = renderList;
            }
        }
    }
}
