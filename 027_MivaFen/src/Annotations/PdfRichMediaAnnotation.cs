/*
 * Wraps a PDF RichMedia annotation dictionary, keeping typed wrappers for its settings, its
 * content and a placeholder form in step with the matching dictionary entries. A new annotation
 * gets fresh settings and content dictionaries. A loaded one wraps whatever it finds, creating
 * settings only when they are missing and leaving content null until the FlashPayload setter needs
 * it. FlashPayload builds the asset list and makes sure the first configuration's first instance
 * points at the first asset. Assigning a Placeholder rewrites the MK/I entry and calls
 * InternalUpdate, which draws the placeholder into an appearance sized to the annotation
 * rectangle. An appearance loaded with the annotation is kept, and only its Matrix is replaced.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using System.IO;


namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents the PDF RichMedia annotation object.
	/// </summary>
	public class PdfRichMediaAnnotation : PdfAnnotation
	{
        /// <summary>
        /// Wrapper over the RichMediaSettings dictionary; whenever it is replaced, the dictionary
        /// entry is reassigned to its CosObject so both refer to the same data.
        /// </summary>
        private PdfRichMediaSettings rmSettings;
        /// <summary>
        /// Stays null when a loaded dictionary has no RichMediaContent entry, which is why every
        /// getter below checks it before use.
        /// </summary>
        private PdfRichMediaContent rmContent;
        private PdfFormXObject richMediaWrapperAppearanceStream;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfRichMediaAnnotation"/> class.
		/// </summary>
		public PdfRichMediaAnnotation()
		{
			CosObject[PdfNames.Subtype] = PdfNames.RichMedia;
            annotationType = PdfAnnotationType.RichMedia;

            // Content and settings are created and stored at once, so a new annotation always
            // carries both entries.
            rmContent = new PdfRichMediaContent();
            CosObject[PdfNames.RichMediaContent] = rmContent.CosObject;

            rmSettings = new PdfRichMediaSettings();
            CosObject[PdfNames.RichMediaSettings] = rmSettings.CosObject;
		}

        /// <summary>
        /// Reading constructor: existing entries are wrapped rather than replaced, so data already
        /// in the file is preserved.
        /// </summary>
        internal PdfRichMediaAnnotation(PdfCosDictionary dictionary)
            : base(dictionary, true)
        {
            annotationType = PdfAnnotationType.RichMedia;

            // Missing or non-dictionary settings are replaced by fresh ones, so Settings is
            // non-null after this constructor.
            PdfCosDictionary settings = CosObject[PdfNames.RichMediaSettings] as PdfCosDictionary;
            if (settings != null)
            {
                rmSettings = new PdfRichMediaSettings(settings);
            }
            else
            {
                rmSettings = new PdfRichMediaSettings();
                CosObject[PdfNames.RichMediaSettings] = rmSettings.CosObject;
            }

            // Content is not created here when absent; the FlashPayload setter creates it on
            // demand.
            PdfCosDictionary rmContentDict = CosObject[PdfNames.RichMediaContent] as PdfCosDictionary;
            if (rmContentDict != null)
            {
                rmContent = new PdfRichMediaContent(rmContentDict);
            }

            PdfCosDictionary markings = CosObject[PdfNames.MK] as PdfCosDictionary;
            if (markings != null)
            {
                // Only a stream under MK/I becomes the placeholder; any other object type there is
                // ignored.
                PdfCosStream wrapper = markings[PdfNames.I] as PdfCosStream;
                if (wrapper != null)
                {
                    richMediaWrapperAppearanceStream = new PdfFormXObject(wrapper);
                }
            }

            // An appearance already present in the file marks the annotation as non-standard, so
            // InternalUpdate adjusts only its Matrix instead of regenerating it.
            if (this.appearance != null)
            {
                this.hasStandardAppearance = false;
            }
        }

        /// <summary>
        /// Gets or sets the RichMedia settings.
        /// </summary>
        public PdfRichMediaSettings Settings
        {
            get { return rmSettings; }
            internal set
            {
                this.rmSettings = value;
                // Null is passed through to the dictionary entry, so wrapper and entry stay in
                // step.
                this.CosObject[PdfNames.RichMediaSettings] = this.rmSettings == null ? null : this.rmSettings.CosObject;
            }
        }

        /// <summary>
        /// Gets the RichMedia content.
        /// </summary>
        public PdfRichMediaContent RichMediaContent
        {
            get { return rmContent; }
            internal set
            {
                // Only the wrapper field changes here; the RichMediaContent dictionary entry is
                // not reassigned.
                this.rmContent = value;
            }
        }

        /// <summary>
        /// Gets or sets the binary data of the flash (*.swf) for this RichMedia annotation.
        /// </summary>
        /// <remarks>If this property is assigend other existing flash payload will be removed.</remarks>
        /// <exception cref="System.ArgumentNullException">Value cannot be NULL.</exception>
        public byte[] FlashPayload
        {
            get
            {
                // Only the first asset is read; null is returned when content, assets or its
                // embedded file are absent.
                byte[] result = null;

                if (rmContent != null && rmContent.Assets != null)
                {
                    if (rmContent.Assets.Count > 0)
                    {
                        if (rmContent.Assets[0].FileSpec.EmbeddedFile != null)
                        {
                            result = rmContent.Assets[0].FileSpec.EmbeddedFile.CosObject.Data;
                        }
                    }
                }

                return result;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("FlashPayload", "Value cannot be NULL.");
                }

                // Content is created on demand and stored in the dictionary, covering loaded
                // annotations that had none.
                if (rmContent == null)
                {
                    rmContent = new PdfRichMediaContent();
                    CosObject[PdfNames.RichMediaContent] = rmContent.CosObject;
                }

                // The asset is always named PdfMedia.swf; the FlashFile setter can rename it
                // afterwards.
                PdfRichMediaAsset file = new PdfRichMediaAsset("PdfMedia.swf", value);

                // A missing or empty collection gets a new one holding just this asset; otherwise
                // only slot 0 is replaced and any later assets are kept.
                if (rmContent.Assets == null || rmContent.Assets.Count == 0)
                {
                    rmContent.Assets = new PdfRichMediaAssetCollection();
                    rmContent.Assets.Add(file);
                }
                else
                {
                    rmContent.Assets[0] = new PdfRichMediaAsset("PdfMedia.swf", value);
                }

                // A configuration and instance are added only when missing, and the first
                // configuration's first instance is pointed at the new asset.
                if (rmContent.Configurations.Count == 0)
                {
                    rmContent.Configurations.Add(new PdfRichMediaConfiguration());
                }
                if (rmContent.Configurations[0].Instances.Count == 0)
                {
                    rmContent.Configurations[0].Instances.Add(new PdfRichMediaInstance());
                }
                // Reassigned even when the instance already existed, so it follows the newly
                // replaced first asset.
                rmContent.Configurations[0].Instances[0].Asset = rmContent.Assets[0];
            }
        }

        /// <summary>
        /// Gets or sets the path and the name of the flash file to embed. 
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Value cannot be NULL or empty string.</exception>
        public string FlashFile
        {
            get
            {
                // Empty string, not null, when there is no embedded first asset.
                string result = "";

                if (rmContent != null && rmContent.Assets != null)
                {
                    if (rmContent.Assets.Count > 0)
                    {
                        if (rmContent.Assets[0].FileSpec != null)
                        {
                            if (rmContent.Assets[0].FileSpec.EmbeddedFile != null)
                            {
                                result = rmContent.Assets[0].FileSpec.FileName;
                            }
                        }
                    }
                }

                return result;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value", "Value cannot be NULL or empty string.");
                }

                // Requires a first asset, for example one created by setting FlashPayload. Only
                // the file name part is kept, so "C:\media\intro.swf" becomes "intro.swf" for both
                // the file spec and the asset name.
                rmContent.Assets[0].FileSpec.FileName = Path.GetFileName(value);
                rmContent.Assets[0].AssetName = Path.GetFileName(value);
            }
        }


        /// <summary>
        /// Gets or sets the media activation condition.
        /// </summary>
        public PdfRichMediaActivationCondition ActivationCondition
        {
            get
            {
                // ExplicitActivation is returned when there are no settings or no MediaActivation
                // entry.
                PdfRichMediaActivationCondition result = PdfRichMediaActivationCondition.ExplicitActivation;
                if (rmSettings != null)
                {
                    if (rmSettings.MediaActivation != null)
                    {
                        result = rmSettings.MediaActivation.ActivationCondition;
                    }
                }
                return result;
            }
            set
            {
                // Settings are recreated and stored if the internal Settings setter cleared them.
                if (this.rmSettings == null)
                {
                    this.rmSettings = new PdfRichMediaSettings();
                    CosObject[PdfNames.RichMediaSettings] = rmSettings.CosObject;
                }

                this.rmSettings.MediaActivation.ActivationCondition = value;
            }
        }

        /// <summary>
        /// Gets or sets the media deactivation condition.
        /// </summary>
        public PdfRichMediaDeactivationCondition DeactivationCondition
        {
            get
            {
                // ExplicitDeactivation is returned only when settings are null.
                PdfRichMediaDeactivationCondition result = PdfRichMediaDeactivationCondition.ExplicitDeactivation;

                if (rmSettings != null)
                {
                    result = rmSettings.MediaDeactivation.DeactivationCondition;
                }

                return result;
            }
            set
            {
                if (this.rmSettings == null)
                {
                    this.rmSettings = new PdfRichMediaSettings();
                    CosObject[PdfNames.RichMediaSettings] = rmSettings.CosObject;
                }

                this.rmSettings.MediaDeactivation.DeactivationCondition = value;
            }
        }


        /// <summary>
        /// Gets or sets the form object used as the placeholder that is displayed on the page for the annotation,
        /// when the associated media is not displayed, for example if flash player is not availbe on the machine.
        /// </summary>
        /// <value>The form object instance.</value>
        public PdfFormXObject Placeholder
        {
            get { return this.richMediaWrapperAppearanceStream; }
            set
            {
                // Assigning the same instance does nothing, so no appearance is regenerated.
                if (this.richMediaWrapperAppearanceStream != value)
                {
                    this.richMediaWrapperAppearanceStream = value;

                    if (this.richMediaWrapperAppearanceStream != null)
                    {
                        PdfCosDictionary markings = this.CosObject[PdfNames.MK] as PdfCosDictionary;
                        if (markings == null)
                        {
                            markings = new PdfCosDictionary();
                            this.CosObject[PdfNames.MK] = markings;
                        }
                        markings[PdfNames.I] = this.richMediaWrapperAppearanceStream.ContentStreamContainer;
                    }
                    else
                    {
                        // Clearing removes I, and MK itself is dropped once nothing else remains
                        // in it.
                        PdfCosDictionary markings = this.CosObject[PdfNames.MK] as PdfCosDictionary;
                        if (markings != null)
                        {
                            markings[PdfNames.I] = null;
                            if (markings.Count == 0)
                            {
                                this.CosObject[PdfNames.MK] = null;
                            }
                        }
                    }

                    // In both branches the appearance becomes standard, so any appearance loaded
                    // from the file is replaced by one drawn from the placeholder, or cleared.
                    this.hasStandardAppearance = true;
                    this.InternalUpdate(true);
                }
            }
        }

        /// <summary>
        /// Creates and set annotation appearnace stream from the provided appearance streams or from default parameters.
        /// </summary>
        internal override void InternalUpdate(bool removeFontResources)
        {
            if (this.hasStandardAppearance)
            {
                if (this.richMediaWrapperAppearanceStream != null)
                {
                    double w = 0;
                    double h = 0;

                    // The size comes from StandardRectangle, else from VisualRectangle, else 0 by
                    // 0.
                    if (StandardRectangle != null)
                    {
                        w = StandardRectangle.Width;
                        h = StandardRectangle.Height;
                    }
                    else if (this.VisualRectangle != null)
                    {
                        w = this.VisualRectangle.Width;
                        h = this.VisualRectangle.Height;
                    }

                    PdfAnnotationAppearance appearance = new PdfAnnotationAppearance(w, h);
                    // The placeholder is scaled to fill the whole appearance from its origin, e.g.
                    // a 50x50 form in a 200x100 rectangle is stretched to 200x100.
                    appearance.Graphics.DrawFormXObject(this.richMediaWrapperAppearanceStream, 0, 0, appearance.Width, appearance.Height);
                    this.NormalAppearance = appearance;
                }
                else
                {
                    // Without a placeholder, the normal appearance is removed.
                    this.NormalAppearance = null;
                }
                return;
            }
            else
            {
                // Non-standard path: the loaded appearance content is kept and only its Matrix is
                // replaced.
                PdfCosArray newMatrix = ReplacePageTransformationMatrix();
                appearance.ContentStreamContainer[PdfNames.Matrix] = newMatrix;
            }
        }
    }
}
