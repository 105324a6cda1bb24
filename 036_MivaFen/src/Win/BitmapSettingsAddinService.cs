/*
 * Page context for content rewriting that holds the rectangles, exposed as ExtractDrive, that
 * glyphs and image areas are tested against; it starts with an empty list and a new encoding
 * collection.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Win
{
	internal class BitmapSettingsAddinService : PluginOptionsAddinService
	{
		private List<PdfStandardRectangle> redactionAreas;

		internal List<PdfStandardRectangle> ExtractDrive => redactionAreas;

		internal BitmapSettingsAddinService(PdfCosDictionary dictionary)
			: base(dictionary)
		{
			redactionAreas = new List<PdfStandardRectangle>();
			Unregister = new PdfEncodingCollection();
		}
	}
}
