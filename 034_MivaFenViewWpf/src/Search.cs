/*
 * Gathers the editing commands for one annotation into a single object. ReferenceHelper copies the
 * text typed in a TextBox into the contents of a markup annotation. MethodAttribute passes the
 * document view to its base class and, in its constructor, creates one command per editing action,
 * all sharing the same annotation. It exposes each command through a settable ICommand property
 * backed by a private field.
 */
using System;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.View.Annotations;
using System.Windows.Controls;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Copies a text box's text into the Contents of the annotation's underlying PDF annotation.
    /// </summary>
    internal class ReferenceHelper : ICommand
    {
        public ReferenceHelper(PdfVisualAnnotation PdfAnnotationTemplateHeader, TextBox urlList)
        {
            this.PdfVisualAnnotationTemplate = PdfAnnotationTemplateHeader;
            this.urlList = urlList;
        }

        TextBox urlList;

        PdfVisualAnnotation PdfVisualAnnotationTemplate;

        #region Implementation of ICommand

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The as-cast yields null for annotations that are not markup annotations, and the
            // command then does nothing; it also does nothing when no TextBox was given.
            PdfMarkupAnnotation markup = PdfVisualAnnotationTemplate.Annotation as PdfMarkupAnnotation;
            if (markup != null)
            {
                if (urlList != null)
                {
                    // The text is read when the command executes, so it reflects whatever the text
                    // box holds at that moment, not at construction.
                    markup.Contents = urlList.Text;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Holds the full set of editing commands for one annotation shown in a document view.
    /// </summary>
    internal class MethodAttribute : AssemblySettings
    {
        /// <summary>
        /// Every command receives the same annotation object, so each one edits that annotation.
        /// The text box goes only to the contents command, and the delete command is also given the
        /// document view.
        /// </summary>
        public MethodAttribute(PdfDocumentView file, PdfVisualAnnotation AnnotationTemplateHeader, TextBox urlList)
            : base(file)
        {
            AnnotationContentsClickCommand = new ReferenceHelper(AnnotationTemplateHeader, urlList);
            AnnotationColorClickCommand = new AssemblyService(AnnotationTemplateHeader);
            AnnotationBorderWidthClickCommand = new ReferenceQueue(AnnotationTemplateHeader);
            AnnotationBorderStyleClickCommand = new PathDesigner(AnnotationTemplateHeader);
            AnnotationOpacityClickCommand = new DriveEditor(AnnotationTemplateHeader);
            AnnotationFileAttachmentIconClickCommand = new DialogOptions(AnnotationTemplateHeader);
            AnnotationFileAttachmentUploadClickCommand = new ControlResolver(AnnotationTemplateHeader);
            AnnotationFileAttachmentDownloadClickCommand = new DialogManager(AnnotationTemplateHeader);
            AnnotationLineSymbolClickCommand = new ClientOptions(AnnotationTemplateHeader);
            AnnotationCloudIntensityClickCommand = new DialogSite(AnnotationTemplateHeader);
            AnnotationRubberStampIconClickCommand = new SymbolDesigner(AnnotationTemplateHeader);
            AnnotationTextIconClickCommand = new ActivatorConverter(AnnotationTemplateHeader);
            AnnotationDeleteClickCommand = new ReferenceSerializer(file, AnnotationTemplateHeader);
        }

        /// <summary>
        /// Each command property has a public setter, so a caller can swap in a different command
        /// after construction; the getter returns the backing field.
        /// </summary>
        public ICommand AnnotationContentsClickCommand
        {
            get
            {
                return contents;
            }
            set
            {
                contents = value;
            }
        }

        public ICommand AnnotationColorClickCommand
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }

        public ICommand AnnotationBorderWidthClickCommand
        {
            get
            {
                return borderwidth;
            }
            set
            {
                borderwidth = value;
            }
        }

        public ICommand AnnotationBorderStyleClickCommand
        {
            get
            {
                return borderstyle;
            }
            set
            {
                borderstyle = value;
            }
        }

        public ICommand AnnotationOpacityClickCommand
        {
            get
            {
                return opacity;
            }
            set
            {
                opacity = value;
            }
        }

        public ICommand AnnotationFileAttachmentIconClickCommand
        {
            get
            {
                return fileattachmenticon;
            }
            set
            {
                fileattachmenticon = value;
            }
        }

        public ICommand AnnotationFileAttachmentUploadClickCommand
        {
            get
            {
                return fileattachmentupload;
            }
            set
            {
                fileattachmentupload = value;
            }
        }

        public ICommand AnnotationFileAttachmentDownloadClickCommand
        {
            get
            {
                return fileattachmentdownload;
            }
            set
            {
                fileattachmentdownload = value;
            }
        }

        public ICommand AnnotationLineSymbolClickCommand
        {
            get
            {
                return linesymbol;
            }
            set
            {
                linesymbol = value;
            }
        }

        public ICommand AnnotationCloudIntensityClickCommand
        {
            get
            {
                return cloudintensity;
            }
            set
            {
                cloudintensity = value;
            }
        }

        public ICommand AnnotationRubberStampIconClickCommand
        {
            get
            {
                return rubberstampicon;
            }
            set
            {
                rubberstampicon = value;
            }
        }

        public ICommand AnnotationTextIconClickCommand
        {
            get
            {
                return texticon;
            }
            set
            {
                texticon = value;
            }
        }

        public ICommand AnnotationDeleteClickCommand
        {
            get
            {
                return delete;
            }
            set
            {
                delete = value;
            }
        }
        #region Commands
        /// <summary>
        /// Backing fields for the command properties above, one per property, each assigned in the
        /// constructor.
        /// </summary>
        ICommand contents;
        ICommand color;
        ICommand borderwidth;
        ICommand borderstyle;
        ICommand opacity;
        ICommand fileattachmenticon;
        ICommand fileattachmentupload;
        ICommand fileattachmentdownload;
        ICommand linesymbol;
        ICommand cloudintensity;
        ICommand rubberstampicon;
        ICommand texticon;
        ICommand delete;


        #endregion
    }
}
