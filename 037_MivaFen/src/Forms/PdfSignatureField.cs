using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;
using MivaFen.Wpf;

namespace MivaFen.Forms
{
	/// <summary>
	/// A signature form field and its widget share a single dictionary; Lock and V are mirrored
	/// into fields here.
	/// </summary>
	public class PdfSignatureField : PdfField
	{
        private PdfBaseDigitalSignature signature;
		private PdfSignatureLockFieldAction lockFieldAction;
		
        #region PdfSignatureField()
        // ------------------------------------------------------------------
        /// <summary>
        /// Creates a new instance of PdfSignatureField class.
        /// </summary>
        /// <param name="name">The field partial name.</param>
        public PdfSignatureField(string name)
            : base(name)
        { 
			this.CloneDevice(name);

			this.Type = PdfFieldType.Signature;
			this.OpenToolbar[PdfNames.FT] = PdfNames.Sig;
			this.OpenToolbar[PdfNames.T] = new PdfCosString(name);
			// Field and widget annotation keys share one merged dictionary, which is why Type,
			// Subtype and Rect sit next to FT.
			this.OpenToolbar[PdfNames.Type] = PdfNames.Annot;
			this.OpenToolbar[PdfNames.Subtype] = PdfNames.Widget;
			this.OpenToolbar[PdfNames.Rect] = new PdfCosArray(new double[] { 0d, 0d, 1d, 1d });
			this.OpenToolbar[PdfNames.F] = new PdfCosNumber(4d);

			PdfCosDictionary BS = new PdfCosDictionary();
			// Border style S (solid) with width 1.
			BS[PdfNames.S] = PdfNames.S;
			BS[PdfNames.W] = new PdfCosNumber(1d);

			this.OpenToolbar[PdfNames.BS] = BS;

			this.SaveQueue = RegistryDictionary.SelectActivator(this.OpenToolbar);

			// A new field is always partitioned as new here, unlike the loading constructor, which
			// passes isNew on.
			this.BuildPartition(true);
		}
        #endregion
        #region PdfSignatureField(string partialName, PdfCosDictionary dictionary, bool widgetPresent, bool isNew)
        // ------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the PdfSignatureField class using already loaded dictionary object. 
        /// This constructor is used when field is an inner field of a field that is represents a control.
        /// </summary>
        /// <param name="partialName">The partial name of the field.</param>
        /// <param name="dictionary">The dictionary already loaded.</param>
        /// <param name="widgetPresent">Indicates whether the dictionary contains the widget annotation beside field object.</param>
        /// <param name="isNew">Indicates whether the control is new or is it just loaded.</param>
		internal PdfSignatureField(string partialName, PdfCosDictionary dictionary, bool widgetPresent, bool isNew)
            : base(partialName)
		{
			this.Type = PdfFieldType.Signature;
			this.OpenToolbar = dictionary;

            // Lock is read once at load time; later changes go through LockFieldAction so the
            // field and the dictionary stay in step.
            PdfCosDictionary lockDictionary = this.OpenToolbar[PdfNames.Lock] as PdfCosDictionary;

            if (lockDictionary != null)
            {
                this.lockFieldAction = new PdfSignatureLockFieldAction(lockDictionary);
            }

			if (widgetPresent)
			{
				this.SaveQueue = RegistryDictionary.SelectActivator(this.OpenToolbar);
			}

            PdfCosDictionary signatureDict = this.OpenToolbar[PdfNames.V] as PdfCosDictionary;

            if (signatureDict != null)
            {
                string filter = signatureDict.GetKeyValueAsString(PdfNames.SubFilter, string.Empty);

                // Only these SubFilter values get a signature object; for any other filter,
                // Signature stays null even though V is present.
                if (filter == MemoryInfo.BatchBuildMethod(138238) || filter == MemoryInfo.BatchBuildMethod(138279) || filter == MemoryInfo.BatchBuildMethod(138312) || filter == MemoryInfo.BatchBuildMethod(138353))
                {
                    this.signature = new PdfComputedDigitalSignature(signatureDict);
                }
            }

			this.BuildPartition(isNew);
		}
        #endregion

        #region Properties
        // ------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the Digital Signature container.
        /// </summary>
        public PdfBaseDigitalSignature Signature
        {
            get
            {
                return this.signature;
            }

            set
            {
                this.signature = value;

                if (this.signature == null)
                {
                    // Setting null removes V from the dictionary, leaving the field unsigned.
                    this.OpenToolbar[PdfNames.V] = null;
                }
                else
                {
                    this.OpenToolbar[PdfNames.V] = this.signature.SelectActivator;
                }

                // Redraws at once, so the visible stamp always reflects the current signature.
                this.CreateAppearance();
            }
        }

        // ------------------------------------------------------------------
        /// <summary>
        /// Gets or Sets the lock field action.
        /// </summary>
        public PdfSignatureLockFieldAction LockFieldAction
        {
            get
            {
                return this.lockFieldAction;
            }

            set
            {
                this.lockFieldAction = value;

                if (this.lockFieldAction == null)
                {
                    this.OpenToolbar[PdfNames.Lock] = null;
                }
                else
                {
                    this.OpenToolbar[PdfNames.Lock] = this.lockFieldAction.CosDictionary;
                }
            }
        } 
        #endregion

        #region Appearance
        // ------------------------------------------------------------------
        /// <summary>
        /// Creates the appearance (PdfCosStream).
        /// </summary>
        // ------------------------------------------------------------------
        protected internal override void CreateAppearance()
        {
            // Assumes the first widget is a signature widget; it throws if the field has no
            // widgets.
            PdfSignatureWidget signWidget = this.Widgets[0] as PdfSignatureWidget;

            if (this.signature == null)
            {
                signWidget.NormalAppearance = null;
                return;
            }

            signWidget.ShowNode(true);
        }
        #endregion
    }
}
