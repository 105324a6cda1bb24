/*
 * Keeps a matrix, a four-number array that starts as {0, 0, 1, 1}, and a table from slot index to
 * decoded stream. JoinAspect fills the table from a dictionary and ShowCommand reads it back. The
 * lookup overrides answer with fixed values: code 0xF000 becomes 0, any name gives -1 and glyph
 * building gives null.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Win
{
	internal class DialogToken : TemplateTree
	{
		private Dictionary<int, PdfStream> variableSet;

		private PdfMatrix addressLength;
		private double[] timerInstance;

		internal DialogToken()
		{
			queryCollection = TextFileFactory.captionCollection;
			addressLength = new PdfMatrix();
			timerInstance = new double[] { 0, 0, 1, 1 };

			variableSet = new Dictionary<int, PdfStream>();
			clearCondition_keywords = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
		}

		internal PdfMatrix ReduceTemplate
		{
			get
			{
				return addressLength;
			}
			set
			{
				addressLength = value;
			}
		}

		internal double[] SplitBuilder
		{
			get
			{
				return timerInstance;
			}
			set
			{
				timerInstance = value;
			}
		}

		MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] clearCondition_keywords;
		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] ClearCondition
		{
			get { return clearCondition_keywords; }
		}

		/// <summary>
		/// Returns null for any index that JoinAspect has not filled, so callers must handle a
		/// missing stream.
		/// </summary>
		internal PdfStream ShowCommand(int windowInstance)
		{
			PdfStream PdfStream = null;

			if (variableSet.ContainsKey(windowInstance))
			{
				PdfStream = variableSet[windowInstance];
			}

			return PdfStream;
		}

		internal override int QuoteComponent(int windowInstance)
		{
			if (windowInstance == 0xF000)
			{
				windowInstance = 0;
			}

			return windowInstance;
		}

		protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition RebuildDirectory(int windowInstance, double caption, MivaFen.Rendering.Core.ExtensibleGraphicPath previousKeywords)
		{
			return null;
		}

		internal override int UncheckServer(string windowInstance)
		{
			return -1;
		}

		/// <summary>
		/// For each non-null lastLog entry at index i, the key is the string from
		/// PageResolver.EnableEmulator(42022) followed by that entry. Only a value that is a
		/// PdfCosStream stores its decoded stream at i. Indexes with no match keep whatever they
		/// held before.
		/// </summary>
		internal void JoinAspect(MivaFen.Core.Cos.PdfCosDictionary windowInstance)
		{
			for (int i = 0; i < lastLog.Length; i++)
			{
				if (lastLog[i] != null)
				{
					PdfCosStream PdfCosStream = windowInstance[PageResolver.EnableEmulator(42022) + lastLog[i]] as PdfCosStream;

					// Casting to object compares the reference itself and bypasses any overloaded
					// == on the stream type.
					if ((object)PdfCosStream != null)
					{
						variableSet[i] = PdfCosStream.DecodedStream;
					}
				}
			}
		}
	}
}
