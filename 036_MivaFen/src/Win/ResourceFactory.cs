/*
 * Holds one glyph's shaping state, with most of it packed into small bit fields. _glyphProps
 * carries the general category in bits 0 to 4, flags 32 (ignorable), 64 (hidden), 128 (mark or
 * continuation) and 256/512 (joiners), and a combining class or space fallback from bit 8 up.
 * SetShapingParams fills that word from the glyph's code point, and the nested matchers and
 * comparer let other code test or sort glyphs by these bits.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Win
{
	internal class ResourceFactory
	{
		#region Fields

		/// <summary>
		/// Copied into ToolbarService's category array, where any nonzero value makes Cut put this
		/// glyph in a segment of its own.
		/// </summary>
		private byte _characterId;
		private int _glyphId;
		private int _sourceTreeNode;
		private int _hashCode;
		private int _resultFlag;
		private short _glyphProps;
		/// <summary>
		/// State bits as read by the methods below: 2 base glyph, 4 ligature, 8 mark glyph, 16
		/// substituted, 32 ligated, 64 multiplied.
		/// </summary>
		private short _info;
		/// <summary>
		/// Bits 5 to 7 hold the ligature id, bit 16 marks the ligature base, and bits 0 to 3 hold a
		/// component count or index.
		/// </summary>
		private byte _extra;
		private byte _ligature;
		private byte _shapingInfo;
		private byte _leading;
		private int _runID;

		/// <summary>
		/// The value 16 serves three fields: the substituted bit of _info, the base bit of _extra,
		/// and a bit OR-ed into the buffer's currentCaption.
		/// </summary>
		internal const int SubstitutedFlag = 16;

		#endregion Fields

		#region Constructors

		internal ResourceFactory()
		{
		}

		internal ResourceFactory(ResourceFactory value)
		{
			this.CopyDataFrom(value);
		}

		#endregion Constructors

		#region ---- Public Properties ----

		#region CharacterId

		internal byte CharacterId
		{
			get { return _characterId; }
			set { _characterId = value; }
		}

		#endregion CharacterId Property

		#region GlyphId

		internal int GlyphId
		{
			get { return _glyphId; }
			set { _glyphId = value; }
		}

		#endregion GlyphId Property

		#region SourceTreeNode

		internal int SourceTreeNode
		{
			get { return this._sourceTreeNode; }
			set { this._sourceTreeNode = value; }
		}

		#endregion SourceTreeNode Property

		#region HashCode

		internal int HashCode
		{
			get { return _hashCode; }
			set { _hashCode = value; }
		}

		#endregion HashCode Property

		#region ResultFlag

		internal int ResultFlag
		{
			get { return _resultFlag; }
			set { _resultFlag = value; }
		}

		#endregion

		#region Info

		internal short Info
		{
			get { return _info; }
			set { _info = value; }
		}

		#endregion Info Property

		#region Extra

		internal byte Extra
		{
			get { return _extra; }
			set { _extra = value; }
		}

		#endregion Extra Property

		#region Ligature

		internal byte Ligature
		{
			get { return _ligature; }
			set { _ligature = value; }
		}

		#endregion Ligature Property

		#region ShapingInfo

		internal byte ShapingInfo
		{
			get { return _shapingInfo; }
			set { _shapingInfo = value; }
		}

		#endregion ShapingInfo Property

		#region Leading

		internal byte Leading
		{
			get { return _leading; }
			set { _leading = value; }
		}

		#endregion Leading Property

		#region Trailing

		/// <summary>
		/// Trailing, GlyphVariation, MarkAttachment and JustificationClass all use _shapingInfo,
		/// while Formatting, JoiningGroup and SpaceFactor use _leading, so setting any one changes
		/// the others in its group.
		/// </summary>
		internal byte Trailing
		{
			get { return _shapingInfo; }
			set { _shapingInfo = value; }
		}

		#endregion Trailing Property

		#region GlyphVariation

		internal byte GlyphVariation
		{
			get { return _shapingInfo; }
			set { _shapingInfo = value; }
		}

		#endregion GlyphVariation Property

		#region Formatting

		internal byte Formatting
		{
			get { return _leading; }
			set { _leading = value; }
		}

		#endregion Formatting Property

		#region MarkAttachment

		internal byte MarkAttachment
		{
			get { return _shapingInfo; }
			set { _shapingInfo = value; }
		}

		#endregion MarkAttachment Property

		#region JoiningGroup

		internal byte JoiningGroup
		{
			get { return _leading; }
			set { _leading = value; }
		}

		#endregion JoiningGroup Property

		#region JustificationClass

		internal byte JustificationClass
		{
			get { return _shapingInfo; }
			set { _shapingInfo = value; }
		}

		#endregion JustificationClass Property

		#region SpaceFactor

		internal byte SpaceFactor
		{
			get { return _leading; }
			set { _leading = value; }
		}

		#endregion SpaceFactor Property

		#region RunID

		internal int RunID
		{
			get { return _runID; }
			set { _runID = value; }
		}

		#endregion RunID Property

		#endregion ---- Public Properties ----

		#region ---- Public Methods ----

		public override string ToString()
		{
			return this._glyphId.ToString();
		}

		#endregion ---- Public Methods ----

		#region ---- Internal Methods ----

		/// <summary>
		/// Copies all twelve fields, including _glyphProps, which has no property, so a copy keeps
		/// its category, mark and joiner bits.
		/// </summary>
		internal void CopyDataFrom(ResourceFactory value)
		{
			this._glyphId = value._glyphId;
			this._characterId = value.CharacterId;
			this._sourceTreeNode = value.SourceTreeNode;
			this._hashCode = value._hashCode;
			this._resultFlag = value._resultFlag;
			this._glyphProps = value._glyphProps;
			this._info = value._info;
			this._extra = value._extra;
			this._ligature = value._ligature;
			this._shapingInfo = value._shapingInfo;
			this._leading = value._leading;
			this._runID = value._runID;
		}

		/// <summary>
		/// Builds the packed property word: low 5 bits category, 32/64/256/512 joiner and hidden flags,
		/// 128 mark flag, and bits 8 and up for the combining class of marks.
		/// </summary>
		internal void SetShapingParams(PluginStack buffer)
		{
			// The category fills the low bits; code points below 128 stop here with only the
			// category and leave buffer untouched.
			int category = ProcessFactory.ReplaceEmulator(this._glyphId);
			int flags = category;
			if (this._glyphId >= 128)
			{
				// currentCaption gathers bits for the whole buffer: 1 for any code point from 128
				// up, and 2 for any that passes ReplaceMenuItem.
				buffer.currentCaption |= 1;

				if (ProcessFactory.ReplaceMenuItem(this._glyphId))
				{
					buffer.currentCaption |= 2;
					flags |= 32;

					// Bit 512 marks the zero-width non-joiner apart from other ignorables.
					if (this._glyphId == 8204)
					{
						flags |= 512;
					}
					else if (this._glyphId == 8205)
					{
						flags |= 256;
					}
					else if (GroupLayout.CloneStore(this._glyphId, 6155, 6157, 6159, 6159))
					{
						// Bit 64 is the hidden flag that Unhide clears and
						// IsDefaultIgnorableAndNotHidden rejects.
						flags |= 64;
					}
					else if (GroupLayout.CloneStore(this._glyphId, 917536, 917631))
					{
						flags |= 64;
					}
					else if (this._glyphId == 847)
					{
						buffer.currentCaption |= SubstitutedFlag;
						flags |= 64;
					}
				}

				// This is the same ClientSet check that IsMark applies to the stored category, so
				// bit 128 and the class in bits 8 and up agree with IsMark.
				if (ClientSet.RegisterMethod(category))
				{
					flags |= 128;
					flags |= ProcessFactory.SaveTreeNode(this._glyphId) << 8;
				}
			}
			this._glyphProps = (short)flags;
		}

		internal int GetGeneralCategory()
		{
			return this._glyphProps & 31;
		}

		/// <summary>
		/// Keeps only bits 32, 64 and 128 of the old word, so a stored combining class is dropped:
		/// an old word of 0x01A5 with category 3 gives 0xA3.
		/// </summary>
		internal void SetGeneralCategory(int category)
		{
			this._glyphProps = (short)(category | this._glyphProps & 224);
		}

		/// <summary>
		/// Non-marks always report 0, which is the value CombiningClassComparer sorts them by.
		/// </summary>
		internal int GetCombiningClass()
		{
			if (!this.IsMark())
			{
				return 0;
			}
			return (this._glyphProps >> 8) & 255;
		}

		/// <summary>
		/// Does nothing for a non-mark; otherwise it replaces bits 8 and up and keeps the low byte.
		/// Class 230 shifts to 58880, which becomes a negative short, yet (&gt;&gt; 8) &amp; 255
		/// still returns 230.
		/// </summary>
		internal void SetCombiningClass(int combiningClass)
		{
			if (!this.IsMark())
			{
				return;
			}
			this._glyphProps = (short)(combiningClass << 8 | this._glyphProps & 255);
		}

		internal bool IsMark()
		{
			return ClientSet.RegisterMethod(this._glyphProps & 31);
		}

		internal bool IsMarkGlyph()
		{
			return (this._info & 8) != 0;
		}

		/// <summary>
		/// Category 29 marks a space, and for spaces bits 8 and up hold a space fallback instead of
		/// a combining class.
		/// </summary>
		internal bool IsSpace()
		{
			return this.GetGeneralCategory() == 29;
		}

		internal EmulatorTable GetSpaceFallback()
		{
			if (!this.IsSpace())
			{
				return EmulatorTable.None;
			}
			return (EmulatorTable)(this._glyphProps >> 8);
		}

		internal void SetSpaceFallback(EmulatorTable fallback)
		{
			if (!this.IsSpace())
			{
				return;
			}
			this._glyphProps = (short)((int)fallback << 8 | this._glyphProps & 255);
		}

		/// <summary>
		/// Bit 128 is the same bit that SetShapingParams sets for marks, so setting or clearing
		/// continuation changes that flag too.
		/// </summary>
		internal void SetContinuation()
		{
			this._glyphProps |= 128;
		}

		internal void ResetContinuation()
		{
			this._glyphProps &= -129;
		}

		internal bool IsContinuation()
		{
			return (this._glyphProps & 128) != 0;
		}

		internal bool IsFormat()
		{
			return this.GetGeneralCategory() == 1;
		}

		internal bool IsZwj()
		{
			return this.IsFormat() && (this._glyphProps & 256) != 0;
		}

		internal bool IsZwnj()
		{
			return this.IsFormat() && (this._glyphProps & 512) != 0;
		}

		internal bool IsJoiner()
		{
			// 768 is 256 plus 512, so this is true for either joiner flag.
			return this.IsFormat() && (this._glyphProps & 768) != 0;
		}

		internal bool IsLigature()
		{
			return (this._info & 4) != 0;
		}

		internal bool IsLigated()
		{
			return (this._info & 32) != 0;
		}

		internal bool IsMultiplied()
		{
			return (this._info & 64) != 0;
		}

		internal void ClearLigatedAndMultiplied()
		{
			this._info &= -97;
		}

		internal bool IsLigatedAndDidntMultiply()
		{
			if (this.IsLigated())
			{
				return !this.IsMultiplied();
			}
			return false;
		}

		/// <summary>
		/// Counts as ignorable only while the substituted bit is clear, so a substituted glyph
		/// stops matching DefaultIgnorableMatcher.
		/// </summary>
		internal bool IsDefaultIgnorable()
		{
			if ((this._glyphProps & 32) != 0)
			{
				return !this.IsSubstituted();
			}
			return false;
		}

		internal bool IsSubstituted()
		{
			return (this._info & SubstitutedFlag) != 0;
		}

		internal void ClearSubstituted()
		{
			this._info &= -17;
		}

		internal bool IsBaseGlyph()
		{
			return (this._info & 2) != 0;
		}

		internal bool IsDefaultIgnorableAndNotHidden()
		{
			// Masking with 96 (32 + 64) and comparing to 32 requires bit 32 set and bit 64 clear,
			// so hidden ignorables are excluded.
			return (this._glyphProps & 96) == 32 && !this.IsSubstituted();
		}

		internal void SetCluster(int cluster)
		{
			this.SetCluster(cluster, 0);
		}

		/// <summary>
		/// The cluster is kept in _resultFlag. When it changes, the low 3 bits of _hashCode are
		/// replaced by mask &amp; 7, so 13 with mask 2 becomes 8 | 2 = 10. Assigning the same
		/// cluster again leaves _hashCode alone.
		/// </summary>
		internal void SetCluster(int cluster, int mask)
		{
			if (this._resultFlag != cluster)
			{
				this._hashCode = this._hashCode & -8 | mask & 7;
			}
			this._resultFlag = cluster;
		}

		internal void Unhide()
		{
			this._glyphProps &= -65;
		}

		/// <summary>
		/// The byte leaves only 3 bits for the id, so id 9 is stored as 288, truncated to 32, and
		/// reads back as 1.
		/// </summary>
		internal int GetLigatureId()
		{
			return this._extra >> 5;
		}

		/// <summary>
		/// Returns 1 unless the glyph is both a ligature in _info and a base in _extra; in that
		/// case the low 4 bits give the count.
		/// </summary>
		internal int GetLigatureComponentCount()
		{
			if (this.IsLigature())
			{
				if (this.IsLigatureBase())
				{
					return this._extra & 15;
				}
			}
			return 1;
		}

		internal int GetLigatureComponent()
		{
			if (this.IsLigatureBase())
			{
				return 0;
			}
			return this._extra & 15;
		}

		/// <summary>
		/// Example: id 3 with 2 components stores 96 | 16 | 2 = 114, which reads back as id 3,
		/// base, count 2. A count of 17 stores as 1.
		/// </summary>
		internal void SetLigaturePropsForLigature(int ligatureId, int componentCount)
		{
			this._extra = (byte)(ligatureId << 5 | SubstitutedFlag | componentCount & 15);
		}

		internal void SetLigaturePropsForComponent(int component)
		{
			this.SetLigaturePropsForMark(0, component);
		}

		internal void SetLigaturePropsForMark(int ligatureId, int component)
		{
			this._extra = (byte)(ligatureId << 5 | component & 15);
		}

		#endregion ---- Internal Methods ----

		#region ---- Private Methods ----

		private bool IsLigatureBase()
		{
			return (this._extra & SubstitutedFlag) != 0;
		}

		#endregion ---- Private Methods ----

		#region ---- Nested Types ----

		internal class PairMatcher
		{
			internal virtual bool Matches(ResourceFactory first, ResourceFactory second)
			{
				return false;
			}
		}

		internal class ContinuationMatcher : ResourceFactory.PairMatcher
		{
			internal override bool Matches(ResourceFactory first, ResourceFactory second)
			{
				return second.IsContinuation();
			}
		}

		internal class SameClusterMatcher : ResourceFactory.PairMatcher
		{
			internal override bool Matches(ResourceFactory first, ResourceFactory second)
			{
				return first.ResultFlag == second.ResultFlag;
			}
		}

		internal class CombiningClassComparer : IComparer<ResourceFactory>
		{
			public int Compare(ResourceFactory x, ResourceFactory y)
			{
				int first = x.GetCombiningClass();
				int second = y.GetCombiningClass();
				if (first < second)
				{
					return -1;
				}
				return first == second ? 0 : 1;
			}
		}

		internal class GlyphMatcher
		{
			internal virtual bool Matches(ResourceFactory value)
			{
				return false;
			}
		}

		internal class DefaultIgnorableMatcher : ResourceFactory.GlyphMatcher
		{
			internal override bool Matches(ResourceFactory value)
			{
				return value.IsDefaultIgnorable();
			}
		}

		#endregion ---- Nested Types ----
	}
}
