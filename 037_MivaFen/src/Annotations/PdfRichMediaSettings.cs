#region Using Directives

using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
#if LOGGING
using MivaFen.Logging;
#endif
#endregion

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents settings specifying how the media is to be activated and deactivated.
    /// </summary>
    public class PdfRichMediaSettings
    {
        PdfCosDictionary settingsDictionary;
        PdfRichMediaActivation mediaActivation;
        PdfRichMediaDeactivation mediaDeactivation;

        /// <summary>
        /// Creates new instance of <code>PdfRichMediaSettings</code> class.
        /// </summary>
        public PdfRichMediaSettings()
        {
            this.settingsDictionary = new PdfCosDictionaryContainer();
            this.settingsDictionary[PdfNames.Type] = PdfNames.RichMediaSettings;
            this.MediaActivation = new PdfRichMediaActivation();
            this.MediaDeactivation = new PdfRichMediaDeactivation();
        }

        internal PdfRichMediaSettings(PdfCosDictionary settingsDictionary)
        {
            this.settingsDictionary = settingsDictionary;
            PdfCosDictionary activationDictionary = this.settingsDictionary[PdfNames.Activation] as PdfCosDictionary;
            if (activationDictionary != null)
            {
                this.mediaActivation = new PdfRichMediaActivation(activationDictionary);
            }
            else
            {
                this.MediaActivation = new PdfRichMediaActivation();
            }

            PdfCosDictionary deactivationDictionary = this.settingsDictionary[PdfNames.Deactivation] as PdfCosDictionary;
            if (deactivationDictionary != null)
            {
                this.mediaDeactivation = new PdfRichMediaDeactivation(deactivationDictionary);
            }
            else
            {
                this.MediaDeactivation = new PdfRichMediaDeactivation();
            }
        }

        internal PdfCosDictionary AttachEmulator
        {
            get { return this.settingsDictionary; }
            set { this.settingsDictionary = value; }
        }

        /// <summary>
        /// Gets or sets the media activation settings.
        /// </summary>
        /// <value>PdfRichMediaActivation</value>
        public PdfRichMediaActivation MediaActivation
        {
            get
            {
                return this.mediaActivation;
            }
            internal set
            {
                this.mediaActivation = value;
                this.settingsDictionary[PdfNames.Activation] = (this.mediaActivation != null ? this.mediaActivation.GenerateIcon : null);
            }
        }

        /// <summary>
        /// Gets or sets the media deactivation settings.
        /// </summary>
        /// <value>PdfRichMediaDeactivation</value>
        public PdfRichMediaDeactivation MediaDeactivation
        {
            get
            {
                return this.mediaDeactivation;
            }
            internal set
            {
                this.mediaDeactivation = value;
                this.settingsDictionary[PdfNames.Deactivation] = (this.mediaDeactivation != null ? this.mediaDeactivation.BatchBuildMethod : null);
            }
        }
    }
}
