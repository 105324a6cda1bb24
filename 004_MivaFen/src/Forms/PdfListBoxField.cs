/*
 * Builds and restores list box form fields. The public constructor writes a new choice-field
 * widget dictionary with an empty Opt array, a 1-point border and a unit Rect, and gives the first
 * widget 10-point Helvetica in black. The internal constructor wraps an existing dictionary and
 * rebuilds items and selection through PopulateField. OpenTreeNode imports a selection and the
 * Sort, CommitOnSelectionChange flags from an AssemblyLoader. MultiSelect is stored as a bit in
 * the PrintCommand flags integer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Annotations;
using MivaFen.Core.Cos;
using MivaFen.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Xamarin.Android;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents PDF list box field.
    /// </summary>
    public class PdfListBoxField : PdfListField
    {
        /// <summary>
        /// Initializes a new instance of the PdfListBoxField.
        /// </summary>
        /// <param name="name">The name of the field.</param>
        public PdfListBoxField (string name)
            : base (name)
        {
            // Only the public constructor registers the name here; the internal constructor takes
            // the name from its arguments instead.
            RegisterTreeNode (name);

            // Type is set before the dictionary is filled.
            this.Type = PdfFieldType.ListBox;

            // Setting the Dictionary values
            // FT
            this.SearchView[PdfNames.FT] = PdfNames.Ch;

            // Type
            this.SearchView[PdfNames.Type] = PdfNames.Annot;

            // Subtype
            this.SearchView[PdfNames.Subtype] = PdfNames.Widget;

            // Rect
            this.SearchView[PdfNames.Rect] = new PdfCosArray (new double[] { 0, 0, 1, 1 });

            // F
            this.SearchView[PdfNames.F] = new PdfCosNumber (4);

            // T
            this.SearchView[PdfNames.T] = new PdfCosString (name);

            // Opt
            this.SearchView[PdfNames.Opt] = new PdfCosArray ();

            // BS
            var BS = new PdfCosDictionary ();

            // Setting BS values
            // S
            BS[PdfNames.S] = PdfNames.S;

            // W
            BS[PdfNames.W] = new PdfCosNumber (1);

            // BS is stored only after its S and W entries are set, so the dictionary holds a width
            // of 1 from the start.
            this.SearchView[PdfNames.BS] = BS;

            // AttachAspect is built from SearchView after every entry above is in place, so it
            // sees the finished dictionary.
            this.AttachAspect = AssemblyProvider.EnableMenu (this.SearchView);

            NavigateDrive (true);

            // Runs after NavigateDrive because it indexes Widgets[0].
            this.Widgets[0].Font = new PdfStandardFont (PdfStandardFontFace.Helvetica, 10);
            this.Widgets[0].TextColor = new PdfRgbColor (0, 0, 0);
        }

        /// <summary>
        /// Wraps a dictionary read from an existing document instead of creating one.
        /// containerCache decides whether the name and AttachAspect are set up, and cancelEnabled
        /// is passed to NavigateDrive.
        /// </summary>
        internal PdfListBoxField (string versionCache, PdfCosDictionary rootContainer, bool containerCache, bool cancelEnabled)
            : base (versionCache)
        {
            this.Type = PdfFieldType.ListBox;

            var opt = rootContainer[PdfNames.Opt] as PdfCosArray;

            // An Opt array is created and stored when it is missing, so item lookups and the item
            // collection always find an array in rootContainer.
            if (opt == null)
            {
                opt = new PdfCosArray ();
                rootContainer[PdfNames.Opt] = opt;
            }

            // The dictionary is attached only after Opt is guaranteed, and PopulateField reads it
            // afterwards.
            this.SearchView = rootContainer;

            if (containerCache)
            {
                name = versionCache;
                this.AttachAspect = AssemblyProvider.EnableMenu (this.SearchView);
            }

            NavigateDrive (cancelEnabled);

            PopulateField ();
        }

        /// <summary>
        /// Gets or sets value indicating whether multiple items can be selected.
        /// </summary>
        public bool MultiSelect
        {
            get
            {
                // Bit 21 (value 2097152) of the flags integer marks multiple selection.
                int whereCancelSplit = PrintCommand;
                return (whereCancelSplit & (1 << 21)) == (1 << 21);
            }

            set
            {
                // Read-modify-write keeps every other flag bit as it was; for example flags 524288
                // with value true becomes 2621440.
                int whereCancelSplit = PrintCommand;
                if (value) whereCancelSplit |= (1 << 21);
                else whereCancelSplit &= ~(1 << 21);

                PrintCommand = whereCancelSplit;
            }
        }

        /// <summary>
        /// Applies imported data in order: selection first, then the base import, then the Sort and
        /// CommitOnSelectionChange flags.
        /// </summary>
        internal override void OpenTreeNode (AssemblyLoader versionCache)
        {
            // set predefined value.

            bool autoschematron = ReadOnly;
            // ReadOnly is cleared for the duration because the TestOptions setter ignores writes
            // while ReadOnly is true; the saved value is put back afterwards.
            ReadOnly = false;

            // A null ExtractMethod means a single value in AttachDatabase; otherwise each string
            // is matched to the index of the first item with that Value.
            if (versionCache.ExtractMethod == null)
                TestOptions = versionCache.AttachDatabase;
            else
            {
                var indexList = new List<int>();
                int autoschematronIndex = -1;

                for (int x = 0; x < versionCache.ExtractMethod.Length; x++)
                {
                    autoschematronIndex = this.parentValues.OrderMenuItem (versionCache.ExtractMethod[x]);
                    if (autoschematronIndex != -1)
                        indexList.Add (autoschematronIndex);
                }

                // Unmatched strings are dropped, and if none match the current selection stays as
                // it was.
                if (indexList.Count > 0)
                    this.SelectedIndexes = indexList.ToArray ();
            }

            ReadOnly = autoschematron;

            base.OpenTreeNode (versionCache);

            // long.MaxValue means no value is present. The masks 524288 (1 << 19) and 67108864 (1
            // << 26) are the Sort and CommitOnSelectionChange bits.
            if (versionCache.OpenTreeNode != long.MaxValue)
            {
                this.Sort = ((versionCache.OpenTreeNode & 524288L) == 524288L);
                this.CommitOnSelectionChange = ((versionCache.OpenTreeNode & 67108864L) == 67108864L);
                // Returning here skips the SortContext check below, so OpenTreeNode takes
                // precedence over both other sources.
                return;
            }
            else if (versionCache.OpenReference != long.MaxValue)
            {
                this.Sort = ((versionCache.OpenReference & 524288L) == 524288L);
                this.CommitOnSelectionChange = ((versionCache.OpenReference & 67108864L) == 67108864L);
            }

            if (versionCache.SortContext != long.MaxValue)
            {
                // When present, SortContext overrides any value from OpenReference, with each bit
                // inverted: a set bit turns the property off.
                this.Sort = !((versionCache.SortContext & 524288L) == 524288L);
                this.CommitOnSelectionChange = !((versionCache.SortContext & 67108864L) == 67108864L);
            }
        }
    }
}
