/*
 * Builds a push-button form field. The public constructor fills a new field dictionary with widget
 * entries, passes it to WindowScope.PrintServer, calls BuildConnection and styles the first
 * widget. The internal constructor adopts an existing dictionary instead. Caption reads and writes
 * the first widget.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Forms
{
	public class PdfPushButtonField : PdfField
	{
		public PdfPushButtonField(string name)
			: base(name)
		{
			ProcessMenu(name);

			Type = PdfFieldType.PushButton;

			// create field dictionary entries.
			AllocateResource[PdfNames.FT] = PdfNames.Btn;
			// Ff value 65536 is 2^16, bit 17 of the PDF field flags, which marks a button field as
			// a push button rather than a check box or radio button.
			AllocateResource[PdfNames.Ff] = new PdfCosNumber(65536.0);

			// create widget dictionary entries.
			AllocateResource[PdfNames.Type] = PdfNames.Annot;
			AllocateResource[PdfNames.Subtype] = PdfNames.Widget;
			AllocateResource[PdfNames.H] = PdfNames.I;
			AllocateResource[PdfNames.Rect] = new PdfCosArray(0.0, 0.0, 1.0, 1.0);
			AllocateResource[PdfNames.F] = new PdfCosNumber(4.0);
			AllocateResource[PdfNames.T] = new PdfCosString(name);

			// border style dictionary.
			var borderStyle = new PdfCosDictionary();
			borderStyle[PdfNames.S] = PdfNames.S;
			borderStyle[PdfNames.W] = new PdfCosNumber(1.0);
			AllocateResource[PdfNames.BS] = borderStyle;

			AllocateReference = WindowScope.PrintServer(AllocateResource);
			// BuildConnection runs after AllocateReference is set, so that reference is available
			// while widgets are built.
			BuildConnection(true);

			// Widgets[0] exists only after BuildConnection(true), so these lines must stay below
			// it.
			Widgets[0].Font = new Graphics.PdfStandardFont(Graphics.PdfStandardFontFace.Helvetica, 10);
			Widgets[0].TextColor = new Graphics.PdfRgbColor(0, 0, 0);
		}

		internal PdfPushButtonField(string fieldName, PdfCosDictionary fieldDictionary, bool registerField, bool initializeWidgets)
			: base(fieldName)
		{
			Type = PdfFieldType.PushButton;
			AllocateResource = fieldDictionary;
			// When registerField is false, AllocateReference is left unset.
			if (registerField)
			{
				name = fieldName;
				AllocateReference = WindowScope.PrintServer(AllocateResource);
			}
			BuildConnection(initializeWidgets);
		}

		public string Caption
		{
			// Only the first widget is used; the cast throws if it is not a PdfPushButtonWidget.
			get { return ((PdfPushButtonWidget)Widgets[0]).Caption; }
			set { ((PdfPushButtonWidget)Widgets[0]).Caption = value; }
		}

		public override string AlternateName
		{
			get
			{
				var alternateName = base.AlternateName;
				// Only an empty string falls back to Caption; a null base value is returned as is.
				if (alternateName == "")
				{
					alternateName = Caption;
				}
				return alternateName;
			}
			set { base.AlternateName = value; }
		}
	}
}
