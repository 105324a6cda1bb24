/*
 * Bundles a font, a lookup index array, an item count, a prss value and a flag, all set once by
 * the constructor. The getters return them under different names, and nothing writes them
 * afterwards.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	internal class FunctionSerializer
	{
		private OtfFont _font;
		/// <summary>
		/// The array is kept by reference, so later changes by the caller show through JoinIcon.
		/// </summary>
		private int[] seqLookupIndexArray;
		private int glyphSequenceItemCount;
		private int prss;
		private bool allowAddingLookup;

		internal FunctionSerializer(OtfFont font, int[] seqLookupIndexArray, int glyphSequenceItemCount, int prss, bool allowAddingLookup)
		{
			this._font = font;
			this.seqLookupIndexArray = seqLookupIndexArray;
			this.glyphSequenceItemCount = glyphSequenceItemCount;
			this.prss = prss;
			this.allowAddingLookup = allowAddingLookup;
		}

		internal OtfFont EditClient
		{
			get
			{
				return _font;
			}
		}

		internal int[] JoinIcon
		{
			get
			{
				return seqLookupIndexArray;
			}
		}

		internal int AddEmulator
		{
			get
			{
				return glyphSequenceItemCount;
			}
		}

		internal int ToggleControl
		{
			get
			{
				return prss;
			}
		}

		internal bool PrintProject
		{
			get
			{
				return allowAddingLookup;
			}
		}
	}
}
