using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using System;
using System.IO;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Defines a screen annotation that plays a movie.
    /// </summary>
    public class PdfScreenAnnotation : PdfAnnotation
    {
        #region Fields

        /// <summary>
        /// Created by the public constructor; left null when a loaded dictionary has no A
        /// dictionary, in which case every movie property becomes inert.
        /// </summary>
        PdfMediaRenditionAction action;
        PdfFormXObject icon;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfScreenAnnotation"/> class.
        /// </summary>
        public PdfScreenAnnotation()
        {
            Dictionary[PdfNames.Subtype] = PdfNames.Screen;
            annotationType = PdfAnnotationType.Screen;
            action = new PdfMediaRenditionAction();
            // Points the action back at this annotation before its COS dictionary is stored under
            // A.
            action.ReferencedScreenAnnotation = this;
            action.Rendition = new PdfMediaRendition();
            // Every level down to the embedded file stream is created here because the property
            // getters and setters walk the full chain without null checks.
            action.Rendition.MediaClipData = new PdfMediaClipData();
            action.Rendition.MediaClipData.MediaClip = new PdfMediaClip();
            action.Rendition.MediaClipData.MediaClip.EmbeddedFiles = new PdfEmbeddedFileDictionary();
            action.Rendition.MediaClipData.MediaClip.EmbeddedFiles.EmbeddedFile = new PdfEmbeddedFileStream();
            // Stores the action's COS dictionary under A, so the chain built above is the one
            // written with the annotation.
            Dictionary[PdfNames.A] = action.CosAction;
        }

        internal PdfScreenAnnotation(PdfCosDictionary dictionary)
            : base(dictionary,true)
        {
            // A missing A entry, or one that is not a dictionary, leaves action null.
            PdfCosDictionary action = dictionary[PdfNames.A] as PdfCosDictionary;
            if (action != null)
            {
                this.action = new PdfMediaRenditionAction(action);
                this.action.ReferencedScreenAnnotation = this;
            }                     

            PdfCosDictionary appearanceCharacteristics = dictionary[PdfNames.MK] as PdfCosDictionary;
            if (appearanceCharacteristics != null)
            {
                PdfCosStream i = appearanceCharacteristics[PdfNames.I] as PdfCosStream;
                if (i != null)
                {
                    this.icon = new PdfFormXObject(i);
                }
            }      
            
            // An appearance loaded from the file is treated as non-standard, so OnUpdateDictionary
            // keeps it and only resets its Matrix instead of redrawing it from the icon.
            if (this.appearance != null)
            {
                this.hasStandardAppearance = false;
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets of sets a title.
        /// </summary>
        public string Title
        {
            get
            {
                // Returns an empty string when T is absent.
                return this.Dictionary.GetString(PdfNames.T, "");
            }
            set
            {
                if (value != null)
                {
                    this.Dictionary[PdfNames.T] = new PdfCosString(value);
                }
                else
                {
                    this.Dictionary[PdfNames.T] = null;
                }
            }
        }

        /// <summary>
        /// Payload of the movie file.
        /// </summary>
        public byte[] MoviePayload
        {
            get
            {
                byte[] payload = null;

                if (this.action != null)
                {
                    // Returns null when no action was loaded.
                    payload = this.action.Rendition.MediaClipData.MediaClip.EmbeddedFiles.EmbeddedFile.Payload;
                }

                return payload;
            }
            set
            {
                // The null check runs even when there is no action to write to.
                if (value == null)
                {
                    throw new ArgumentNullException("value", "Movie payload cannot be null.");
                }

                if (this.action != null)
                {
                    this.action.Rendition.MediaClipData.MediaClip.EmbeddedFiles.EmbeddedFile.Payload = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets movie file name.
        /// </summary>
        public string MovieFile
        {
            get
            {
                string file = "";

                if (this.action != null)
                {
                    file = this.action.Rendition.MediaClipData.MediaClip.File;
                }

                return file;
            }
            set
            {
                // Rejects null and empty strings before checking whether an action exists.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value", "Movie file cannot be null or empty string.");
                }
                if (this.action != null)
                {
                    // Only the file name part is kept, so "videos/intro.mp4" becomes "intro.mp4";
                    // the same name is written to the clip, the rendition and the clip data.
                    string name = Path.GetFileName(value);
                    this.action.Rendition.MediaClipData.MediaClip.File = name;
                    this.action.Rendition.File = name;
                    this.action.Rendition.MediaClipData.File = name;
                }
            }
        }

        /// <summary>
        /// Gets or sets mime type.
        /// </summary>
        public string MimeType
        {
            get
            {
                string type = null;
                if (this.action != null)
                {                 
                    // Reads only the embedded file's content type, although the setter also writes
                    // the clip data MIME type.
                    type = this.action.Rendition.MediaClipData.MediaClip.EmbeddedFiles.EmbeddedFile.ContentType;
                }

                return type;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value", "Movie mime type cannot be null or empty string.");
                }

                if (this.action != null)
                {                   
                    // The MIME type is written both to the clip data and to the embedded file
                    // stream's content type.
                    this.action.Rendition.MediaClipData.MimeType = value;
                    this.action.Rendition.MediaClipData.MediaClip.EmbeddedFiles.EmbeddedFile.ContentType = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the placeholder drawn as the annotation appearance.
        /// </summary>
        public PdfFormXObject Placeholder
        {
            get
            {
                return this.icon;
            }
            set
            {
                // Compares references, so assigning the instance already set changes nothing and
                // triggers no redraw.
                if (this.icon != value)
                {
                    this.icon = value;
                    if (this.icon != null)
                    {
                        PdfCosDictionary appearanceCharacteristics = this.Dictionary[PdfNames.MK] as PdfCosDictionary;
                        if (appearanceCharacteristics == null)
                        {
                            // MK is created on demand when the first icon is set.
                            appearanceCharacteristics = new PdfCosDictionary();
                            this.Dictionary[PdfNames.MK] = appearanceCharacteristics;
                        }

                        // The icon's content stream container is what gets stored under I.
                        appearanceCharacteristics[PdfNames.I] = this.icon.ContentStreamContainer;
                    }
                    else
                    {
                        PdfCosDictionary appearanceCharacteristics = this.Dictionary[PdfNames.MK] as PdfCosDictionary;
                        if (appearanceCharacteristics != null)
                        {
                            appearanceCharacteristics[PdfNames.I] = null;
                            if (appearanceCharacteristics.Count == 0)
                            {
                                this.Dictionary[PdfNames.MK] = null;
                            }
                        }
                    }

                    // Any appearance loaded from the file is dropped in favour of one drawn from
                    // the icon, or none if the icon was cleared.
                    this.hasStandardAppearance = true;
                    this.OnUpdateDictionary(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value specifying whether the player should include controls that allow the viewer to pause, 
        /// resume, and stop the movie. The controls may also include a slider for positioning to arbitrary locations within 
        /// the movie. The entire user interface is specific to and provided by PDF player.
        /// </summary>
        public bool ShowMoviePlayerUserInterface
        {
            get
            {
                bool showUI = false;
                if (this.action != null)
                {
                    showUI = this.action.Rendition.UserInterface;
                }

                return showUI;
            }
            set
            {
                if (this.action != null)
                {
                    this.action.Rendition.UserInterface = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a duration in seconds to play the movie.
        /// </summary>
        public double Duration
        {
            get
            {
                // Returns -1 when no action was loaded.
                double duration = -1;
                if (this.action != null)
                {
                    duration = this.action.Rendition.Duration;
                }

                return duration;
            }
            set
            {
                if (this.action != null)
                {
                    this.action.Rendition.Duration = value;
                }

            }
        }

        #endregion

        #region Internal methods
            
        /// <summary>
        /// Either rebuilds the normal appearance from the icon, or leaves a loaded appearance in
        /// place and only replaces its Matrix entry.
        /// </summary>
        internal override void OnUpdateDictionary(bool updateAppearance)
        {
            if (this.hasStandardAppearance)
            {
                if (this.icon != null)
                {
                    // The size comes from the widget if there is one, else from the visual
                    // rectangle; if neither exists, the appearance is 0 by 0.
                    double width = 0d;
                    double height = 0d;

                    if (this.Widget != null)
                    {
                        width = this.Widget.Width;
                        height = this.Widget.Height;
                    }
                    else if (this.VisualRectangle != null)
                    {
                        width = this.VisualRectangle.Width;
                        height = this.VisualRectangle.Height;
                    }

                    PdfAnnotationAppearance app = new PdfAnnotationAppearance(width, height);
                    // The icon is stretched to fill the whole appearance, so a 200 by 100
                    // rectangle gets the icon scaled to 200 by 100 whatever its own aspect ratio.
                    app.Graphics.DrawFormXObject(this.icon, 0, 0, app.Width, app.Height);
                    this.NormalAppearance = app;
                }
                else
                {
                    // With no icon, the standard appearance is empty and the normal appearance is
                    // removed.
                    this.NormalAppearance = null;
                }
            }
            else
            {
                // The loaded appearance's Matrix is replaced with the array returned by
                // CleanMatrix.
                PdfCosArray matrix = this.CleanMatrix();
                this.appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
            }
        }

        #endregion
    }
}
