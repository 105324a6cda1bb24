/*
 * Builds and reads a choice-type form field whose PDF dictionary is kept in OpenToolbar and whose
 * flag word is exposed through HideDialog. The public constructor fills a new dictionary, derives
 * SaveQueue from it, then calls BuildPartition and styles the first widget. The internal
 * constructor adopts a given dictionary and makes sure it has an Opt array, then calls
 * BuildPartition and PopulateField. Editable and EnableSpellCheck each read and write one bit of
 * HideDialog. EditToolbar copies those bits, plus Sort and CommitOnSelectionChange, from a
 * ControlFactory.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents the PDF field for combo or dropdown style controls.
    /// </summary>
    public class PdfComboBoxField : PdfListField
    {
        /// <summary>
        /// Initializes a new instance of the PdfComboBoxField class.
        /// </summary>
        /// <param name="name">The partial name of the field.</param>
        public PdfComboBoxField(string name)
            : base(name)
        {
            this.CloneDevice(name);
            this.Type = PdfFieldType.ComboBox;

            this.CloneDevice(name);
            this.Type = PdfFieldType.ComboBox;

            // The entries describe one widget annotation: a choice field type, a fixed flag
            // number, a unit rectangle at the origin, the given name as T and an empty Opt array.
            this.OpenToolbar[PdfNames.FT] = PdfNames.Ch;
            this.OpenToolbar[PdfNames.Ff] = new PdfCosNumber(131072d);
            this.OpenToolbar[PdfNames.Type] = PdfNames.Annot;
            this.OpenToolbar[PdfNames.Subtype] = PdfNames.Widget;
            this.OpenToolbar[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            this.OpenToolbar[PdfNames.F] = new PdfCosNumber(4);
            this.OpenToolbar[PdfNames.T] = new PdfCosString(name);
            this.OpenToolbar[PdfNames.Opt] = new PdfCosArray();

            // The border-style dictionary gets a width of 1 and is stored under BS before
            // SaveQueue is derived, so SelectActivator receives it as part of the dictionary.
            var bs = new PdfCosDictionary();
            bs[PdfNames.S] = PdfNames.S;
            bs[PdfNames.W] = new PdfCosNumber(1d);
            this.OpenToolbar[PdfNames.BS] = bs;

            // build field    
            this.SaveQueue = RegistryDictionary.SelectActivator(this.OpenToolbar);

            // The next two lines index Widgets[0], so they must stay after BuildPartition(true).
            this.BuildPartition(true);

            this.Widgets[0].Font = new Graphics.PdfStandardFont(Graphics.PdfStandardFontFace.Helvetica, 10);
            this.Widgets[0].TextColor = new Graphics.PdfRgbColor(0, 0, 0);
        }

        internal PdfComboBoxField(string handlerHeader, PdfCosDictionary timerID, bool uriMap, bool reasonHeader)
            : base(handlerHeader)
        {
            this.Type = PdfFieldType.ComboBox;

            // optons array
            var options = timerID[PdfNames.Opt] as PdfCosArray;
            // An Opt entry that is missing or is not an array reads as null through the cast. It
            // is replaced by an empty array written back into the given dictionary, so the
            // dictionary adopted below holds an array under Opt.
            if (options == null)
            {
                options = new PdfCosArray();
                timerID[PdfNames.Opt] = options;
            }

            this.OpenToolbar = timerID;

            if (uriMap)
            {
                this.name = handlerHeader;
                this.SaveQueue = RegistryDictionary.SelectActivator(this.OpenToolbar);
            }

            this.BuildPartition(reasonHeader);
            this.PopulateField();
        }

        /// <summary>
        /// Gets or sets a flag that determines whether combo box contents is editable.
        /// </summary>
        public bool Editable
        {
            get
            {
                // edit flag
                return (this.HideDialog & 0x0004_0000) == 0x0004_0000;
            }
            set
            {
                var flags = this.HideDialog;

                if (value)
                {
                    // set edit flag
                    flags = flags | 0x0004_0000;
                }
                else
                {
                    // remove edit flag
                    flags = flags & ~0x0004_0000;
                }

                // Only the one bit changes: flags of 0x0040_0000 set to true become 0x0044_0000.
                // The edit field is then refreshed from the getter, so it matches what HideDialog
                // now holds.
                this.HideDialog = flags;
                this.edit = this.Editable;
            }
        }

        /// <summary>
        /// Gets or sets a flag that determines whether the combo box perform spell check.
        /// </summary>
        public bool EnableSpellCheck
        {
            get
            {
                // check flag
                return !((this.HideDialog & 0x0040_0000) == 0x0040_0000);
            }
            set
            {
                var flags = this.HideDialog;

                if (value)
                {
                    // clear flag
                    flags = flags & ~0x0040_0000;
                }
                else
                {
                    // set flag
                    flags = flags | 0x0040_0000;
                }

                this.HideDialog = flags;
            }
        }

        internal override void EditToolbar(ControlFactory handlerHeader)
        {
            // ReduceDisk is assigned with ReadOnly cleared. The earlier ReadOnly value is put back
            // before the base class runs.
            var quotes = this.ReadOnly;
            this.ReadOnly = false;
            this.ReduceDisk = handlerHeader.ShowDockingPane;
            this.ReadOnly = quotes;

            base.EditToolbar(handlerHeader);

            // long.MaxValue marks a word as absent. When EditToolbar is present, it alone decides
            // all four options and the method returns, so DeletePath and OpenDevice are then
            // ignored.
            if (handlerHeader.EditToolbar != long.MaxValue)
            {
                this.Editable = (handlerHeader.EditToolbar & 0x0004_0000L) == 0x0004_0000L;
                this.Sort = (handlerHeader.EditToolbar & 0x0008_0000L) == 0x0008_0000L;
                this.EnableSpellCheck = !((handlerHeader.EditToolbar & 0x0040_0000L) == 0x0040_0000L);
                this.CommitOnSelectionChange = (handlerHeader.EditToolbar & 0x0400_0000L) == 0x0400_0000L;
                return;
            }

            if (handlerHeader.DeletePath != long.MaxValue)
            {
                // Both this branch and the next one read the bits from the word they test.
                this.Editable = (handlerHeader.DeletePath & 0x0004_0000L) == 0x0004_0000L;
                this.Sort = (handlerHeader.DeletePath & 0x0008_0000L) == 0x0008_0000L;
                this.EnableSpellCheck = !((handlerHeader.DeletePath & 0x0040_0000L) == 0x0040_0000L);
                this.CommitOnSelectionChange = (handlerHeader.DeletePath & 0x0400_0000L) == 0x0400_0000L;
            }

            // OpenDevice is applied after DeletePath, so when both are present, options turned on
            // from DeletePath can still be turned off here.
            if (handlerHeader.OpenDevice != long.MaxValue)
            {
                // A set bit here turns the matching option off, and a clear bit leaves it as it
                // is.
                this.Editable = this.Editable && !((handlerHeader.OpenDevice & 0x0004_0000L) == 0x0004_0000L);
                this.Sort = this.Sort && !((handlerHeader.OpenDevice & 0x0008_0000L) == 0x0008_0000L);
                this.EnableSpellCheck = this.EnableSpellCheck || (handlerHeader.OpenDevice & 0x0040_0000L) == 0x0040_0000L;
                this.CommitOnSelectionChange = this.CommitOnSelectionChange && !((handlerHeader.OpenDevice & 0x0400_0000L) == 0x0400_0000L);
            }
        }
    }
}
