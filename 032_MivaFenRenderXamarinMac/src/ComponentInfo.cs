/*
 * Holds a mixed set of numbers, flags, PathFactory references, an ImageInfo and several arrays
 * behind plain get/set properties, and adds lookups that work on those arrays. Two int tables hold
 * records of a fixed length, each record starting with an inclusive range. NavigateContext
 * binary-searches one of these tables for a location and copies either the matching record or a
 * default record into a double array. DisconnectDomain and CheckComponent pair each table with its
 * default, and CheckComponent falls back to the first table for one slot. OrderProject maps an
 * index through the PathFactory in dataID and timerMap.AllocateTeltanex, then through the ushort
 * table filterHandle.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Represents a three dimensional mesh to draw.
	/// </summary>
	internal class ComponentInfo
	{
		/// <summary>
	    /// Horizontal position of the light in terms of the object space.
	    /// </summary>
		private int lineInstance;

		/// <summary>
		/// Vertical position of the light in terms of the object space.
		/// </summary>
		private double sessionMap;

		/// <summary>
		/// Depth position of the light in terms of the object space.
		/// </summary>
		private double versionInitialized;

		/// <summary>
		/// Horizontal position of the camera in terms of the object space.
		/// </summary>
		private double messageLength;

		/// <summary>
		/// Vertical position of the camera in terms of the object space.
		/// </summary>
		private double uriCount;

		/// <summary>
		/// Depth position of the camera in terms of the object space.
		/// </summary>
		private double firstCancel;

		/// <summary>
		/// The front clipping value.
		/// </summary>
		private double logInstance;

		/// <summary>
		/// The back clipping value.
		/// </summary>
		private ImageInfo timerMap;

		/// <summary>
		/// A value indicating whether draw shadows is enable.
		/// </summary>
		private bool propStoreCollection;

		/// <summary>
		/// A value indication whether draw paths is enable.
		/// </summary>
		private bool managerAvailable;

		/// <summary>
		/// Gets or sets a foreground colors palette array.
		/// </summary>
		private PathFactory nodeID;

		/// <summary>
		/// Gets or sets a background colors palette array.
		/// </summary>
		private PathFactory childFilter;

		/// <summary>
		/// The palette indexing.
		/// </summary>
		private PathFactory dataID;

		/// <summary>
		/// The vertices faces.
		/// </summary>
		private ushort[]		filterHandle;

		/// <summary>
		/// The faces normals.
		/// </summary>
		private ushort[]		syncObjectEnabled;

		/// <summary>
		/// The points.
		/// </summary>
		private int[]		query;

		/// <summary>
		/// Gets or sets the palette.
		/// </summary>
		private int[]		firstData;

		/// <summary>
		/// Gets or sets the light points.
		/// </summary>
		private int[]		lastColor;

		/// <summary>
		/// Gets or sets the highlight points.
		/// </summary>
		private int[] syncObjectToken;

		/// <summary>
		/// Initializes a new instance of the <see cref="ComponentInfo" /> class.
		/// </summary>
		internal ComponentInfo()
		{
			// These are the default records for the two lookups: query is the 3-int fallback for
			// firstData, and lastColor is the 5-int fallback for syncObjectToken. Their lengths
			// set the record size that NavigateContext assumes for each table. Their first two
			// entries, 0 and 65535, sit where a found record keeps its range bounds.
			this.query= new int[] { 0, 65535, 1000 };
			this.lastColor = new int[] { 0, 65535, -1000, 500, 880 };
			// syncObjectEnabled starts as an empty array rather than null. firstData,
			// syncObjectToken and filterHandle stay null, so the lookups below return their
			// defaults and the filterHandle step returns the index unchanged.
			this.syncObjectEnabled = new ushort[0];
			this.managerAvailable = true;
		}

		/// <summary>
		/// Horizontal position of the light in terms of the object space.
		/// </summary>
		/// <value>
		/// The light position x.
		/// </value>
		internal int ReduceView
		{
			get
			{
				return this.lineInstance;
			}
			set
			{
				this.lineInstance = value;
			}
		}

		/// <summary>
		/// Vertical position of the light in terms of the object space.
		/// </summary>
		/// <value>
		/// The light position y.
		/// </value>
		internal double ReplaceDevice
		{
			get
			{
				return this.sessionMap;
			}
			set
			{
				this.sessionMap = value;
			}
		}

		/// <summary>
		/// Depth position of the light in terms of the object space.
		/// </summary>
		/// <value>
		/// The light position z.
		/// </value>
		internal double FindImage
		{
			get
			{
				return this.versionInitialized;
			}
			set
			{
				this.versionInitialized = value;
			}
		}

		/// <summary>
		/// Horizontal position of the camera in terms of the object space.
		/// </summary>
		/// <value>
		/// The camera position x.
		/// </value>
		internal double FormatProcess
		{
			get
			{
				return this.messageLength;
			}
			set
			{
				this.messageLength = value;
			}
		}

		/// <summary>
		/// Vertical position of the camera in terms of the object space.
		/// </summary>
		/// <value>
		/// The camera position y.
		/// </value>
		internal double CheckStream
		{
			get
			{
				return this.uriCount;
			}
			set
			{
				this.uriCount = value;
			}
		}

		/// <summary>
		/// Depth position of the camera in terms of the object space.
		/// </summary>
		/// <value>
		/// The camera position z.
		/// </value>
		internal double SearchConnection
		{
			get
			{
				return this.firstCancel;
			}
			set
			{
				this.firstCancel = value;
			}
		}

		/// <summary>
		/// The front clipping value.
		/// </summary>
		/// <value>
		/// The front plane.
		/// </value>
		internal double CloneTeltanex
		{
			get
			{
				return this.logInstance;
			}
			set
			{
				this.logInstance = value;
			}
		}

		/// <summary>
		/// The back clipping value.
		/// </summary>
		/// <value>
		/// The back plane.
		/// </value>
		internal ImageInfo PrintMenu
		{
			get
			{
				return this.timerMap;
			}
			set
			{
				this.timerMap = value;
			}
		}

		/// <summary>
		/// A value indicating whether draw shadows is enable.
		/// </summary>
		/// <value>
		/// The draw shadows.
		/// </value>
		internal bool IncreaseStub
		{
			get
			{
				return this.propStoreCollection;
			}
			set
			{
				this.propStoreCollection = value;
			}
		}

		/// <summary>
		/// A value indication whether draw paths is enable.
		/// </summary>
		/// <value>
		/// The draw paths.
		/// </value>
		internal bool OrderDialog
		{
			get
			{
				return this.managerAvailable;
			}
			set
			{
				this.managerAvailable = value;
			}
		}

		/// <summary>
		/// Gets or sets a foreground colors palette array.
		/// </summary>
		/// <value>
		/// The fore colors.
		/// </value>
		internal PathFactory ConnectAssembly
		{
			get
			{
				return this.nodeID;
			}
			set
			{
				this.nodeID = value;
			}
		}

		/// <summary>
		/// Gets or sets a background colors palette array.
		/// </summary>
		/// <value>
		/// The back colors.
		/// </value>
		internal PathFactory AttachEmulator
		{
			get
			{
				return this.childFilter;
			}
			set
			{
				this.childFilter = value;
			}
		}

		/// <summary>
		/// The palette indexing.
		/// </summary>
		/// <value>
		/// The back colors indexing.
		/// </value>
		internal PathFactory ClearDeployment
		{
			get
			{
				return this.dataID;
			}
			set
			{
				this.dataID = value;
			}
		}

		/// <summary>
		/// The vertices faces.
		/// </summary>
		/// <value>
		/// The face indices.
		/// </value>
		internal ushort[] AttachCommand
		{
			get
			{
				return this.filterHandle;
			}
			set
			{
				this.filterHandle = value;
			}
		}

		/// <summary>
		/// The faces normals.
		/// </summary>
		/// <value>
		/// The normal indices.
		/// </value>
		internal ushort[] DetachServer
		{
			get
			{
				return this.syncObjectEnabled;
			}
			set
			{
				this.syncObjectEnabled = value;
			}
		}

		/// <summary>
		/// The points.
		/// </summary>
		/// <value>
		/// The points.
		/// </value>
		internal int[] SplitPath
		{
			get
			{
				return this.query;
			}
			set
			{
				this.query = value;
			}
		}

		/// <summary>
		/// Gets or sets the palette.
		/// </summary>
		/// <value>
		/// The nodes.
		/// </value>
		internal int[] SelectBitmap
		{
			get
			{
				return this.firstData;
			}
			set
			{
				this.firstData = value;
			}
		}

		/// <summary>
		/// Gets or sets the light points.
		/// </summary>
		/// <value>
		/// The light points.
		/// </value>
		internal int[] QuoteAssistant
		{
			get
			{
				return this.lastColor;
			}
			set
			{
				this.lastColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the highlight points.
		/// </summary>
		/// <value>
		/// The highlight points.
		/// </value>
		internal int[] JoinEmulator
		{
			get
			{
				return this.syncObjectToken;
			}
			set
			{
				this.syncObjectToken = value;
			}
		}

		/// <summary>
		/// Locates the next point.
		/// </summary>
		/// <param name="location">The location.</param>
		/// <param name="dest">The destination.</param>
		/// <returns></returns>
		internal bool DisconnectDomain(int location, double[] dest)
		{
			// Looks location up in firstData, which has three ints per record. dest must hold at
			// least three values and receives either the matching record or query's {0, 65535,
			// 1000}. Returns whether a record matched.
			return this.NavigateContext(location, dest, this.firstData, this.query);
		}

		/// <summary>
		/// Finds the colors.
		/// </summary>
		/// <param name="location">The location.</param>
		/// <param name="dest">The destination.</param>
		internal void CheckComponent(int location, double[] dest)
		{
			// Fills a five-value dest from syncObjectToken, falling back to lastColor. Only when
			// no record matches is dest[3] overwritten with half the third value of the firstData
			// lookup. For example, with both tables null, res becomes {0, 65535, 1000} and dest
			// ends as {0, 65535, -1000, 500, 880}.
			if (!this.NavigateContext(location, dest, this.syncObjectToken, this.lastColor))
			{
				double[] res = new double[3];
				this.NavigateContext(location, res, this.firstData, this.query);
				dest[3] = res[2] / 2.0;
			}
		}

		/// <summary>
		/// Find points.
		/// </summary>
		/// <param name="location">The location.</param>
		/// <param name="dest">The destination.</param>
		/// <param name="positions">The positions.</param>
		/// <param name="last">The last.</param>
		/// <returns></returns>
		internal bool NavigateContext(
			int location,
			double[] dest,
			int[] positions,
			int[] last)
		{
			// The record length comes from the default array, so positions is read as consecutive
			// records of zl ints, [start, end, ...]. For the binary search to work, records must
			// be sorted by start with inclusive, non-overlapping ranges. A trailing partial record
			// is ignored by the integer division below.
			int zl = last.Length;
			bool found = false;
			// With no table, the default is copied and the result is false.
			if (positions == null)
			{
				Array.Copy(last, dest, zl);
			}
			else
			{
				int lo = 0;
				// hi is the index of the last whole record. Example with zl = 3 and positions {0,
				// 9, 5, 10, 19, 7}: hi = 1. For location 12, i = 0 fails because 12 > 9, so lo =
				// 1; then i = 1 matches 10..19 and dest gets {10, 19, 7}.
				int hi = positions.Length / zl - 1;
				while (lo <= hi)
				{
					int i = (lo + hi) >> 1;
					if (location < positions[zl * i])
					{
						hi = i - 1;
					}
					else if (location > positions[zl * i + 1])
					{
						lo = i + 1;
					}
					else
					{
						// Array.Copy widens the ints into the double array; dest must be at least
						// zl long or the copy throws.
						Array.Copy(positions, zl * i, dest, 0, zl);
						found = true;
						break;
					}
				}

				// A miss also leaves dest holding the default, so callers always get a full record
				// and use the return value only to tell which source it came from.
				if (!found)
				{
					Array.Copy(last, dest, zl);
				}
			}

			return found;
		}

		/// <summary>
		/// Finds the point.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		internal int OrderProject(int index)
		{
			// timerMap must be set through PrintMenu first, because the constructor leaves it null
			// and it is dereferenced here. Without an AllocateTeltanex object the index passes
			// through unchanged.
			if (this.timerMap.AllocateTeltanex != null)
			{
				// The two-step remap runs only when dataID is set: first through
				// dataID.ConnectWindow, then through AllocateTeltanex.DeployTextFile.
				if (this.dataID != null)
				{
					index = this.dataID.ConnectWindow(index);
					index = this.timerMap.AllocateTeltanex.DeployTextFile(index);
				}

				// The remapped index is then used to read filterHandle. An index outside
				// 0..Length-1, or a null array, returns the index itself instead of failing.
				if (this.filterHandle != null && index < this.filterHandle.Length &&
					index >= 0)
				{
					return this.filterHandle[index];
				}

				return index;
			}

			return index;
		}
	}
}
