/*
 * Wraps a rich media settings dictionary together with wrappers for its activation and
 * deactivation entries. Each property setter stores the wrapper and writes its dictionary, or
 * null, under the matching key, so the wrapper and the dictionary stay in step. Both constructors
 * leave both properties non-null.
 */
namespace MivaFen.Annotations
{
    public class PdfRichMediaSettings
    {
        private MivaFen.Core.Cos.PdfCosDictionary nodeInitialized;
        private PdfRichMediaActivation nextData;
        private PdfRichMediaDeactivation childId;

        public PdfRichMediaSettings()
        {
            nodeInitialized = new MivaFen.Core.Cos.PdfCosDictionaryContainer();

            nodeInitialized[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.RichMediaSettings;

            // These are set through the properties so that the new activation and deactivation
            // dictionaries are also written into the settings dictionary.
            MediaActivation = new PdfRichMediaActivation();

            MediaDeactivation = new PdfRichMediaDeactivation();
        }

        internal PdfRichMediaSettings(MivaFen.Core.Cos.PdfCosDictionary nodeInitialized)
        {
            this.nodeInitialized = nodeInitialized;

            var activationCosDictionary = nodeInitialized[MivaFen.Core.PdfNames.Activation] as MivaFen.Core.Cos.PdfCosDictionary;

            if (activationCosDictionary != null)
            {
                // The field is set directly because the dictionary already holds this entry; the
                // setter would only write it back.
                nextData = new PdfRichMediaActivation(activationCosDictionary);
            }
            else
            {
                // A missing or non-dictionary entry is replaced by a default, which the setter
                // stores under Activation.
                MediaActivation = new PdfRichMediaActivation();
            }

            var deactivationCosDictionary = nodeInitialized[MivaFen.Core.PdfNames.Deactivation] as MivaFen.Core.Cos.PdfCosDictionary;

            if (deactivationCosDictionary != null)
            {
                childId = new PdfRichMediaDeactivation(deactivationCosDictionary);
            }
            else
            {
                // This is the same fallback as for activation: the default is written under
                // Deactivation.
                MediaDeactivation = new PdfRichMediaDeactivation();
            }
        }

        internal MivaFen.Core.Cos.PdfCosDictionary ResolveServer
        {
            get
            {
                return nodeInitialized;
            }
            set
            {
                nodeInitialized = value;
            }
        }

        public PdfRichMediaActivation MediaActivation
        {
            get
            {
                return nextData;
            }
            internal set
            {
                nextData = value;

                nodeInitialized[MivaFen.Core.PdfNames.Activation] = nextData == null ? null : nextData.DisconnectForm;
            }
        }

        public PdfRichMediaDeactivation MediaDeactivation
        {
            get
            {
                return childId;
            }
            internal set
            {
                childId = value;

                nodeInitialized[MivaFen.Core.PdfNames.Deactivation] = childId == null ? null : childId.NavigateProcess;
            }
        }
    }
}
