/*
 * Lets the user drag out a rectangle for a new rubber stamp annotation, previewing it on the view.
 * The left press (ChangeMenu) records the anchor corner and the page mapping. Each move
 * (ClosePartition) updates the opposite corner and repaints the union of the old and new
 * rectangles. The release (ClearTemplate) erases the preview and creates a
 * PdfRubberStampAnnotation from the last dragged rectangle, converted through
 * colorInstance.FormatPath; all geometry is in whole pixels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
    internal class StreamAttribute : StubFactory
    {
        #region Fields

        /// <summary>
        /// True from an accepted left press until the release; moves and CloneReference do nothing
        /// while it is false.
        /// </summary>
        bool FindUser = false;
        Point Place;
        Point ElementMain;
        /// <summary>
        /// Rectangle as last painted; after the final repaint it holds exactly the dragged
        /// rectangle used for the stamp.
        /// </summary>
        Rectangle ModLeft;
        PathVisualAppearance Modifiers;

        #endregion Fields

        #region Constructors

        internal StreamAttribute(PdfDocumentView displayElement)
            : base(displayElement)
        {
            ModLeft = Rectangle.Empty;
            Modifiers = displayElement.DefaultRubberStampAnnotationAppearance;
        }

        #endregion Constructors

        #region Internal methods

        internal override bool RegisterResource(Point inquiry, MouseButtons select)
        {
            if (select == MouseButtons.Left)
            {
                // With the left button, true only while both corners coincide, i.e. before any
                // drag. Any other button gives true.
                return (Place.X == ElementMain.X && Place.Y == ElementMain.Y);
            }

            return true;
        }

        internal override void ChangeMenu(RegistryCollection windowScaler, Point inquiry, MouseButtons select)
        {
            if (select == MouseButtons.Left)
            {
                if (windowScaler != null)
                {
                    FindUser = true;
                    Place = inquiry;
                    ElementMain = inquiry;
                    colorInstance = windowScaler;
                }
            }
        }

        internal override void ClosePartition(RegistryCollection windowScaler, Point inquiry, MouseButtons select)
        {
            if (FindUser)
            {
                if (wrapperMap.RestrictAnnotationsToVisiblePageArea)
                {
                    inquiry = UnregisterConfig(inquiry);
                }
                UncheckOptions(windowScaler, inquiry, true);
            }
        }

        internal override void ClearTemplate(RegistryCollection windowScaler, Point inquiry, MouseButtons select)
        {
            if (FindUser)
            {
                FindUser = false;

                if (wrapperMap.RestrictAnnotationsToVisiblePageArea)
                {
                    inquiry = UnregisterConfig(inquiry);
                }

                // whole=false erases the preview. It also leaves ModLeft set to the normalized
                // final rectangle read on the next line.
                UncheckOptions(colorInstance, inquiry, false);

                PdfRubberStampAnnotation stp = new PdfRubberStampAnnotation();

                stp.VisualRectangle = colorInstance.FormatPath(ModLeft);

                stp.StampName = stp.StampName;

                SolidBrush Consumers = Modifiers.Fill;
                if (Consumers != null)
                {
                    // Only the fill's alpha is used: alpha 51 gives opacity 0.2.
                    stp.Opacity = (double)Consumers.Color.A / (double)255;
                }

                CloneTextFile(stp);
            }
        }

        private void UncheckOptions(RegistryCollection windowScaler, Point inquiry, bool whole)
        {
            ElementMain = inquiry;

            // Normalizes the two corners: anchor (40,10) and cursor (20,30) give x 20, y 10, width
            // 20, height 20.
            int XmfMulti = Place.X;
            int widthOne = ElementMain.X - Place.X;
            if (widthOne < 0)
            {
                XmfMulti = ElementMain.X;
                widthOne = -widthOne;
            }
            int granularityZ = Place.Y;
            int heightT = ElementMain.Y - Place.Y;
            if (heightT < 0)
            {
                granularityZ = ElementMain.Y;
                heightT = -heightT;
            }
            Rectangle touched = new Rectangle(XmfMulti, granularityZ, widthOne, heightT);

            // IsEmpty holds only for an all-zero rectangle, as before the first repaint.
            if (!ModLeft.IsEmpty)
            {
                if (!ModLeft.Contains(touched))
                {
                    ModLeft = Rectangle.Union(ModLeft, touched);
                }
            }
            else
            {
                ModLeft = touched;
            }

            int trevOffset = 0;

            if (Modifiers.Outline != null)
            {
                // Width 1 gives (int)6.5 = 6 pixels of padding on every side.
                trevOffset = (int)(Modifiers.Outline.Width + 5.5);
            }

            // Math.Max keeps the bitmap at least one pixel when the rectangle has no size and
            // there is no outline.
            using (Bitmap spel = new Bitmap(Math.Max(1, ModLeft.Width + 2 * trevOffset), Math.Max(1, ModLeft.Height + 2 * trevOffset), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics paddingZoom = System.Drawing.Graphics.FromImage(spel))
                {
                    // Moves the padded rectangle's top-left to the bitmap origin, matching the
                    // blit position below.
                    paddingZoom.TranslateTransform(-ModLeft.X + trevOffset, -ModLeft.Y + trevOffset);
                    wrapperMap.ChangeGroup(paddingZoom, new Rectangle(ModLeft.X - trevOffset, ModLeft.Y - trevOffset, ModLeft.Width + 2 * trevOffset, ModLeft.Height + 2 * trevOffset), false, null);

                    if (whole)
                    {
                        CloneReference(paddingZoom);
                    }
                }

                using (System.Drawing.Graphics mergeXml = wrapperMap.CreateGraphics())
                {
                    mergeXml.DrawImageUnscaled(spel, ModLeft.X - trevOffset, ModLeft.Y - trevOffset);
                }
            }

            // Keeps only the current rectangle for the next union.
            ModLeft.X = XmfMulti;
            ModLeft.Y = granularityZ;
            ModLeft.Width = widthOne;
            ModLeft.Height = heightT;
        }

        internal override void CloneReference(System.Drawing.Graphics hook)
        {
            if (FindUser)
            {
                // Recomputed from the two corners, because when called from UncheckOptions,
                // ModLeft still holds the union with the previous rectangle.
                int XmfMulti = Place.X;
                int widthOne = ElementMain.X - Place.X;
                if (widthOne < 0)
                {
                    XmfMulti = ElementMain.X;
                    widthOne = -widthOne;
                }
                int granularityZ = Place.Y;
                int heightT = ElementMain.Y - Place.Y;
                if (heightT < 0)
                {
                    granularityZ = ElementMain.Y;
                    heightT = -heightT;
                }

                // The current rectangle is drawn with the stamp appearance through the view's
                // LoadProcess(0).
                wrapperMap.LoadProcess(0).TestToolbar(hook, new Rectangle(XmfMulti, granularityZ, widthOne, heightT), Modifiers);
            }
        }

        #endregion Internal methods
    }
}
