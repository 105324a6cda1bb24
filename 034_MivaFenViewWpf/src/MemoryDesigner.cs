/*
 * Records the points of a press, move and release sequence and turns them into rectangles for
 * annotation tools. ClearQueue sets both the start and latest fields of two point pairs, while
 * DetachReference and UncheckToolbar update only the latest ones. BatchBuildConnection normalizes
 * the second pair into outputToken and assigns it, through OrderClient, as an annotation's
 * VisualRectangle. AttachForm and SearchCondition turn a path appearance's fill and outline into
 * PDF colors, a border and an opacity for subclasses.
 */
using System.Windows.Input;
using MivaFen.Graphics;
using MivaFen.Annotations;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Media;
using MivaFen;

namespace MivaFen.View.Wpf
{
	internal class MemoryDesigner : DriveLoader
	{
		/// <summary>
		/// namesCache and optionsCount hold the start and latest value of the first point argument;
		/// namesID and activeName do the same for the second point argument.
		/// </summary>
		protected Point namesCache, optionsCount, namesID, activeName;
		/// <summary>
		/// categoryLength is written by NavigateQueue and read through ResolveFunction; outputToken
		/// is written by TestBitmap.
		/// </summary>
		protected Rect categoryLength, outputToken;

		internal MemoryDesigner(PdfDocumentView userDataAvailable)
			: base(userDataAvailable)
		{
			categoryLength = new Rect();
			outputToken = new Rect();
		}

        internal Rect ResolveFunction
        {
            get { return categoryLength; }
        }

        internal override void ClearQueue(NodeFactory userDataAvailable, Point userDataInitialized, Point valuesAvailable, MouseButton colorHandle)
        {
            namesCache = userDataInitialized;
            optionsCount = userDataInitialized; 
            namesID = valuesAvailable;
            activeName = valuesAvailable;
            // Stores the node for the drag; no method in this class clears it.
            generatorMap = userDataAvailable;
        }

        internal override void DetachReference(NodeFactory userDataAvailable, Point userDataInitialized, Point valuesAvailable, MouseButton colorHandle)
        {
			optionsCount = userDataInitialized;
			activeName = valuesAvailable;
		}

        internal override void UncheckToolbar(NodeFactory userDataAvailable, Point userDataInitialized, Point valuesAvailable, MouseButton colorHandle)
        {
			optionsCount = userDataInitialized;
			activeName = valuesAvailable;
		}

        protected virtual void BatchBuildConnection(PdfAnnotation userDataAvailable)
        {
            // Recomputes outputToken from the latest points before converting it, so a stale
            // rectangle is never used.
            TestBitmap();
            userDataAvailable.VisualRectangle = OrderClient(outputToken);
        }

        protected void TestBitmap()
        {
            // When the view restricts annotations to the visible page, both points go through
            // CheckIcon and the results are written back, so later reads of namesID and activeName
            // see the adjusted values.
            if (colorPosition.RestrictAnnotationsToVisiblePageArea)
            {
                namesID = CheckIcon(namesID);
                activeName = CheckIcon(activeName);
            }

            outputToken.X = namesID.X;
            double width = activeName.X - namesID.X;
            // A negative extent means the drag went left or up, so the rectangle starts at the
            // smaller coordinate and the sign is flipped; for example, X going from 50 to 20 gives
            // X = 20 and Width = 30.
            if (width < 0)
            {
                outputToken.X = activeName.X;
                width = -width;
            }
            outputToken.Width = width;

            outputToken.Y = namesID.Y;
            double height = activeName.Y - namesID.Y;
            if (height < 0)
            {
                outputToken.Y = activeName.Y;
                height = -height;
            }
            outputToken.Height = height;
        }

        /// <summary>
        /// Applies the same normalization as TestBitmap to two given points, without page clipping,
        /// and writes the result to categoryLength; (5,40) and (25,10) give X = 5, Y = 10, Width =
        /// 20 and Height = 30.
        /// </summary>
        protected void NavigateQueue(Point userDataAvailable, Point userDataInitialized)
        {
            categoryLength.X = userDataAvailable.X;
            double width = userDataInitialized.X - userDataAvailable.X;
            if (width < 0)
            {
                categoryLength.X = userDataInitialized.X;
                width = -width;
            }
            categoryLength.Width = width;

            categoryLength.Y = userDataAvailable.Y;
            double height = userDataInitialized.Y - userDataAvailable.Y;
            if (height < 0)
            {
                categoryLength.Y = userDataInitialized.Y;
                height = -height;
            }
            categoryLength.Height = height;
        }

        /// <summary>
        /// Returns null with opacity 1 when there is no outline pen or its brush is not a
        /// SolidColorBrush; otherwise it returns a border with the pen's RGB and thickness, and an
        /// opacity taken from the brush alpha.
        /// </summary>
        protected PdfAnnotationBorder SearchCondition(PathVisualAppearance userDataAvailable, out double userDataInitialized)
        {
            PdfAnnotationBorder pdfBorder = null;
            double opacity = 1;

            Pen pen = userDataAvailable.Outline;
            if (pen != null)
            {
                SolidColorBrush strokeBrush = pen.Brush as SolidColorBrush;
                if (strokeBrush != null)
                {
                    pdfBorder = new PdfAnnotationBorder();
                    pdfBorder.Color = new PdfRgbColor(strokeBrush.Color.R, strokeBrush.Color.G, strokeBrush.Color.B);
                    pdfBorder.Width = pen.Thickness;

                    // A dash style with dash entries marks the border as dashed.
                    if (pen.DashStyle != null && pen.DashStyle.Dashes.Count > 0)
                    {
                        pdfBorder.Style = PdfAnnotationBorderStyle.Dashed;
                    }

                    // The dash pattern is assigned whether or not the style was set to Dashed.
                    pdfBorder.DashPattern = PathVisualAppearance.BatchBuild(pen);
                    opacity = strokeBrush.Color.A / 255.0;
                }
            }

            userDataInitialized = opacity;
            return pdfBorder;
        }

		protected PdfColor AttachForm(PathVisualAppearance userDataAvailable, out double userDataInitialized)
		{
			PdfColor pdfColor = null;
			double opacity = 1;

			SolidColorBrush fillBrush = userDataAvailable.Fill;
			if (fillBrush != null)
			{
				pdfColor = new PdfRgbColor(fillBrush.Color.R, fillBrush.Color.G, fillBrush.Color.B);
				// Opacity is computed only for alpha below 255, so opaque fills keep 1; alpha 64
				// gives about 0.251. A null fill yields a null color and opacity 1.
				if (fillBrush.Color.A < byte.MaxValue)
				{
					opacity = fillBrush.Color.A / 255.0;
				}
			}

			userDataInitialized = opacity;
			return pdfColor;
		}

        /// <summary>
        /// Appends the shape as the last child of QuoteComponent.
        /// </summary>
        protected void SelectStub(Shape userDataAvailable)
        {
            var result = QuoteComponent.Children.Add(userDataAvailable);
        }

        protected void CloseSolution(Shape userDataAvailable)
        {
            // Removes by position rather than by the passed shape, so it undoes SelectStub only if
            // no child was added in between.
            QuoteComponent.Children.RemoveAt(QuoteComponent.Children.Count - 1);
        }
	}
}
