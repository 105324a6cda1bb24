using System.Collections.Generic;

using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using CoreGraphics;
using CoreImage;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Class that stores data for limited number of tiles.
	/// </summary>
	internal class DriveSettings
	{
		int _maximumTilesInCache;
		Dictionary<int, _StorageInfo> _tiles;

		internal DriveSettings()
		{
			this._maximumTilesInCache = 32; // affects memory consumption and rendering performance
			this._tiles = new Dictionary<int, _StorageInfo>();
		}

		/// <summary>
		/// Maximum tiles count that cache can store.
		/// </summary>
		internal int RemoveCondition
		{
			get { return this._maximumTilesInCache; }
			set
			{
				this._maximumTilesInCache = value;
			}
		}

		/// <summary>
		/// Adds tile to the cache.
		/// </summary>
		internal void UpdateDomain(SolutionSettings raster)
		{
			// Keyed by the tile cache key, which encodes zoom index, column and row.
			if (this._tiles.ContainsKey(raster.tileRenderArea.UpdateCommand))
			{
				var storageInfo = this._tiles[raster.tileRenderArea.UpdateCommand];
				// The previous raster for the same key is disposed before it is replaced, so
				// callers must not keep using it.
				storageInfo.tile.BuildPlugin();

				storageInfo.tile = raster;
				storageInfo.LastAccessTicks = System.DateTime.Now.Ticks;
			}
			else
			{
				var storageInfo = new _StorageInfo(raster);
				storageInfo.LastAccessTicks = System.DateTime.Now.Ticks;

				// The new tile is inserted before the size check. Only one tile over the limit is
				// evicted per insert.
				this._tiles[raster.tileRenderArea.UpdateCommand] = storageInfo;

				// remove the most old access tile if cache full
				if (this._tiles.Count > this._maximumTilesInCache)
				{
					// determine the oldest accessed tile
					var smallestAccessedTicks = long.MaxValue;
					var tileKeyToRemove = 0;

					// The least recently accessed tile is disposed before removal so that its
					// image memory is freed right away. If every tick count were the maximum
					// value, the key 0 would be assumed.
					foreach (var item in this._tiles)
					{
						if (item.Value.LastAccessTicks < smallestAccessedTicks)
						{
							smallestAccessedTicks = item.Value.LastAccessTicks;
							tileKeyToRemove = item.Key;
						}
					}

					// force to release the memory
					this._tiles[tileKeyToRemove].tile.BuildPlugin();
					var removed = this._tiles.Remove(tileKeyToRemove);
				}
			}
		}

		/// <summary>
		/// Returns the tile if it's in the cache.
		/// </summary>
		internal SolutionSettings ProcessControl(int key, double enterDisplayScale, bool acceptLowerScaleRasterTile)
		{
			SolutionSettings tile = null;

			if (this._tiles.ContainsKey(key))
			{
				// The scale check uses exact double equality against the tile's stored display
				// scale. A mismatch disposes and evicts the tile unless lower-scale tiles are
				// accepted.
				var storageInfo = this._tiles[key];

				// check scales match
				if (storageInfo.tile.LastAccessTime == enterDisplayScale || acceptLowerScaleRasterTile)
				{
					storageInfo.LastAccessTicks = System.DateTime.Now.Ticks;
					tile = storageInfo.tile;
				}
				else // remove the tile because different display scale
				{
					storageInfo.tile.BuildPlugin();
					this._tiles.Remove(key);
				}
			}

			return tile;
		}

		/// <summary>
		/// Removes tile if it's in the cache.
		/// </summary>
		internal void UpdateSymbol(DomainResolver rect)
		{
			// This removal does not dispose the tile image, unlike the other removal paths.
			var key = rect.UpdateCommand;
			if (this._tiles.ContainsKey(key))
			{
				var removed = this._tiles.Remove(key);
			}
		}

		/// <summary>
		/// Clears cache.
		/// </summary>
		internal void DisconnectForm()
		{
			foreach (var storageInfo in this._tiles.Values)
			{
				// release the memory
				storageInfo.tile.BuildPlugin();
			}

			this._tiles.Clear();
		}

		/// <summary>
		/// Clears cache leaving tiles for current display scale only.
		/// </summary>
		internal void BuildPlugin(double currentDisplayScale)
		{
			// The keys are copied first because removing entries while enumerating the dictionary
			// would throw.
			var keys = new int[this._tiles.Count];
			this._tiles.Keys.CopyTo(keys, 0);

			for (var i = 0; i < keys.Length; i += 1)
			{
				var storageInfo = this._tiles[keys[i]];
				// Tiles whose stored scale differs from the current display scale are disposed and
				// dropped.
				if (storageInfo.tile.LastAccessTime != currentDisplayScale)
				{
					// release the memory
					storageInfo.tile.BuildPlugin();

					var removed = this._tiles.Remove(keys[i]);
				}
			}
		}

		private class _StorageInfo
		{
			internal SolutionSettings tile;
			internal long LastAccessTicks;

			internal _StorageInfo(SolutionSettings tile)
			{
				this.tile = tile;
			}
		}
	}
}
