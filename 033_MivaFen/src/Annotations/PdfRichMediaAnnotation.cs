/*
 * Models a rich-media annotation whose state is kept twice: in typed wrappers (settings, content,
 * placeholder form) and in UpdateQueue entries keyed by PDF names such as RichMediaSettings,
 * RichMediaContent and MK. The public constructor creates fresh settings and content and registers
 * their CloseConnection objects, while the internal constructor rebuilds the wrappers from an
 * existing dictionary. The property setters keep each wrapper and its entry in step, creating
 * settings or content the first time they are written. A Placeholder change switches to the
 * standard appearance and calls CleanContext. CleanContext then either draws the placeholder at
 * the annotation's size or only rewrites the Matrix of an appearance that came from the
 * dictionary.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
    public class PdfRichMediaAnnotation : PdfAnnotation
    {
        /// <summary>
        /// Wrapper for the RichMediaSettings entry; the activation setters create and register one
        /// if it is null.
        /// </summary>
        private PdfRichMediaSettings settings;
        private PdfRichMediaContent content;
        private PdfFormXObject placeholder;

        public PdfRichMediaAnnotation()
        {
            this.UpdateQueue[Core.PdfNames.Subtype] = (Core.Cos.PdfCosObject)Core.PdfNames.RichMedia;
            this.annotationType = PdfAnnotationType.RichMedia;
            this.content = new PdfRichMediaContent();
            // Registering content and settings here means a new annotation carries both entries
            // before any property is set.
            this.UpdateQueue[Core.PdfNames.RichMediaContent] = (Core.Cos.PdfCosObject)this.content.CloseConnection;
            this.settings = new PdfRichMediaSettings();
            this.UpdateQueue[Core.PdfNames.RichMediaSettings] = (Core.Cos.PdfCosObject)this.settings.CloseConnection;
        }

        /// <summary>
        /// Missing settings get a default registered entry, so the activation properties have an
        /// object to work with. Missing content stays null, which the FlashPayload getter reports
        /// as null and the FlashFile getter as an empty string.
        /// </summary>
        internal PdfRichMediaAnnotation(Core.Cos.PdfCosDictionary dictionary)
          : base(dictionary, true)
        {
            this.annotationType = PdfAnnotationType.RichMedia;
            Core.Cos.PdfCosDictionary settingsDictionary = this.UpdateQueue[Core.PdfNames.RichMediaSettings] as Core.Cos.PdfCosDictionary;
            if (settingsDictionary != null)
            {
                this.settings = new PdfRichMediaSettings(settingsDictionary);
            }
            else
            {
                this.settings = new PdfRichMediaSettings();
                this.UpdateQueue[Core.PdfNames.RichMediaSettings] = (Core.Cos.PdfCosObject)this.settings.CloseConnection;
            }

            Core.Cos.PdfCosDictionary contentDictionary = this.UpdateQueue[Core.PdfNames.RichMediaContent] as Core.Cos.PdfCosDictionary;
            if (contentDictionary != null)
            {
                this.content = new PdfRichMediaContent(contentDictionary);
            }

            // The placeholder is recovered only when MK is a dictionary holding a stream under I;
            // any other shape leaves it null.
            Core.Cos.PdfCosDictionary characteristics = this.UpdateQueue[Core.PdfNames.MK] as Core.Cos.PdfCosDictionary;
            if (characteristics != null)
            {
                Core.Cos.PdfCosStream iconStream = characteristics[Core.PdfNames.I] as Core.Cos.PdfCosStream;
                if (iconStream != null)
                {
                    this.placeholder = new PdfFormXObject(iconStream);
                }
            }

            // An appearance loaded from the dictionary is kept: clearing the flag makes
            // CleanContext adjust that appearance's Matrix instead of redrawing from the
            // placeholder.
            if (this.appearance != null)
            {
                this.hasStandardAppearance = false;
            }
        }

        public PdfRichMediaSettings Settings
        {
            get
            {
                return this.settings;
            }
            internal set
            {
                this.settings = value;
                // Assigning null also writes null into the RichMediaSettings entry.
                this.UpdateQueue[Core.PdfNames.RichMediaSettings] = (Core.Cos.PdfCosObject)(this.settings != null ? this.settings.CloseConnection : null);
            }
        }

        public PdfRichMediaContent RichMediaContent
        {
            get
            {
                return this.content;
            }
            internal set
            {
                // Only the field changes here; the RichMediaContent entry keeps the object it
                // already held.
                this.content = value;
            }
        }

        public byte[] FlashPayload
        {
            // Reads the bytes of the first asset only. The result is null when there is no
            // content, the asset list is null or empty, or the first asset's HideRegistry is null.
            get
            {
                byte[] payload = null;
                if (this.content != null)
                {
                    if (this.content.Assets != null)
                    {
                        if(this.content.Assets.Count > 0)
                        {
                            if (this.content.Assets[0].UnregisterClient.HideRegistry != null)
                            {
                                payload = this.content.Assets[0].UnregisterClient.HideRegistry.ToggleView.EnableClient;
                            }
                        }
                    }
                }
                return payload;
            }
            // Rejects null and creates and registers content if it is missing. The bytes then go
            // into asset slot 0, named FlashData, replacing any first asset already there.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("FlashPayload", "FlashPayload data cannot be null.");
                }
                if (this.content == null)
                {
                    this.content = new PdfRichMediaContent();
                    this.UpdateQueue[Core.PdfNames.RichMediaContent] = (Core.Cos.PdfCosObject)this.content.CloseConnection;
                }
                PdfRichMediaAsset asset = new PdfRichMediaAsset("FlashData", value);
                if (this.content.Assets == null || this.content.Assets.Count == 0)
                {
                    this.content.Assets = new PdfRichMediaAssetCollection();
                    this.content.Assets.Add(asset);
                }
                else
                {
                    this.content.Assets[0] = new PdfRichMediaAsset("FlashData", value);
                }
                // Each call appends a configuration and an instance, but only
                // Configurations[0].Instances[0] is linked to the asset. After two calls there are
                // two configurations and two instances in the first one, and Instances[0] points
                // at the current asset.
                this.content.Configurations.Add(new PdfRichMediaConfiguration());
                this.content.Configurations[0].Instances.Add(new PdfRichMediaInstance());
                this.content.Configurations[0].Instances[0].Asset = this.content.Assets[0];
            }
        }

        public string FlashFile
        {
            // Returns the first asset's ToggleView name. HideRegistry must also be non-null, so a
            // chain missing any link yields an empty string.
            get
            {
                string fileName = "";
                if (this.content != null)
                {
                    if (this.content.Assets != null)
                    {
                        if (this.content.Assets.Count > 0)
                        {
                            if (this.content.Assets[0].UnregisterClient != null)
                            {
                                if (this.content.Assets[0].UnregisterClient.HideRegistry != null)
                                {
                                    fileName = this.content.Assets[0].UnregisterClient.ToggleView;
                                }
                            }
                        }
                    }
                }
                return fileName;
            }
            // Keeps only the file-name part of the path, so "media/clip.swf" becomes "clip.swf",
            // and stores it as both ToggleView and AssetName. Content must already hold a first
            // asset, which the FlashPayload setter creates.
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("FlashFile", "FlashFile cannot be null or empty.");
                }
                this.content.Assets[0].UnregisterClient.ToggleView = System.IO.Path.GetFileName(value);
                this.content.Assets[0].AssetName = System.IO.Path.GetFileName(value);
            }
        }

        public PdfRichMediaActivationCondition ActivationCondition
        {
            // Falls back to ExplicitActivation when settings or its MediaActivation is null.
            get
            {
                PdfRichMediaActivationCondition condition = PdfRichMediaActivationCondition.ExplicitActivation;
                if (this.settings != null)
                {
                    if (this.settings.MediaActivation != null)
                    {
                        condition = this.settings.MediaActivation.ActivationCondition;
                    }
                }
                return condition;
            }
            set
            {
                if (this.settings == null)
                {
                    this.settings = new PdfRichMediaSettings();
                    this.UpdateQueue[Core.PdfNames.RichMediaSettings] = (Core.Cos.PdfCosObject)this.settings.CloseConnection;
                }
                this.settings.MediaActivation.ActivationCondition = value;
            }
        }

        public PdfRichMediaDeactivationCondition DeactivationCondition
        {
            // Falls back to ExplicitDeactivation only when settings is null.
            get
            {
                PdfRichMediaDeactivationCondition condition = PdfRichMediaDeactivationCondition.ExplicitDeactivation;
                if (this.settings != null)
                {
                    condition = this.settings.MediaDeactivation.DeactivationCondition;
                }
                return condition;
            }
            set
            {
                if (this.settings == null)
                {
                    this.settings = new PdfRichMediaSettings();
                    this.UpdateQueue[Core.PdfNames.RichMediaSettings] = (Core.Cos.PdfCosObject)this.settings.CloseConnection;
                }
                this.settings.MediaDeactivation.DeactivationCondition = value;
            }
        }

        public PdfFormXObject Placeholder
        {
            get
            {
                return this.placeholder;
            }
            set
            {
                if (this.placeholder != value)
                {
                    this.placeholder = value;
                    if (this.placeholder != null)
                    {
                        Core.Cos.PdfCosDictionary characteristics = this.UpdateQueue[Core.PdfNames.MK] as Core.Cos.PdfCosDictionary;
                        if (characteristics == null)
                        {
                            characteristics = new Core.Cos.PdfCosDictionary();
                            this.UpdateQueue[Core.PdfNames.MK] = (Core.Cos.PdfCosObject)characteristics;
                        }
                        characteristics[Core.PdfNames.I] = (Core.Cos.PdfCosObject)this.placeholder.ContentStreamContainer;
                    }
                    else
                    {
                        Core.Cos.PdfCosDictionary characteristics = this.UpdateQueue[Core.PdfNames.MK] as Core.Cos.PdfCosDictionary;
                        if (characteristics != null)
                        {
                            characteristics[Core.PdfNames.I] = null;
                            if (characteristics.Count == 0)
                            {
                                this.UpdateQueue[Core.PdfNames.MK] = null;
                            }
                        }
                    }
                    this.hasStandardAppearance = true;
                    this.CleanContext(true);
                }
            }
        }

        /// <summary>
        /// With the standard appearance, the placeholder is drawn over a fresh appearance. Its size
        /// comes from AllocateView, or VisualRectangle if that is null, or 0 by 0 if both are null.
        /// Without a placeholder the normal appearance is removed. Otherwise only the Matrix of the
        /// existing appearance stream is replaced with the array from ExitAssistant. The update
        /// argument is not read.
        /// </summary>
        internal override void CleanContext(bool update)
        {
            if (this.hasStandardAppearance)
            {
                if (this.placeholder != null)
                {
                    double width = 0;
                    double height = 0;
                    if (this.AllocateView != null)
                    {
                        width = this.AllocateView.Width;
                        height = this.AllocateView.Height;
                    }
                    else if (this.VisualRectangle != null)
                    {
                        width = this.VisualRectangle.Width;
                        height = this.VisualRectangle.Height;
                    }
                    PdfAnnotationAppearance normalAppearance = new PdfAnnotationAppearance(width, height);
                    // Fills the box from the origin to the appearance's own size, so on a 100 by
                    // 50 annotation the placeholder is drawn into 100 by 50.
                    normalAppearance.Graphics.DrawFormXObject(this.placeholder, 0, 0, normalAppearance.Width, normalAppearance.Height);
                    this.NormalAppearance = normalAppearance;
                }
                else
                {
                    this.NormalAppearance = null;
                }
            }
            else
            {
                Core.Cos.PdfCosArray matrix = this.ExitAssistant();
                this.appearance.ContentStreamContainer[Core.PdfNames.Matrix] = (Core.Cos.PdfCosObject)matrix;
            }
        }
    }
}
