using System;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents interactive combo box field.
    /// </summary>
    public class PdfComboBoxField : PdfListField
    {
        /// <summary>
        /// Initializes a new instance of the PdfComboBoxField class.
        /// </summary>
        /// <param name="name">Name of the field.</param>
        public PdfComboBoxField(string name) : base(name)
        {
            // The name is validated before the base dictionary is filled, so an empty or
            // dotted-empty name throws before anything is registered.
            ValidateName(name);

            Type = PdfFieldType.ComboBox;
            ValidateName(name);

            Type = PdfFieldType.ComboBox;
            FieldDictionary[PdfNames.FT] = PdfNames.Ch;
            // 131072 is bit 18 of the field flags, the combo flag that makes this choice field a
            // drop-down rather than a list box.
            FieldDictionary[PdfNames.Ff] = new PdfCosNumber(131072);
            FieldDictionary[PdfNames.Type] = PdfNames.Annot;
            FieldDictionary[PdfNames.Subtype] = PdfNames.Widget;
            // A one-unit placeholder rectangle; the real widget size is set later.
            FieldDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            // Annotation flag 4 is the print flag, so the widget appears when the page is printed.
            FieldDictionary[PdfNames.F] = new PdfCosNumber(4);
            FieldDictionary[PdfNames.T] = new PdfCosString(name);
            FieldDictionary[PdfNames.Opt] = new PdfCosArray();
            var bs = new PdfCosDictionary();
            bs[PdfNames.S] = PdfNames.S;
            bs[PdfNames.W] = new PdfCosNumber(1);
            FieldDictionary[PdfNames.BS] = bs;
            // The field dictionary here doubles as its own widget, so it must be registered before
            // LoadWidgets, which then finds Subtype /Widget and creates exactly one widget;
            // Widgets[0] below depends on that.
            RootDictionary = FormFieldHelper.ExpandDottedName(FieldDictionary); LoadWidgets();
            Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
        }

        /// <summary>
        /// Wraps an existing dictionary. When register is false, the name is not stored and the
        /// dictionary is not expanded by FormFieldHelper.ExpandDottedName.
        /// </summary>
        internal PdfComboBoxField(string name, PdfCosDictionary dictionary, bool register) : base(name)
        {
            Type = PdfFieldType.ComboBox;
            var opt = dictionary[PdfNames.Opt] as PdfCosArray;
            // Guarantees an /Opt array so that PopulateField and later item edits never see a
            // missing option list.
            if (opt == null)
            {
                opt = new PdfCosArray();
                dictionary[PdfNames.Opt] = opt;
            }
            // Assigning FieldDictionary rebuilds the qualified name from /Parent entries and loads the
            // additional actions, so it has to run before the widgets are created.
            FieldDictionary = dictionary;
            if (register)
            {
                this.name = name;
                RootDictionary = FormFieldHelper.ExpandDottedName(dictionary);
            }
            LoadWidgets();
            PopulateField();
        }

        /// <summary>
        /// Gets or sets a value indicating whether combo box field content can be modified.
        /// </summary>
        public bool Editable
        {
            get
            {
                // Bit 19 (0x40000) is the Edit flag, which allows typed text besides the listed
                // entries.
                return (FieldFlags & 0x00040000) == 0x00040000;
            }
            set
            {
                int flags = FieldFlags;
                if (value)
                    flags = flags | 0x00040000;
                else
                    flags = flags & ~0x00040000;
                FieldFlags = flags;

                // Update editable cache.
                edit = Editable;
            }
        }

        /// <summary>
        /// Gets or sets values indicating whether combo box field values should be spell checked.
        /// </summary>
        public bool EnableSpellCheck
        {
            get
            {
                // Bit 23 (0x400000) is DoNotSpellCheck; the property reports its inverse, so a
                // cleared bit means spell check is on.
                return (FieldFlags & 0x00400000) != 0x00400000;
            }
            set
            {
                int flags = FieldFlags;
                if (value)
                    flags = flags & ~0x00400000;
                else
                    flags = flags | 0x00400000;
                FieldFlags = flags;
            }
        }

        #region Internal methods

        /// <summary>
        /// Applies a flag update in one of three modes: reset copies the mask, "or" sets properties
        /// from the given bits, and "and inverted" clears the properties of the given bits.
        /// long.MaxValue marks a mode that is not in use.
        /// </summary>
        internal override void ApplyFieldFlags(MivaFen.NetCore.FdfField context)
        {
            bool savedRO = this.ReadOnly;
            // ReadOnly is cleared for the write to SelectedValue and then restored, so a
            // read-only field still takes the update.
            this.ReadOnly = false;
            SelectedValue = context.Value;
            this.ReadOnly = savedRO;

            base.ApplyFieldFlags(context);

            if (context.FieldFlags != long.MaxValue) // reset
            {
                Editable = (context.FieldFlags & 0x00040000L) == 0x00040000L;
                Sort = (context.FieldFlags & 0x00080000L) == 0x00080000L;
                // The spell-check bit has the opposite sense, so here a set bit turns spell check
                // off.
                EnableSpellCheck = (context.FieldFlags & 0x00400000L) != 0x00400000L;
                CommitOnSelectionChange = (context.FieldFlags & 0x04000000L) == 0x04000000L;
            }
            else
            {
                if (context.SetFieldFlags != long.MaxValue) // or
                {
                    if ((context.SetFieldFlags & 0x00040000L) == 0x00040000L) Editable = true;
                    if ((context.SetFieldFlags & 0x00080000L) == 0x00080000L) Sort = true;
                    if ((context.SetFieldFlags & 0x00400000L) == 0x00400000L) EnableSpellCheck = false;
                    if ((context.SetFieldFlags & 0x04000000L) == 0x04000000L) CommitOnSelectionChange = true;
                }

                if (context.ClearFieldFlags != long.MaxValue) // and inverted
                {
                    if ((context.ClearFieldFlags & 0x00040000L) == 0x00040000L) Editable = false;
                    if ((context.ClearFieldFlags & 0x00080000L) == 0x00080000L) Sort = false;
                    // Because of that inverse sense, the "and inverted" mode turns spell check on
                    // when the bit is set.
                    if ((context.ClearFieldFlags & 0x00400000L) == 0x00400000L) EnableSpellCheck = true;
                    if ((context.ClearFieldFlags & 0x04000000L) == 0x04000000L) CommitOnSelectionChange = false;
                }
            }
        }
        #endregion
    }
}
