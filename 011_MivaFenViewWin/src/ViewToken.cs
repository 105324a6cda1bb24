/*
 * Caches ImageContext objects by their packed key, keeping at most UnregisterDirectory entries (32
 * by default) and disposing the ones touched least recently. ConnectGroup checks a context out for
 * rendering, and EditMethod stores contexts back. On a checkout a cached one is reused when its
 * ViewStore still matches, or one of the same size is recycled when the cache is full. Entries
 * removed by eviction, replacement or BuildReference are disposed; checked-out contexts are not
 * held until they return.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    internal class ViewToken : IDisposable
    {
        private bool disposed;
        private int dataLength;
        private Dictionary<long, DeviceManager> parsedPage;

        internal ViewToken()
        {
            this.dataLength = 32;
            this.parsedPage = new Dictionary<long, DeviceManager>();
            this.disposed = false;
        }

        internal int UnregisterDirectory
        {
            get { return dataLength; }
            set { dataLength = value; }
        }

        internal int TogglePage
        {
            get { return parsedPage.Count; }
        }

        internal void JoinSelection(List<ImageContext> adjustedSteps)
        {
            foreach (ImageContext item in adjustedSteps)
            {
                this.EditMethod(item);
            }
        }

        /// <summary>
        /// Ignores contexts still checked out (AllocateStore) or already disposed. A different
        /// context already stored under the same key is disposed and replaced. After the insert the
        /// oldest entries are disposed and removed until the count is back within the limit, so a
        /// 33rd entry with a limit of 32 evicts one.
        /// </summary>
        internal void EditMethod(ImageContext header)
        {
            if (header.AllocateStore || header.ReplaceReference)
            {
                return;
            }

            DeviceManager previous;
            if (this.parsedPage.TryGetValue(header.SaveForm, out previous) && !object.ReferenceEquals(previous.InstalledModule, header))
            {
                previous.InstalledModule.Dispose();
            }

            DeviceManager accessToken = new DeviceManager(header);
            accessToken.Ticks = DateTime.Now.Ticks;
            this.parsedPage[header.SaveForm] = accessToken;

            if (this.parsedPage.Count > this.dataLength)
            {
                while (this.parsedPage.Count > this.dataLength)
                {
                    long lowerCost = long.MaxValue;
                    long lowerCostKey = 0;

                    foreach (KeyValuePair<long, DeviceManager> kvp in this.parsedPage)
                    {
                        if (kvp.Value.Ticks < lowerCost)
                        {
                            lowerCost = kvp.Value.Ticks;
                            lowerCostKey = kvp.Key;
                        }
                    }

                    // Stops when no entry was found. Any key, including zero or negative ones,
                    // can be evicted here.
                    if (lowerCost == long.MaxValue)
                    {
                        break;
                    }

                    ImageContext toDispose = this.parsedPage[lowerCostKey].InstalledModule;
                    toDispose.Dispose();
                    this.parsedPage.Remove(lowerCostKey);
                }
            }
        }

        /// <summary>
        /// A hit whose ViewStore matches is removed from the cache and returned with its flags
        /// unchanged, so one already rendered keeps LoadPackage false. For example, cached key K
        /// with ViewStore 7 and a request for K with ViewStore 7 return the cached context. With
        /// ViewStore 8 it is a miss, and the stale entry stays until EditMethod stores another
        /// context under K and disposes it.
        /// </summary>
        internal ImageContext ConnectGroup(ImageContext header)
        {
            ImageContext refInfo = null;
            bool precedingUsed = false;

            if (this.parsedPage.ContainsKey(header.SaveForm))
            {
                this.parsedPage[header.SaveForm].Ticks = DateTime.Now.Ticks;
                refInfo = this.parsedPage[header.SaveForm].InstalledModule;
                precedingUsed = refInfo.ViewStore == header.ViewStore;
            }

            if (precedingUsed)
            {
                this.parsedPage.Remove(header.SaveForm);
            }
            else
            {
                refInfo = null;

                // With room left, the request itself is used. When the cache is full, a cached
                // context with the same width and height is taken out and given the request's
                // identity, keeping its buffer.
                if (this.parsedPage.Count < this.dataLength)
                {
                    refInfo = header;
                }
                else
                {
                    foreach (KeyValuePair<long, DeviceManager> kvp in this.parsedPage)
                    {
                        if (kvp.Value.InstalledModule.IncreaseDeployment == header.IncreaseDeployment && kvp.Value.InstalledModule.CloseAssistant == header.CloseAssistant)
                        {
                            refInfo = kvp.Value.InstalledModule;
                            break;
                        }
                    }

                    if (refInfo == null)
                    {
                        refInfo = header;
                    }
                    else
                    {
                        this.parsedPage.Remove(refInfo.SaveForm);
                        refInfo.DisconnectAspect(header);
                        refInfo.ReplaceDrive(!header.UnregisterActivator.OpenXmlFile);
                    }
                }

                // Every context handed out on a miss is flagged for rendering and as checked out.
                refInfo.LoadPackage = true;
                refInfo.AllocateStore = true;
            }

            return refInfo;
        }

        /// <summary>
        /// Flags for rendering every cached context whose 24-bit key field (ShowDialog) equals
        /// entry.
        /// </summary>
        internal void DisposeDrive(int entry)
        {
            foreach (KeyValuePair<long, DeviceManager> kvp in this.parsedPage)
            {
                if (kvp.Value.InstalledModule.ShowDialog == entry)
                {
                    kvp.Value.InstalledModule.LoadPackage = true;
                }
            }
        }

        internal void BuildReference()
        {
            foreach (KeyValuePair<long, DeviceManager> kvp in this.parsedPage)
            {
                kvp.Value.InstalledModule.Dispose();
            }
            this.parsedPage.Clear();
        }

        /// <summary>
        /// Disposes the cached contexts only on the first call.
        /// </summary>
        protected virtual void CheckStub(bool disposing)
        {
            if (!this.disposed)
            {
                this.BuildReference();
                this.disposed = true;
            }
        }

        public void Dispose()
        {
            this.CheckStub(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Pairs a cached context with the ticks of its last store or lookup.
        /// </summary>
        private class DeviceManager
        {
            internal ImageContext InstalledModule;
            internal long Ticks;

            internal DeviceManager(ImageContext item)
            {
                this.InstalledModule = item;
            }

            public override string ToString()
            {
                return this.InstalledModule.ToString();
            }
        }
    }
}
