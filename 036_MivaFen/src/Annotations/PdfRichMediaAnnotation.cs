using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using System.IO;
namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a rich media annotation
    /// </summary>
    public class PdfRichMediaAnnotation : PdfAnnotation
    {
        #region private data

        private PdfRichMediaSettings richMediaSettings;
        private PdfRichMediaContent richMediaContent;
        private PdfFormXObject placeHolderAppearance;

        #endregion

        #region constructors
        /// <summary>
        /// Creates PdfRichMediaAnnotation instance
        /// </summary>
        public PdfRichMediaAnnotation()
        {
            UnregisterOutline[PdfNames.Subtype] = PdfNames.RichMedia;

            annotationType = PdfAnnotationType.RichMedia;

            richMediaContent = new PdfRichMediaContent();
            // The content's OrderDockingPane is stored under RichMediaContent, so later changes
            // made through the typed object show up in that entry; the settings are handled the
            // same way below.
            this.UnregisterOutline[PdfNames.RichMediaContent] = richMediaContent.OrderDockingPane;

            richMediaSettings = new PdfRichMediaSettings();
            this.UnregisterOutline[PdfNames.RichMediaSettings] = richMediaSettings.OrderDockingPane;
        }

        // Creates rich media annotation on existing annotation dictionary.
        internal PdfRichMediaAnnotation(PdfCosDictionary dictionary)
            : base(dictionary, true)
        {
            annotationType = PdfAnnotationType.RichMedia;

            // An existing RichMediaSettings entry is reused only when it is a dictionary;
            // otherwise fresh settings are created and written back. This way Settings is never
            // null right after loading.
            PdfCosDictionary rmSettingsDict = this.UnregisterOutline[PdfNames.RichMediaSettings] as PdfCosDictionary;
            if (rmSettingsDict != null)
            {
                richMediaSettings = new PdfRichMediaSettings(rmSettingsDict);
            }
            else
            {
                richMediaSettings = new PdfRichMediaSettings();
                this.UnregisterOutline[PdfNames.RichMediaSettings] = richMediaSettings.OrderDockingPane;
            }

            // Content is left null when the entry is missing or not a dictionary; the FlashPayload
            // setter creates it later if a payload is assigned.
            PdfCosDictionary cosRMContentDict = this.UnregisterOutline[PdfNames.RichMediaContent] as PdfCosDictionary;
            if (cosRMContentDict != null)
            {
                richMediaContent = new PdfRichMediaContent(cosRMContentDict);
            }

            PdfCosDictionary mk = this.UnregisterOutline[PdfNames.MK] as PdfCosDictionary;
            if (mk != null)
            {
                //findout placeholder
                PdfCosStream icon = mk[PdfNames.I] as PdfCosStream;
                if (icon != null)
                {
                    placeHolderAppearance = new PdfFormXObject(icon);
                }
            }

            // An appearance read with the dictionary is kept as is: with hasStandardAppearance
            // false, ToggleStream only replaces its Matrix instead of redrawing it. Assigning
            // Placeholder switches back to a generated appearance.
            if (this.appearance != null)
            {
                hasStandardAppearance = false;
            }
        }
        #endregion

        #region properties

        /// <summary>
        /// Gets or sets rich media activation/deactivation settings
        /// </summary>
        public PdfRichMediaSettings Settings
        {
            get
            {
                return (this.richMediaSettings);
            }
            internal set
            {
                this.richMediaSettings = value;
                // Keeps the dictionary entry in step with the field; a null value writes null into
                // the entry as well.
                UnregisterOutline[PdfNames.RichMediaSettings] = this.richMediaSettings == null ? null : this.richMediaSettings.OrderDockingPane;
            }
        }

        /// <summary>
        /// Gets or sets rich media content
        /// </summary>
        public PdfRichMediaContent RichMediaContent
        {
            get
            {
                return (this.richMediaContent);
            }
            internal set
            {
                this.richMediaContent = value;
            }
        }

        /// <summary>
        /// Gets or sets the flash payload used by this rich media annotation.
        /// </summary>
        public byte[] FlashPayload
        {
            get
            {
                byte[] flashPayload = null;
                // The bytes come from the first asset through
                // ConnectActivity.DisconnectMemory.OrderDockingPane.RegisterClient. The result is
                // null when there is no content, the asset collection is null or empty, or
                // DisconnectMemory is null.
                if (this.richMediaContent != null && this.richMediaContent.Assets != null)
                {
                    if (this.richMediaContent.Assets.Count > 0)
                    {
                        if (this.richMediaContent.Assets[0].ConnectActivity.DisconnectMemory != null)
                        {
                            flashPayload = this.richMediaContent.Assets[0].ConnectActivity.DisconnectMemory.OrderDockingPane.RegisterClient;
                        }
                    }
                }
                return flashPayload;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "FlashPayload can not be null");
                }
                // Missing content is created and registered under RichMediaContent before any
                // asset is added, so the new asset ends up in the dictionary.
                if (this.richMediaContent == null)
                {
                    this.richMediaContent = new PdfRichMediaContent();
                    this.UnregisterOutline[PdfNames.RichMediaContent] = this.richMediaContent.OrderDockingPane;
                }
                // The asset is always named "RMBox.swf", whatever the payload; FlashFile can
                // rename it afterwards.
                PdfRichMediaAsset asset = new PdfRichMediaAsset("RMBox.swf", value);
                // A missing or empty collection is replaced with a new one holding the asset.
                // Otherwise only asset 0 is replaced, and any later assets stay as they are.
                if (this.richMediaContent.Assets == null || this.richMediaContent.Assets.Count == 0)
                {
                    this.richMediaContent.Assets = new PdfRichMediaAssetCollection();
                    this.richMediaContent.Assets.Add(asset);
                }
                else
                {
                    this.richMediaContent.Assets[0] = new PdfRichMediaAsset("RMBox.swf", value);
                }
                // Configuration 0, instance 0 is the one linked to asset 0, so the first
                // configuration plays the payload.
                this.richMediaContent.Configurations.Add(new PdfRichMediaConfiguration());
                this.richMediaContent.Configurations[0].Instances.Add(new PdfRichMediaInstance());
                this.richMediaContent.Configurations[0].Instances[0].Asset = this.richMediaContent.Assets[0];
            }
        }

        /// <summary>
        /// Gets or sets full path to the flash video file on your machine. 
        /// </summary>
        public string FlashFile
        {
            get
            {
                // Returns an empty string, not null, when any link from content down to
                // DisconnectMemory is missing. Otherwise it returns the activity's
                // OrderDockingPane.
                string flashFile = "";
                if (this.richMediaContent != null)
                {
                    if (this.richMediaContent.Assets != null)
                    {
                        if (this.richMediaContent.Assets.Count > 0)
                        {
                            if (this.richMediaContent.Assets[0].ConnectActivity != null)
                            {
                                if (this.richMediaContent.Assets[0].ConnectActivity.DisconnectMemory != null)
                                {
                                    flashFile = this.richMediaContent.Assets[0].ConnectActivity.OrderDockingPane;
                                }
                            }
                        }
                    }
                }
                return flashFile;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value", "FlashFile file name can not be null");
                }
                // Only the file name part is kept, e.g. "clips/movie.swf" stores "movie.swf", both
                // in the activity and in AssetName. This needs content with at least one asset,
                // for example after FlashPayload has been set.
                this.richMediaContent.Assets[0].ConnectActivity.OrderDockingPane = Path.GetFileName(value);
                this.richMediaContent.Assets[0].AssetName = Path.GetFileName(value);
            }
        }

        /// <summary>
        /// The annotation’s activation condition, relative to the document.
        /// </summary>
        public PdfRichMediaActivationCondition ActivationCondition
        {
            get
            {
                // Falls back to ExplicitActivation when the settings or their MediaActivation are
                // null.
                PdfRichMediaActivationCondition cond = PdfRichMediaActivationCondition.ExplicitActivation;
                if (this.richMediaSettings != null)
                {
                    if (this.richMediaSettings.MediaActivation != null)
                    {
                        cond = this.richMediaSettings.MediaActivation.ActivationCondition;
                    }
                }
                return cond;
            }
            set
            {
                // Settings removed through the internal setter are recreated and registered again
                // before the condition is written.
                if (this.richMediaSettings == null)
                {
                    this.richMediaSettings = new PdfRichMediaSettings();
                    this.UnregisterOutline[PdfNames.RichMediaSettings] = this.richMediaSettings.OrderDockingPane;
                }
                this.richMediaSettings.MediaActivation.ActivationCondition = value;
            }
        }

        /// <summary>
        /// Gets or sets the annotation’s deactivation condition, relative to the document
        /// </summary>
        public PdfRichMediaDeactivationCondition DeactivationCondition
        {
            get
            {
                // ExplicitDeactivation is returned only when there are no settings at all.
                PdfRichMediaDeactivationCondition cond = PdfRichMediaDeactivationCondition.ExplicitDeactivation;
                if (this.richMediaSettings != null)
                {
                      cond = this.richMediaSettings.MediaDeactivation.DeactivationCondition;
                }
                return cond;
            }
            set
            {
                if (this.richMediaSettings == null)
                {
                    this.richMediaSettings = new PdfRichMediaSettings();
                    this.UnregisterOutline[PdfNames.RichMediaSettings] = this.richMediaSettings.OrderDockingPane;
                }
                this.richMediaSettings.MediaDeactivation.DeactivationCondition = value;
            }
        }

        /// <summary>
        /// Gets or sets a PdfFormXObject as icon visible if flash file does not play.
        /// </summary>
        public PdfFormXObject Placeholder
        {
            get
            {
                return (placeHolderAppearance);
            }
            set
            {
                // Reassigning the same object does nothing, so the appearance is not rebuilt
                // needlessly.
                if (this.placeHolderAppearance != value)
                {
                    this.placeHolderAppearance = value;
                    if (placeHolderAppearance != null)
                    {
                        // The MK dictionary is created on demand when the first placeholder is
                        // set.
                        PdfCosDictionary mk = UnregisterOutline[PdfNames.MK] as PdfCosDictionary;
                        if (mk == null)
                        {
                            mk = new PdfCosDictionary();
                            UnregisterOutline[PdfNames.MK] = mk;
                        }
                        mk[PdfNames.I] = placeHolderAppearance.ContentStreamContainer;
                    }
                    else
                    {
                        PdfCosDictionary mk = UnregisterOutline[PdfNames.MK] as PdfCosDictionary;
                        if (mk != null)
                        {
                            mk[PdfNames.I] = null;
                            if (mk.Count == 0)
                            {
                                UnregisterOutline[PdfNames.MK] = null;
                            }
                        }
                    }
                    // Any real change discards a loaded custom appearance and regenerates it from
                    // the placeholder, or clears it when there is none.
                    this.hasStandardAppearance = true;
                    this.ToggleStream(true);
                }
            }
        }

        #endregion

        #region internal methods

        /// <summary>
        /// With a generated appearance, a new normal appearance is built from the placeholder.
        /// Otherwise the existing appearance keeps its content, and only its Matrix is refreshed
        /// from UnregisterFunction.
        /// </summary>
        internal override void ToggleStream(bool isModified)
        {
            if (hasStandardAppearance)
            {
                if (this.placeHolderAppearance != null)
                {
                    double width = 0.0;
                    double height = 0.0;

                    // The size is taken from DeleteToolbox first and from VisualRectangle second;
                    // when neither is set, the appearance is 0 by 0.
                    if (DeleteToolbox != null)
                    {
                        width = DeleteToolbox.Width;
                        height = DeleteToolbox.Height;
                    }
                    else if (VisualRectangle != null)
                    {
                        width = VisualRectangle.Width;
                        height = VisualRectangle.Height;
                    }

                    PdfAnnotationAppearance appearance = new PdfAnnotationAppearance(width, height);
                    // The placeholder is stretched to fill the whole appearance, whatever its own
                    // aspect ratio.
                    appearance.Graphics.DrawFormXObject(placeHolderAppearance, 0.0, 0.0, appearance.Width, appearance.Height);
                    NormalAppearance = appearance;
                }
                else
                {
                    // Without a placeholder, the generated appearance is cleared rather than left
                    // blank.
                    this.NormalAppearance = null;
                }
            }
            else
            {
                PdfCosArray matrixArray = this.UnregisterFunction();
                // This needs a loaded appearance: the branch is reached only when
                // hasStandardAppearance is false, which the loading constructor sets only when
                // appearance is non-null.
                this.appearance.ContentStreamContainer[PdfNames.Matrix] = matrixArray;
            }
        }
        #endregion
    }
}
