/*
 * Models a rich-media annotation whose content (assets, configurations, instances) and settings
 * (activation, deactivation) are wrapper objects over the /RichMediaContent and /RichMediaSettings
 * dictionaries. Several setters create these wrappers and attach their dictionaries when missing.
 * FlashPayload and FlashFile work through the first asset, and FlashPayload also ensures that a
 * first configuration and instance point at it. The placeholder form is stored under /MK /I.
 * Changing the placeholder switches to a generated appearance that draws it over the annotation
 * size, while an appearance loaded with a file is kept and only gets a new matrix.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using System;

namespace MivaFen.Annotations
{
    public class PdfRichMediaAnnotation : PdfAnnotation
    {
        /// <summary>
        /// Wrappers whose dictionaries live in the annotation. Both constructors leave settings
        /// non-null, but richMediaContent stays null when a loaded file has no /RichMediaContent
        /// dictionary.
        /// </summary>
        PdfRichMediaSettings settings;
        PdfRichMediaContent richMediaContent;
        PdfFormXObject placeholder;

        /// <summary>
        /// New annotations start with empty content and settings already attached to the
        /// dictionary.
        /// </summary>
        public PdfRichMediaAnnotation()
        {
            CosAnnotation[PdfNames.Subtype] = PdfNames.RichMedia;
            annotationType = PdfAnnotationType.RichMedia;

            richMediaContent = new PdfRichMediaContent();
            CosAnnotation[PdfNames.RichMediaContent] = richMediaContent.CosDictionary;

            settings = new PdfRichMediaSettings();
            CosAnnotation[PdfNames.RichMediaSettings] = settings.CosDictionary;
        }

        /// <summary>
        /// On load, missing settings are created and attached, content is wrapped only if present,
        /// and a placeholder is read from /MK /I only when that entry is a stream.
        /// </summary>
        internal PdfRichMediaAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary)
        {
            annotationType = PdfAnnotationType.RichMedia;

            var settingsDictionary = CosAnnotation[PdfNames.RichMediaSettings] as PdfCosDictionary;
            if (settingsDictionary != null)
            {
                settings = new PdfRichMediaSettings(settingsDictionary);
            }
            else
            {
                settings = new PdfRichMediaSettings();
                CosAnnotation[PdfNames.RichMediaSettings] = settings.CosDictionary;
            }

            var richMediaContentDictionary = CosAnnotation[PdfNames.RichMediaContent] as PdfCosDictionary;
            if (richMediaContentDictionary != null)
            {
                richMediaContent = new PdfRichMediaContent(richMediaContentDictionary);
            }

            var mkdictionary = CosAnnotation[PdfNames.MK] as PdfCosDictionary;
            if (mkdictionary != null)
            {
                var placeholderStream = mkdictionary[PdfNames.I] as PdfCosStream;
                if (placeholderStream != null)
                {
                    placeholder = new PdfFormXObject(placeholderStream);
                }
            }

            if (appearance != null)
            {
                // An appearance that came with the loaded file is kept as user-defined, so
                // GenerateAppearance only adjusts its matrix.
                isStandardAppearance = false;
            }
        }

        public PdfRichMediaSettings Settings
        {
            get { return settings; }
            // Replacing the wrapper also replaces or removes /RichMediaSettings, so the field and
            // the dictionary agree.
            internal set
            {
                settings = value;
                CosAnnotation[PdfNames.RichMediaSettings] = settings == null ? null : settings.CosDictionary;
            }
        }

        public PdfRichMediaContent RichMediaContent
        {
            get { return richMediaContent; }
            // Only the field changes here; the /RichMediaContent entry of the annotation
            // dictionary is not rewritten.
            internal set
            {
                richMediaContent = value;
            }
        }

        /// <summary>
        /// Returns the data of the first asset's embedded file. The result is null when content,
        /// assets, embedded files or the file itself are absent.
        /// </summary>
        public byte[] FlashPayload
        {
            get
            {
                var result = (byte[])null;
                if (richMediaContent != null)
                {
                    if (richMediaContent.Assets != null)
                    {
                        if (richMediaContent.Assets.Count > 0)
                        {
                            if (richMediaContent.Assets[0].FileSpecification.EmbeddedFiles != null && richMediaContent.Assets[0].FileSpecification.EmbeddedFiles.File != null)
                            {
                                result = richMediaContent.Assets[0].FileSpecification.EmbeddedFiles.File.Data;
                            }
                        }
                    }
                }
                return result;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("FlashPayload", "FlashPayload data cannot be null.");
                }

                // Content is created and attached on demand, so the payload can be set on a loaded
                // annotation that had none.
                if (richMediaContent == null)
                {
                    richMediaContent = new PdfRichMediaContent();
                    CosAnnotation[PdfNames.RichMediaContent] = richMediaContent.CosDictionary;
                }

                var asset = new PdfRichMediaAsset("FlashData", value);

                // A missing or empty collection is replaced by a new one holding the asset.
                // Otherwise only the first asset is replaced and any others stay.
                if (richMediaContent.Assets == null || richMediaContent.Assets.Count == 0)
                {
                    richMediaContent.Assets = new PdfRichMediaAssetCollection();
                    richMediaContent.Assets.Add(asset);
                }
                else
                {
                    richMediaContent.Assets[0] = new PdfRichMediaAsset("FlashData", value);
                }

                // A configuration and instance are added only when missing, and the first ones are
                // linked to the asset.
                if (richMediaContent.Configurations.Count == 0)
                {
                    richMediaContent.Configurations.Add(new PdfRichMediaConfiguration());
                }
                if (richMediaContent.Configurations[0].Instances.Count == 0)
                {
                    richMediaContent.Configurations[0].Instances.Add(new PdfRichMediaInstance());
                }
                // Configuration 0, instance 0 is pointed at whatever now sits at index 0 of the
                // assets, so it refers to the new payload.
                richMediaContent.Configurations[0].Instances[0].Asset = richMediaContent.Assets[0];
            }
        }

        /// <summary>
        /// Gets or sets the condition that must take place before a rich media annotation is activated. 
        /// </summary>
        public PdfRichMediaActivationCondition ActivationCondition
        {
            get
            {
                // Defaults to explicit activation when the settings or their activation entry are
                // missing.
                var result = PdfRichMediaActivationCondition.ExplicitActivation;
                if (settings != null)
                {
                    if (settings.MediaActivation != null)
                    {
                        result = settings.MediaActivation.ActivationCondition;
                    }
                }
                return result;
            }
            set
            {
                // Writes through settings.MediaActivation, creating and attaching settings first
                // if there are none.
                if (settings == null)
                {
                    settings = new PdfRichMediaSettings();
                    CosAnnotation[PdfNames.RichMediaSettings] = settings.CosDictionary;
                }
                settings.MediaActivation.ActivationCondition = value;
            }
        }

        /// <summary>
        /// Gets or sets the condition that renders a rich media annotation inactive and dismisses the display of its content. 
        /// </summary>
        public PdfRichMediaDeactivationCondition DeactivationCondition
        {
            get
            {
                // Falls back to explicit deactivation only when settings is null.
                var result = PdfRichMediaDeactivationCondition.ExplicitDeactivation;
                if (settings != null)
                {
                    result = settings.MediaDeactivation.DeactivationCondition;
                }
                return result;
            }
            set
            {
                // Same pattern as ActivationCondition: settings are created and attached first
                // when absent.
                if (settings == null)
                {
                    settings = new PdfRichMediaSettings();
                    CosAnnotation[PdfNames.RichMediaSettings] = settings.CosDictionary;
                }
                settings.MediaDeactivation.DeactivationCondition = value;
            }
        }

        /// <summary>
        /// Gets or sets the placeholder for passive content.
        /// </summary>
        public PdfFormXObject Placeholder
        {
            get { return placeholder; }
            set
            {
                // Only a different value triggers any work. A non-null form is stored as /MK /I,
                // creating /MK if needed. Null removes /I and drops /MK once it has no entries
                // left.
                if (placeholder != value)
                {
                    placeholder = value;

                    if (placeholder != null)
                    {
                        var dictionary = CosAnnotation[PdfNames.MK] as PdfCosDictionary;
                        if (dictionary == null)
                        {
                            dictionary = new PdfCosDictionary();
                            CosAnnotation[PdfNames.MK] = dictionary;
                        }

                        dictionary[PdfNames.I] = placeholder.ContentStreamContainer;
                    }
                    else
                    {
                        var dictionary = CosAnnotation[PdfNames.MK] as PdfCosDictionary;
                        if (dictionary != null)
                        {
                            dictionary[PdfNames.I] = null;

                            if (dictionary.Count == 0)
                            {
                                CosAnnotation[PdfNames.MK] = null;
                            }
                        }
                    }

                    // Any placeholder change switches to the generated appearance, so a user
                    // appearance loaded with the file is replaced by the next GenerateAppearance.
                    isStandardAppearance = true;

                    GenerateAppearance();
                }
            }
        }

        internal override void GenerateAppearance()
        {
            // The flag chooses between rebuilding the normal appearance and keeping a loaded one.
            if (isStandardAppearance)
            {
                //standard appearance

                if (placeholder != null)
                {
                    // The size comes from StandardRectangle, else VisualRectangle, else 0x0, and
                    // the placeholder is stretched over that whole area.
                    double width = 0, height = 0;
                    if (this.StandardRectangle != null)
                    {
                        width = this.StandardRectangle.Width;
                        height = this.StandardRectangle.Height;
                    }
                    else if (this.VisualRectangle != null)
                    {
                        width = this.VisualRectangle.Width;
                        height = this.VisualRectangle.Height;
                    }

                    var standardAppearance = new PdfAnnotationAppearance(width, height);

                    standardAppearance.Graphics.DrawFormXObject(placeholder, 0, 0, standardAppearance.Width, standardAppearance.Height);

                    this.NormalAppearance = standardAppearance;
                }
                else
                {
                    // Without a placeholder, the generated path clears the normal appearance.
                    this.NormalAppearance = null;
                }
            }
            else
            {
                //user defined appearance, only setting the matrix
                var matrixArray = GetRotationMatrix();
                // For a kept appearance, only /Matrix on its stream is replaced with the rotation
                // matrix, and its content stays as loaded.
                appearance.ContentStreamContainer[PdfNames.Matrix] = matrixArray;
            }
        }

        /// <summary>
        /// Returns the first asset's file name only when its file specification has embedded files;
        /// otherwise the result is an empty string.
        /// </summary>
        public string FlashFile
        {
            get
            {
                var result = "";
                if (richMediaContent != null)
                {
                    if (richMediaContent.Assets != null)
                    {
                        if (richMediaContent.Assets.Count > 0)
                        {
                            if (richMediaContent.Assets[0].FileSpecification != null)
                            {
                                if (richMediaContent.Assets[0].FileSpecification.EmbeddedFiles != null)
                                {
                                    result = richMediaContent.Assets[0].FileSpecification.FileName;
                                }
                            }
                        }
                    }
                }
                return result;
            }
            set
            {
                // Null or empty names are rejected. The write below goes through
                // richMediaContent.Assets[0] without creating content or assets, so these must
                // already exist.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("FlashFile", "FlashFile cannot be null or empty.");
                }

                // The name is written both as the file specification's file name and as the asset
                // name.
                richMediaContent.Assets[0].FileSpecification.FileName = value;
                richMediaContent.Assets[0].AssetName = value;
            }
        }
    }
}
