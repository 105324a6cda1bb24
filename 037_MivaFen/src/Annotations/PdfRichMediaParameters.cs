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
    /// Represents rich media parameters.
    /// </summary>
    public class PdfRichMediaParameters
    {
        PdfCosDictionary parametersDictionary;

        /// <summary>
        /// Creates new instance of <code>PdfRichMediaParameters</code> class.
        /// </summary>
        public PdfRichMediaParameters()
        {
            this.parametersDictionary = new PdfCosDictionaryContainer();
            this.parametersDictionary[PdfNames.Type] = PdfNames.RichMediaParams;
            this.parametersDictionary[PdfNames.Binding] = PdfNames.Background;
            this.parametersDictionary[PdfNames.FlashVars] = new PdfCosString("");
        }

        internal PdfRichMediaParameters(PdfCosDictionary parametersDictionary)
        {
            this.parametersDictionary = parametersDictionary;
        }

        internal PdfCosDictionary BatchBuildMethod
        {
            get
            {
                return this.parametersDictionary;
            }
            set
            {
                this.parametersDictionary = value;
            }
        }       

        /// <summary>
        /// Gets or sets the variables passed to the media player.
        /// </summary>
        /// <value>Sting. The default is <code>empty string</code>.</value>
        public string Variables
        {
            get
            {
                return this.parametersDictionary.DetachIcon(PdfNames.FlashVars, "");
            }
            set
            {
                this.parametersDictionary[PdfNames.FlashVars] = new PdfCosString(value ?? "");
            }
        }
    }
}
