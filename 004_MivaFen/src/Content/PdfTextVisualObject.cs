/*
 * Holds one shown text fragment plus the text state captured with it: rendering mode, spacing,
 * horizontal scaling, leading, rise, text matrix and font. The constructor fixes the object type
 * to Text. All other state is filled in by internal code after construction. Bounds come from the
 * fragment's corner points, and ToString gives the fragment's text.
 */
using System;

using MivaFen.Core.Cos;

using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Content
{
	public class PdfTextVisualObject : PdfVisualObject
	{
		private PdfTextFragment m_TextFragment;

		private PdfTextRenderingMode m_RenderingMode;

		private Double m_CharacterSpacing;

		private Double m_WordSpacing;

		private Double m_HorizontalScaling;

		private Double m_TextLeading;

		/// <summary>
		/// Backs the TextRise property, despite its name.
		/// </summary>
		private Double m_TextRiseLeading;

		private PdfMatrix m_TextMatrix;

		/// <summary>
		/// The font's resource handle and dictionary are only reachable from inside the assembly
		/// and are not part of the public surface.
		/// </summary>
		private String m_FontDictionaryHandle;

		private PdfCosDictionary m_FontDictionary;

		internal PdfTextVisualObject(PdfTextFragment textFragment, PdfContentStreamContainer contentContainer)
			: base(contentContainer)
		{
			this.m_TextFragment = textFragment;
			this.type = PdfVisualObjectType.Text;
		}

		public PdfTextFragment TextFragment
		{
			get { return m_TextFragment; }
		}

		public PdfTextRenderingMode RenderingMode
		{
			get { return m_RenderingMode; }
			internal set { m_RenderingMode = value; }
		}

		public Double CharacterSpacing
		{
			get { return m_CharacterSpacing; }
			internal set { m_CharacterSpacing = value; }
		}

		public Double WordSpacing
		{
			get { return m_WordSpacing; }
			internal set { m_WordSpacing = value; }
		}

		public Double HorizontalScaling
		{
			get { return m_HorizontalScaling; }
			internal set { m_HorizontalScaling = value; }
		}

		public Double TextLeading
		{
			get { return m_TextLeading; }
			internal set { m_TextLeading = value; }
		}

		public Double TextRise
		{
			get { return m_TextRiseLeading; }
			internal set { m_TextRiseLeading = value; }
		}

		public PdfMatrix TextMatrix
		{
			get { return m_TextMatrix; }
			internal set { m_TextMatrix = value; }
		}

		public override PdfVisualRectangle VisualBounds
		{
			// Builds the rectangle from the fragment's corners with PdfObjectModelHelpers, so
			// unlike ToString it needs a non-null fragment.
			get { return PdfObjectModelHelpers.GetRectangle(this.TextFragment.FragmentCorners); }
		}

		internal String FontDictionaryHandle
		{
			get { return m_FontDictionaryHandle; }
			set { m_FontDictionaryHandle = value; }
		}

		internal PdfCosDictionary FontDictionary
		{
			get { return m_FontDictionary; }
			set { m_FontDictionary = value; }
		}

		public override string ToString()
		{
			// A missing fragment gives an empty string rather than null.
			if (this.m_TextFragment == null)
			{
				return "";
			}

			return this.m_TextFragment.ToString();
		}
	}
}
