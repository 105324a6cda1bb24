/*
 * Models a PDF text form field whose options are bits of the inherited FieldFlags integer, with
 * the value and maximum length stored in the field dictionary. The public constructor builds a
 * merged field and widget dictionary with scrolling on, read-only off, and a black Helvetica 10
 * widget. The internal constructor wraps an existing dictionary. Setters keep conflicting options
 * apart: turning on Multiline, Password, Comb or FileSelect clears the options that clash with it.
 * Setting the value rewrites V and redraws every widget. The import methods briefly lower ReadOnly
 * to apply imported values and flags.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen.Forms
{
    public class PdfTextBoxField : PdfField
    {
        public PdfTextBoxField(string name)
            : base(name)
        {
            AssignName(name);
            base.Type = PdfFieldType.TextBox;

            _fieldDictionary[PdfNames.FT] = PdfNames.Tx;
            _fieldDictionary[PdfNames.Type] = PdfNames.Annot;
            _fieldDictionary[PdfNames.Subtype] = PdfNames.Widget;
            _fieldDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            _fieldDictionary[PdfNames.F] = new PdfCosNumber(4);
            _fieldDictionary[PdfNames.T] = new PdfCosString(name);

            PdfCosDictionary borderStyleDictionary = new PdfCosDictionary();
            borderStyleDictionary[PdfNames.S] = PdfNames.S;
            borderStyleDictionary[PdfNames.W] = new PdfCosNumber(1);
            _fieldDictionary[PdfNames.BS] = borderStyleDictionary;

            // Scroll = true clears the do-not-scroll bit, so a new field scrolls by default.
            Scroll = true;
            ReadOnly = false;

            _fieldReference = CosReferenceFactory.Create(_fieldDictionary);
            SetWidgetAtIndex(true);
            // Widgets[0] exists here because SetWidgetAtIndex(true) has just run.
            Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
        }

        internal PdfTextBoxField(string fullName, PdfCosDictionary fieldDictionary, bool createReference, bool initializeWidgets)
            : base(fullName)
        {
            base.Type = PdfFieldType.TextBox;

            _fieldDictionary = fieldDictionary;
            if (createReference)
            {
                name = fullName;
                _fieldReference = CosReferenceFactory.Create(_fieldDictionary);
                // The new reference's Parent is copied from the supplied dictionary's AcroForm
                // entry.
                _fieldReference[PdfNames.Parent] = fieldDictionary[PdfNames.AcroForm];
            }
            SetWidgetAtIndex(initializeWidgets);
        }

        public string Text
        {
            // Returns null when the entry is absent.
            get { return _fieldDictionary.GetValueAsString(StringTable.GetString(26552), null); }
            set { SetFieldValue(value); }
        }

        public bool Multiline
        {
            // 4096 is 1 << 12; the getter tests that single bit.
            get { return (FieldFlags & 4096) == 4096; }
            set
            {
                int flg = FieldFlags;
                if (value)
                {
                    flg |= 4096;
                }
                else
                {
                    flg &= ~4096;
                }
                FieldFlags = flg;
                // After the write, Multiline re-reads the flag and clears Password and Comb. Their
                // setters, called with false, cascade no further, so the recursion stops.
                if (Multiline)
                {
                    Password = false;
                    Comb = false;
                }
            }
        }

        public bool Scroll
        {
            // This bit is inverted: when 8388608 (1 << 23) is set, scrolling is off, so Scroll is
            // true only when the bit is clear.
            get { return !((FieldFlags & 8388608) == 8388608); }
            set
            {
                int flg = FieldFlags;
                if (value)
                {
                    flg &= ~8388608;
                }
                else
                {
                    flg |= 8388608;
                }
                FieldFlags = flg;
            }
        }

        public bool SpellCheck
        {
            // Inverted like Scroll: bit 4194304 (1 << 22) set means spell checking is off.
            get { return !((FieldFlags & 4194304) == 4194304); }
            set
            {
                int flg = FieldFlags;
                if (value)
                {
                    flg &= ~4194304;
                }
                else
                {
                    flg |= 4194304;
                }
                FieldFlags = flg;
            }
        }

        public bool Password
        {
            get { return (FieldFlags & 8192) == 8192; }
            set
            {
                int flg = FieldFlags;
                if (value)
                {
                    flg |= 8192;
                }
                else
                {
                    flg &= ~8192;
                }
                FieldFlags = flg;
                // Password (bit 8192, 1 << 13) excludes Multiline and Comb. Because Multiline is
                // cleared with false, it does not turn Password back off.
                if (Password)
                {
                    Multiline = false;
                    Comb = false;
                }
            }
        }

        public bool Comb
        {
            get { return (FieldFlags & 16777216) == 16777216; }
            set
            {
                int flg = FieldFlags;
                if (value)
                {
                    flg |= 16777216;
                }
                else
                {
                    flg &= ~16777216;
                }
                FieldFlags = flg;
                // Unlike the other setters, this tests the incoming value instead of re-reading
                // FieldFlags.
                if (value)
                {
                    Multiline = false;
                    Password = false;
                }
            }
        }

        public bool FileSelect
        {
            get { return (FieldFlags & 1048576) == 1048576; }
            set
            {
                int flg = FieldFlags;
                if (value)
                {
                    flg |= 1048576;
                }
                else
                {
                    flg &= ~1048576;
                }
                FieldFlags = flg;
                // Enabling file selection (bit 1048576, 1 << 20) turns off spell check, password
                // and multiline, and turns scrolling on.
                if (FileSelect)
                {
                    SpellCheck = false;
                    Scroll = true;
                    Password = false;
                    Multiline = false;
                }
            }
        }

        internal bool Enable
        {
            // Tests bit 33554432 (1 << 25) of FieldFlags.
            get { return (FieldFlags & 33554432) == 33554432; }
            set
            {
                int flg = FieldFlags;
                if (value)
                {
                    flg |= 33554432;
                }
                else
                {
                    flg &= ~33554432;
                }
                FieldFlags = flg;
            }
        }

        public int MaxLength
        {
            // A missing entry reads as 0.
            get { return _fieldDictionary.GetValueAsInt(StringTable.GetString(138197), 0); }
            set
            {
                // Writes only when the value differs, so setting 0 on a field without the entry
                // adds nothing.
                if (MaxLength != value)
                {
                    _fieldDictionary[PdfNames.MaxLen] = new PdfCosNumber(value);
                }
            }
        }

        protected override void SetFieldValue(object value)
        {
            if (value != Value)
            {
                if (value != null)
                {
                    _fieldDictionary[PdfNames.V] = new PdfCosString(value.ToString());
                }
                else
                {
                    _fieldDictionary[PdfNames.V] = null;
                }
                // Every widget is redrawn with forceUpdate, not just the first.
                for (int i = 0; i < Widgets.Count; i++)
                {
                    Widgets[i].RecalculateAppearance(true);
                }
            }
        }

        internal override void ImportFieldData(FieldImportData args)
        {
            // ReadOnly is saved, lowered around the value and text assignments, then restored
            // before the base import and the flag handling.
            bool readOnly = ReadOnly;
            ReadOnly = false;
            Value = args.Value;
            Text = args.Value;
            ReadOnly = readOnly;
            base.ImportFieldData(args);
            // long.MaxValue marks an absent mask. Flags replaces all five options and returns, so
            // SetFlags and ClearFlags are then ignored. Order matters: with both the 4096 and 8192
            // bits set, Multiline is turned on and then Password turns it off again, leaving only
            // Password.
            if (args.Flags != long.MaxValue)
            {
                Multiline = (args.Flags & 4096) == 4096;
                Password = (args.Flags & 8192) == 8192;
                SpellCheck = !((args.Flags & 4194304) == 4194304);
                Scroll = !((args.Flags & 8388608) == 8388608);
                Comb = (args.Flags & 16777216) == 16777216;
                return;
            }
            else if (args.SetFlags != long.MaxValue)
            {
                if ((args.SetFlags & 4096) == 4096) Multiline = true;
                if ((args.SetFlags & 8192) == 8192) Password = true;
                if ((args.SetFlags & 4194304) == 4194304) SpellCheck = false;
                if ((args.SetFlags & 8388608) == 8388608) Scroll = false;
                if ((args.SetFlags & 16777216) == 16777216) Comb = true;
            }
            // ClearFlags runs after SetFlags, so a bit present in both ends up cleared.
            if (args.ClearFlags != long.MaxValue)
            {
                if ((args.ClearFlags & 4096) == 4096) Multiline = false;
                if ((args.ClearFlags & 8192) == 8192) Password = false;
                if ((args.ClearFlags & 4194304) == 4194304) SpellCheck = true;
                if ((args.ClearFlags & 8388608) == 8388608) Scroll = true;
                if ((args.ClearFlags & 16777216) == 16777216) Comb = false;
            }
        }

        internal override void ImportFieldValue(FieldValueImportData args)
        {
            // Same value import as ImportFieldData, but without the base call or any flag changes.
            bool readOnly = ReadOnly;
            ReadOnly = false;
            Value = args.Value;
            Text = args.Value;
            ReadOnly = readOnly;
        }
    }
}
