/*
 * Holds the per-area redaction settings that the content-stream parser reads while it rewrites a
 * page. The lists are indexed by redaction area. ApplyChanges in the redactor fills them through
 * the getters, which return the lists themselves, and then assigns this object as the parser's
 * context.
 */
using System.Collections.Generic;

using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Redaction;

namespace MivaFen.Mono
{
	internal class RedactionParserContext : PluginStream
	{
		/// <summary>
		/// Entry i of each of these four lists describes the same redaction area; nothing here
		/// checks that their lengths match.
		/// </summary>
		private List<PdfStandardRectangle> redactionAreas;
		private List<PdfContentRedactType> contentRedactTypes;
		private List<PdfColor> redactedPixelsColors;
		private List<bool> includePartialCharacters;
		/// <summary>
		/// A single flag for every area in the batch, unlike the per-area lists above.
		/// </summary>
		private bool duplicateImages;

		internal RedactionParserContext(PdfCosDictionary contentStreamContainer) : base(contentStreamContainer)
		{
			redactionAreas = new List<PdfStandardRectangle>();
			// Sets the inherited CloneReference to a fresh, empty encoding collection for each
			// context.
			CloneReference = new PdfEncodingCollection();
			contentRedactTypes = new List<PdfContentRedactType>();
			includePartialCharacters = new List<bool>();
			redactedPixelsColors = new List<PdfColor>();
		}

		internal List<PdfStandardRectangle> RedactionAreas
		{
			get { return redactionAreas; }
		}

		internal List<PdfContentRedactType> ContentRedactTypes
		{
			get { return contentRedactTypes; }
		}

		internal List<PdfColor> RedactedPixelsColors
		{
			get { return redactedPixelsColors; }
		}

		internal List<bool> IncludePartialCharacters
		{
			get { return includePartialCharacters; }
		}

		internal bool DuplicateImages
		{
			get { return duplicateImages; }
			set { duplicateImages = value; }
		}
	}
}
