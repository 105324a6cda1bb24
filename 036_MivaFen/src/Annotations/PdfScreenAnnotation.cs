using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using System.IO;
using MivaFen.Win;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents the PDF Screen annotation. Screen annotations are to be displayed a rectangular area. A Screen 
    /// annotation acts as an object for associating actions with page opening and closing (see 12.6.3, "Trigger
    /// Events"). The annotation dictionary’s AA entry specifies an additional-actions dictionary containing
    /// entries that define actions to be performed at specified times.
    /// </summary>
    public class PdfScreenAnnotation : PdfAnnotation
    {
        /// <summary>
        /// Holds the movie action behind the A entry; it stays null only when a loaded dictionary
        /// has no A dictionary, and then every movie property getter returns its default and every
        /// setter does nothing.
        /// </summary>
        PdfMovieAction uriPosition;
        PdfFormXObject queryHeader;
        /// <summary>
        /// Initializes a new instance of the PdfScreenAnnotation class.
        /// </summary>
        public PdfScreenAnnotation()
        {
            cosDictionary[PdfNames.Subtype] = PdfNames.Screen;
            annotationType = PdfAnnotationType.Screen;
            //create empty action
            uriPosition = new PdfMovieAction();
            // Every link down to the embedded file is created here, because the movie property
            // setters dereference the full chain without null checks and would throw a
            // NullReferenceException on a fresh annotation otherwise.
            uriPosition.OwnerAnnotation = this;
            uriPosition.Movie = new PdfMediaRendition();
            uriPosition.Movie.Current = new PdfMovieAnnotationInfo();
            uriPosition.Movie.Current.Movie = new PdfMovieInfo();
            uriPosition.Movie.Current.Movie.MoviePayload = new PdfMovieDataInfo();
            uriPosition.Movie.Current.Movie.MoviePayload.EmbeddedFile = new PdfMovieEmbeddedFile();
            cosDictionary[PdfNames.A] = uriPosition.CosAction;
        }

        /// <summary>
        /// Converts COS dictionary to annotation of specific type.
        /// </summary>
        /// <param name="dictionary">Annotation dictionary.</param>
        internal PdfScreenAnnotation(PdfCosDictionary dictionary)
            : base(dictionary, true)
        {
            // A non-dictionary or missing A entry leaves uriPosition null, which turns the movie
            // properties into no-ops.
            PdfCosDictionary actionDictionary = dictionary[PdfNames.A] as PdfCosDictionary;
            if (actionDictionary != null)
            {
                uriPosition = new PdfMovieAction(actionDictionary);
                uriPosition.OwnerAnnotation = this;
            }
            PdfCosDictionary appCharacteristicDictionary = dictionary[PdfNames.MK] as PdfCosDictionary;
            if (appCharacteristicDictionary != null)
            {
                // Only a stream under MK/I is accepted as the placeholder; any other object type
                // is ignored.
                PdfCosStream placeholderStream = appCharacteristicDictionary[PdfNames.I] as PdfCosStream;
                if (placeholderStream != null)
                {
                    queryHeader = new PdfFormXObject(placeholderStream);
                }
            }

            // A non-null appearance here marks the stream as one to keep, so ToggleStream only
            // refreshes its Matrix instead of regenerating it from the placeholder.
            if (appearance != null)
            {
                hasStandardAppearance = false;
            }
        }

        /// <summary>
        /// Gets and sets the text label that should generally be displayed in a title bar for this annotation when it is 
        /// open. 
        /// </summary>
        public string Title
        {
            // Returns an empty string when T is absent.
            get { return cosDictionary.GetText(PdfNames.T, ""); }
            set
            {
                if (value != null)
                {
                    cosDictionary[PdfNames.T] = new PdfCosString(value);
                }
                else
                {
                    // Assigning null clears the title rather than storing an empty string.
                    cosDictionary[PdfNames.T] = null;
                }
            }
        }

        /// <summary>
        /// Gets and sets movie payload data.
        /// </summary>
        public byte[] MoviePayload
        {
            get
            {
                byte[] result = null;
                if (uriPosition != null)
                {
                    // Returns null when there is no action, so callers must handle a missing
                    // payload.
                    result = uriPosition.Movie.Current.Movie.MoviePayload.EmbeddedFile.Payload;
                }
                return result;
            }
            set
            {
                // Null is rejected even when there is no action to store the data in.
                if (value == null)
                {
                    throw new ArgumentNullException("value", "MoviePayload cannot be null.");
                }
                if (uriPosition != null)
                {
                    uriPosition.Movie.Current.Movie.MoviePayload.EmbeddedFile.Payload = value;
                }
            }
        }

        /// <summary>
        /// Gets and sets the movie file into which the specified movie payload data should be written.
        /// </summary>
        public string MovieFile
        {
            get
            {
                string result = "";
                if (uriPosition != null)
                {
                    result = uriPosition.Movie.Current.Movie.MovieFile;
                }
                return result;
            }
            set
            {
                // Both null and empty names raise ArgumentNullException.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value", "MovieFile cannot be null.");
                }
                if (uriPosition != null)
                {
                    // Only the file name part is kept, so "clips/intro.avi" is stored as
                    // "intro.avi" in all three places.
                    string fileName = Path.GetFileName(value);
                    uriPosition.Movie.Current.Movie.MovieFile = fileName;
                    uriPosition.Movie.MovieFile = fileName;
                    uriPosition.Movie.Current.MovieFile = fileName;
                }
            }
        }

        /// <summary>
        /// Gets and sets the MIME type of the data.
        /// </summary>
        public string MimeType
        {
            get
            {
                string result = null;
                if (uriPosition != null)
                {
                    result = uriPosition.Movie.Current.Movie.MoviePayload.EmbeddedFile.MimeType;
                }
                return result;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value", "MimeType cannot be null.");
                }
                if (uriPosition != null)
                {
                    // The MIME type is written both on the current entry and on the embedded file
                    // so the two stay equal.
                    uriPosition.Movie.Current.MimeType = value;
                    uriPosition.Movie.Current.Movie.MoviePayload.EmbeddedFile.MimeType = value;
                }
            }
        }

        /// <summary>
        /// Gets and sets image that should be painted whenever movie cannot be displayed.
        /// </summary>
        public PdfFormXObject Placeholder
        {
            get { return queryHeader; }
            set
            {
                // Assigning the same instance again does nothing, which avoids rebuilding the
                // appearance needlessly.
                if (!object.ReferenceEquals(queryHeader, value))
                {
                    queryHeader = value;
                    if (queryHeader != null)
                    {
                        PdfCosDictionary appCharacteristics = cosDictionary[PdfNames.MK] as PdfCosDictionary;
                        if (appCharacteristics == null)
                        {
                            appCharacteristics = new PdfCosDictionary();
                            cosDictionary[PdfNames.MK] = appCharacteristics;
                        }
                        appCharacteristics[PdfNames.I] = queryHeader.ContentStreamContainer;
                    }
                    else
                    {
                        PdfCosDictionary appCharacteristics = cosDictionary[PdfNames.MK] as PdfCosDictionary;
                        if (appCharacteristics != null)
                        {
                            appCharacteristics[PdfNames.I] = null;
                            if (appCharacteristics.Count == 0)
                            {
                                cosDictionary[PdfNames.MK] = null;
                            }
                        }
                    }
                    // Any placeholder change discards a loaded appearance in favour of a generated
                    // one, which is built right away.
                    hasStandardAppearance = true;
                    ToggleStream(true);
                }
            }
        }

        /// <summary>
        /// Gets and sets whether to show the controller bar.
        /// </summary>
        public bool ShowMoviePlayerUserInterface
        {
            get
            {
                bool result = false;
                if (uriPosition != null)
                {
                    // Reads the Controller flag and returns false when there is no action.
                    result = uriPosition.Movie.Controller;
                }
                return result;
            }

            set
            {
                if (uriPosition != null)
                {
                    uriPosition.Movie.Controller = value;
                }
            }
        }

        /// <summary>
        /// Gets and sets time to cue to before playing the movie.
        /// </summary>
        public double Duration
        {
            get
            {
                // Maps to the movie's StartTime and returns -1 when there is no action.
                double result = -1;
                if (uriPosition != null)
                {
                    result = uriPosition.Movie.StartTime;
                }
                return result;
            }
            set
            {
                if (uriPosition != null)
                {
                    uriPosition.Movie.StartTime = value;
                }
            }
        }

        internal override void ToggleStream(bool createNormal)
        {
            // A generated appearance is built from the placeholder; otherwise the existing stream
            // is kept and only its transform is updated.
            if (hasStandardAppearance)
            {
                if (queryHeader != null)
                {
                    double width = 0;
                    double height = 0;
                    // The size comes from boundingBox, then from VisualRectangle, and stays 0 by 0
                    // when neither is set.
                    if (boundingBox != null)
                    {
                        width = boundingBox.Width;
                        height = boundingBox.Height;
                    }
                    else if (VisualRectangle != null)
                    {
                        width = VisualRectangle.Width;
                        height = VisualRectangle.Height;
                    }
                    PdfAnnotationAppearance app = new PdfAnnotationAppearance(width, height);
                    // The form is stretched over the whole appearance, so a 200 by 100 rectangle
                    // yields a 200 by 100 stream with the placeholder filling it from the origin.
                    app.Graphics.DrawFormXObject(queryHeader, 0, 0, app.Width, app.Height);
                    NormalAppearance = app;
                }
                else
                {
                    // Without a placeholder no normal appearance is produced.
                    NormalAppearance = null;
                }
            }
            else
            {
                // Sets the Matrix entry of the kept appearance stream from GetTransform.
                PdfCosArray matrix = GetTransform();
                appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
            }
        }
    }
}
