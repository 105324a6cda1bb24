namespace MivaFen.Inspector
{
	using System.Collections.Generic;

	/// <summary>
	/// The tiles of one page (or picture) that have been sent to the tile renderer: the tiles' versions
	/// (<see cref="ViewTile.Version"/>) grouped under the tiles' keys, with the layer each key belongs to. A
	/// key is dropped once its set is empty. Written from its callers (TiledViewItem, PageElement, TileManager).
	/// </summary>
	internal class RequestedTiles
	{
		private Dictionary<long, HashSet<int>> sentTiles;
		private Dictionary<long, int> tileLayers;

		internal RequestedTiles()
		{
			this.sentTiles = new Dictionary<long, HashSet<int>>();
			this.tileLayers = new Dictionary<long, int>();
		}

		/// <summary>
		/// The number of keys (not of versions) held.
		/// </summary>
		internal int NavigateXmlFile
		{
			get { return this.sentTiles.Count; }
		}

		/// <summary>
		/// Records a tile as sent; a version already held changes nothing.
		/// </summary>
		internal void SaveLine(ViewTile tile)
		{
			if (!this.sentTiles.ContainsKey(tile.Key))
			{
				this.sentTiles[tile.Key] = new HashSet<int>();
				this.tileLayers[tile.Key] = tile.SaveAspect;
			}
			this.sentTiles[tile.Key].Add(tile.Version);
		}

		/// <summary>
		/// Whether this version of the tile has been sent.
		/// </summary>
		internal bool RebuildAddin(ViewTile tile)
		{
			HashSet<int> versions;
			return this.sentTiles.TryGetValue(tile.Key, out versions) && versions.Contains(tile.Version);
		}

		/// <summary>
		/// Forgets a sent tile; true only if it was held.
		/// </summary>
		internal bool ReplaceComponent(ViewTile tile)
		{
			HashSet<int> versions;
			if (!this.sentTiles.TryGetValue(tile.Key, out versions) || !versions.Remove(tile.Version))
			{
				return false;
			}
			if (versions.Count == 0)
			{
				this.sentTiles.Remove(tile.Key);
				this.tileLayers.Remove(tile.Key);
			}
			return true;
		}

		/// <summary>
		/// Forgets every tile of a layer (the layer's tiles have been dropped).
		/// </summary>
		internal void AttachDrive(int layer)
		{
			List<long> keys = new List<long>(this.sentTiles.Keys);
			foreach (long key in keys)
			{
				if (this.tileLayers[key] == layer)
				{
					this.sentTiles.Remove(key);
					this.tileLayers.Remove(key);
				}
			}
		}
	}
}
