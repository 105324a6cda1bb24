/*
 * Defines a choice form field that appears as a combo box. It can be built from scratch with a
 * default widget dictionary, or wrapped around an existing COS dictionary. Both constructors set
 * the type to ComboBox and make sure an Opt array exists before calling BuildConnection; the
 * loading constructor also calls PopulateField afterwards. Editable and EnableSpellCheck each read
 * and write a single bit of the flag word in BatchBuildTemplate. PrintActivity takes a
 * BookmarkStack and either replaces four flag-backed properties from a full flag word or adjusts
 * them with a set-bits mask followed by a clear-bits mask.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Annotations;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Internal;
using MivaFen.Xamarin.Mac;
using MivaFen.Graphics.Text.Fonts;
using MivaFen.Graphics.Text.Encodings;


namespace MivaFen.Forms
{
    /// <summary>
    /// Represents combo box form field.
    /// </summary>
    public class PdfComboBoxField : PdfListField
    {
        #region .ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfComboBoxField"/> class.
        /// </summary>
        /// <param name="name">Fully qualified name of the field.</param>
        public PdfComboBoxField(string name) : base(name)
        {
            this.ProcessMenu(name);

            this.Type = PdfFieldType.ComboBox;

            this.ProcessMenu(name);
            this.Type = PdfFieldType.ComboBox;
            // Entries for field type, flags, annotation Type and Subtype go into one dictionary,
            // so that dictionary serves as both the field and its widget annotation; a unit
            // rectangle at the origin, a name and an empty option list complete it.
            this.AllocateResource[PdfNames.FT] = PdfNames.Ch;
            this.AllocateResource[PdfNames.Ff] = new PdfCosNumber(131072);
            this.AllocateResource[PdfNames.Type] = PdfNames.Annot;
            this.AllocateResource[PdfNames.Subtype] = PdfNames.Widget;
            this.AllocateResource[PdfNames.Rect] = new PdfCosArray(new double[] { 0d, 0d, 1d, 1d });
            this.AllocateResource[PdfNames.F] = new PdfCosNumber(4);
            this.AllocateResource[PdfNames.T] = new PdfCosString(name);
            this.AllocateResource[PdfNames.Opt] = new PdfCosArray();
            var cosBorderStyle = new PdfCosDictionary();
            cosBorderStyle[PdfNames.S] = PdfNames.S;
            cosBorderStyle[PdfNames.W] = new PdfCosNumber(1);
            this.AllocateResource[PdfNames.BS] = cosBorderStyle;


            // The dictionary must be fully populated before it is passed to
            // WindowScope.PrintServer, whose result is kept in AllocateReference.
            this.AllocateReference = WindowScope.PrintServer(AllocateResource);
            // Widgets[0] is read right after this call, so BuildConnection must leave at least one
            // widget in place.
            BuildConnection(true);

            this.Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            this.Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
        }

        /// <summary>
        /// Loading constructor. A missing Opt entry is replaced by an empty array, written back
        /// into the caller's dictionary, so later option handling always finds an array. Only when
        /// isNew is true are the base name and AllocateReference set here. PopulateField runs last,
        /// after the dictionary is assigned and BuildConnection has run.
        /// </summary>
        internal PdfComboBoxField(string name, PdfCosDictionary cosDictionary, bool isNew, bool queryXfaTemplateDataset)
            : base(name)
        {
            this.Type = PdfFieldType.ComboBox;

            PdfCosArray options = cosDictionary[PdfNames.Opt] as PdfCosArray;

            if (options == null)
            {
                options = new PdfCosArray();
                cosDictionary[PdfNames.Opt] = options;
            }

            this.AllocateResource = cosDictionary;
            if (isNew)
            {
                base.name = name;
                this.AllocateReference = WindowScope.PrintServer(AllocateResource);
            }

            this.BuildConnection(queryXfaTemplateDataset);
            this.PopulateField();
        }
        #endregion

        #region .Properties

        /// <summary>
        /// Gets or sets whether text line is editable..
        /// </summary>
        public bool Editable
        {
            // True only when the Edit bit is set; other bits in the flag word do not matter.
            get { return (BatchBuildTemplate & (int)PdfFieldFlagsEx.Edit) == (int)PdfFieldFlagsEx.Edit; }
            set
            {
                // Only the Edit bit changes; every other bit of the flag word keeps its value.
                int flags = this.BatchBuildTemplate;

                if (value)
                {
                    flags |= (int)PdfFieldFlagsEx.Edit;
                }
                else
                {
                    flags &= ~(int)PdfFieldFlagsEx.Edit;
                }

                this.BatchBuildTemplate = flags;
                // The cached edit value is read back through the getter, so it always matches what
                // BatchBuildTemplate now holds.
                this.edit = this.Editable;
            }
        }

        /// <summary>
        /// Gets or sets whether PDF viewer application shall perform its check on this field text.
        /// </summary>
        public bool EnableSpellCheck
        {
            // Spell checking counts as enabled when the DoNotSpellCheck bit is clear, so this
            // property is the inverse of that bit.
            get { return (BatchBuildTemplate & (int)PdfFieldFlagsEx.DoNotSpellCheck) != (int)PdfFieldFlagsEx.DoNotSpellCheck; }
            set
            {
                int flags = this.BatchBuildTemplate;

                // Passing true clears DoNotSpellCheck and passing false sets it.
                if (value)
                {
                    flags &= ~(int)PdfFieldFlagsEx.DoNotSpellCheck;
                }
                else
                {
                    flags |= (int)PdfFieldFlagsEx.DoNotSpellCheck;
                }

                this.BatchBuildTemplate = flags;
            }
        }
        #endregion

        /// <summary>
        /// PrintActivity, TestStub and ToggleForm on the stack each count as absent when they equal
        /// long.MaxValue.
        /// </summary>
        internal override void PrintActivity(BookmarkStack points)
        {

            // ReadOnly is cleared only around the OpenStream assignment and then restored to its
            // saved value, so the field's read-only state is the same afterwards.
            bool temp = ReadOnly;
            ReadOnly = false;
            this.OpenStream = points.DisconnectPlugin;
            ReadOnly = temp;
            base.PrintActivity(points);
            // A full flag word decides all four properties from their own bits, and the return
            // skips the mask passes. For example, a word with only DoNotSpellCheck set gives
            // Editable, Sort, EnableSpellCheck and CommitOnSelectionChange all false.
            if (points.PrintActivity != long.MaxValue)
            {
                Editable = (points.PrintActivity & ((long)PdfFieldFlagsEx.Edit)) == ((long)PdfFieldFlagsEx.Edit);
                Sort = (points.PrintActivity & ((long)PdfFieldFlags.Sort)) == ((long)PdfFieldFlags.Sort);
                EnableSpellCheck = ((points.PrintActivity & ((long)PdfFieldFlagsEx.DoNotSpellCheck)) != ((long)PdfFieldFlagsEx.DoNotSpellCheck));
                
                CommitOnSelectionChange = (points.PrintActivity & ((long)PdfFieldFlagsEx.CommitOnSelChange)) == ((long)PdfFieldFlagsEx.CommitOnSelChange);
                return;
            }

            // TestStub acts as a set-bits mask. A present bit makes Editable, Sort or
            // CommitOnSelectionChange true, and DoNotSpellCheck makes EnableSpellCheck false;
            // absent bits keep the current values.
            if ((points.TestStub != long.MaxValue))
            {
                Editable = Editable || (points.TestStub & ((long)PdfFieldFlagsEx.Edit)) == ((long)PdfFieldFlagsEx.Edit);
                Sort = Sort || (points.TestStub & ((long)PdfFieldFlags.Sort)) == ((long)PdfFieldFlags.Sort);
                EnableSpellCheck = EnableSpellCheck && ((points.TestStub & ((long)PdfFieldFlagsEx.DoNotSpellCheck)) != ((long)PdfFieldFlagsEx.DoNotSpellCheck));
                
                CommitOnSelectionChange = CommitOnSelectionChange || (points.TestStub & ((long)PdfFieldFlagsEx.CommitOnSelChange)) == ((long)PdfFieldFlagsEx.CommitOnSelChange);
            }

            // ToggleForm acts as a clear-bits mask and runs after TestStub, so a bit present in
            // both masks ends up cleared. A present bit makes Editable, Sort or
            // CommitOnSelectionChange false, and DoNotSpellCheck makes EnableSpellCheck true
            // again.
            if (points.ToggleForm != long.MaxValue)
            {
                Editable = Editable && !((points.ToggleForm & ((long)PdfFieldFlagsEx.Edit)) == ((long)PdfFieldFlagsEx.Edit));
                Sort = Sort && !((points.ToggleForm & ((long)PdfFieldFlags.Sort)) == ((long)PdfFieldFlags.Sort));
                EnableSpellCheck = EnableSpellCheck || (points.ToggleForm & ((long)PdfFieldFlagsEx.DoNotSpellCheck)) == ((long)PdfFieldFlagsEx.DoNotSpellCheck);
                
                CommitOnSelectionChange = CommitOnSelectionChange && !((points.ToggleForm & ((long)PdfFieldFlagsEx.CommitOnSelChange)) == ((long)PdfFieldFlagsEx.CommitOnSelChange));
            }

        }
    }
}
