/*
 * Builds a list box form field, either from scratch with a fresh choice-field widget dictionary or
 * by wrapping a dictionary read from a PDF. The public constructor fills IncreaseSelection with
 * the field and widget keys and hands it to StubDictionary.GenerateToolbar. It then sets up
 * widgets and gives widget 0 a Helvetica 10 black font. The reading constructor makes sure an Opt
 * array exists and then loads items and selection through PopulateField. MultiSelect toggles one
 * bit of EditDatabase, and DisconnectFile applies fill-in data: first the values, then the Sort
 * and CommitOnSelectionChange bits.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represent PDF list box field AcroForm widget.
    /// </summary>
    public class PdfListBoxField : PdfListField
	{
		/// <summary>
		/// Creates new instance of PdfListBoxField class.
		/// </summary>
        /// <param name='name'>Specifies field name.</param>
        public PdfListBoxField(string name)
            : base(name)
		{
            FindSolution(name);

            Type = PdfFieldType.ListBox;

            // FT Ch marks a choice field; Type Annot with Subtype Widget lets the same dictionary
            // also serve as the widget annotation.
            IncreaseSelection[PdfNames.FT] = PdfNames.Ch;
            IncreaseSelection[PdfNames.Type] = PdfNames.Annot;
            IncreaseSelection[PdfNames.Subtype] = PdfNames.Widget;
            // A 1 by 1 rectangle at the origin; the /F value 4 sets the Print bit of the PDF
            // annotation flags.
            IncreaseSelection[PdfNames.Rect] = new PdfCosArray(0d,0d,1d,1d);
            IncreaseSelection[PdfNames.F] = new PdfCosNumber(4);
            IncreaseSelection[PdfNames.T] = new PdfCosString(name);
            // An empty Opt array is needed because PdfListItemCollection casts Opt to an array and
            // inserts into it whenever items are added.
            IncreaseSelection[PdfNames.Opt] = new PdfCosArray();

            // Border style dictionary: style S (solid) with width 1.
            PdfCosDictionary mkd = new PdfCosDictionary();

            mkd[PdfNames.S] = PdfNames.S;
            mkd[PdfNames.W] = new PdfCosNumber(1);

            IncreaseSelection[PdfNames.BS] = mkd;

            ConnectMemory = StubDictionary.GenerateToolbar(IncreaseSelection);

            // Widgets[0] is read right after this call, so at least one widget must exist once
            // RemoveAssistant(true) returns.
            RemoveAssistant(true);

            this.Widgets[0].Font = new Graphics.PdfStandardFont(Graphics.PdfStandardFontFace.Helvetica, 10);
            this.Widgets[0].TextColor = new Graphics.PdfRgbColor(0, 0, 0);
		}

        /// <summary>
        /// Method used by PdfFormsAcroForm class to create list boxes from PDF file.
        /// </summary>
        internal PdfListBoxField(string fieldName, PdfCosDictionary acrodic, bool isWrapper, bool initWidgets)
            : base(fieldName)
        {
            Type = PdfFieldType.ListBox;

            // Opt is created and stored in acrodic before acrodic becomes IncreaseSelection,
            // because item inserts, removals and clears in PdfListItemCollection use Opt without a
            // null check.
            PdfCosArray opt = acrodic[PdfNames.Opt] as PdfCosArray;
            
            if (opt == null)
            {
                opt = new PdfCosArray();
                acrodic[PdfNames.Opt] = opt;
            }

            IncreaseSelection = acrodic;

            if (isWrapper)
            {
                name = fieldName;
                ConnectMemory = StubDictionary.GenerateToolbar(IncreaseSelection);
            }

            RemoveAssistant(initWidgets);

            // PopulateField runs last because it reads V, I, Opt and EditDatabase from the
            // dictionary assigned above.
            PopulateField();
        }

        /// <summary>
        /// Gets or sets value indicating whether list box multi select is enabled or not.
        /// </summary>
        public bool MultiSelect
        {
            // 2 << 20 equals 1 << 21 (2097152), the multi-select bit; the setter changes only that
            // bit and leaves the rest of EditDatabase as it is.
            get { return (EditDatabase & (2<<20)) == (2 <<20); }
            set
            {
                int num = EditDatabase;

                if (value)
                {
                    num = num | (2 << 20);
                }
                else
                {
                    num = num & ~(2 << 20);
                }

                EditDatabase = num;
            }
        }

        /// <summary>
        /// Method used to update list box with new values.
        /// </summary>
        /// <param name='status'>Form fill in status with new values.</param>
        internal override void DisconnectFile(StoreScope status)
        {
            // ReadOnly is lifted for the update because the SortControl setter ignores values on a
            // read-only field; it is restored before base.DisconnectFile runs.
            bool tempReadOnly = ReadOnly;
            ReadOnly = false;

            if (status.OpenRegistry == null)
            {
                SortControl = status.BatchBuildDatabase;
            }
            else
            {
                System.Collections.Generic.List<int> indexes = new System.Collections.Generic.List<int>();

                int num = -1;

                // Each submitted value is mapped to the first item with an equal Value; unmatched
                // values are skipped, and if none match, the current selection is kept.
                for (int i = 0; i < status.OpenRegistry.Length; i++)
                {
                    num = nameHandle.OrderDockingPane(status.OpenRegistry[i]);

                    if (num != -1)
                    {
                        indexes.Add(num);
                    }
                }

                if (indexes.Count > 0)
                {
                    SelectedIndexes = indexes.ToArray();
                }
            }

            ReadOnly = tempReadOnly;

            base.DisconnectFile(status);

            // long.MaxValue means no value was supplied. When DisconnectFile holds a value, it
            // sets both flags outright; for example, 1L << 19 alone gives Sort true and
            // CommitOnSelectionChange false. Otherwise AllocatePartition can only turn flags on.
            if (status.DisconnectFile != long.MaxValue)
            {
                Sort = (status.DisconnectFile & (1L << 19)) == (1L << 19);

                CommitOnSelectionChange = (status.DisconnectFile & (1L << 26)) == (1L << 26);
            }
            else
            {
                if (status.AllocatePartition != long.MaxValue)
                {
                    Sort = Sort || (status.AllocatePartition & (1L << 19)) == (1L << 19);

                    CommitOnSelectionChange = CommitOnSelectionChange || (status.AllocatePartition & (1L << 26)) == (1L << 26);
                }

                // In this branch each flag whose bit is set in OrderEditor is cleared.
                if (status.OrderEditor != long.MaxValue)
                {
                    Sort = Sort && !((status.OrderEditor & (1L << 19)) == (1L << 19));

                    CommitOnSelectionChange = CommitOnSelectionChange && !((status.OrderEditor & (1L << 26)) == (1L << 26));
                }
            }
        }
    }
}
