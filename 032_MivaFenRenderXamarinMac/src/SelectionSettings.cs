/*
 * Turns a run of destination pixels into 24.8 fixed-point source coordinates through
 * m_coordTransform. ReplaceDockingPane maps the run's start and the point d pixels to its right,
 * scales both by 256 and gives each axis a MethodManager built from start, end and d. ToggleNode
 * reads the current X and Y, and the static DeleteProcess replaces both MethodManagers with
 * MethodManager.ToggleNode results. The samplers call ReplaceDockingPane once per run, then
 * ToggleNode and DeleteProcess once per pixel.
 */
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
        internal class SelectionSettings
        {
                private const int m_coordBits = 8;
                /// <summary>
                /// 256 units per source pixel, so the low 8 bits hold the fraction.
                /// </summary>
                private const int m_coordScale = 1 << m_coordBits;

                private PdfMatrix m_coordTransform;

                private MethodManager m_xNext;
                private MethodManager m_yNext;

                // Summary:
                //     Initializes a new instance of the selectionSettings class.
                internal SelectionSettings(PdfMatrix coordTransform)
                {
                        m_coordTransform = coordTransform;
                }

                /// <summary>
                /// Creates the settings and starts a run in one step.
                /// </summary>
                private SelectionSettings(PdfMatrix coordTransform, double state, double angle, int d)
                                : this(coordTransform)
                {
                        ReplaceDockingPane(state, angle, d);
                }

                internal PdfMatrix RemoveEditor { get { return m_coordTransform; } }

                internal void ReplaceDockingPane(double state, double angle, int d)
                {
                        double u0 = state;
                        double v0 = angle;

                        this.m_coordTransform.TransformPoint(ref u0, ref v0);

                        // Adding 0.5 before the cast rounds non-negative values to nearest: 3.3
                        // becomes 844.8 + 0.5 = 845.3, then 845.
                        int ui = (int)(u0 * m_coordScale + 0.5);
                        int vi = (int)(v0 * m_coordScale + 0.5);

                        u0 = state + d;
                        v0 = angle;

                        this.m_coordTransform.TransformPoint(ref u0, ref v0);

                        int u1 = (int)(u0 * m_coordScale + 0.5);
                        int v1 = (int)(v0 * m_coordScale + 0.5);

                        m_xNext = new MethodManager(ui, u1, d);
                        m_yNext = new MethodManager(vi, v1, d);
                }

                internal void OrderBuilder(double state, double angle, int d)
                {
                        // Keeps each axis's current value as the new start and transforms only the
                        // new end point.
                        m_coordTransform.TransformPoint(ref state, ref angle);

                        m_xNext = new MethodManager(m_xNext.DeleteProcess, (int)(state * m_coordScale + 0.5), d);
                        m_yNext = new MethodManager(m_yNext.DeleteProcess, (int)(angle * m_coordScale + 0.5), d);
                }

                public static SelectionSettings DeleteProcess(SelectionSettings cc)
                {
                        cc.m_xNext = MethodManager.ToggleNode(cc.m_xNext);
                        cc.m_yNext = MethodManager.ToggleNode(cc.m_yNext);
                        return cc;
                }

                /// <summary>
                /// Copies the current fixed-point source coordinate out; callers take value
                /// &gt;&gt; 8 as the whole pixel and value &amp; 255 as the fraction.
                /// </summary>
                internal void ToggleNode(ref int state, ref int angle)
                {
                        state = m_xNext.DeleteProcess;
                        angle = m_yNext.DeleteProcess;
                }
        }
}
