using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;

using CoreGraphics;

using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac {
	/// <summary>
	/// For internal use:
	/// Reads embedded table data.
	/// </summary>
	internal class PaneList
	{
		public PaneList()
		{

		}
		
		internal static byte[] OrderNetwork(long value, Stream stream)
		{
			//Skip signature bytes

			for (int i = 1; i < 4; i++)
			{
				// The first three bytes are skipped unread; the fourth byte holds flags.
				stream.ReadByte();
			}

			//Read Mask byte
			
			ushort mByte = (ushort)stream.ReadByte();

			//Revert mask
			mByte = (ushort)~mByte;
			
			//Read encrypted bytes
			byte[] tableBytes = new byte[stream.Length - stream.Position];
			// Bit 32 of the inverted flag byte decides whether every table byte must be
			// bit-inverted before use.
			stream.Read(tableBytes, 0, tableBytes.Length);

			//mask byte require decryption
			if ((mByte & 32) != 0)
			{
				for (int i = 0; i < tableBytes.Length; i++)
				{
					tableBytes[i] = (byte)~tableBytes[i];
				}
			}
			
			return tableBytes;
		}
	}

	/// <summary>
	/// Represents result comparer used for sorting
	/// </summary>
	internal class ToolbarOptions : IComparer<IconSettings>
	{
		public ToolbarOptions()
		{

		}
		/// <summary>
		/// Compare results by their relative position
		/// </summary>
		public int Compare(IconSettings x, IconSettings y)
		{
			// Orders areas by ascending pathInitialized; equal values compare as 0, so their
			// relative order after sorting is not fixed.
			if (x.pathInitialized < y.pathInitialized) return -1;
			else if (x.pathInitialized > y.pathInitialized) return 1;
			
			return 0;
		}
	}
	
	/// <summary>
	/// Specifies an area located on a page.
	/// </summary>
	internal class IconSettings
	{
		/// <summary>
		/// Area X coordinate.
		/// </summary>
		internal int activeOptions;
		
		/// <summary>
		/// Area Y coordinate.
		/// </summary>
		internal int parentFilter;

		/// <summary>
		/// For internal use:
		/// Area width.
		/// </summary>
		internal int messageCount;
		
		/// <summary>
		/// For internal use:
		/// Area height.
		/// </summary>
		internal int cancelID;
		
		/// <summary>
		/// Additional value, initially zero.
		/// </summary>
		internal int versionPosition;

		/// <summary>
		/// For internal use:
		/// Additional value, initially zero.
		/// </summary>
		internal int pathSet;

		/// <summary>
		/// Part of the area covered by the last checked rectangle.
		/// </summary>
		internal double namesInstance;
		
		/// <summary>
		/// For internal use:
		/// Index for sorting.
		/// </summary>
		internal int pathInitialized;
		
		/// <summary>
		/// Page the area belongs to.
		/// </summary>
		internal PdfVisualPage lastFilter;

		/// <summary>
		/// Associated object.
		/// </summary>
		internal object activePropStore;

		internal IconSettings(PdfVisualPage page, int x, int y, int width, int height)
		{
			lastFilter = page;
			
			this.activeOptions = x;
			this.parentFilter = y;
			this.messageCount = width;
			this.cancelID = height;
			this.versionPosition = 0;

			pathSet = 0;
		}

		/// <summary>
		/// For internal use:
		/// Converts a point relative to the area into PdfPage UOM.
		/// </summary>
		/// <param name="x">Point X coordinate.</param>
		/// <param name="y">Point Y coordinate.</param>
		/// <returns>point in page units</returns>
		internal MivaFen.Graphics.PdfPoint RebuildSolution(double x, double y)
		{
			//Result point
			MivaFen.Graphics.PdfPoint point = new MivaFen.Graphics.PdfPoint();

			// Maps a point inside the area to page units by proportion. Example: area x 100, width
			// 200, page width 612: x 200 gives (100 / 200) * 612 = 306.
			point.X = ((x - this.activeOptions) / this.messageCount) * lastFilter.Page.Width;
			point.Y = ((y - this.parentFilter) / this.cancelID) * lastFilter.Page.Height;

			return point;
		}

		/// <summary>
		/// For internal use:
		/// Computes which part of this area is covered by the specified rectangle.
		/// </summary>
		/// <param name="x">Rectangle X.</param>
		/// <param name="y">Rectangle Y.</param>
		/// <param name="width">Rectangle width.</param>
		/// <param name="height">Rectangle height.</param>
		internal void DisableComponent(double x, double y, double width, double height)
		{
			//Current result width
			double currentWidth;

			//Current result height
			double currentHeight;

			//Current result min x
			double currentMinX;

			//Current result min y;
			double currentMinY;

			//Current result max x;
			double currentMaxX;

			//Current result max y;
			double currentMaxY;

			//Result to search rectangle intersection width
			double intersectWidth;

			//Result to search rectangle intersection height
			double intersectHeight;

			//Result to search rectangle intersection area
			double intersectArea;

			currentMinX = activeOptions;
			currentMaxX = activeOptions + messageCount;

			currentMinY = parentFilter;
			currentMaxY = parentFilter + cancelID;

			currentWidth = messageCount;

			currentHeight = cancelID;

			intersectWidth = 0;
			intersectHeight = 0;

			// Each axis is clipped separately: the overlap starts at the later of the two left
			// edges and is capped by the rectangle's extent.
			if (currentMinX < x)
			{
				intersectWidth = currentMaxX - x;

				if (intersectWidth > width) intersectWidth = width;
			}
			else
			{
				intersectWidth = currentWidth;

				if (currentMinX - x + intersectWidth > width) intersectWidth = width - (currentMinX - x);
			}

			if (currentMinY < y)
			{
				intersectHeight = currentMaxY - y;

				if (intersectHeight > height) intersectHeight = height;
			}
			else
			{
				intersectHeight = currentHeight;

				if (currentMinY - y + intersectHeight > height) intersectHeight = height - (currentMinY - y);
			}

			intersectArea = intersectWidth * intersectHeight;

			// Result is the covered fraction of this area, 0 to 1 for overlapping input. Example:
			// area 100 x 100 with 50 x 40 covered gives 2000 / 10000 = 0.2. A zero width or height
			// gives a division by zero.
			namesInstance = intersectArea / (messageCount * cancelID);
		}
	}
	
	/// <summary>
	/// Represents a rendered page tile.
	/// </summary>
	internal class StubTree
	{
		/// <summary>
		/// Custom renderer is used
		/// </summary>
		private bool customRenderer;
		
		/// <summary>
		/// For internal use:
		/// Converted image
		/// </summary>
		private CGImage image;
		
		/// <summary>
		/// For internal use:
		/// Tile node.
		/// </summary>
		internal AssemblyResolver messageCount;
		
		
		/// <summary>
		/// For internal use:
		/// Rendered image data
		/// </summary>
		private int[] converted;

		/// <summary>
		/// For internal use:
		/// Zoom factor the tile is rendered at.
		/// </summary>
		internal double versionPosition;

		/// <summary>
		/// For internal use:
		/// Initializes new instance of StubTree class for the specified tile node.
		/// </summary>
		internal StubTree(AssemblyResolver node)
		{
			this.messageCount = node;
		}
		
		/// <summary>
		/// For internal use:
		/// Get converted image
		/// </summary>
		internal CGImage OrderMenuItem
		{ 
			get 
			{
				if(image == null)
				{
					// Tile bounds are in pixels; width and height here include the one-pixel
					// border when pathInitialized is false.
					int width = messageCount.userDataHeader - messageCount.lastFilter;
					int height = messageCount.urlEnabled - messageCount.activePropStore;
					
					int useWidth = width;
					int useHeight = height;

					// Without the flag the data has a one-pixel border on every side, so the image
					// is 2 pixels narrower and shorter than the data.
					if (!messageCount.pathInitialized)
					{
						useWidth = width - 2;
						useHeight = height - 2;
					}

					int pixel = 0;
					int nindex = 0;

					byte[] pixels = new byte[useWidth * useHeight * 4];
					// A custom renderer delivers bytes in RGBA order with alpha last; the default
					// renderer delivers ARGB with alpha first, and the byte layout below must
					// match this alpha setting.
					CGImageAlphaInfo alphaInfo = customRenderer ? 
						CGImageAlphaInfo.Last : CGImageAlphaInfo.First;
					
					if (messageCount.pathInitialized)
					{
						for (int inversedY = 0; inversedY < useHeight; inversedY++)
						{
							for (int x = 0; x < useWidth; x++)
							{
								// Rows are written bottom-up, flipping the data vertically: source
								// row 0 lands in the last image row.
								nindex = (useHeight - 1 - inversedY) * useWidth + x;
								pixel = converted[inversedY * width + x];

								if (customRenderer)
								{
									//rgba
									pixels[nindex * 4 + 3] = (byte)((pixel >> 24) & 0xFF);
									pixels[nindex * 4 + 2] = (byte)((pixel >> 16) & 0xFF);
									pixels[nindex * 4 + 1] = (byte)((pixel >> 8) & 0xFF);
									pixels[nindex * 4 + 0] = (byte)(pixel & 0xFF);
								}
								else
								{
									//argb
									pixels[nindex * 4 + 0] = (byte)((pixel >> 24) & 0xFF);
									pixels[nindex * 4 + 1] = (byte)((pixel >> 16) & 0xFF);
									pixels[nindex * 4 + 2] = (byte)((pixel >> 8) & 0xFF);
									pixels[nindex * 4 + 3] = (byte)(pixel & 0xFF);
								}
							}
						}
					}
					else
					{
						//skip border pixels
						for (int inversedY = 1; inversedY <= useHeight; inversedY++)
						{
							for (int x = 1; x <= useWidth; x++)
							{
								// The source starts at row 1, column 1 to skip the border, while
								// the stride stays the full data width. Example: width 514 gives
								// an image 512 wide reading columns 1 to 512.
								nindex = (useHeight - inversedY) * useWidth + (x - 1);
								pixel = converted[inversedY * width + x];

								if (customRenderer)
								{
									//rgba
									pixels[nindex * 4 + 3] = (byte)((pixel >> 24) & 0xFF);
									pixels[nindex * 4 + 2] = (byte)((pixel >> 16) & 0xFF);
									pixels[nindex * 4 + 1] = (byte)((pixel >> 8) & 0xFF);
									pixels[nindex * 4 + 0] = (byte)(pixel & 0xFF);
								}
								else
								{
									//argb
									pixels[nindex * 4 + 0] = (byte)((pixel >> 24) & 0xFF);
									pixels[nindex * 4 + 1] = (byte)((pixel >> 16) & 0xFF);
									pixels[nindex * 4 + 2] = (byte)((pixel >> 8) & 0xFF);
									pixels[nindex * 4 + 3] = (byte)(pixel & 0xFF);
								}
							}
						}
					}

					CGDataProvider provider = new CGDataProvider(pixels, 0, pixels.Length);
					image = new CGImage(useWidth, useHeight, 8, 32, useWidth * 4, CGColorSpace.CreateDeviceRGB(), 
						alphaInfo, provider, (nfloat[])null, false, CGColorRenderingIntent.Default);
					// The pixel data is dropped once the image exists, so the image is built only
					// once and NavigateGroup is null afterwards.
					converted = null;
				}

				return image;
			}
		}
		
		/// <summary>
		/// For internal use:
		/// Sets the flag indicating whether a custom renderer is used
		/// </summary>
		internal void BuildAspect(object[] options)
		{
			// options[0] holds the graphic renderer factory; a non-null factory means a custom
			// renderer produces the data.
			customRenderer = options[0] != null;
		}
		
		/// <summary>
		/// Dispose object
		/// </summary>
		internal void CheckVector()
		{
			if(image != null) image.Dispose();
		}
		
		/// <summary>
		/// Get rendered data
		/// </summary>
		internal int[] NavigateGroup
		{ 
			get { return converted; }
			set{ converted = value; }
		}
	}

	/// <summary>
	/// Represents page tile cache based on LRU algorithm.
	/// Implements the algorithm with dictionary.
	/// </summary>
	internal class ComponentSite
	{
		/// <summary>
		/// Max cached tiles
		/// </summary>
		private int cacheSize;
		
		/// <summary>
		/// Tile list
		/// </summary>
		private Dictionary<int,CacheItem> nodes;
		
		/// <summary>
		/// For internal use:
		/// Initializes new instance of ComponentSite class.
		/// </summary>
		internal ComponentSite()
		{
			cacheSize = 32;
			nodes = new Dictionary<int,CacheItem>();
		}
		
		/// <summary>
		/// Get cache size
		/// </summary>
		internal int UpdateSelection
		{ 
			get { return cacheSize; }
			set { cacheSize = value; }
		}
		
		/// <summary>
		/// Add or update item in cache based on LRU algorithm
		/// </summary>
		/// <param name="obj">Tile</param>
		internal void IncreaseDevice(StubTree obj)
		{
			DateTime dateTime;
			
			// Tiles are keyed by their packed address, so a new tile for the same page, row and
			// column replaces the old one, whose image is disposed first.
			if(nodes.ContainsKey(obj.messageCount.ClearMenu))
			{
				CacheItem item = nodes[obj.messageCount.ClearMenu];
				item.tree.CheckVector(); //Dispose old tile image
				item.tree = obj;

				dateTime = DateTime.Now;
				item.date = dateTime.Ticks;

				return;
			}

			CacheItem newItem = new CacheItem(obj);
			
			dateTime = DateTime.Now;
			newItem.date = dateTime.Ticks;
			
			nodes[obj.messageCount.ClearMenu] = newItem;
			
			//Check or oldest used tile image with datetime.ticks and free space
			
			if(nodes.Count > cacheSize)
			{
				long oldUsed = long.MaxValue;
				int keyToRemove = 0;
				
				foreach(KeyValuePair<int,CacheItem> pair in nodes)
				{
					if(pair.Value.date < oldUsed)
					{
						oldUsed = pair.Value.date;
						keyToRemove = pair.Key;
					}
				}
				
				// The image is disposed before removal because the cache is the last holder the
				// shown code keeps for it.
				nodes[keyToRemove].tree.CheckVector(); //Dispose oldest tile image
				bool removed = nodes.Remove(keyToRemove);
			}
		}
		
		/// <summary>
		/// Check whether there is a tile for the specified address.
		/// A tile rendered at another zoom factor is removed unless any zoom is accepted.
		/// </summary>
		/// <param name="address">Tile address.</param>
		/// <param name="zoom">Zoom factor.</param>
		/// <param name="anyZoom">Accept tile rendered at any zoom factor.</param>
		/// <returns>Tile if it exists, otherwise null.</returns>
		internal StubTree CheckNode(int address, double zoom, bool anyZoom)
		{
			StubTree sTree = null;
			
			if(nodes.ContainsKey(address))
			{
				CacheItem item = nodes[address];
				
				// Exact zoom match, or any zoom when anyZoom is set; a tile at another zoom is
				// dropped right away, so a later lookup at that zoom misses.
				if(item.tree.versionPosition == zoom || anyZoom)
				{
					//update updated time
					item.date = DateTime.Now.Ticks;
					
					//get found tile
					sTree = item.tree;
				}
				else //remove invalid tile
				{
					item.tree.CheckVector();
					bool removed = nodes.Remove(address);
				}
				
			}
			
			return sTree;
		}

		/// <summary>
		/// Removes an item from the cache.
		/// </summary>
		/// <param name="obj">Tile node.</param>
		internal void OrderMenuItem(AssemblyResolver obj)
		{
			if (nodes.ContainsKey(obj.ClearMenu))
			{
				bool removed = nodes.Remove(obj.ClearMenu);
			}
		}

		/// <summary>
		/// Clears the entire cache.
		/// </summary>
		internal void BuildAspect()
		{
			foreach(KeyValuePair<int,CacheItem> pair in nodes) 
			{
				pair.Value.tree.CheckVector();
			}
			
			nodes.Clear();
		}

		/// <summary>
		/// Removes outdated images from cache.
		/// </summary>
		internal void CheckVector(double value)
		{
			// Keys are copied first because removing entries while enumerating the dictionary
			// would throw.
			int[] keys = new int[nodes.Count];
			nodes.Keys.CopyTo(keys,0);
			
			for (int i = 0; i < keys.Length; i++)
			{
				CacheItem tmpItem = nodes[keys[i]];
				if (tmpItem.tree.versionPosition!= value)
				{
					tmpItem.tree.CheckVector();
					bool removed = nodes.Remove(keys[i]);
				}
			}
		}

		/// <summary>
		/// Represents nodes kept in cache
		/// </summary>
		private class CacheItem
		{
			/// <summary>
			/// Tile image
			/// </summary>
			internal StubTree tree;
			/// <summary>
			/// Last access date
			/// </summary>
			internal long date;

			internal CacheItem(StubTree tree)
			{
				this.tree = tree;
			}
		}
	}
	
	/// <summary>
	/// For internal use:
	/// Represents a page tile node.
	/// </summary>
	internal class AssemblyResolver
	{
		/// <summary>
		/// Tile size in pixels.
		/// </summary>
		internal const int activeOptions = 512;

		/// <summary>
		/// Page index shift in tile address.
		/// </summary>
		internal const int parentFilter = 16;
		
		/// <summary>
		/// Object containing the node
		/// </summary>
		private IconSettings owner;
		
		/// <summary>
		/// Tile address.
		/// </summary>
		private int address;
		
		/// <summary>
		/// Page index.
		/// </summary>
		private int pageIndex;
		
		/// <summary>
		/// Tile vertical position.
		/// </summary>
		private int row;
		
		/// <summary>
		/// Tile horizontal position.
		/// </summary>
		private int column;
		
		/// <summary>
		/// For internal use:
		/// Flag indicating whether the tile data has no border pixels.
		/// </summary>
		internal bool pathInitialized;
		
		/// <summary>
		/// For internal use:
		/// Tile left.
		/// </summary>
		internal int lastFilter;
		
		/// <summary>
		/// For internal use:
		/// Tile top.
		/// </summary>
		internal int activePropStore;
		
		/// <summary>
		/// For internal use:
		/// Tile right.
		/// </summary>
		internal int userDataHeader;
		
		/// <summary>
		/// For internal use:
		/// Tile bottom.
		/// </summary>
		internal int urlEnabled;
		
		/// <summary>
		/// For internal use:
		/// Page bounds in pixels: x, y, width, height.
		/// </summary>
		internal int[] queryToken;
		
		/// <summary>
		/// For internal use:
		/// Page rectangle
		/// </summary>
		internal MivaFen.Graphics.PdfStandardRectangle idHandle;
		
		/// <summary>
		/// For internal use:
		/// Page rotation.
		/// </summary>
		internal int variableHandle;
		
		/// <summary>
		/// For internal use:
		/// Tile rectangle
		/// </summary>
		internal MivaFen.Graphics.PdfStandardRectangle currentNames;

		internal AssemblyResolver(IconSettings owner, byte row, byte column)
		{
			this.owner = owner;

			this.pageIndex = owner.lastFilter.CheckNode;
			this.row = row;
			this.column = column;
			// Packs page index into bits 16 and up, row into bits 8 to 15 and column into bits 0
			// to 7; row and column are bytes so they never overlap. Example: page 3, row 1, column
			// 2 gives 196608 + 256 + 2 = 196866.
			this.address = (this.pageIndex << parentFilter) + (row << 8) + column;
		}
		
		/// <summary>
		/// Get or sets object which contains this node.
		/// </summary>
		internal IconSettings CheckDomain
		{ 
			get { return owner; }
			set { owner = value; }
		}
		
		/// <summary>
		/// Get full 32 bit address.
		/// </summary>
		internal int ClearMenu
		{ get { return address; } }
		
		/// <summary>
		/// Get page index.
		/// </summary>
		internal int AddStub
		{ get { return pageIndex; } }
		
		/// <summary>
		/// Get tile vertical position.
		/// </summary>
		internal int UncheckEmulator
		{ get { return row; } }

		/// <summary>
		/// Get tile horizontal position.
		/// </summary>
		internal int DetachQueue
		{ get { return column; } }
		
		/// <summary>
		/// For internal use:
		/// Calculate and set tile rectangle.
		/// </summary>
		/// <param name="rotation">Page rotation.</param>
		internal void ExtractFile(int rotation)
		{
			//Minimum X
			double minX = idHandle.LLX;
			
			//Minimum Y
			double minY = idHandle.LLY;
			
			//Maximum X
			double maxX = idHandle.URX;
			
			//Maximum Y
			double maxY = idHandle.URY;

			// Each tile covers 512 pixels of the rendered page, mapped back to page units.
			// queryToken[2] and [3] are the page's pixel width and height. Example at rotation 0:
			// pixel width 1200, column 1 gives minX = LLX + (512 / 1200) * Width, and the last
			// tile is clamped to the page edge.
			switch(rotation)
			{
				case 0:
				case 360:
					minX = idHandle.LLX + ((double)(column * activeOptions) / queryToken[2]) * idHandle.Width;
					maxX = minX + (activeOptions / (double)queryToken[2]) * idHandle.Width;
					
					if(maxX > idHandle.URX){maxX = idHandle.URX;}
					
					maxY = idHandle.URY - ((double)(row * activeOptions) / queryToken[3]) * idHandle.Height;
					minY = maxY - (activeOptions / (double)queryToken[3]) * idHandle.Height;
						
					if(minY < idHandle.LLY){minY = idHandle.LLY;}
					
					break;
				
				// At 90 and 270 degrees rows run along page X and columns along page Y, so pixel
				// height and width swap roles.
				case 90:
				case -270:
					minX = idHandle.LLX + ((double)(row * activeOptions) / queryToken[3]) * idHandle.Width;
					maxX = minX + (activeOptions / (double)queryToken[3]) * idHandle.Width;
					
					if(maxX > idHandle.URX){maxX = idHandle.URX;}

					minY = idHandle.LLY + ((double)(column * activeOptions) / queryToken[2]) * idHandle.Height;
					maxY = minY + (activeOptions / (double)queryToken[2]) * idHandle.Height;
					
					if(maxY > idHandle.URY){maxY = idHandle.URY;}

					break;
				
				case 180:
				case -180:
					maxX = idHandle.URX - ((double)(column * activeOptions) / queryToken[2]) * idHandle.Width;
					minX = maxX - (activeOptions / (double)queryToken[2]) * idHandle.Width;
						
					if(minX < idHandle.LLX){minX = idHandle.LLX;}

					minY = idHandle.LLY + ((double)(row * activeOptions) / queryToken[3]) * idHandle.Height;
					maxY = minY + (activeOptions / (double)queryToken[3]) * idHandle.Height;
					
					if(maxY > idHandle.URY){maxY = idHandle.URY;}

					break;
				
				case 270:
				case -90:
					maxY = idHandle.URY - ((double)(column * activeOptions) / queryToken[2]) * idHandle.Height;
					minY = maxY - (activeOptions / (double)queryToken[2]) * idHandle.Height;
						
					if(minY < idHandle.LLY){minY = idHandle.LLY;}

					maxX = idHandle.URX - ((double)(row * activeOptions) / queryToken[3]) * idHandle.Width;
					minX = maxX - (activeOptions / (double)queryToken[3]) * idHandle.Width;
						
					if(minX < idHandle.LLX){minX = idHandle.LLX;}
						
					break;
			}

			currentNames = new MivaFen.Graphics.PdfStandardRectangle(minX, minY, maxX, maxY);
		}
		
		/// <summary>
		/// For internal debugging:
		/// Converts current object to printable form.
		/// </summary>
		/// <returns>String representation of the page index and position of this tile.</returns>
		public override string ToString()
		{
			return string.Format(EmulatorDictionary.ClearVector(173), pageIndex, row, column);
		}
	}

	/// <summary>
	/// Represents a page tile assembler. It renders tiles on worker threads
	/// and keeps them in cache.
	/// </summary>
	internal class MethodCollection
	{
		/// <summary>
		/// Host presenter
		/// </summary>
		private PdfCoreView presenter;
		
		/// <summary>
		/// Tile cache
		/// </summary>
		private ComponentSite treeCache;
		
		/// <summary>
		/// Dictionary operations of assemblers
		/// </summary>
		private Dictionary<int,AddinContext> operations;
		
		/// <summary>
		/// Graphic renderer factory
		/// </summary>
		private MivaFen.Rendering.Core.IGraphicRendererFactory graphicRendererFactory;
		
		/// <summary>
		/// For internal use:
		/// Initializes new instance of MethodCollection
		/// </summary>
		/// <param name="presenter">Host presenter.</param>
		internal MethodCollection(PdfCoreView presenter)
		{
			this.presenter = presenter;
			treeCache = new ComponentSite();
			operations = new Dictionary<int,AddinContext>();
		}
		
		/// <summary>
		/// Get tile cache
		/// </summary>
		internal ComponentSite CheckNode
		{ 
			get { return treeCache; }
		}
		
		/// <summary>
		/// Graphic renderer factory
		/// </summary>
		internal MivaFen.Rendering.Core.IGraphicRendererFactory OrderMenuItem
		{
			get{ return graphicRendererFactory; }
			set{ graphicRendererFactory = value; }
		}
		
		/// <summary>
		/// Stop assemblers for nodes no longer needed
		/// </summary>
		internal void BuildAspect(Dictionary<int,AssemblyResolver> searchTreeNodeDictionary)
		{
			// OrderProcess only sets a flag and cancels, so the dictionary is not changed during
			// this enumeration; the operation is removed later in FindPane.
			foreach(KeyValuePair<int,AddinContext> operation in operations)
			{
				if(!searchTreeNodeDictionary.ContainsKey(operation.Key))
				{
					operation.Value.OrderProcess();
				}
			}
		}
		
		/// <summary>
		/// Get tile for the node from cache, starting its rendering when needed.
		/// </summary>
		/// <param name="node">Tile node</param>
		/// <param name="zoom">Zoom factor</param>
		/// <returns>Tile instance</returns>
		internal StubTree CheckVector(AssemblyResolver node, double zoom)
		{
			return CheckVector(node, zoom, true, true);
		}

		/// <summary>
		/// Get tile for the node from cache, starting its rendering when needed.
		/// </summary>
		/// <param name="node">Tile node</param>
		/// <param name="zoom">Zoom factor</param>
		/// <param name="useThreadPool">Use thread pool</param>
		/// <param name="useCache">Accept cached tile of any zoom factor</param>
		/// <returns>Tile instance</returns>
		internal StubTree CheckVector(AssemblyResolver node, double zoom, 
			bool useThreadPool, bool useCache)
		{
			StubTree tree = treeCache.CheckNode(node.ClearMenu, zoom, useCache);

			// A tile at another zoom can be returned for display while a render at the current
			// zoom is started.
			if(useThreadPool && (tree == null || !(tree.versionPosition == this.presenter.GenerateRegistry)))
			{
				MivaFen.Rendering.PdfRenderList renderList =
					this.presenter.Document.BuildAspect(this.presenter, node.CheckDomain.lastFilter.Page);
					
				if(renderList != null)
				{
					NavigateGroup(node, renderList);
				}
			}

			return tree;
		}
		
		/// <summary>
		/// For internal use:
		/// Begin rendering tile asynchronously.
		/// </summary>
		/// <param name="node">Tile node to render.</param>
		/// <param name="renderList">Page render list.</param>
		internal void NavigateGroup(AssemblyResolver node, MivaFen.Rendering.PdfRenderList renderList)
		{
			double zoom = this.presenter.GenerateRegistry;
			
			//Dont start new instance if image with this scale already cached, or computed
			StubTree tree = treeCache.CheckNode(node.ClearMenu, zoom, true);
			
			// An existing tile at the current zoom means nothing is rendered; an operation running
			// at another zoom is stopped and replaced.
			if(tree == null || !(tree.versionPosition == zoom))
			{
				//If there is started instance of assembler stop it.
				if(operations.ContainsKey(node.ClearMenu))
				{
					AddinContext operation = operations[node.ClearMenu];

					if(operation.DisableComponent.versionPosition != zoom)
					{
						operation.OrderProcess();
						bool removed = operations.Remove(node.ClearMenu);
					}
				}
				
				//if no started instance of this assembler
				if(!operations.ContainsKey(node.ClearMenu))
				{
					object[] options = new object[]{graphicRendererFactory};

					//Create empty tile
					tree = new StubTree(node);
					tree.NavigateGroup = new int[(node.userDataHeader - node.lastFilter) * (node.urlEnabled - node.activePropStore)];
					tree.versionPosition = zoom;
					tree.BuildAspect(options);
					
					//Create assembler operation
					AddinContext operation 
						= new AddinContext(tree, zoom * this.presenter.Dpi / 72, 
							this.presenter.ConnectDomain, this.presenter.FindRegistry);
					
					if(graphicRendererFactory != null) operation.InsertXmlFile = graphicRendererFactory.CreateRenderer();
					
					// The operation is registered before it is queued, so FindPane always finds it
					// to remove.
					operations[node.ClearMenu] = operation;

					//Add completion event
					operation.pathInitialized 
						+= new System.Threading.SendOrPostCallback(FindPane);

					//Alocate thread and execute operation
					bool q=ThreadPool.QueueUserWorkItem( new WaitCallback(operation.CheckDomain), renderList);
				}
			}
		}
		
		/// <summary>
		/// For internal use:
		/// This method is called when assembly finished.
		/// </summary>
		/// <param name="operationObj">Operation to finish</param>
		private void FindPane(object operationObj)
		{
			AddinContext operation = (AddinContext)operationObj;
			operation.pathInitialized 
				-= new SendOrPostCallback(FindPane);
				
			// Removal comes before the count check below so the last finishing operation sees an
			// empty dictionary.
			int key = operation.DisableComponent.messageCount.ClearMenu;
			AddinContext current;
			bool removed = operations.TryGetValue(key, out current) && current == operation && operations.Remove(key);
				
			// A cancelled tile is disposed, not cached, so partly rendered data is never shown.
			if (!operation.versionPosition)
			{
				treeCache.IncreaseDevice(operation.DisableComponent);
				presenter.SortBookmark(operation.DisableComponent);
			}
			else
			{
				operation.DisableComponent.CheckVector();
			}
			
			operation.DisableComponent = null;
				
			// Once no operation is pending, tiles at other zooms are purged from the cache.
			if (operations.Count == 0)
			{
				this.presenter.CloneActivity();
				treeCache.CheckVector(this.presenter.GenerateRegistry);
			}
		}
		
		/// <summary>
		/// Stop assemblers for current page.
		/// </summary>
		internal void RebuildSolution(int pageIndex)
		{
			foreach(KeyValuePair<int,AddinContext> operation in operations)
			{
				if(operation.Value.DisableComponent.messageCount.AddStub == pageIndex)
				{
					operation.Value.OrderProcess();
				}
			}
		}
		
		/// <summary>
		/// Stop assemblers
		/// </summary>
		internal void DisableComponent()
		{
			foreach(KeyValuePair<int,AddinContext> operation in operations)
			{
				operation.Value.OrderProcess();
			}
		}
		
		/// <summary>
		/// Remove node from cache
		/// </summary>
		/// <param name="node">Node to remove</param>
		internal void InsertXmlFile(AssemblyResolver node)
		{
			treeCache.OrderMenuItem(node);
		}

		/// <summary>
		/// Clear cache
		/// </summary>
		internal void PrintXmlFile()
		{
			treeCache.BuildAspect();
		}
	}

	/// <summary>
	/// Represents tile render operation
	/// </summary>
	internal class AddinContext
	{
		/// <summary>
		/// For internal use:
		/// Private data dictionary.
		/// </summary>
		private Dictionary<object,object> properties;

		/// <summary>
		/// For internal use:
		/// Shared data dictionary.
		/// </summary>
		private Dictionary<object,object> sharedProperties;

		/// <summary>
		/// Tile renderer
		/// </summary>
		private MivaFen.Rendering.PdfTileRenderer tileRenderer;

		/// <summary>
		/// Image scale factor
		/// </summary>
		private double scaleFactor;

		/// <summary>
		/// For internal use:
		/// Abort creation flag.
		/// </summary>
		internal volatile bool versionPosition;

		/// <summary>
		/// Synchronization context
		/// </summary>
		private SynchronizationContext syncContext;

		/// <summary>
		/// Tile to render
		/// </summary>
		private StubTree tile;
		
		/// <summary>
		/// For internal use:
		/// Post-processing completion callback.
		/// </summary>
		internal SendOrPostCallback pathInitialized;

		/// <summary>
		/// Custom renderer
		/// </summary>
		private MivaFen.Rendering.Core.IGraphicRenderer renderer;

		/// <summary>
		/// Custom render list
		/// </summary>
		private MivaFen.Rendering.PdfRenderList customRenderList;

		/// <summary>
		/// Render settings
		/// </summary>
		private MivaFen.Rendering.PdfRendererSettings settings;

		internal AddinContext(StubTree tile, double scale, SynchronizationContext syncContext, Dictionary<object,object> sharedProperties)
		{
			// The zoom here is a percentage, so dividing by 100 gives the pixel scale factor.
			this.scaleFactor = scale / 100;
			this.tile = tile;
			this.syncContext = syncContext;
			this.sharedProperties = sharedProperties;
			this.properties = new Dictionary<object, object>();
			this.settings = new MivaFen.Rendering.PdfRendererSettings();
		}

		/// <summary>
		/// Tile being rendered
		/// </summary>
		internal StubTree DisableComponent
		{
			get { return tile; }
			set { tile = value; }
		}

		/// <summary>
		/// Renderer
		/// </summary>
		internal MivaFen.Rendering.Core.IGraphicRenderer InsertXmlFile
		{
			get { return renderer; }
			set { renderer = value; }
		}

		/// <summary>
		/// Custom render list
		/// </summary>
		internal MivaFen.Rendering.PdfRenderList PrintXmlFile
		{
			get { return customRenderList; }
			set { customRenderList = value; }
		}

		/// <summary>
		/// Render settings
		/// </summary>
		internal MivaFen.Rendering.PdfRendererSettings ClearBookmark
		{
			get { return settings; }
			set { settings = value; }
		}

		/// <summary>
		/// Stop rendering
		/// </summary>
		internal void OrderProcess()
		{
			this.versionPosition = true;
			
			if(tileRenderer != null) tileRenderer.CancelRendering();
		}
		
		/// <summary>
		/// For internal use:
		/// Renders the tile image data.
		/// </summary>
		/// <param name="state">Render list</param>
		internal void CheckDomain(object state)
		{
			MivaFen.Rendering.PdfRenderList renderList = (MivaFen.Rendering.PdfRenderList)state;

			//Tile data
			AssemblyResolver node 
				= tile.messageCount;

			DateTime startTime = DateTime.Now;

			tileRenderer = new MivaFen.Rendering.PdfTileRenderer(0, 1);
			tileRenderer.GraphicRenderer = renderer;

			try
			{
				// Background set to -1 before each render.
				settings.BackgroundColor = -1; 

				tileRenderer.RenderTile(tile.messageCount.ClearMenu, tile.NavigateGroup, 
					new MivaFen.Rendering.Core.BoundingBox(node.queryToken[0], node.queryToken[1],
					node.queryToken[0] + node.queryToken[2],
					node.queryToken[1] + node.queryToken[3]),
					node.idHandle, node.variableHandle, node.lastFilter, node.activePropStore, 
					node.userDataHeader - node.lastFilter, node.urlEnabled - node.activePropStore, 
					scaleFactor, scaleFactor, renderList, settings);
			}
			catch { }

			TimeSpan timeSpan = DateTime.Now.Subtract(startTime);
			// As in ServerSet, completion is posted even on failure or cancel, so FindPane always
			// runs and the operation is always removed.
			syncContext.Post(pathInitialized, this);
		}

		internal void ClearMenu(object state)
		{
			CheckDomain(customRenderList);
		}
	}

	/// <summary>
	/// Represents a range given by start index and length.
	/// </summary>
	internal class AssemblyFactory
	{
		/// <summary>
		/// Start index.
		/// </summary>
		internal int activeOptions;
		
		/// <summary>
		/// Length.
		/// </summary>
		internal int parentFilter;
		
		/// <summary>
		/// Initializes new instance of AssemblyFactory class.
		/// </summary>
		/// <param name="startIndex">Start index.</param>
		/// <param name="length">Length.</param>
		internal AssemblyFactory(int startIndex, int length)
		{
			this.activeOptions = startIndex;
			this.parentFilter = length;
		}
	}
}
