/*
 * Carries the redaction settings that RedactContent hands to the content parser. It holds parallel
 * lists, where entry i of each list belongs to redaction area i, plus one image-duplication flag.
 * The lists start empty and have only getters, so callers fill them in place with AddRange before
 * assigning this object as the parser context.
 */
using MivaFen.Core.Cos;
using System.Collections.Generic;
 using MivaFen.Core.Encodings;
using MivaFen.Graphics;
 using MivaFen.Redaction;

namespace MivaFen.Win
{
	internal class SymbolCollection : EditorInfo
	{
		private List<PdfStandardRectangle> redactionAreas;
		private List<PdfContentRedactType> redactTypes;
		private List<PdfColor> redactedPixelsColors;
		private List<bool> includePartialCharacters;
		private bool duplicateImages;

		internal SymbolCollection(PdfCosDictionary contentContainer) : base(contentContainer)
		{
			this.redactionAreas = new List<PdfStandardRectangle>();
			FindSolution = new PdfEncodingCollection();
			redactTypes = new List<PdfContentRedactType>();
			includePartialCharacters = new List<bool>();
			redactedPixelsColors = new List<PdfColor>();
		}
		/// <summary>
		/// Rectangles in standard page space. The other lists are filled in step with this one, so
		/// their entries must line up with these by index.
		/// </summary>
		internal List<PdfStandardRectangle> OpenRegistry
		{
			get
			{
				return redactionAreas;
			}
		}

		internal List<PdfContentRedactType> DisconnectFile
		{
			get
			{
				return redactTypes;
			}
		}

		internal List<PdfColor> AllocatePartition
		{
			get
			{
				return redactedPixelsColors;
			}
		}

		internal List<bool> OrderEditor
		{
			get
			{
				return includePartialCharacters;
			}
		}

		/// <summary>
		/// A single flag for all areas. RedactArea sets it from the last options passed, and
		/// annotation redaction always sets it to true.
		/// </summary>
		internal bool IncreaseSelection
		{
			get
			{
				return duplicateImages;
			}
			set
			{
				duplicateImages = value;
			}
		}
	}
}
