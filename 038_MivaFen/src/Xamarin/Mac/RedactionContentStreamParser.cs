/*
 * Holds the per-area redaction settings that the content-stream parser receives from
 * PdfContentRedactor.ProcessPage. ProcessPage fills the lists with AddRange in one order, so index
 * i of each list describes the same area. Fill colors are absent because the caller draws fills
 * itself.
 */
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Colors;
using MivaFen.Redaction;

namespace MivaFen.Xamarin.Mac
{
	internal class RedactionContentStreamParser : ContentStreamParser
	{
		internal RedactionContentStreamParser(PdfCosDictionary contentStreamContainer) : base(contentStreamContainer)
		{
			m_RedactAreas = new List<PdfStandardRectangle>();
			TextEncodings = new PdfEncodingCollection();
			m_ContentRedactTypes = new List<PdfContentRedactType>();
			m_IncludePartialCharacters = new List<bool>();
			m_RedactedPixelsColors = new List<PdfColor>();
		}

		/// <summary>
		/// The getters return the list objects themselves, so callers add entries to these lists
		/// directly.
		/// </summary>
		internal List<PdfStandardRectangle> RedactAreas
		{
			get
			{
				return m_RedactAreas;
			}
		}

		internal List<PdfContentRedactType> ContentRedactTypes
		{
			get
			{
				return m_ContentRedactTypes;
			}
		}

		internal List<PdfColor> RedactedPixelsColors
		{
			get
			{
				return m_RedactedPixelsColors;
			}
		}

		internal List<bool> IncludePartialCharacters
		{
			get
			{
				return m_IncludePartialCharacters;
			}
		}

		/// <summary>
		/// One flag covers every area in the pass, unlike the per-area lists.
		/// </summary>
		internal bool DuplicateRedactedImages
		{
			get
			{
				return m_DuplicateRedactedImages;
			}
			set
			{
				m_DuplicateRedactedImages = value;
			}
		}

		private List<PdfStandardRectangle> m_RedactAreas;
		private List<PdfContentRedactType> m_ContentRedactTypes;
		private List<PdfColor> m_RedactedPixelsColors;
		private List<bool> m_IncludePartialCharacters;
		private bool m_DuplicateRedactedImages;
	}
}
