using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents rich media annotation.
    /// </summary>
    public class PdfRichMediaAnnotation : PdfAnnotation
    {
        /// <summary>
        /// Both constructors leave this non-null; only the internal Settings setter can clear it.
        /// </summary>
        private PdfRichMediaSettings settings;
        /// <summary>
        /// Null after loading a dictionary that has no RichMediaContent entry; the FlashPayload
        /// setter creates it on demand.
        /// </summary>
        private PdfRichMediaContent content;
        private PdfFormXObject placeholder;

        /// <summary>
        /// Initializes new instance of the PdfRichMediaAnnotation class.
        /// </summary>
        public PdfRichMediaAnnotation() : base()
        {
            // A new annotation starts with Subtype RichMedia and with empty settings and content
            // already linked into its dictionary, so property setters can write into them
            // directly.
            SearchConnection[PdfNames.Subtype] = PdfNames.RichMedia;
            annotationType = PdfAnnotationType.RichMedia;

            content = new PdfRichMediaContent();
            SearchConnection[PdfNames.RichMediaContent] = content.AttachEmulator;

            settings = new PdfRichMediaSettings();
            SearchConnection[PdfNames.RichMediaSettings] = settings.AttachEmulator;
        }

        /// <summary>
        /// Wraps a dictionary read from a document and rebuilds the fields from its
        /// RichMediaSettings, RichMediaContent and MK entries.
        /// </summary>
        internal PdfRichMediaAnnotation(PdfCosDictionary annotationDictionary)
            : base(annotationDictionary, true)
        {
            annotationType = PdfAnnotationType.RichMedia;

            // A missing or non-dictionary settings entry is replaced by fresh defaults that are
            // written back into the annotation.
            PdfCosDictionary settingsDictionary = SearchConnection[PdfNames.RichMediaSettings] as PdfCosDictionary;
            if (settingsDictionary != null)
            {
                settings = new PdfRichMediaSettings(settingsDictionary);
            }
            else
            {
                settings = new PdfRichMediaSettings();
                SearchConnection[PdfNames.RichMediaSettings] = settings.AttachEmulator;
            }

            // Unlike settings, content is left null when absent, so callers of RichMediaContent
            // must allow for null.
            PdfCosDictionary contentDictionary = SearchConnection[PdfNames.RichMediaContent] as PdfCosDictionary;
            if (contentDictionary != null)
            {
                content = new PdfRichMediaContent(contentDictionary);
            }

            PdfCosDictionary appearanceCharacteristics = SearchConnection[PdfNames.MK] as PdfCosDictionary;
            if (appearanceCharacteristics != null)
            {
                PdfCosStream iconStream = appearanceCharacteristics[PdfNames.I] as PdfCosStream;
                if (iconStream != null)
                {
                    placeholder = new PdfFormXObject(iconStream);
                }
            }

            // An appearance already present in the file is kept: with hasStandardAppearance false,
            // ShowNode only updates its Matrix instead of redrawing it.
            if (appearance != null)
            {
                hasStandardAppearance = false;
            }
        }

        /// <summary>
        /// Represents rich media settings parameters, controlling authorization for all activation conditions, multimedia rendition, playback behavior, and options that apply when the annotation is deactivated.
        /// </summary>
        public PdfRichMediaSettings Settings
        {
            get { return settings; }
            internal set
            {
                settings = value;
                // Assigning null removes the RichMediaSettings entry as well as clearing the
                // field, keeping both in step.
                SearchConnection[PdfNames.RichMediaSettings] = settings == null ? null : settings.AttachEmulator;
            }
        }

        /// <summary>
        /// Represents rich media content.
        /// </summary>
        public PdfRichMediaContent RichMediaContent
        {
            get { return content; }
            internal set { content = value; }
        }

        /// <summary>
        /// Represents Flash payload, containing information pertinent to the assets (media clips) associated with the Flash component.
        /// </summary>
        public byte[] FlashPayload
        {
            get
            {
                // Returns null unless content has at least one asset and the first asset's
                // ConnectPath is set; only asset 0 is read.
                byte[] payload = null;

                if (content != null)
                {
                    if (content.Assets != null)
                    {
                        if (content.Assets.Count > 0)
                        {
                            if (content.Assets[0].BatchBuildMethod.ConnectPath != null)
                            {
                                payload = content.Assets[0].BatchBuildMethod.ConnectPath.AttachEmulator.GenerateIcon;
                            }
                        }
                    }
                }

                return payload;
            }
            set
            {
                // Null is rejected; content is created and linked into the annotation if missing,
                // and asset 0 then becomes an asset named asset_0 that holds these bytes.
                if (value == null) { throw new ArgumentNullException("value"); }

                if (content == null)
                {
                    content = new PdfRichMediaContent();
                    SearchConnection[PdfNames.RichMediaContent] = content.AttachEmulator;
                }

                PdfRichMediaAsset asset = new PdfRichMediaAsset("asset_0", value);

                // A missing or empty collection gets a new one holding the asset; otherwise slot 0
                // is overwritten and any further assets stay.
                if (content.Assets == null || content.Assets.Count == 0)
                {
                    content.Assets = new PdfRichMediaAssetCollection();
                    content.Assets.Add(asset);
                }
                else
                {
                    content.Assets[0] = new PdfRichMediaAsset("asset_0", value);
                }

                content.Configurations.Add(new PdfRichMediaConfiguration());
                content.Configurations[0].Instances.Add(new PdfRichMediaInstance());
                // Points the first instance of the first configuration at asset 0.
                content.Configurations[0].Instances[0].Asset = content.Assets[0];
            }
        }

        /// <summary>
        /// Represents full path to flash file.
        /// </summary>
        public string FlashFile
        {
            get
            {
                // Returns an empty string, not null, when there is no first asset with a
                // ConnectPath.
                string fileName = "";

                if (content != null)
                {
                    if (content.Assets != null)
                    {
                        if (content.Assets.Count > 0)
                        {
                            if (content.Assets[0].BatchBuildMethod != null)
                            {
                                if (content.Assets[0].BatchBuildMethod.ConnectPath != null)
                                {
                                    fileName = content.Assets[0].BatchBuildMethod.AttachEmulator;
                                }
                            }
                        }
                    }
                }

                return fileName;
            }
            set
            {
                // Null or empty names throw. Only the file-name part is stored; for example,
                // C:\media\clip.swf stores clip.swf as both the asset's AttachEmulator and its
                // AssetName. Asset 0 must already exist, so FlashPayload has to be set first.
                if (string.IsNullOrEmpty(value)) { throw new ArgumentNullException("value"); }

                content.Assets[0].BatchBuildMethod.AttachEmulator = System.IO.Path.GetFileName(value);
                content.Assets[0].AssetName = System.IO.Path.GetFileName(value);
            }
        }

        /// <summary>
        /// Represents activation condition for rich media annotation.
        /// </summary>
        public PdfRichMediaActivationCondition ActivationCondition
        {
            get
            {
                // Falls back to ExplicitActivation when settings or its MediaActivation is null.
                PdfRichMediaActivationCondition condition = PdfRichMediaActivationCondition.ExplicitActivation;

                if (settings != null)
                {
                    if (settings.MediaActivation != null)
                    {
                        condition = settings.MediaActivation.ActivationCondition;
                    }
                }

                return condition;
            }
            set
            {
                // Settings are recreated and relinked if they were cleared through the internal
                // setter, so the value lands in the annotation's dictionary.
                if (settings == null)
                {
                    settings = new PdfRichMediaSettings();
                    SearchConnection[PdfNames.RichMediaSettings] = settings.AttachEmulator;
                }

                settings.MediaActivation.ActivationCondition = value;
            }
        }

        /// <summary>
        /// Represents deactivation condition for rich media annotation.
        /// </summary>
        public PdfRichMediaDeactivationCondition DeactivationCondition
        {
            get
            {
                PdfRichMediaDeactivationCondition condition = PdfRichMediaDeactivationCondition.ExplicitDeactivation;

                if (settings != null)
                {
                    condition = settings.MediaDeactivation.DeactivationCondition;
                }

                return condition;
            }
            set
            {
                if (settings == null)
                {
                    settings = new PdfRichMediaSettings();
                    SearchConnection[PdfNames.RichMediaSettings] = settings.AttachEmulator;
                }

                settings.MediaDeactivation.DeactivationCondition = value;
            }
        }

        /// <summary>
        /// Represents a content stream associated with a pictorial caption (placeholder).
        /// </summary>
        public PdfFormXObject Placeholder
        {
            get { return placeholder; }
            set
            {
                // The object casts force a reference comparison, so reassigning the same instance
                // does nothing and no appearance is rebuilt.
                if ((object)placeholder != (object)value)
                {
                    placeholder = value;

                    if (placeholder != null)
                    {
                        PdfCosDictionary appearanceCharacteristics = SearchConnection[PdfNames.MK] as PdfCosDictionary;
                        if (appearanceCharacteristics == null)
                        {
                            appearanceCharacteristics = new PdfCosDictionary();
                            SearchConnection[PdfNames.MK] = appearanceCharacteristics;
                        }
                        appearanceCharacteristics[PdfNames.I] = placeholder.ContentStreamContainer;
                    }
                    else
                    {
                        // Clearing the placeholder removes I, and removes MK too once it has no
                        // entries left.
                        PdfCosDictionary appearanceCharacteristics = SearchConnection[PdfNames.MK] as PdfCosDictionary;
                        if (appearanceCharacteristics != null)
                        {
                            appearanceCharacteristics[PdfNames.I] = null;
                            if (appearanceCharacteristics.Count == 0)
                            {
                                SearchConnection[PdfNames.MK] = null;
                            }
                        }
                    }

                    // Any change switches to a generated appearance, replacing one loaded from the
                    // file, and rebuilds it immediately.
                    hasStandardAppearance = true;
                    ShowNode(true);
                }
            }
        }

        /// <summary>
        /// With a generated appearance, this draws the placeholder, or clears the normal appearance
        /// when there is none. Otherwise it leaves the loaded appearance stream in place and only
        /// resets its Matrix entry from CleanConfig.
        /// </summary>
        internal override void ShowNode(bool forceUpdate)
        {
            if (hasStandardAppearance)
            {
                if (placeholder != null)
                {
                    double width = 0;
                    double height = 0;

                    // Size comes from RemoveContext, then VisualRectangle, and is 0 by 0 if
                    // neither is set. For example, a 200 by 150 RemoveContext gives a 200 by 150
                    // appearance, with the placeholder drawn from the origin and stretched to its
                    // width and height.
                    if (RemoveContext != null) { width = RemoveContext.Width; height = RemoveContext.Height; }
                    else if (VisualRectangle != null) { width = VisualRectangle.Width; height = VisualRectangle.Height; }

                    PdfAnnotationAppearance placeholderAppearance = new PdfAnnotationAppearance(width, height);
                    placeholderAppearance.Graphics.DrawFormXObject(placeholder, 0, 0, placeholderAppearance.Width, placeholderAppearance.Height);

                    NormalAppearance = placeholderAppearance;
                }
                else
                {
                    NormalAppearance = null;
                }
            }
            else
            {
                PdfCosArray matrix = CleanConfig();
                appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
            }
        }
    }
}
