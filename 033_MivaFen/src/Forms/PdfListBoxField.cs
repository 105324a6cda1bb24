/*
 * Builds a list-box form field, either from scratch or around an existing field dictionary, and
 * keeps its selection and list-box flags in step with imported form data. The public constructor
 * fills SortImage with a choice-field widget dictionary: FT Ch, Annot/Widget, an empty Opt array
 * and a one-point solid border. The internal constructor instead adopts a supplied dictionary and
 * rebuilds Items and the selection through PopulateField. MultiSelect toggles one bit in the
 * inherited ShowPlugin flags. BatchBuildDrive applies a ConfigSerializer's values and flag masks
 * while ReadOnly is lifted.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Uwp;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents PDF ListBox form field.
    /// </summary>
    public class PdfListBoxField : PdfListField
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfListBoxField"/> class.
        /// </summary>
        /// <param name="name">The field name.</param>
        public PdfListBoxField(String name)
            : base(name)
        {
            GenerateServer(name);
            
            Type = PdfFieldType.ListBox;
            // FT Ch is the PDF choice-field type; the same dictionary also receives the
            // Annot/Widget keys below, so field and widget share one dictionary.
            SortImage[PdfNames.FT] = PdfNames.Ch;

            SortImage[PdfNames.Type] = PdfNames.Annot;
            SortImage[PdfNames.Subtype] = PdfNames.Widget;

            // The rectangle starts as a 1x1 placeholder at the origin; F 4 is the PDF annotation
            // Print flag.
            SortImage[PdfNames.Rect] = new PdfCosArray(new Double[] { 0, 0, 1, 1 });
            SortImage[PdfNames.F] = new PdfCosNumber(4);

            SortImage[PdfNames.T] = new PdfCosString(name);
            SortImage[PdfNames.Opt] = new PdfCosArray();

            // Style S with width 1 gives a solid one-point border in PDF border-style terms.
            PdfCosDictionary borderStyleDictionary = new PdfCosDictionary();
            borderStyleDictionary[PdfNames.S] = PdfNames.S;
            borderStyleDictionary[PdfNames.W] = new PdfCosNumber(1);
            SortImage[PdfNames.BS] = borderStyleDictionary;

            UncheckAssembly = XmlFileSerializer.RebuildActivity(SortImage);
            EnableXmlFile(true);

            // Widgets[0] is indexed directly, so at least one widget must exist once
            // EnableXmlFile(true) has run; the default text is 10-point Helvetica in black.
            Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
        }

        internal PdfListBoxField(String fieldName, PdfCosDictionary fieldDictionary, Boolean setName, Boolean createWidgets)
            : base(fieldName)
        {
            Type = PdfFieldType.ListBox;

            // A missing or non-array Opt entry is replaced by an empty array stored back into the
            // dictionary, because PdfListItemCollection's insert, replace and remove overrides
            // write straight into that array.
            PdfCosArray options = fieldDictionary[PdfNames.Opt] as PdfCosArray;

            if (options == null)
            {
                options = new PdfCosArray();
                fieldDictionary[PdfNames.Opt] = options;
            }

            SortImage = fieldDictionary;

            if (setName)
            {
                name = fieldName;

                UncheckAssembly = XmlFileSerializer.RebuildActivity(SortImage);
            }

            EnableXmlFile(createWidgets);

            PopulateField();
        }

        /// <summary>
        /// Gets or sets the state indicating whether field allows multiple selection.
        /// </summary>
        public Boolean MultiSelect
        {
            get
            {
                // Bit 1 << 21 is the PDF choice-field MultiSelect flag; the setter changes only
                // that bit and writes the whole flag word back.
                return (ShowPlugin & (1 << 21)) == (1 << 21);
            }
            set
            {
                Int32 flags = ShowPlugin;

                if (value)
                {
                    flags |= 1 << 21;
                }
                else
                {
                    flags &= ~(1 << 21);
                }

                ShowPlugin = flags;
            }
        }

        internal override void BatchBuildDrive(ConfigSerializer fieldData)
        {
            // The Deploy and selection setters ignore writes while ReadOnly is set, so the flag is
            // cleared here and restored before the base call.
            Boolean preservedReadOnlyFlagValue = ReadOnly;
            ReadOnly = false;

            // With no SelectLine array, the single SelectBitmap value is matched by item Value.
            // Otherwise each string is looked up with ToggleView, unmatched strings are dropped,
            // and the selection is replaced only when at least one matches; for example,
            // {"a","zz"} against items a,b selects only index 0.
            if (fieldData.SelectLine == null)
            {
                Deploy = fieldData.SelectBitmap;
            }
            else
            {
                List<Int32> selectedValues = new List<Int32>();

                Int32 selectedIndex = -1;

                for (int i = 0; i < fieldData.SelectLine.Length; i++)
                {
                    selectedIndex = addressInitialized.ToggleView(fieldData.SelectLine[i]);

                    if (selectedIndex != -1)
                    {
                        selectedValues.Add(selectedIndex);
                    }
                }

                if (selectedValues.Count > 0)
                {
                    SelectedIndexes = selectedValues.ToArray();
                }
            }

            ReadOnly = preservedReadOnlyFlagValue;

            base.BatchBuildDrive(fieldData);

            // Int64.MaxValue marks an absent mask. A BatchBuildDrive mask sets Sort from bit 19
            // and CommitOnSelectionChange from bit 26 directly. Otherwise UnregisterStub sets them
            // from those bits, and ReduceComponent then sets each to the inverse of its bit, so
            // ReduceComponent wins when both are present; a ReduceComponent mask without bit 19
            // turns Sort on.
            if (fieldData.BatchBuildDrive != Int64.MaxValue)
            {
                Sort = ((fieldData.BatchBuildDrive & (1L << 19)) == (1L << 19));
                CommitOnSelectionChange = ((fieldData.BatchBuildDrive & (1L << 26)) == (1L << 26));
            }
            else
            {
                if (fieldData.UnregisterStub != Int64.MaxValue)
                {
                    Sort = ((fieldData.UnregisterStub & (1L << 19)) == (1L << 19));
                    CommitOnSelectionChange = ((fieldData.UnregisterStub & (1L << 26)) == (1L << 26));
                }

                if (fieldData.ReduceComponent != Int64.MaxValue)
                {
                    Sort = !((fieldData.ReduceComponent & (1L << 19)) == (1L << 19));
                    CommitOnSelectionChange = !((fieldData.ReduceComponent & (1L << 26)) == (1L << 26));
                }
            }
        }
    }
}
