/*
 * Caches rendered tile images (ResourceStack) by the tile's SaveNetwork id, with each entry
 * stamped with the time of its last access in ticks. TestCommand stores or replaces an entry. When
 * an insert takes the count above the limit, TestCommand evicts the entry with the oldest stamp.
 * QuoteDomain returns an entry only when its zoom matches or any zoom is accepted, and drops a
 * mismatching one. Every removal path here except SearchImage first calls CleanNode on the entry
 * to release its image.
 */
using System;
using MivaFen.View.Xamarin.Mac;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen;
using MivaFen.Rendering;

 
namespace MivaFen.View.Xamarin.Mac
{
	internal class ConfigFactory
	{
		private int maxCacheSize;
        private Dictionary<int, CacheEntry> cache;

        internal ConfigFactory()
        { 
        	// The default limit is 32 entries and RemoveXmlFile changes it. A lower limit takes
        	// effect only on the next insert of a new id, and each insert evicts at most one
        	// entry.
        	this.maxCacheSize = 32;
        	
            this.cache = new Dictionary<int, CacheEntry>();
        }

        internal int RemoveXmlFile
        {
            get
            {
                return this.maxCacheSize;
            }
            set
            {
                this.maxCacheSize = value;
            }
        }

        internal void TestCommand(ResourceStack renderInfo)
        {         
            DateTime dt;

            if (this.cache.ContainsKey(renderInfo.urlID.SaveNetwork))
            {              
                CacheEntry currentRenderInfo = this.cache[renderInfo.urlID.SaveNetwork];

                // The old image is released before the new ResourceStack replaces it, so the same
                // entry object stays under its key.
                currentRenderInfo.renderInfo.CleanNode();
                currentRenderInfo.renderInfo = renderInfo;
                dt = DateTime.Now; currentRenderInfo.lastAccessTicks = dt.Ticks;
            }
            else
            {              
                CacheEntry newRenderInfo = new CacheEntry(renderInfo);
                dt = DateTime.Now; newRenderInfo.lastAccessTicks = dt.Ticks;

                // Add new render info to the cache.
                this.cache[renderInfo.urlID.SaveNetwork] = newRenderInfo;
            
                // With a limit of 0 the count becomes 1, which is greater than 0, so the entry
                // just added is the only candidate and is evicted at once.
                if (this.cache.Count > this.maxCacheSize)
                {                   
                    // Cache is greater than maximum cache size, remove oldest from the cache.
                    long minCacheDateTime = long.MaxValue;
                    int removeTemplateTypeId = 0;

                    // Search render infos for oldest datetime.
                    foreach (KeyValuePair<int, CacheEntry> pair in this.cache)
                    {
                        // This is a linear scan for the smallest stamp. Strict less-than keeps the
                        // first entry met among equal stamps.
                        if (pair.Value.lastAccessTicks < minCacheDateTime)
                        {
                            minCacheDateTime = pair.Value.lastAccessTicks;
                            removeTemplateTypeId = pair.Key;
                        }
                    }

                    // Remove the oldest render info.
                    this.cache[removeTemplateTypeId].renderInfo.CleanNode();
                    this.cache.Remove(removeTemplateTypeId);
                }          
            }
        }
        /// <summary>
        /// Returns null when the id is absent. It also returns null when the entry has another zoom
        /// and anyZoom is false; that entry is then released and removed, so a later lookup at its
        /// old zoom misses too. A hit refreshes the stamp. Zoom is compared with exact double
        /// equality.
        /// </summary>
        internal ResourceStack QuoteDomain(int tileId, double zoom, bool anyZoom)
        {       
            ResourceStack renderInfo = null;

            if (this.cache.ContainsKey(tileId))
            {
                CacheEntry currentRenderInfo = this.cache[tileId];
                if (currentRenderInfo.renderInfo.activeUrl == zoom || anyZoom)
                {
                    currentRenderInfo.lastAccessTicks = DateTime.Now.Ticks;
                    renderInfo = currentRenderInfo.renderInfo;
                }
                else
                {                 
                    currentRenderInfo.renderInfo.CleanNode();
                    bool removed = this.cache.Remove(tileId);
                }
            }

            return renderInfo;
        }
        internal void SearchImage(BuilderTable tile)
        {           
        
            if (this.cache.ContainsKey(tile.SaveNetwork))
            {
                bool removed = this.cache.Remove(tile.SaveNetwork);
            }
        }
        internal void ToggleDockingPane()
        {
			foreach(KeyValuePair<int, CacheEntry> pair in cache){
				pair.Value.renderInfo.CleanNode();
			}
            
            this.cache.Clear();
        }
        internal void CleanNode(double zoom)
        {        
            // Keys are copied to an array first because removing from a Dictionary while
            // enumerating it throws InvalidOperationException. Entries whose zoom differs from the
            // given one are released and removed.
            int[] keys = new int[this.cache.Count];  
            this.cache.Keys.CopyTo(keys, 0);
           
            for (int i = 0; i < keys.Length; i ++)
            {
                CacheEntry currentRenderInfo = this.cache[keys[i]];
                if (currentRenderInfo.renderInfo.activeUrl != zoom)
                {                   
                    currentRenderInfo.renderInfo.CleanNode();
                    bool removed = this.cache.Remove(keys[i]);
                }
            }
        }

        /// <summary>
        /// The entry is a mutable holder, so its image and stamp can change in place without
        /// re-inserting the key.
        /// </summary>
        private class CacheEntry
        {
            internal ResourceStack renderInfo;         
            internal long lastAccessTicks; // -- in ticks.
            internal CacheEntry(ResourceStack renderInfo)
            {
                this.renderInfo = renderInfo;
            }
        }
        
    }
}
