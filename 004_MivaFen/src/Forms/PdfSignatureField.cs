/*
 * Builds and wraps a signature form field whose field entries and widget-annotation entries live
 * in one PDF dictionary, SearchView. The public constructor fills that dictionary for a new field.
 * The internal constructor adopts an existing dictionary and rebuilds the lock action from its
 * Lock entry and the signature from its V entry. Setting Signature writes V and then calls
 * CreateAppearance, which works only on the first widget.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;

namespace MivaFen.Forms
{
    public class PdfSignatureField : PdfField
    {
        /// <summary>
        /// Holds the signature behind V; it stays null when an adopted V dictionary has none of the
        /// four accepted SubFilter values.
        /// </summary>
        private PdfBaseDigitalSignature nextOptions;
        /// <summary>
        /// Wraps the Lock dictionary; it is null when the field has no Lock entry that is a
        /// dictionary.
        /// </summary>
        private PdfSignatureLockFieldAction nextManager;

        public PdfSignatureField(string name)
            : base(name)
        {
            RegisterTreeNode(name);

            Type = PdfFieldType.Signature;

            SearchView[PdfNames.FT] = PdfNames.Sig;
            SearchView[PdfNames.T] = new PdfCosString(name);
            SearchView[PdfNames.Type] = PdfNames.Annot;
            SearchView[PdfNames.Subtype] = PdfNames.Widget;
            // The rectangle is a 1x1 box at the page origin, and F 4 is the PDF Print annotation
            // flag.
            SearchView[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            SearchView[PdfNames.F] = new PdfCosNumber(4);
            PdfCosDictionary bs = new PdfCosDictionary();
            // The name S under key S selects a solid border, and W 1 gives it a width of one unit.
            bs[PdfNames.S] = PdfNames.S;
            bs[PdfNames.W] = new PdfCosNumber(1);
            SearchView[PdfNames.BS] = bs;
            AttachAspect = Xamarin.Android.AssemblyProvider.EnableMenu(SearchView);
            NavigateDrive(true);
        }

        internal PdfSignatureField(string versionCache, PdfCosDictionary rootContainer, bool containerCache, bool cancelEnabled)
            : base(versionCache)
        {
            Type = PdfFieldType.Signature;

            SearchView = rootContainer;

            // Only a dictionary counts here; a Lock entry of any other kind leaves LockFieldAction
            // null.
            object lockObj = SearchView[PdfNames.Lock] as PdfCosDictionary;

            if (lockObj != null)
            {
                nextManager = new PdfSignatureLockFieldAction((PdfCosDictionary)lockObj);
            }

            if (containerCache)
            {
                AttachAspect = Xamarin.Android.AssemblyProvider.EnableMenu(SearchView);
            }

            object value = SearchView[PdfNames.V] as PdfCosDictionary;

            if (value != null)
            {
                string subFilter = ((PdfCosDictionary)value).GetKeyValueAsString(PdfNames.SubFilter, "");

                // Only a V dictionary whose SubFilter equals one of four fixed values becomes a
                // PdfComputedDigitalSignature; any other SubFilter leaves Signature null.
                if (subFilter == Xamarin.Android.FunctionResolver.OpenNode(137808) || subFilter == Xamarin.Android.FunctionResolver.OpenNode(137849) || subFilter == Xamarin.Android.FunctionResolver.OpenNode(137882) || subFilter == Xamarin.Android.FunctionResolver.OpenNode(137923))
                {
                    nextOptions = new PdfComputedDigitalSignature((PdfCosDictionary)value);
                }
            }

            NavigateDrive(cancelEnabled);
        }

        public PdfBaseDigitalSignature Signature
        {
            get { return nextOptions; }
            set
            {
                nextOptions = value;

                // Assigning null writes null into V; in both cases the appearance is rebuilt
                // afterwards so it follows the new value.
                if (nextOptions == null)
                {
                    SearchView[PdfNames.V] = null;
                }
                else
                {
                    SearchView[PdfNames.V] = nextOptions.EnableMenu;
                }

                CreateAppearance();
            }
        }

        public PdfSignatureLockFieldAction LockFieldAction
        {
            get { return nextManager; }
            set
            {
                nextManager = value;

                // Null writes null to Lock; otherwise the action's own CosDictionary is stored
                // under Lock.
                if (nextManager == null)
                {
                    SearchView[PdfNames.Lock] = null;

                    return;
                }

                SearchView[PdfNames.Lock] = nextManager.CosDictionary;
            }
        }

        protected internal override void CreateAppearance()
        {
            // Only the first widget is handled, and it must be a PdfSignatureWidget, because the
            // as-cast gives null for any other type and the member access below would then throw.
            PdfSignatureWidget widget = Widgets[0] as PdfSignatureWidget;

            if (nextOptions == null)
            {
                // With no signature, the normal appearance is dropped rather than generated.
                widget.NormalAppearance = null;

                return;
            }

            widget.PublishPartition(true);
        }
    }
}
