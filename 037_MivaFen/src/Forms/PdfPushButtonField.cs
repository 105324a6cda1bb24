/*
 * Builds a push-button form field and exposes its caption. The public constructor fills a fresh
 * dictionary with field and widget-annotation entries, registers it through
 * RegistryDictionary.SelectActivator, calls BuildPartition(true) and then styles Widgets[0]; the
 * internal constructor adopts an existing dictionary instead. Caption and AlternateName both go
 * through Widgets[0], so they throw when that widget is not a PdfPushButtonWidget.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Wpf;

namespace MivaFen.Forms
{
  /// <summary>
  ///Represents the PdfPushButtonField.
  /// </summary>
  public class PdfPushButtonField : PdfField
  {
    /// <summary>
    /// Initializes a new instance of the PdfPushButtonField class.
    /// </summary>
    /// <param name="name">The field name.</param>
    public PdfPushButtonField(string name)
      : base(name)
    {
      CloneDevice(name);

      Type = PdfFieldType.PushButton;

      OpenToolbar[PdfNames.FT] = PdfNames.Btn;
      // 65536 is 2^16, bit 17 counted from 1, which is the push-button flag of the PDF field
      // flags; no other flag bit is set.
      OpenToolbar[PdfNames.Ff] = new PdfCosNumber(65536); // PushButton 17

      OpenToolbar[PdfNames.Type] = PdfNames.Annot;
      OpenToolbar[PdfNames.Subtype] = PdfNames.Widget;

      // H I
      OpenToolbar[PdfNames.H] = PdfNames.I;

      OpenToolbar[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
      OpenToolbar[PdfNames.F] = new PdfCosNumber(4);
      OpenToolbar[PdfNames.T] = new PdfCosString(name);

      PdfCosDictionary bs = new PdfCosDictionary();
      bs[PdfNames.S] = PdfNames.S;
      bs[PdfNames.W] = new PdfCosNumber(1);
      OpenToolbar[PdfNames.BS] = bs;

      SaveQueue = RegistryDictionary.SelectActivator(OpenToolbar);

      BuildPartition(true);

      Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
      Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
    }

    internal PdfPushButtonField(string name, PdfCosDictionary dictionary, bool assignName, bool loadWidgets)
      : base(name)
    {
      Type = PdfFieldType.PushButton;

      OpenToolbar = dictionary;

      // Only when assignName is true are the name field and SaveQueue set from the adopted
      // dictionary; otherwise this constructor leaves both untouched.
      if (assignName)
      {
        this.name = name;
        SaveQueue = RegistryDictionary.SelectActivator(OpenToolbar);
      }

      BuildPartition(loadWidgets);
    }

    /// <summary>
    /// Gets or sets the caption.
    /// </summary>
    public string Caption
    {
      get { return (Widgets[0] as PdfPushButtonWidget).Caption; }
      set { (Widgets[0] as PdfPushButtonWidget).Caption = value; }
    }

    /// <summary>
    /// Gets or sets the alternate name used for user interface.
    /// </summary>
    public override string AlternateName
    {
      get
      {
        string result = base.AlternateName;

        // The fallback applies only to an exact empty string; a null from the base is returned
        // unchanged.
        if (result == "")
        {
          result = Caption;
        }

        return result;
      }

      set
      { base.AlternateName = value; }
    }
  }
}
