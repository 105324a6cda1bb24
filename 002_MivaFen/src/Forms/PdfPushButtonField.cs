using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Forms
{

	/// <summary>
	/// Represents a PDF pushbutton field.
	/// </summary>
	///
	public class PdfPushButtonField : PdfField
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPushButtonField"/> class.
		/// </summary>
		///
		/// <param name="name">The field name.</param>
		public PdfPushButtonField(string name) : base(name)
		{
			ValidateName(name);
			Type = PdfFieldType.PushButton;
			FieldDictionary[PdfNames.FT] = PdfNames.Btn;
			// Ff 65536 is bit 17, the pushbutton flag; without it the Btn field would be read as a
			// check box.
			FieldDictionary[PdfNames.Ff] = new PdfCosNumber(65536);
			FieldDictionary[PdfNames.Type] = PdfNames.Annot;
			FieldDictionary[PdfNames.Subtype] = PdfNames.Widget;
			// /H /I sets the highlight mode shown while the button is pressed.
			FieldDictionary[PdfNames.H] = PdfNames.I;
			FieldDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			FieldDictionary[PdfNames.F] = new PdfCosNumber(4);
			FieldDictionary[PdfNames.T] = new PdfCosString(name);

			PdfCosDictionary appearanceCharacteristicsDictionary = new PdfCosDictionary();
			appearanceCharacteristicsDictionary[PdfNames.S] = PdfNames.S;
			appearanceCharacteristicsDictionary[PdfNames.W] = new PdfCosNumber(1);
			FieldDictionary[PdfNames.BS] = appearanceCharacteristicsDictionary;

			RootDictionary = FormFieldHelper.ExpandDottedName(FieldDictionary);

			LoadWidgets();
			Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
			Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
		}

		internal PdfPushButtonField(string fieldName, PdfCosDictionary fieldDictionary, bool assignName) : base(fieldName) 
		{
			Type = PdfFieldType.PushButton;
			FieldDictionary = fieldDictionary;

			if (assignName)
			{
				name = fieldName;
				RootDictionary = FormFieldHelper.ExpandDottedName(FieldDictionary);
			}

			LoadWidgets();
		}

		///<summary>
		/// Gets or sets the caption of this field.
		///</summary>
		///
		///<value>
		/// The caption of this field.
		///</value>
		///
		public string Caption
		{
			// The caption is read from and written to the first widget only, and that widget is
			// expected to be a PdfPushButtonWidget.
			get { return (Widgets[0] as PdfPushButtonWidget).Caption; }
			set
			{
				(Widgets[0] as PdfPushButtonWidget).Caption = value;
			}
		}
		///<summary>
		/// Gets or sets the alternate name of this field.
		///</summary>
		///<remarks>
		/// A pushbutton field does not have a name.
		/// This property returns the value of the Caption if the alternate name was not specified.
		///</remarks>
		///
		///<value>
		/// The alternate name of this field.
		///</value>
		///
		public override string AlternateName
		{
			get
			{
                string value = base.AlternateName;
                // Only an empty string falls back to Caption; a null AlternateName is returned as
                // null.
                if (value == "")
                {
                    value = Caption;
                }
				return value;
			}
			set
			{
				base.AlternateName = value;
			}
		}
	} 
}
