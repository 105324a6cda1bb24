/*
 * Pools up to eight mask surfaces for reuse. RebuildFunction removes and returns the smallest-area
 * surface whose MaskBounds cover width by height, or null if none fits. DisposePackage adds a
 * surface only while fewer than eight are held, and re-adding one already pooled changes nothing.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;
using System.Drawing.Drawing2D;

namespace MivaFen.Render.Win
{
	internal class FileSite
	{
		private HashSet<IMaskRenderingSurface> _storage;

		internal FileSite()
		{
			_storage = new HashSet<IMaskRenderingSurface>();
		}

		internal IMaskRenderingSurface RebuildFunction(int width, int height)
		{
			if (_storage.Count == 0)
			{
				return null;
			}

			int _area = int.MaxValue;

			IMaskRenderingSurface _selectedItem = null;
							
			foreach (IMaskRenderingSurface _storageItem in _storage)
			{
				int _storageItemWidth = _storageItem.MaskBounds.Width;
				int _storageItemHeight = _storageItem.MaskBounds.Height;

				if (_storageItemWidth >= width && _storageItemHeight >= height)
				{
					// Only a strictly smaller area wins, so among equal areas the one met first in
					// HashSet enumeration, whose order is not defined, is kept.
					if (_storageItemWidth * _storageItemHeight < _area)
					{
						_selectedItem = _storageItem;
						_area = _storageItemWidth * _storageItemHeight;
					}
				}
			}

			if (_selectedItem != null)
			{
				bool _result = _storage.Remove(_selectedItem);
			}

			return _selectedItem;
		}

		internal void DisposePackage(IMaskRenderingSurface rendering)
		{
			if (_storage.Count < 8)
			{
				bool _result = _storage.Add(rendering);
			}
		}
	}
}
