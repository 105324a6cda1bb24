/*
 * Models a PDF signature form field whose single dictionary serves both as the field and as its
 * widget annotation. The public constructor builds a new dictionary with signature type, a
 * placeholder rectangle and a border style, then registers it as an indirect object. The internal
 * constructor wraps a dictionary read from a document, picking up an existing Lock entry and, for
 * recognised sub-filters, the signed value. Assigning Signature or LockFieldAction writes straight
 * into the dictionary. Signature changes also redraw the first widget through CreateAppearance,
 * which hands off to PdfSignatureWidget.RecalculateAppearance.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;
using MivaFen.Mono;

namespace MivaFen.Forms
{
    public class PdfSignatureField : PdfField
    {
        public PdfSignatureField(string name)
            : base(name)
        {
            AssignName(name);
            base.Type = PdfFieldType.Signature;

            // FT and T identify the form field, while Type, Subtype and Rect make the same
            // dictionary a widget annotation, so no separate widget dictionary is needed.
            _fieldDictionary[PdfNames.FT] = PdfNames.Sig;
            _fieldDictionary[PdfNames.T] = new PdfCosString(name);
            _fieldDictionary[PdfNames.Type] = PdfNames.Annot;
            _fieldDictionary[PdfNames.Subtype] = PdfNames.Widget;
            // The rectangle starts as a one-unit square at the origin (0,0 to 1,1) until the
            // caller positions the widget.
            _fieldDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            _fieldDictionary[PdfNames.F] = new PdfCosNumber(4);
            PdfCosDictionary borderStyleDictionary = new PdfCosDictionary();
            borderStyleDictionary[PdfNames.S] = PdfNames.S;
            borderStyleDictionary[PdfNames.W] = new PdfCosNumber(1);
            _fieldDictionary[PdfNames.BS] = borderStyleDictionary;
            // The reference is created only after every entry above is in place, and
            // SetWidgetAtIndex then runs with true so the widget is initialised from this
            // dictionary.
            _fieldReference = CosReferenceFactory.Create(_fieldDictionary);

            SetWidgetAtIndex(true);
        }

        internal PdfSignatureField(string fullName, PdfCosDictionary fieldDictionary, bool createReference, bool initializeWidgets)
            : base(fullName)
        {

            base.Type = PdfFieldType.Signature;

            _fieldDictionary = fieldDictionary;

            // Lock is optional; when it is missing or not a dictionary, _fieldLock stays null and
            // LockFieldAction returns null.
            PdfCosDictionary fieldLockDictionary = _fieldDictionary[PdfNames.Lock] as PdfCosDictionary;
            if (fieldLockDictionary != null)
            {
                _fieldLock = new PdfSignatureLockFieldAction(fieldLockDictionary);
            }

            // With createReference false, this constructor leaves _fieldReference unset.
            if (createReference)
            {
                _fieldReference = CosReferenceFactory.Create(_fieldDictionary);
            }

            PdfCosDictionary signatureDictionary = _fieldDictionary[PdfNames.V] as PdfCosDictionary;
            if (signatureDictionary != null)
            {
                string subFilter = signatureDictionary.GetKeyValueAsString(PdfNames.SubFilter, string.Empty);
                // Only a SubFilter equal to one of these four table strings produces a
                // PdfComputedDigitalSignature. Any other value leaves _signature null even though
                // V stays in the dictionary.
                if (subFilter == StringTable.GetString(137904) || subFilter == StringTable.GetString(137945) || subFilter == StringTable.GetString(137978) || subFilter == StringTable.GetString(138019))
                {
                    _signature = new PdfComputedDigitalSignature(signatureDictionary);
                }
            }

            SetWidgetAtIndex(initializeWidgets);
        }

        public PdfBaseDigitalSignature Signature
        {
            get { return _signature; }
            // Keeps the V entry in step with the property, setting it to null when the signature
            // is cleared, and then rebuilds the appearance.
            set
            {
                _signature = value;
                if (_signature == null)
                {
                    _fieldDictionary[PdfNames.V] = null;
                }
                else
                {
                    _fieldDictionary[PdfNames.V] = _signature.SignatureDictionary;
                }
                CreateAppearance();
            }
        }

        private PdfSignatureLockFieldAction _fieldLock;
        public PdfSignatureLockFieldAction LockFieldAction
        {
            get { return _fieldLock; }
            set
            {
                _fieldLock = value;
                if (_fieldLock == null)
                {
                    _fieldDictionary[PdfNames.Lock] = null;
                }
                else
                {
                    _fieldDictionary[PdfNames.Lock] = _fieldLock.CosDictionary;
                }
            }
        }

        private PdfBaseDigitalSignature _signature;

        protected internal override void CreateAppearance()
        {
            // Only the first widget is updated, and it must be a PdfSignatureWidget for the cast
            // to succeed.
            PdfSignatureWidget widget = Widgets[0] as PdfSignatureWidget;

            if (_signature == null)
            {
                // Without a signature, the normal appearance is cleared instead of drawn.
                widget.NormalAppearance = null;
                return;
            }

            widget.RecalculateAppearance(true);
        }
    }

}
