using System;
using System.Globalization;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Win;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents the PDF signature widget.
	/// </summary>
	public class PdfSignatureWidget : PdfFieldWidget
	{
		#region .ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSignatureWidget"/> class.
		/// </summary>
		public PdfSignatureWidget()
		{
		}

		/// <summary>
		/// Initializes a new instance of the form.
		/// </summary>
		/// <param name="dictionary">The cos dictionary.</param>
		/// <param name="isField">The value indicating whether the widget is created as field widget.</param>
		internal PdfSignatureWidget(PdfCosDictionary dictionary, bool isField) : base(dictionary, isField)
		{
		}

		#endregion

		#region .internal
		/// <summary>
		/// Gets the field of widget as signature field.
		/// </summary>
		internal PdfSignatureField ReduceToolbar
		{
			get
			{
				// Null if the widget is not attached to a signature field.
				return Field as PdfSignatureField;
			}
		}

		/// <summary>
		/// Updates current appearance.
		/// </summary>
		/// <param name="keepRatio">Indicates whether the aspect ratio of appearance should be kept.</param>
		internal override void ToggleStream(bool keepRatio)
		{
			// Without a signature the current appearance is left unchanged.
			if (ReduceToolbar.Signature == null)
			{
				return;
			}

			// signature always fits into rectangle 
			PdfStandardRectangle boundRect = DeleteToolbox;

			// compute rotation
			int rotation = Rotation;
            
			double width = boundRect.Width;
			double height = boundRect.Height;

			// For quarter-turn rotations width and height are swapped so the stamp fills the
			// rotated box.
			if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
			{
				double tmp = width;
				width = height;
				height = tmp;
			}

			// create new
			NormalAppearance = new PdfAnnotationAppearance(width, height);
			hasStandardAppearance = true;

			// A zero-size box cannot hold the stamp, so the appearance is dropped again.
			if (width == 0 || height == 0)
			{
				NormalAppearance = null;
				return;
			}

			// get space
			PdfCosArray d = UnregisterFunction();

			// set entry
			appearance.ContentStreamContainer[PdfNames.Matrix] = d;

			// select font size
			// select font
			PdfFont fontPairs = AppearanceFont;   

			if (fontPairs == null)
			{
				fontPairs = Font;

				if (fontPairs == null)
				{
					// create default
					fontPairs = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
				}
			}

			// A size of zero or less falls back to 10, which also sets the height of each text
			// line.
			if (fontPairs.Size <= 0)
			{
				fontPairs.Size = 10;
			}

			// prepare brush
			var brush = new PdfBrush(TextColor != null ? TextColor : new PdfRgbColor(0, 0, 0));

			// dynamically generated text
			string print = string.IsNullOrEmpty(ReduceToolbar.Signature.ContactInfo) ? "" : (ActivatorEditor.ConnectActivity(171068) + ReduceToolbar.Signature.ContactInfo);
			string factory = string.IsNullOrEmpty(ReduceToolbar.Signature.Reason) ? "" : (ActivatorEditor.ConnectActivity(171109) + ReduceToolbar.Signature.Reason);
			string consumers = string.IsNullOrEmpty(ReduceToolbar.Signature.Location) ? "" : (ActivatorEditor.ConnectActivity(171126) + ReduceToolbar.Signature.Location);
			string times = "";

			// get signature date
			if (ReduceToolbar.Signature.GenerateToolbar[PdfNames.M] is PdfCosString infoDictionaryTime)
			{
				// The signing date is shown only when the signature dictionary holds an M string.
				times = string.Format(CultureInfo.InvariantCulture, ActivatorEditor.ConnectActivity(171147), new object[] { RegistryCollection.BatchBuildDatabase(infoDictionaryTime.Value) });
			}

			// measure
			var print1 = fontPairs.RemoveAssistant(print);
			var factory1 = fontPairs.RemoveAssistant(factory);
			var consumers1 = fontPairs.RemoveAssistant(consumers);
			var times1 = fontPairs.RemoveAssistant(times);
			// The temporary form is as wide as the longest line plus 2, and four lines tall; e.g.
			// widths 80, 95, 60, 70 give 97.
			double tmp_size = Math.Max(Math.Max(Math.Max(print1, factory1), consumers1), times1) + 2;
            // create temporary appearance 
            PdfFormXObject tempAppearance = new PdfFormXObject(tmp_size, fontPairs.Size * 4);
			tempAppearance.ContentStreamContainer[PdfNames.Name] = new PdfCosName(ActivatorEditor.ConnectActivity(171154));
			// Empty lines are skipped, so the text packs together and there are no gaps.
			double y = 1;

			if (print != "")
			{
				tempAppearance.Graphics.DrawString(print, fontPairs, brush, 1, y);
				y += fontPairs.Size;
			}

			if (factory != "")
			{
				tempAppearance.Graphics.DrawString(factory, fontPairs, brush, 1, y);
				y += fontPairs.Size;
			}

			if (consumers != "")
			{
				tempAppearance.Graphics.DrawString(consumers, fontPairs, brush, 1, y);
				y += fontPairs.Size;
			}

			if (times != "")
			{
				tempAppearance.Graphics.DrawString(times, fontPairs, brush, 1, y);
				y += fontPairs.Size;
			}

			// draw temporary appearance 

			appearance.Graphics.DrawFormXObject(tempAppearance, 0, 0, width, height);
		}
		#endregion
	}
}
