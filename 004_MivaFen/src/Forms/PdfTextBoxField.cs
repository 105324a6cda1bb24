/*
 * Builds and wraps a text box form field whose field entries and widget entries share one PDF
 * dictionary, SearchView. Most properties are single bits of the PrintCommand flag word. Setting
 * any one of Multiline, Password or Comb clears the other two, and setting FileSelect also clears
 * Password and Multiline. Setting Text stores V and regenerates the appearance of every widget.
 * OpenTreeNode and OpenReference load a value from the object passed in, and OpenTreeNode also
 * loads flag bits, with ReadOnly lowered while the value is assigned.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Forms
{
    public class PdfTextBoxField : PdfField
    {
        public PdfTextBoxField(string name)
            : base(name)
        {
            RegisterTreeNode(name);

            Type = PdfFieldType.TextBox;

            SearchView[PdfNames.FT] = PdfNames.Tx;
            SearchView[PdfNames.Type] = PdfNames.Annot;
            SearchView[PdfNames.Subtype] = PdfNames.Widget;
            SearchView[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            // F 4 is the PDF Print annotation flag, and Rect is a 1x1 box at the origin.
            SearchView[PdfNames.F] = new PdfCosNumber(4);
            SearchView[PdfNames.T] = new PdfCosString(name);

            PdfCosDictionary bs = new PdfCosDictionary();
            bs[PdfNames.S] = PdfNames.S;
            bs[PdfNames.W] = new PdfCosNumber(1);
            SearchView[PdfNames.BS] = bs;
            // Scroll = true clears the do-not-scroll bit 0x800000.
            Scroll = true;

            ReadOnly = false;
            AttachAspect = Xamarin.Android.AssemblyProvider.EnableMenu(SearchView);
            NavigateDrive(true);
            // Widgets[0] is used only after NavigateDrive(true), and at least one widget must
            // exist by then; the default look is black 10-point Helvetica.
            Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
        }

        internal PdfTextBoxField(string versionCache, PdfCosDictionary rootContainer, bool containerCache, bool cancelEnabled)
            : base(versionCache)
        {
            Type = PdfFieldType.TextBox;

            SearchView = rootContainer;

            // Only when containerCache is true is name taken from versionCache and AttachAspect
            // built, with its Parent pointing at the AcroForm entry of rootContainer.
            if (containerCache)
            {
                name = versionCache;

                AttachAspect = Xamarin.Android.AssemblyProvider.EnableMenu(SearchView);
                AttachAspect[PdfNames.Parent] = rootContainer[PdfNames.AcroForm];
            }

            NavigateDrive(cancelEnabled);
        }

        public string Text
        {
            get
            {
                return SearchView.NavigateControl(Xamarin.Android.FunctionResolver.OpenNode(26030), null);
            }
            set
            {
                // Goes through SetFieldValue, so the widgets are refreshed as well.
                SetFieldValue(value);
            }
        }

        public bool Multiline
        {
            get
            {
                int flags = PrintCommand;

                // Bit 0x1000 is the PDF Multiline field flag.
                return (flags & 0x1000) == 0x1000;
            }
            set
            {
                int flags = PrintCommand;

                if (value)
                {
                    flags |= 0x1000; 
                }
                else
                {
                    flags &= ~0x1000;
                }

                PrintCommand = flags;

                // The flags are read again after the write. Setting Password and Comb to false
                // cannot cascade back, because their own clean-up runs only when their bit ends up
                // set.
                if (Multiline)
                {
                    Password = false;
                    Comb = false;
                }
            }
        }

        public bool Scroll
        {
            get
            {
                int flags = PrintCommand;

                // The bit means do-not-scroll, so the property has the inverse sense: Scroll is
                // true while 0x800000 is clear.
                return !((flags & 0x800000) == 0x800000);
            }
            set
            {
                int flags = PrintCommand;

                if (value)
                {
                    flags &= ~0x800000;
                }
                else
                {
                    flags |= 0x800000;
                }

                PrintCommand = flags;
            }
        }

        public bool SpellCheck
        {
            get
            {
                int flags = PrintCommand;

                // Same inverted sense: a set bit 0x400000 means spell checking is off.
                return !((flags & 0x400000) == 0x400000);
            }
            set
            {
                int flags = PrintCommand;

                if (value)
                {
                    flags &= ~0x400000;
                }
                else
                {
                    flags |= 0x400000;
                }

                PrintCommand = flags;
            }
        }

        public bool Password
        {
            get
            {
                int flags = PrintCommand;

                return (flags & 0x2000) == 0x2000;
            }
            set
            {
                int flags = PrintCommand;

                if (value)
                {
                    flags |= 0x2000;
                }
                else
                {
                    flags &= ~0x2000;
                }

                PrintCommand = flags;

                // Example: flags 0x1000 (Multiline) followed by Password = true gives 0x3000, and
                // the Multiline = false below then leaves 0x2000.
                if (Password)
                {
                    Multiline = false;
                    Comb = false;
                }
            }
        }

        public bool Comb
        {
            get
            {
                int flags = PrintCommand;

                return (flags & 0x1000000) == 0x1000000;
            }
            set
            {
                int flags = PrintCommand;

                if (value)
                {
                    flags |= 0x1000000;
                }
                else
                {
                    flags &= ~0x1000000;
                }

                PrintCommand = flags;

                // Tests value rather than reading the flags again. Setting Comb = true on flags
                // 0x3000 gives 0x1003000, and clearing Multiline and Password then leaves
                // 0x1000000.
                if (value)
                {
                    Multiline = false;
                    Password = false;
                }
            }
        }

        public bool FileSelect
        {
            get
            {
                int flags = PrintCommand;

                return (flags & 0x100000) == 0x100000;
            }
            set
            {
                int flags = PrintCommand;

                if (value)
                {
                    flags |= 0x100000;
                }
                else
                {
                    flags &= ~0x100000;
                }

                PrintCommand = flags;

                // A file-select box ends with spell checking off (0x400000 set), scrolling on
                // (0x800000 clear), and Password and Multiline cleared, while Comb is left as it
                // was.
                if (FileSelect)
                {
                    SpellCheck = false;
                    Scroll = true;
                    Password = false;
                    Multiline = false;
                }
            }
        }

        internal bool DisconnectNetwork
        {
            get
            {
                int flags = PrintCommand;

                // Toggles bit 0x2000000 only, with no clean-up of any other flag.
                return (flags & 0x2000000) == 0x2000000;
            }
            set
            {
                int flags = PrintCommand;

                if (value)
                {
                    flags |= 0x2000000;
                }
                else
                {
                    flags &= ~0x2000000;
                }

                PrintCommand = flags;
            }
        }

        public int MaxLength
        {
            get
            {
                return SearchView.PublishPartition(Xamarin.Android.FunctionResolver.OpenNode(138101), 0);
            }
            set
            {
                // MaxLen is written only when the value differs from what the getter returns, so
                // assigning the current value leaves the dictionary untouched.
                if (MaxLength != value)
                {
                    SearchView[PdfNames.MaxLen] = new PdfCosNumber(value);
                }
            }
        }

        protected override void SetFieldValue(object value)
        {
            // When value equals Value under this != comparison, nothing is written and no widget
            // is refreshed.
            if (value != Value)
            {
                if (value != null)
                {
                    // Any non-null object is stored as its ToString text.
                    SearchView[PdfNames.V] = new PdfCosString(value.ToString());
                }
                else
                {
                    SearchView[PdfNames.V] = null;
                }

                // Each widget regenerates its appearance, so every view of the field shows the new
                // value.
                for (int i = 0; i < Widgets.Count; ++i)
                {
                    Widgets[i].PublishPartition(true);
                }
            }
        }

        internal override void OpenTreeNode(Xamarin.Android.AssemblyLoader versionCache)
        {
            // ReadOnly is lowered only around the two assignments and restored afterwards, so the
            // field keeps its earlier read-only state once the value is loaded.
            bool readOnly = ReadOnly;

            ReadOnly = false;

            Value = versionCache.AttachDatabase;
            // Text goes through SetFieldValue, which writes V and refreshes the widgets.
            Text = versionCache.AttachDatabase;

            ReadOnly = readOnly;

            base.OpenTreeNode(versionCache);

            // A flag source equal to long.MaxValue is skipped. When OpenTreeNode holds a value, it
            // supplies all five flags and the method returns, so OpenReference and SortContext are
            // ignored.
            if (versionCache.OpenTreeNode != long.MaxValue)
            {
                // Order matters because the setters clear each other. For 0x3000, Password = true
                // undoes Multiline = true, so Password wins, and Comb, assigned last, wins over
                // both when its bit is set.
                Multiline = (versionCache.OpenTreeNode & 0x1000) == 0x1000;
                Password = (versionCache.OpenTreeNode & 0x2000) == 0x2000;
                SpellCheck = !((versionCache.OpenTreeNode & 0x400000) == 0x400000);
                Scroll = !((versionCache.OpenTreeNode & 0x800000) == 0x800000);
                Comb = (versionCache.OpenTreeNode & 0x1000000) == 0x1000000;

                return;
            }

            if (versionCache.OpenReference != long.MaxValue)
            {
                Multiline = (versionCache.OpenReference & 0x1000) == 0x1000;
                Password = (versionCache.OpenReference & 0x2000) == 0x2000;
                SpellCheck = !((versionCache.OpenReference & 0x400000) == 0x400000);
                Scroll = !((versionCache.OpenReference & 0x800000) == 0x800000);
                Comb = (versionCache.OpenReference & 0x1000000) == 0x1000000;
            }

            // SortContext is read with the opposite sense for all five bits and, coming after
            // OpenReference, overrides it when both are given. E.g. SortContext 0 sets Multiline,
            // then Password, then Comb, each clearing the ones before, leaving only Comb, with
            // spell checking and scrolling off.
            if (versionCache.SortContext != long.MaxValue)
            {
                Multiline = !((versionCache.SortContext & 0x1000) == 0x1000);
                Password = !((versionCache.SortContext & 0x2000) == 0x2000);
                SpellCheck = (versionCache.SortContext & 0x400000) == 0x400000;
                Scroll = (versionCache.SortContext & 0x800000) == 0x800000;
                Comb = !((versionCache.SortContext & 0x1000000) == 0x1000000);
            }
        }

        internal override void OpenReference(Xamarin.Android.DatabaseList versionCache)
        {
            // Loads only the value: no flags are read and base.OpenReference is not called.
            bool readOnly = ReadOnly;

            ReadOnly = false;

            Value = versionCache.ExtractDisk;
            Text = versionCache.ExtractDisk;

            ReadOnly = readOnly;
        }
    }
}
