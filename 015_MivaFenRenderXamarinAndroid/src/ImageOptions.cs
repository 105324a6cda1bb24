/*
 * Holds per-render font settings and code maps, and turns a character code into a glyph code or a
 * three-value range entry. MapCode passes a code through SecondaryMapper and the PlugIn's font,
 * then through PrimaryCodeMap. The two position lookups binary-search SecondaryCodeMapSegments and
 * fall back to the first three entries of SecondaryCodeMap. PlugIn must be set before MapCode is
 * called, since MapCode reads it without a null check.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ImageOptions
	{
		private Int32 _imageStartCode;
		private Double _screenSizeX;
		private Double _screenSizeY;
		private Double _windowPositionX;
		private Double _windowPositionY;
		private Double _windowSizeX;
		private Double _windowSizeY;
		private PluginService _plugIn;
		private bool _sigmaFlag;
		private bool _visibleFlag;
		private DatabaseSet _fontMapper;
		private DatabaseSet _insertOperator;
		private DatabaseSet _replaceOperator;
		private UInt16[] _codeForecolorInputArray;
		private UInt16[] _codeForecolorInputArrayIndexs;
		private UInt16[] _codeForecolorOutputArray;
		private UInt16[] _codeForecolorOutputArrayIndexs;

		/// <summary>
		/// Starts with no segments and no PrimaryCodeMap. Until those are assigned, both position
		/// lookups return the fallback triple and MapCode returns codes unmapped.
		/// </summary>
		internal ImageOptions()
		{
			// Fallback triple, read like a segment: low bound, high bound, value.
			_codeForecolorOutputArray = new UInt16[3] { 0, 0xFFFF, 1000 };
			_codeForecolorInputArrayIndexs = new UInt16[0];
			// SimulateItalic, which reads _visibleFlag, therefore starts true, while SimulateBold
			// starts false.
			_visibleFlag = true;
		}

		internal int ImageStartCode
		{
			get { return this._imageStartCode; }
			set { this._imageStartCode = value; }
		}

		internal double ScreenSizeX
		{
			get { return this._screenSizeX; }
			set { this._screenSizeX = value; }
		}

		internal double ScreenSizeY
		{
			get { return this._screenSizeY; }
			set { this._screenSizeY = value; }
		}

		internal double WindowPositionX
		{
			get { return this._windowPositionX; }
			set { this._windowPositionX = value; }
		}

		internal double WindowPositionY
		{
			get { return this._windowPositionY; }
			set { this._windowPositionY = value; }
		}

		internal double WindowSizeX
		{
			get { return this._windowSizeX; }
			set { this._windowSizeX = value; }
		}

		internal double WindowSizeY
		{
			get { return this._windowSizeY; }
			set { this._windowSizeY = value; }
		}

		internal PluginService PlugIn
		{
			get { return this._plugIn; }
			set { this._plugIn = value; }
		}

		internal bool SimulateBold
		{
			get { return this._sigmaFlag; }
			set { this._sigmaFlag = value; }
		}

		internal bool SimulateItalic
		{
			get { return this._visibleFlag; }
			set { this._visibleFlag = value; }
		}

		internal DatabaseSet MapperItem
		{
			get { return this._fontMapper; }
			set { this._fontMapper = value; }
		}

		internal DatabaseSet PrimaryMapper
		{
			get { return this._insertOperator; }
			set { this._insertOperator = value; }
		}

		internal DatabaseSet SecondaryMapper
		{
			get { return this._replaceOperator; }
			set { this._replaceOperator = value; }
		}

		internal UInt16[] PrimaryCodeMap
		{
			get { return this._codeForecolorInputArray; }
			set { this._codeForecolorInputArray = value; }
		}

		internal UInt16[] PrimaryCodeMapSegments
		{
			get { return this._codeForecolorInputArrayIndexs; }
			set { this._codeForecolorInputArrayIndexs = value; }
		}

		internal UInt16[] SecondaryCodeMap
		{
			get { return this._codeForecolorOutputArray; }
			set { this._codeForecolorOutputArray = value; }
		}

		internal UInt16[] SecondaryCodeMapSegments
		{
			get { return this._codeForecolorOutputArrayIndexs; }
			set { this._codeForecolorOutputArrayIndexs = value; }
		}

		/// <summary>
		/// Binary-searches SecondaryCodeMapSegments, read as consecutive triples of low bound, high
		/// bound and value, for the triple whose inclusive range holds imageStartCode. It copies
		/// that triple into points, widening each UInt16 to double. Triples must be sorted by range
		/// and must not overlap, and points needs room for three values. Example: with segments
		/// {10,20,500, 30,40,600}, code 35 copies 30,40,600, while code 25 matches nothing and gets
		/// the fallback.
		/// </summary>
		internal void GetPrimaryCodeMapPosition(Int32 imageStartCode, double[] points)
		{
			if (this._codeForecolorOutputArrayIndexs == null)
			{
				Array.Copy(this._codeForecolorOutputArray, points, 3);
				return;
			}

			bool isSec = false;
			Int32 idxBegin = 0;
			// Integer division drops a trailing partial triple. An empty array gives idxEnd -1, so
			// the loop is skipped and the fallback is used.
			Int32 idxEnd = (this._codeForecolorOutputArrayIndexs.Length / 3) - 1;

			while (idxBegin <= idxEnd)
			{
				Int32 idx = (idxBegin + idxEnd) >> 1;

				if (imageStartCode < this._codeForecolorOutputArrayIndexs[3 * idx])
				{
					idxEnd = idx - 1;
				}
				else if (imageStartCode > this._codeForecolorOutputArrayIndexs[3 * idx + 1])
				{
					idxBegin = idx + 1;
				}
				else
				{
					Array.Copy(this._codeForecolorOutputArrayIndexs, 3 * idx, points, 0, 3);
					isSec = true;
					break;
				}
			}

			if (!isSec)
			{
				Array.Copy(this._codeForecolorOutputArray, points, 3);
			}
		}

		/// <summary>
		/// Runs the same search over the same arrays as GetPrimaryCodeMapPosition, with the same
		/// fallback.
		/// </summary>
		internal void GetSecondaryFontCodeMapPosition(Int32 imageStartCode, double[] points)
		{
			if (this._codeForecolorOutputArrayIndexs == null)
			{
				Array.Copy(this._codeForecolorOutputArray, points, 3);
				return;
			}

			bool isSec = false;
			Int32 idxBegin = 0;
			Int32 idxEnd = (this._codeForecolorOutputArrayIndexs.Length / 3) - 1;

			while (idxBegin <= idxEnd)
			{
				Int32 idx = (idxBegin + idxEnd) >> 1;

				if (imageStartCode < this._codeForecolorOutputArrayIndexs[3 * idx])
				{
					idxEnd = idx - 1;
				}
				else if (imageStartCode > this._codeForecolorOutputArrayIndexs[3 * idx + 1])
				{
					idxBegin = idx + 1;
				}
				else
				{
					Array.Copy(this._codeForecolorOutputArrayIndexs, 3 * idx, points, 0, 3);
					isSec = true;
					break;
				}
			}

			if (!isSec)
			{
				Array.Copy(this._codeForecolorOutputArray, points, 3);
			}
		}

		/// <summary>
		/// Returns the code unchanged when the PlugIn has no font. Otherwise, if SecondaryMapper is
		/// set, the code is replaced by SelectStream's result and then by the font's MapCode glyph
		/// index; if it is not set, the code passes on untouched. A result inside PrimaryCodeMap's
		/// bounds is then looked up in that table: with PrimaryCodeMap {0,5,9}, code 2 returns 9
		/// and code 3 returns 3.
		/// </summary>
		internal Int32 MapCode(Int32 imageStartCode)
		{
			if (this._plugIn.Font != null)
			{
				if (this._replaceOperator != null)
				{
					imageStartCode = this._replaceOperator.SelectStream(imageStartCode);
					imageStartCode = this._plugIn.Font.MapCode(imageStartCode);
				}

				if (this._codeForecolorInputArray != null && imageStartCode < this._codeForecolorInputArray.Length && imageStartCode >= 0)
				{
					return this._codeForecolorInputArray[imageStartCode];
				}

				return imageStartCode;
			}

			return imageStartCode;
		}
	}
}
