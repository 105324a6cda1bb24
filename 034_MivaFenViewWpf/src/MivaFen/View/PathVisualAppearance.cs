/*
 * Describes how a path is drawn, as an outline pen and a fill brush. It also turns a WPF pen's
 * dash style into an array of absolute dash and gap lengths scaled by the pen's thickness.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel.Design.Serialization;
using MivaFen.View.Wpf;
using System.ComponentModel;
using System.Windows.Markup;

namespace MivaFen.View
{
    public class PathVisualAppearance
    {
        private Pen m_Outline;
        private SolidColorBrush m_Fill;

        /// <summary>
        /// The default outline is a dark gray dashed pen 2 units thick. The fill stays null.
        /// </summary>
        public PathVisualAppearance()
        {
            m_Outline = new Pen(new SolidColorBrush(Colors.DarkGray), 2.0f);
            m_Outline.DashStyle = DashStyles.Dash;
        }

        /// <summary>
        /// Stores the given pen and brush references exactly as passed, nulls included.
        /// </summary>
        public PathVisualAppearance(Pen outline, SolidColorBrush fill)
        {
            m_Outline = outline;
            m_Fill = fill;
        }

        [DefaultValue(typeof(Pen), null)]
        [NotifyParentProperty(true)]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public Pen Outline
        {
            get { return m_Outline; }
            set { m_Outline = value; }
        }

        [DefaultValue(typeof(SolidColorBrush), null)]
        [NotifyParentProperty(true)]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public SolidColorBrush Fill
        {
            get { return m_Fill; }
            set { m_Fill = value; }
        }

        /// <summary>
        /// Reads DashStyle and Thickness without a null check on the pen, so a null pen throws.
        /// Each named style is compared against the matching DashStyles instance, and its lengths
        /// are written as multiples of the thickness. For example, Dash at thickness 2 gives {6,
        /// 6}, and DashDot at thickness 2 gives {6, 2, 2, 2}.
        /// </summary>
        internal static double[] GetDashPattern(Pen pen)
        {
            double[] dashArray = null;
            if (pen.DashStyle == DashStyles.Dash)
            {
                dashArray = new double[] { pen.Thickness * 3, pen.Thickness * 3 };
            }
            else if (pen.DashStyle == DashStyles.Dot)
            {
                dashArray = new double[] { pen.Thickness, pen.Thickness };
            }
            else if (pen.DashStyle == DashStyles.DashDot)
            {
                dashArray = new double[] { pen.Thickness * 3, pen.Thickness, pen.Thickness, pen.Thickness };
            }
            else if (pen.DashStyle == DashStyles.DashDotDot)
            {
                dashArray = new double[] { pen.Thickness * 3, pen.Thickness, pen.Thickness, pen.Thickness, pen.Thickness, pen.Thickness };
            }
            else if (pen.DashStyle != null)
            {
                dashArray = new double[pen.DashStyle.Dashes.Count];
                for (int i = 0; i < dashArray.Length; i++)
                {
                    dashArray[i] = pen.DashStyle.Dashes[i] * pen.Thickness;
                }
            }

            // The result is null only when the pen has no DashStyle.
            return dashArray;
        }
    }
}
