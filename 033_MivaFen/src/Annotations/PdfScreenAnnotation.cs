using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents Screen annotation which displays MOV, SWF or media content supported by a standalone media player.
    /// Media plays in the area defined by annotation rectangle.
    /// </summary>
    public class PdfScreenAnnotation : PdfAnnotation
    {
        Uwp.DeploymentLoader mediaAction;

        PdfFormXObject placeholderForm;

        /// <summary>
        /// Initializes new instance of PdfScreenAnnotation class.
        /// </summary>
        public PdfScreenAnnotation()
        {
            // The subtype entry marks the dictionary as a Screen annotation; it is written before
            // the action so a fresh instance is always typed.
            UpdateQueue[PdfNames.Subtype] = PdfNames.Screen;
            annotationType = PdfAnnotationType.Screen;

            // A new annotation builds the whole nested media chain up front, so the MoviePayload,
            // MovieFile and MimeType setters can walk it without null checks.
            mediaAction = new Uwp.DeploymentLoader();
            // The action keeps a back reference to this annotation.
            mediaAction.ClearStub = this;
            mediaAction.RemoveProject = new Uwp.BookmarkInfo();
            mediaAction.RemoveProject.CloseConnection = new Uwp.DirectoryOptions();
            mediaAction.RemoveProject.CloseConnection.HideRegistry = new Uwp.ActivityStack();
            mediaAction.RemoveProject.CloseConnection.HideRegistry.HideRegistry = new Uwp.OutlineProvider();
            mediaAction.RemoveProject.CloseConnection.HideRegistry.HideRegistry.ToggleView = new Uwp.EditorDesigner();

            // The action dictionary is attached under /A, so changes made through mediaAction
            // later show up in the saved annotation.
            UpdateQueue[PdfNames.A] = mediaAction.CosAction;
        }

        /// <summary>
        /// Initializes new instance of PdfScreenAnnotation class.
        /// </summary>
        internal PdfScreenAnnotation(PdfCosDictionary dictionary)
           : base(dictionary, true)
        {
            var action = dictionary[PdfNames.A] as PdfCosDictionary;

            // A loaded annotation without an /A dictionary leaves mediaAction null; every media
            // property then falls back to its default on get and ignores the value on set.
            if (action != null)
            {
                mediaAction = new Uwp.DeploymentLoader(action);
                mediaAction.ClearStub = this;
            }

            var mk = dictionary[PdfNames.MK] as PdfCosDictionary;

            // A placeholder is only taken from an /I stream inside /MK; any other /MK content is
            // left as it is.
            if (mk != null)
            {
                var stm = mk[PdfNames.I] as PdfCosStream;

                if (stm != null)
                {
                    placeholderForm = new PdfFormXObject(stm);
                }
            }

            // An appearance already present in the file is kept, so CleanContext only updates its
            // matrix instead of redrawing it.
            if (appearance != null)
            {
                hasStandardAppearance = false;
            }
        }

        /// <summary>
        /// Gets or sets annotation title.
        /// </summary>
        public string Title
        {
            get
            {
                // A missing /T entry reads back as an empty string, not null.
                return UpdateQueue.JoinForm("/T", "");
            }
            set
            {
                if (value != null)
                {
                    string stringValue = value;
                    UpdateQueue[PdfNames.T] = new PdfCosString(stringValue);
                }
                else
                {
                    // Assigning null removes the /T entry instead of storing an empty string.
                    UpdateQueue[PdfNames.T] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets raw movie data, used for MovieFile player annotation.
        /// </summary>
        public byte[] MoviePayload
        {
            get
            {
                byte[] result = null;

                if (mediaAction != null)
                {
                    result = mediaAction.RemoveProject.CloseConnection.HideRegistry.HideRegistry.ToggleView.EnableClient;
                }

                return result;
            }
            set
            {
                if (value == null)
                {
                    // Null is rejected even when mediaAction is null and the value would be
                    // dropped anyway.
                    throw new ArgumentNullException("MoviePayload", "MoviePayload cannot be null.");
                }

                if (mediaAction != null)
                {
                    mediaAction.RemoveProject.CloseConnection.HideRegistry.HideRegistry.ToggleView.EnableClient = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets movie file for MoviePayload property.
        /// </summary>
        public string MovieFile
        {
            get
            {
                // An empty string, not null, is returned when there is no media action.
                string result = "";

                if (mediaAction != null)
                {
                    result = mediaAction.RemoveProject.CloseConnection.HideRegistry.ToggleView;
                }

                return result;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("MovieFile", "MovieFile cannot be null or empty.");
                }

                if (mediaAction != null)
                {
                    // Only the file name is stored, so a directory part is dropped:
                    // "C:\\clips\\a.mov" is stored as "a.mov".
                    string file = System.IO.Path.GetFileName(value);
                    // The same name is written at three levels of the action chain, and the getter
                    // reads only the first of them, so all three must be set together.
                    mediaAction.RemoveProject.CloseConnection.HideRegistry.ToggleView = file;
                    mediaAction.RemoveProject.ToggleView = file;
                    mediaAction.RemoveProject.CloseConnection.ToggleView = file;
                }
            }
        }

        /// <summary>
        /// Gets or sets file mime type, used with MoviePayload.
        /// </summary>
        public string MimeType
        {
            get
            {
                // Unlike MovieFile, this getter returns null when there is no media action.
                string result = null;

                if (mediaAction != null)
                {
                    result = mediaAction.RemoveProject.CloseConnection.HideRegistry.HideRegistry.ToggleView.ToggleView;
                }

                return result;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("MimeType", "MimeType cannot be null or empty.");
                }

                if (mediaAction != null)
                {
                    // The type is written in two places in the chain; the getter reads only the
                    // deeper one.
                    mediaAction.RemoveProject.CloseConnection.CloseConnection = value;
                    mediaAction.RemoveProject.CloseConnection.HideRegistry.HideRegistry.ToggleView.ToggleView = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets placeholder form object which is displayed while playing media content.
        /// </summary>
        public PdfFormXObject Placeholder
        {
            get
            {
                return placeholderForm;
            }
            set
            {
                // Assigning the same form again does nothing, so the appearance is not rebuilt.
                if (placeholderForm != value)
                {
                    placeholderForm = value;

                    if (placeholderForm != null)
                    {
                        var mk = UpdateQueue[PdfNames.MK] as PdfCosDictionary;

                        if (mk == null)
                        {
                            mk = new PdfCosDictionary();
                            UpdateQueue[PdfNames.MK] = mk;
                        }

                        // The form's content stream is stored as the /I entry of /MK, which is
                        // where the loading constructor looks for it.
                        mk[PdfNames.I] = placeholderForm.ContentStreamContainer;
                    }
                    else
                    {
                        var mk = UpdateQueue[PdfNames.MK] as PdfCosDictionary;

                        if (mk != null)
                        {
                            mk[PdfNames.I] = null;

                            // An /MK dictionary left empty after /I is removed is dropped
                            // completely.
                            if (mk.Count == 0)
                            {
                                UpdateQueue[PdfNames.MK] = null;
                            }
                        }
                    }

                    // Changing the placeholder switches back to the generated appearance,
                    // replacing any appearance loaded from the file.
                    hasStandardAppearance = true;
                    CleanContext(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether media player user interface should be displayed while playing content.
        /// </summary>
        public bool ShowMoviePlayerUserInterface
        {
            get
            {
                bool result = false;

                if (mediaAction != null)
                {
                    result = mediaAction.RemoveProject.HideRegistry;
                }

                return result;
            }
            set
            {
                if (mediaAction != null)
                {
                    mediaAction.RemoveProject.HideRegistry = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets duration, in seconds, for play repeat.
        /// Default value -1.0 means content will play once.
        /// 0.0 means content will play repeatedly while Screen annotation is visible.
        /// Any other value means content will play repeatedly for this number of seconds.
        /// If the duration of the play request is longer than the duration of the part of document that Screen annotation
        /// is visible then FALSE is returned for the play() method.
        /// </summary>
        public double Duration
        {
            get
            {
                // Returned when there is no media action; -1.0 means play once, as the summary
                // describes.
                double result = -1.0;

                if (mediaAction != null)
                {
                    result = mediaAction.RemoveProject.RebuildActivity;
                }

                return result;
            }
            set
            {
                if (mediaAction != null)
                {
                    mediaAction.RemoveProject.RebuildActivity = value;
                }
            }
        }
        /// <summary>
        /// Rebuilds the appearance: with the standard appearance it draws the placeholder scaled to
        /// the annotation size, otherwise it only refreshes the matrix of the existing appearance.
        /// </summary>
        internal override void CleanContext(bool settings)
        {
            if (hasStandardAppearance)
            {
                if (placeholderForm != null)
                {
                    double width = 0;
                    double height = 0;

                    // AllocateView takes priority over VisualRectangle; if both are null the
                    // appearance is 0 by 0.
                    if (AllocateView != null)
                    {
                        width = AllocateView.Width;
                        height = AllocateView.Height;
                    }
                    else if (VisualRectangle != null)
                    {
                        width = VisualRectangle.Width;
                        height = VisualRectangle.Height;
                    }

                    var app = new PdfAnnotationAppearance(width, height);

                    // The form is stretched to fill the whole appearance box, so its aspect ratio
                    // can change.
                    app.Graphics.DrawFormXObject(placeholderForm, 0, 0, app.Width, app.Height);

                    NormalAppearance = app;
                }
                else
                {
                    // Without a placeholder the standard appearance is removed, not left blank.
                    NormalAppearance = null;
                }
            }
            else
            {
                // This branch is reached only after the loading constructor found an appearance,
                // so appearance is not null here.
                PdfCosArray matrix = ExitAssistant();
                appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
            }
        }
    }
}
