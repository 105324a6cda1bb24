/*
 * Carries per-segment counts and two extra metrics as plain settable properties. ToolbarService
 * copies arrays of these, shares the same instances between the pieces it splits into, and sums
 * their EndExtra for its Width. ClearFlags zeroes the values, and ToString formats the counts
 * through a format string looked up by number.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class BookmarkManager
	{
		#region Fields

		private int _startExtra;
		private int _endExtra;
		private int _treeNodeCount;
		private int _glyphCount;
		private int _characterCount;
		private short _flags;
		private byte _resultFlag;

		#endregion Fields

		#region ---- Internal Properties ----

		#region StartExtra

		internal int StartExtra
		{
			get { return _startExtra; }
			set { _startExtra = value; }
		}

		#endregion StartExtra

		#region EndExtra

		internal int EndExtra
		{
			get { return _endExtra; }
			set { _endExtra = value; }
		}

		#endregion EndExtra Property

		#region TreeNodeCount

		internal int TreeNodeCount
		{
			get { return _treeNodeCount; }
			set { _treeNodeCount = value; }
		}

		#endregion TreeNodeCount Property

		#region GlyphCount

		internal int GlyphCount
		{
			get { return this._glyphCount; }
			set { this._glyphCount = value; }
		}

		#endregion GlyphCount Property

		#region CharacterCount

		internal int CharacterCount
		{
			get { return _characterCount; }
			set { _characterCount = value; }
		}

		#endregion CharacterCount Property

		#region Flags

		internal short Flags
		{
			get { return _flags; }
			set { _flags = value; }
		}

		#endregion Flags Property

		#region ResultFlag

		internal byte ResultFlag
		{
			get { return _resultFlag; }
			set { _resultFlag = value; }
		}

		#endregion ResultFlag Property

		#endregion ---- Internal Properties ----

		#region ---- Internal Methods ----

		/// <summary>
		/// StartExtra is not reset here and keeps its value.
		/// </summary>
		internal void ClearFlags()
		{
			this._endExtra = 0;
			this._treeNodeCount = 0;
			this._glyphCount = 0;
			this._characterCount = 0;
			this._flags = 0;
			this._resultFlag = 0;
		}

		/// <summary>
		/// The looked-up format receives glyph count, character count, EndExtra and tree node count
		/// in that order, so its placeholders {0} to {3} map to them.
		/// </summary>
		public override string ToString()
		{
			return string.Format(ProcessAttribute.JoinLine(82082),
				this._glyphCount,
				this._characterCount,
				this._endExtra,
				this._treeNodeCount);
		}

		#endregion ---- Internal Methods ----
	}
}
