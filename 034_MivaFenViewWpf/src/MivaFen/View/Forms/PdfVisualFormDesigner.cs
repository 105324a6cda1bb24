using MivaFen.View.Wpf;
using MivaFen.Graphics.Text;
using MivaFen.Forms;
using MivaFen.Annotations;
using MivaFen.Actions;
using System.IO.Compression;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media.Animation;

using Microsoft.Win32;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Provides methods for designing PDF visual elements.
    /// </summary>
    public class PdfVisualFormDesigner
    {
        /// <summary>
        /// Every action on this class is passed to this handler.
        /// </summary>
        private AnnotationEditAssistant vm;

        internal PdfVisualFormDesigner(AnnotationEditAssistant vm)
        {
            this.vm = vm;
        }

        /// <summary>
        /// Aligns the left edge of the selected <see cref="PdfVisualField"/> objects with the left edge of the active <see cref="PdfVisualField"/>.
        /// </summary>
        public void AlignLeft()
        {
            // With no active field nothing happens, because there is no edge to align to.
            if (vm.ActiveAnnotation != null)
            {
                this.AlignLeft(vm.ActiveAnnotation.VisualAnnotation.VisualRectangle.Left);
            }
        }

        /// <summary>
        /// Aligns the left edge of the selected <see cref="PdfVisualField"/> objects with the specified left position.
        /// </summary>
        /// <param name="left">The position to align to.</param>
        public void AlignLeft(double left)
        {
            vm.AlignLeft(left);
        }

        /// <summary>
        /// Aligns the horizontal center of the selected <see cref="PdfVisualField"/> objects with the horizontal center of the active <see cref="PdfVisualField"/>.
        /// </summary>
        public void AlignCenter()
        {
            if (vm.ActiveAnnotation != null)
            {
                // The centre is Left plus half the Width; Left 100 and Width 40 give 120.
                this.AlignCenter(vm.ActiveAnnotation.VisualAnnotation.VisualRectangle.Left + vm.ActiveAnnotation.VisualAnnotation.VisualRectangle.Width / 2);
            }
        }

        /// <summary>
        /// Aligns the horizontal center of the selected <see cref="PdfVisualField"/> objects with the specified position.
        /// </summary>
        /// <param name="center">The position to align to.</param>
        public void AlignCenter(double center)
        {
            vm.AlignCenter(center);
        }

        /// <summary>
        /// Aligns the right edge of the selected <see cref="PdfVisualField"/> objects with the right edge of the active <see cref="PdfVisualField"/>.
        /// </summary>
        public void AlignRight()
        {
            if (vm.ActiveAnnotation != null)
            {
                // The right edge is Left plus Width; Left 100 and Width 40 give 140.
                this.AlignRight(vm.ActiveAnnotation.VisualAnnotation.VisualRectangle.Left + vm.ActiveAnnotation.VisualAnnotation.VisualRectangle.Width);
            }
        }

        /// <summary>
        /// Aligns the right edge of the selected <see cref="PdfVisualField"/> objects with the specified position.
        /// </summary>
        /// <param name="right">The position to align to.</param>
        public void AlignRight(double right)
        {
            vm.AlignRight(right);
        }

        /// <summary>
        /// Aligns the top edge of the selected <see cref="PdfVisualField"/> objects with the top edge of the active <see cref="PdfVisualField"/>.
        /// </summary>
        public void AlignTop()
        {
            if (vm.ActiveAnnotation != null)
            {
                this.AlignTop(vm.ActiveAnnotation.VisualAnnotation.VisualRectangle.Top);
            }
        }

        /// <summary>
        /// Aligns the top edge of the selected <see cref="PdfVisualField"/> objects with the specified position.
        /// </summary>
        /// <param name="top">The position to align to.</param>
        public void AlignTop(double top)
        {
            vm.AlignTop(top);
        }

        /// <summary>
        /// Aligns the vertical middle of the selected <see cref="PdfVisualField"/> objects with the vertical middle of the active <see cref="PdfVisualField"/>.
        /// </summary>
        public void AlignMiddle()
        {
            if (vm.ActiveAnnotation != null)
            {
                // The middle is Top plus half the Height; Top 50 and Height 20 give 60.
                this.AlignMiddle(vm.ActiveAnnotation.VisualAnnotation.VisualRectangle.Top + vm.ActiveAnnotation.VisualAnnotation.VisualRectangle.Height / 2);
            }
        }

        /// <summary>
        /// Aligns the vertical middle of the selected <see cref="PdfVisualField"/> objects with the specified position.
        /// </summary>
        /// <param name="middle">The position to align to.</param>
        public void AlignMiddle(double middle)
        {
            vm.AlignMiddle(middle);
        }

        /// <summary>
        /// Aligns the bottom edge of the selected <see cref="PdfVisualField"/> objects with the bottom edge of the active <see cref="PdfVisualField"/>.
        /// </summary>
        public void AlignBottom()
        {
            if (vm.ActiveAnnotation != null)
            {
                // The bottom edge is Top plus Height; Top 50 and Height 20 give 70.
                this.AlignBottom(vm.ActiveAnnotation.VisualAnnotation.VisualRectangle.Top + vm.ActiveAnnotation.VisualAnnotation.VisualRectangle.Height);
            }
        }

        /// <summary>
        /// Aligns the bottom edge of the selected <see cref="PdfVisualField"/> objects with the specified position.
        /// </summary>
        /// <param name="bottom">The position to align to.</param>
        public void AlignBottom(double bottom)
        {
            vm.AlignBottom(bottom);
        }

        /// <summary>
        /// Centers the horizontal middle of each <see cref="PdfVisualField"/> in the selection onto the horizontal middle of the form.
        /// </summary>
        public void CenterHorizontally()
        {
            vm.CenterHorizontally();
        }

        /// <summary>
        /// Centers the vertical middle of each <see cref="PdfVisualField"/> in the selection onto the vertical middle of the form.
        /// </summary>
        public void CenterVertically()
        {
            vm.CenterVertically();
        }

        /// <summary>
        /// Centers the horizontal and vertical middles of each <see cref="PdfVisualField"/> in the selection onto the horizontal and vertical middle of the form.
        /// </summary>
        public void CenterHorizontallyAndVertically()
        {
            vm.CenterHorizontallyAndVertically();
        }

        /// <summary>
        /// Spaces out the selected <see cref="PdfVisualField"/> objects equally along their horizontal axis, keeping the bounds of the leftmost and rightmost <see cref="PdfVisualField"/> objects.
        /// </summary>
        public void SpaceEquallyOnHorizontal()
        {
            vm.SpaceEquallyOnHorizontal();
        }

        /// <summary>
        /// Spaces out the selected <see cref="PdfVisualField"/> objects equally along their vertical axis, keeping the bounds of the topmost and bottommost <see cref="PdfVisualField"/> objects.
        /// </summary>
        public void SpaceEquallyOnVertical()
        {
            vm.SpaceEquallyOnVertical();
        }

        /// <summary>
        /// Matches the heights of the selected <see cref="PdfVisualField"/> objects to the active <see cref="PdfVisualField"/>.
        /// </summary>
        public void MatchHeight()
        {
            // With no active field nothing happens; the overload that takes a value works without
            // one.
            if (vm.ActiveAnnotation != null)
            {
                this.MatchHeight(vm.ActiveAnnotation.VisualAnnotation.VisualRectangle.Height);
            }
        }

        /// <summary>
        /// Matches the heights of the selected <see cref="PdfVisualField"/> objects to the specified height.
        /// </summary>
        /// <param name="height">The height to match.</param>
        public void MatchHeight(double height)
        {
            vm.MatchHeight(height);
        }

        /// <summary>
        /// Matches the widths of the selected <see cref="PdfVisualField"/> objects to the active <see cref="PdfVisualField"/>.
        /// </summary>
        public void MatchWidth()
        {
            if (vm.ActiveAnnotation != null)
            {
                this.MatchWidth(vm.ActiveAnnotation.VisualAnnotation.VisualRectangle.Width);
            }
        }

        /// <summary>
        /// Matches the widths of the selected <see cref="PdfVisualField"/> objects to the specified width.
        /// </summary>
        /// <param name="width">The width to match.</param>
        public void MatchWidth(double width)
        {
            vm.MatchWidth(width);
        }

        /// <summary>
        /// Matches the widths and heights of the selected <see cref="PdfVisualField"/> objects to the active <see cref="PdfVisualField"/>.
        /// </summary>
        public void MatchWidthAndHeight()
        {
            if (vm.ActiveAnnotation != null)
            {
                // Width and height both come from the same active rectangle.
                this.MatchWidthAndHeight(vm.ActiveAnnotation.VisualAnnotation.VisualRectangle.Width, vm.ActiveAnnotation.VisualAnnotation.VisualRectangle.Height);
            }
        }

        /// <summary>
        /// Matches the widths and heights of the selected <see cref="PdfVisualField"/> objects to the specified width and height.
        /// </summary>
        /// <param name="width">The width to match.</param>
        /// <param name="height">The height to match.</param>
        public void MatchWidthAndHeight(double width, double height)
        {
            vm.MatchWidthAndHeight(width, height);
        }
    }
}
