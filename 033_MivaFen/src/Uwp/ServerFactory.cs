/*
 * Reads coverage tables and index pairs from a font stream and applies them to glyph runs.
 * Wherever consecutive glyphs each fall in the matching coverage table, the pairs pick glyphs in
 * that run. Those glyphs are passed through lookups taken from a shared list.
 */
using System.IO;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Holds a format 3 context lookup subtable.
	/// </summary>
	internal class ServerFactory : PageOptions
	{

		internal ServerFactory() 
		{
		} 

        #region Internals.

        /// <summary>
        /// Gets coverage table.
        /// </summary>
        private OutlineService[] modelcap;
        internal OutlineService[] SearchResource
        {
            get { return modelcap; }
        }

		/// <summary>
		/// Gets sequences.
        /// </summary>
        private int[] DataSequences;
        /// <summary>
        /// Flat pairs: even slots hold a position in the matched run, odd slots a lookup list
        /// index. sequenceCount pairs therefore take twice that many ints.
        /// </summary>
        internal int[] AllocateForm
        {
            get { return DataSequences; }
        }

		/// <summary>
		/// Reads a format 3 context lookup subtable from the OpenType font stream.
        /// </summary>
        internal static ServerFactory ShowStream(Stream fontStream)
		{
			long subtableStart = fontStream.Position;

			ServerFactory t = new ServerFactory();
			t.rootManager = MivaFen.Graphics.Fonts.Otf.OtfTable.DetachTextFile(fontStream, ref t.isValid);
			ushort coverageCount = MivaFen.Graphics.Fonts.Otf.OtfTable.DetachTextFile(fontStream, ref t.isValid);
			ushort sequenceCount = MivaFen.Graphics.Fonts.Otf.OtfTable.DetachTextFile(fontStream, ref t.isValid);			
			// The stream holds rootManager, the two counts, the coverage offsets and then the
			// pairs, so these reads must keep this order.
			ushort[] offsets = new ushort[coverageCount];
			MivaFen.Graphics.Fonts.Otf.OtfTable.ViewPage(fontStream, offsets, ref t.isValid);

			t.modelcap = new OutlineService[coverageCount];
			t.DataSequences = new int[sequenceCount * 2];
    
			MivaFen.Graphics.Fonts.Otf.OtfTable.ViewPage(fontStream, t.DataSequences, ref t.isValid);

			for (int i = 0; i < offsets.Length; i++)
			{
				// A zero offset is skipped, leaving that coverage slot null.
				if (offsets[i] > 0)
				{
					long seek = fontStream.Seek(subtableStart + offsets[i], SeekOrigin.Begin);
					t.modelcap[i] = OutlineService.NavigateEditor(fontStream);
				}
			}

			return t;
        }

		/// <summary>
		/// Checks the glyph identifier against the first coverage table.
		/// </summary>
		/// <param name="id">A glyph identifier to check.</param>
		internal override bool ReplaceFile(int id)
		{
			// Only the first coverage table is consulted, so at least one must exist.
			return modelcap[0].ReplaceFile(id);
		}

		/// <summary>
		/// Applies the context lookup to the glyph id array.
		/// </summary>
		/// <param name="glyphIndices">Array of glyph identifiers to substitute.</param>
		internal override ushort[] FreeToolbar(params ushort[] glyphIndices)
		{
			System.Collections.Generic.List<ushort> res = new System.Collections.Generic.List<ushort>(glyphIndices.Length);

			for (int i = 0; i < glyphIndices.Length; i++)
			{
				bool isApplied = false;
				int n;
				// n counts how many glyphs from i onward fall in coverage tables 0, 1, and so on.
				// The count stops when EditActivity returns -1 or at the end of the input.
				for (n = 0; i + n < glyphIndices.Length && n < modelcap.Length; n++)
				{
					if (modelcap[n].EditActivity(glyphIndices[i + n]) == -1)
						break;
				}

				if (n == modelcap.Length)
				{
					int[] matched = new int[modelcap.Length];
					for (int k = 0; k < matched.Length; k++)
						matched[k] = glyphIndices[i + k];
					// Pairs apply in stored order, so a later pair on the same position sees the
					// earlier substitution. Out-of-range positions and null or non-ActivatorScope
					// lookups leave glyphs as they are.
					for (int index = 0; index < DataSequences.Length; index += 2)
					{
						int seqIndex = DataSequences[index];
						int lookupListIndex = DataSequences[index + 1];
						if (seqIndex < 0 || seqIndex >= modelcap.Length || i + seqIndex >= glyphIndices.Length)
							continue;
						int subsId = matched[seqIndex];
						ActivatorScope lookup = lookupListIndex >= 0 ? AddStore.UnregisterForm.EditIcon[lookupListIndex] as ActivatorScope : null;
						if (lookup != null)
							subsId = lookup.RemoveTextFile(subsId);
						matched[seqIndex] = subsId;
					}

					foreach (int g in matched)
						res.Add((ushort)g);

					isApplied = true;
					// Example: two coverage tables and input [5, 7, 9] where 5 and 7 match. The
					// substituted pair is output, i moves on to 2, and 9 is tested afresh.
					i += (modelcap.Length - 1);
				}

				if (!isApplied)
				{
					res.Add(glyphIndices[i]);
				}
			}

			return res.ToArray();
		}

        public override string ToString()
        {
            return "Context lookup - format 3";
        }

        #endregion




    }
}
