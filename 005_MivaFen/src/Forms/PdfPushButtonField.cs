/*
 * Models a PDF push-button form field. The public constructor builds a new field dictionary in
 * OrderForm: the button flag, widget entries, a 1×1 rectangle and a solid one-point border. It
 * then runs OutlineSerializer.BuildPage and CopyPartition and styles the first widget. The
 * internal constructor adopts an existing dictionary instead. Caption and AlternateName read
 * through to the first widget.
 */
namespace MivaFen.Forms
{
	using System;
	using MivaFen.Core.Cos;
	using MivaFen.Core;
	using MivaFen.Graphics;
	using MivaFen.Xamarin.iOS;

	public class PdfPushButtonField : PdfField
	{
		public PdfPushButtonField(string name)
			: base(name)
		{
			this.ViewTreeNode(name);

			this.Type = PdfFieldType.PushButton;

			// fix for Adobe Reader to avoid error when no widget is assigned to field
			this.OrderForm[PdfNames.FT] = PdfNames.Btn;
			// 65536 is bit 17 (1 << 16) of Ff; a Btn field without this bit or the radio bit is
			// read as a check box.
			this.OrderForm[PdfNames.Ff] = new PdfCosNumber(65536); // PushButton flag
			this.OrderForm[PdfNames.Type] = PdfNames.Annot;
			this.OrderForm[PdfNames.Subtype] = PdfNames.Widget;
			this.OrderForm[PdfNames.H] = PdfNames.I;

			this.OrderForm[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			// F 4 is the annotation Print flag.
			this.OrderForm[PdfNames.F] = new PdfCosNumber(4);
			this.OrderForm[PdfNames.T] = new PdfCosString(name);

			var bs = new PdfCosDictionary();
			bs[PdfNames.S] = PdfNames.S;
			bs[PdfNames.W] = new PdfCosNumber(1);
			this.OrderForm[PdfNames.BS] = bs;

			this.ChangeResource = OutlineSerializer.BuildPage(this.OrderForm);

			this.CopyPartition(true);

			// Widgets[0] is read from here on, so these lines must stay after CopyPartition(true).
			this.Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10.0);
			this.Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
		}

		internal PdfPushButtonField(string fieldName, PdfCosDictionary fieldDictionary, bool assignName, bool createWidgets)
			: base(fieldName)
		{
			this.Type = PdfFieldType.PushButton;

			this.OrderForm = fieldDictionary;

			if (assignName)
			{
				this.name = fieldName;
				this.ChangeResource = OutlineSerializer.BuildPage(this.OrderForm);
			}

			this.CopyPartition(createWidgets);
		}

		public string Caption 
		{
			get
			{
				return (this.Widgets[0] as PdfPushButtonWidget).Caption;
			}

			set
			{
				(this.Widgets[0] as PdfPushButtonWidget).Caption = value;
			}

		}

		public override string AlternateName
		{
			get
			{
				string result = base.AlternateName;

				// Only an exact empty string falls back: no alternate name plus caption "OK"
				// yields "OK", but a null base value is returned unchanged.
				if (result == "")
				{
					result = this.Caption;
				}

				return result;
			}

			set
			{
				base.AlternateName = value;
			}
		}

	}
}
