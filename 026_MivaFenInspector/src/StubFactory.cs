/*
 * Draws a small red square for each point in a stored OutlineStack array and finds which square,
 * if any, lies under a given location. Both methods place a point the same way: each coordinate is
 * multiplied by the inherited Publish value, divided by a constant and added to the origin, so any
 * change to that scaling must be made in both. A hit converts the matched point through the given
 * XmlFileInvoker and returns text holding both converted and raw coordinates.
 */
namespace MivaFen.Inspector
{
    using System.Drawing;

using MivaFen;

    internal class StubFactory:
        ToolbarStack
    {
        /// <summary>
        /// Points to mark; when null, drawing does nothing and the hit test returns null.
        /// </summary>
        private OutlineStack[] activeAddress;

        internal StubFactory(OutlineStack point):
            this(new OutlineStack[] { point })
        {
        }

        /// <summary>
        /// Keeps the array reference as given, so later changes to its elements show up in the next
        /// drawing and hit test.
        /// </summary>
        internal StubFactory(OutlineStack[] points)
        {
            this.activeAddress = points;
        }

        internal override void HideSolution(System.Drawing.Graphics graphics, System.Drawing.Point origin)
        {
            if (this.activeAddress != null)
            {
                for (int i = PaneScopeAspectDesigner.HideSolution(2668123); i < this.activeAddress.Length; i += PaneScopeAspectDesigner.HideSolution(2668159))
                {
                    float x = (float)(this.activeAddress[i].HideSolution * this.Publish / PaneScopeAspectDesigner.ReduceAspect(2668127));
                    float y = (float)(this.activeAddress[i].OrderPackage * this.Publish / PaneScopeAspectDesigner.ReduceAspect(2668135));

                    graphics.FillRectangle(System.Drawing.Brushes.Red, origin.X + x - PaneScopeAspectDesigner.Publish(2668143), origin.Y + y - PaneScopeAspectDesigner.Publish(2668147), PaneScopeAspectDesigner.Publish(2668151), PaneScopeAspectDesigner.Publish(2668155));
                }
            }
        }

        internal override string OrderPackage(System.Drawing.Point location, System.Drawing.Point origin, XmlFileInvoker converter)
        {
            string text = null;

            if (this.activeAddress != null)
            {
                // Counts down through the array, the reverse of the drawing order, so where
                // squares overlap the one painted last, and so on top, is the one reported.
                for (int i = this.activeAddress.Length - PaneScopeAspectDesigner.HideSolution(2668163); i >= PaneScopeAspectDesigner.HideSolution(2668231); i -= PaneScopeAspectDesigner.HideSolution(2668227))
                {
                    float x = (float)(this.activeAddress[i].HideSolution * this.Publish / PaneScopeAspectDesigner.ReduceAspect(2668167));
                    float y = (float)(this.activeAddress[i].OrderPackage * this.Publish / PaneScopeAspectDesigner.ReduceAspect(2668175));

                    // The location must fall in a box around the scaled point, with bounds
                    // inclusive on all four sides.
                    if (location.X >= origin.X + x - PaneScopeAspectDesigner.Publish(2668183) && location.X <= origin.X + x + PaneScopeAspectDesigner.Publish(2668187) && location.Y >= origin.Y + y - PaneScopeAspectDesigner.Publish(2668191) && location.Y <= origin.Y + y + PaneScopeAspectDesigner.Publish(2668195))
                    {
                        // Only the first match reaches the converter, because the loop breaks
                        // right after the text is formatted.
                        OutlineStack converted = converter.ExitStub(this.activeAddress[i]);

                        text = string.Format(ImageOptionsAspectDesigner.BuildDomain(702635), converted.HideSolution, converted.OrderPackage, this.activeAddress[i].HideSolution, this.activeAddress[i].OrderPackage);

                        break;
                    }
                }
            }

            // Null when no square contains the location or the array is empty.
            return text;
        }
    }
}
