/*
 * Holds one segment of shaped text as parallel arrays of source index, glyph id and category, plus
 * per-glyph BookmarkManager records. The first constructor pulls these from ResourceFactory
 * objects, the second slices them out of another segment's arrays, and Cut uses the second to
 * split at every nonzero category. Width sums the records' EndExtra.
 */
using System;
using System.Collections.Generic;

using MivaFen.Graphics;
using MivaFen.Win;

namespace MivaFen.Win
{
	internal class ToolbarService
	{
		#region Fields

		/// <summary>
		/// Starts as None in both constructors; Cut copies it to every piece.
		/// </summary>
		private AddinSite _resultFlag;
		private byte[] _categories;
		private int[] _tableIndex;
		private int[] _glyphInfo;
		private BookmarkManager[] _debugBox;
		private bool _rightToLeft;

		#endregion Fields

		#region ---- Constructors ----

		/// <summary>
		/// value and debugBox must hold at least treeNodeCount entries, or the loop or Array.Copy
		/// throws; entries past that count are ignored.
		/// </summary>
		internal ToolbarService(ResourceFactory[] value, BookmarkManager[] debugBox, int treeNodeCount)
		{
			this._resultFlag = AddinSite.None;
			this._glyphInfo = new int[treeNodeCount];
			this._tableIndex = new int[treeNodeCount];
			this._categories = new byte[treeNodeCount];

			// Extract shaped parameters
			for (int i = 0; i < this._glyphInfo.Length; i++)
			{
				this._tableIndex[i] = value[i].SourceTreeNode;
				this._glyphInfo[i] = value[i].GlyphId;
				this._categories[i] = value[i].CharacterId;
			}

			// Extract details
			this._debugBox = new BookmarkManager[treeNodeCount];
			// Array.Copy copies references, so this segment shares its BookmarkManager objects
			// with the caller's array.
			Array.Copy(debugBox, 0, this._debugBox, 0, treeNodeCount);
		}

		/// <summary>
		/// Copies positions index to index + treeNodeCount - 1 of each array; a slice running past
		/// the end of a source throws ArgumentException.
		/// </summary>
		internal ToolbarService(
			int[] tableIndex,
			int[] glyphInfo,
			byte[] categories,
			BookmarkManager[] debugBox,
			int index,
			int treeNodeCount)
		{
			this._resultFlag = AddinSite.None;
			this._tableIndex = new int[treeNodeCount];
			this._glyphInfo = new int[treeNodeCount];
			this._categories = new byte[treeNodeCount];

			Array.Copy(tableIndex, index, this._tableIndex, 0, treeNodeCount);
			Array.Copy(glyphInfo, index, this._glyphInfo, 0, treeNodeCount);
			Array.Copy(categories, index, this._categories, 0, treeNodeCount);

			this._debugBox = new BookmarkManager[treeNodeCount];
			Array.Copy(debugBox, index, this._debugBox, 0, treeNodeCount);
		}

		#endregion ---- Constructors ----

		#region ---- Internal Properties ----

		#region ResultFlag

		internal AddinSite ResultFlag
		{
			get { return _resultFlag; }
			set { _resultFlag = value; }
		}

		#endregion ResultFlag Property

		#region CharacterId

		internal byte[] CharacterId
		{
			get { return this._categories; }
		}

		#endregion CharacterId Property

		#region TableIndex

		internal int[] TableIndex
		{
			get { return _tableIndex; }
		}

		#endregion TableIndex Property

		#region GlyphInfo

		internal int[] GlyphInfo
		{
			get { return _glyphInfo; }
		}

		#endregion GlyphInfo Property

		#region GlyphSegmentDebugBox

		internal BookmarkManager[] GlyphSegmentDebugBox
		{
			get { return _debugBox; }
		}

		#endregion GlyphSegmentDebugBox Property

		#region Width

		/// <summary>
		/// The sum is taken as a double, so it cannot overflow int; an empty segment gives 0.
		/// </summary>
		internal double Width
		{
			get
			{
				double w = 0;
				for (int i = 0; i < _debugBox.Length; i++)
				{
					w += _debugBox[i].EndExtra;
				}
				return w;
			}
		}

		#endregion Width Property

		#region IsLastSegment

		internal bool IsLastSegment
		{
			// True only for a one-glyph segment with a nonzero category, which is the shape Cut
			// gives such glyphs.
			get { return this._categories.Length == 1 && this._categories[0] != 0; }
		}

		#endregion IsLastSegment Property

		#region RightToLeft

		internal bool RightToLeft
		{
			get { return _rightToLeft; }
			set { _rightToLeft = value; }
		}

		#endregion RightToLeft Property

		#endregion ---- Internal Properties ----

		#region ---- Internal Methods ----

		/// <summary>
		/// Categories [0, 0, 5, 0, 0] give three pieces: elements 0 to 1, element 2 alone, and
		/// elements 3 to 4. An empty segment gives an empty list.
		/// </summary>
		internal List<ToolbarService> Cut()
		{
			//Cutting this segment

			List<ToolbarService> splitResult = new List<ToolbarService>();
			int treeNodeCount = 0;
			int index = 0;
			ToolbarService seg;
			
			for (int i = 0; i < this._glyphInfo.Length; i++)
			{
				if (this._categories[i] != 0)
				{
					// Closes the pending run of zero-category glyphs before the nonzero glyph gets
					// its own piece.
					if (treeNodeCount > 0)
					{
						seg = new ToolbarService(this._tableIndex, this._glyphInfo, this._categories, this._debugBox, index, treeNodeCount);
						seg.RightToLeft = this._rightToLeft;
						seg._resultFlag = this._resultFlag;
						splitResult.Add(seg);
						treeNodeCount = 0;
					}

					seg = new ToolbarService(this._tableIndex, this._glyphInfo, this._categories, this._debugBox, i, 1);
					seg._resultFlag = this._resultFlag;
					splitResult.Add(seg);
				}
				else
				{
					if (treeNodeCount == 0)
					{
						// index records where the current run of zero-category glyphs began.
						index = i;
					}

					treeNodeCount++;
				}
			}

			//take the rest of the array elements if any
			if (treeNodeCount > 0)
			{
				seg = new ToolbarService(this._tableIndex, this._glyphInfo, this._categories, this._debugBox, index, treeNodeCount);
				seg.RightToLeft = this._rightToLeft;
				seg._resultFlag = this._resultFlag;
				splitResult.Add(seg);
				treeNodeCount = 0;
			}

			return splitResult;
		}

		#endregion ---- Internal Methods ----
	}
}
