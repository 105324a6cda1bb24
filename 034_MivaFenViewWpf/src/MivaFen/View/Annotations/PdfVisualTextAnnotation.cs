/*
 * Wraps a text annotation, exposing state, icon, colours and location. IconName, InteriorColor and
 * OutlineColor raise AnnotationsChanged, IconName only when the value differs; State and
 * RebuildOptions write the model without raising a change. Location is stored by assigning the
 * inherited VisualRectangle a fixed 20 by 20 rectangle at the given point, so any notification
 * comes from that property.
 */
using System;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.View.Wpf;
namespace MivaFen.View.Annotations
{
    public class PdfVisualTextAnnotation : PdfVisualMarkupAnnotation
    {
        /// <summary>
        /// Internal string constants; nothing in this class reads them.
        /// </summary>
        internal const string sessionDisposed = "Marked";
        internal const string logCollection = "Review";
        private PdfTextAnnotation textAnnotation;

        public PdfVisualTextAnnotation(PdfTextAnnotation annotation) : base(annotation)
        {
            textAnnotation = annotation;
            requiresUpdatedAppearanceOnSizeChange = true;
        }

        public PdfTextAnnotationState State
        {
            get
            {
                return textAnnotation.State;
            }
            set
            {
                textAnnotation.State = value;
            }
        }

        internal string RebuildOptions
        {
            get
            {
                // Reads the StateModel entry of the raw dictionary as a string, falling back to an
                // empty string when it is absent.
                return textAnnotation.CosDictionary.GetKeyValueAsString(PdfNames.StateModel, "");
            }
            set
            {
                // Always writes a new PdfCosString, replacing whatever object was stored under
                // StateModel.
                textAnnotation.CosDictionary[PdfNames.StateModel] = new PdfCosString(value);
            }
        }

        public string IconName
        {
            get
            {
                return textAnnotation.IconName;
            }
            set
            {
                if (value != IconName)
                {
                    textAnnotation.IconName = value;
                    RaiseChange(DocumentChangeType.AnnotationsChanged, null);
                }
            }
        }

        public PdfColor InteriorColor
        {
            get
            {
                return textAnnotation.InteriorColor;
            }
            set
            {
                textAnnotation.InteriorColor = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        public PdfColor OutlineColor
        {
            get
            {
                return textAnnotation.OutlineColor;
            }
            set
            {
                textAnnotation.OutlineColor = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        public PdfPoint Location
        {
            get
            {
                return textAnnotation.Location;
            }
            set
            {
                // A null point throws ArgumentNullException, with the parameter name taken from
                // DockingPaneScope.BatchBuildMethod.
                if (null == value)
                {
                    throw new ArgumentNullException(DockingPaneScope.BatchBuildMethod(10263));
                }
                // Only the point's X and Y are used; for example, a point at (100, 200) yields a
                // rectangle built from 100, 200, 20.0 and 20.0.
                VisualRectangle = new PdfVisualRectangle(value.X, value.Y, 20.0, 20.0);
            }
        }
    }
}
