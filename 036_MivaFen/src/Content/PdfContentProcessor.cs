/*
 * Builds a string from a text fragment's glyphs and reorders runs of code points whose category is
 * one of two values, so that each run comes out reversed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Win;

namespace MivaFen.Content
{
	/// <summary>
	/// Implements methods for PDF content processing.
	/// </summary>
	public class PdfContentProcessor
	{
		/// <summary>
		/// Initializes a new instance of <see cref="PdfContentProcessor"/> class.
		/// </summary>
		public PdfContentProcessor()
		{
		}

		/// <summary>
		/// Extracts texts from specified text fragment.
		/// </summary>
		/// <param name="textFragment">The text fragment.</param>
		/// <returns>Decoded characters.</returns>
		public static string GetText(PdfTextFragment textFragment)
		{
			if (textFragment == null)
			{
				throw new ArgumentNullException(ActivatorEditor.ConnectActivity(643372));
			}

			PdfTextGlyphCollection glyphs = textFragment.Glyphs;
			// The capacity starts at the glyph count, though one glyph may yield several codes.
			List<int> unicodeCodes = new List<int>(textFragment.Glyphs.Count);

			// These track where the next code of the open run goes and whether a run is open.
			int lastCharSequenceIndex = 0;
			bool lastCharIsSequence = false;

			for (int i = 0; i < glyphs.Count; i++)
			{
				int[] codeSequence = RegistryCollection.RegisterClient(glyphs[i].Text);
				for (int j = 0; j < codeSequence.Length; j++)
				{
					FormHelper lastCharCategory = TemplateInvoker.ConnectActivity(codeSequence[j], PdfTextDirection.LeftToRight);

					if (lastCharCategory == FormHelper.lockEnabled || lastCharCategory == FormHelper.versionEnabled)
					{
						if (lastCharIsSequence)
						{
							// Each run code is inserted at the run's start, which reverses the
							// run: A, B, C arriving in turn end up as C, B, A.
							unicodeCodes.Insert(lastCharSequenceIndex, codeSequence[j]);
						}
						else
						{
							lastCharSequenceIndex = unicodeCodes.Count;
							unicodeCodes.Add(codeSequence[j]);
						}
						lastCharIsSequence = true;
					}
					else if (codeSequence[j] == 0x20)
					{
						// A space inside a run joins it at the run's start and keeps it open;
						// otherwise the space is appended.
						if (lastCharIsSequence)
						{
							unicodeCodes.Insert(lastCharSequenceIndex, codeSequence[j]);
						}
						else
						{
							unicodeCodes.Add(codeSequence[j]);
							lastCharSequenceIndex = unicodeCodes.Count;
							lastCharIsSequence = false;
						}
					}
					else
					{
						// Any other code is appended and closes the run.
						unicodeCodes.Add(codeSequence[j]);
						lastCharSequenceIndex = unicodeCodes.Count;
						lastCharIsSequence = false;
					}
				}
			}

			StringBuilder result = new StringBuilder();
			for (int i = 0; i < unicodeCodes.Count; i++)
			{
				// ConvertFromUtf32 throws for a surrogate or out-of-range value and yields a
				// surrogate pair above U+FFFF.
				result.Append(Char.ConvertFromUtf32(unicodeCodes[i]));
			}
			return result.ToString();
		}

	}
}
