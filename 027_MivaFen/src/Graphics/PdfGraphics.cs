using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Svg;
using MivaFen.Graphics.Text;
using MivaFen.Annotations;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Mono;
using MivaFen.LogicalStructure;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents graphics for drawing paths, shapes, text, bitmaps and other graphics.
    /// </summary>
    public class PdfGraphics
    {
        private byte[] textBuffer;
        private byte[] glyphBuffer;
        protected int mcidCount;
        /// <summary>
        /// The page or template whose resources receive fonts, images and other named objects used
        /// in this content.
        /// </summary>
        protected PdfContentStreamContainer graphicsContainer;
        protected PdfCosStream cosContentStream;
        protected Stack<PdfGraphicsState> graphicsState;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfGraphics"/> class.
        /// </summary>
        /// <param name="containerContent">PdfTemplate object representing the content stream.</param>
        internal PdfGraphics(PdfContentStreamContainer containerContent)
        {
            graphicsContainer = containerContent;
            
            graphicsState = new Stack<PdfGraphicsState>();
            PdfGraphicsState state = new PdfGraphicsState();
            state.DashPhase = 99999999;
            state.DashPattern = null;
            state.LineCap = (PdfLineCap)99999;
            state.LineJoin = (PdfLineJoin)99999;

            mcidCount = 0; // reset mcid

            graphicsState.Push(state);

            cosContentStream = new PdfCosStream();
            cosContentStream.InternalStream = new PdfBlockStream();
            cosContentStream.BatchBuildAction = true;
            // Scratch buffers reused by every text output call, so text drawing on one instance
            // must not overlap.
            textBuffer = new byte[1024];
            glyphBuffer = new byte[128];
        }

        #endregion Constructors

        #region Internal Properties

        internal byte[] AddOutline { get { return textBuffer; } }

        internal byte[] ListPage { get { return glyphBuffer; } }

        internal int DisconnectFile { get { return mcidCount; } set { mcidCount = value; } }

        internal PdfContentStreamContainer DisposeMethod { get { return graphicsContainer; } }

        internal PdfCosStream SelectTreeNode { get { return cosContentStream; } set { cosContentStream = value; } }

        internal PdfGraphicsState UncheckNode { get { return graphicsState.Peek(); } }

        #endregion InternalProperties

        #region Public Methods

        /// <summary>
        /// Clears the content and filter so the container can be drawn again. The state stack is
        /// rebuilt with a fresh default state, while the MCID counter keeps running.
        /// </summary>
        internal virtual void DeployDatabase()
        {
            cosContentStream[PdfNames.Filter] = null;
            if (cosContentStream.InternalStream != null)
            {
                cosContentStream.InternalStream.SetLength(0);
            }
            else
            {
                cosContentStream.InternalStream = new PdfBlockStream();
            }
            graphicsState.Clear();
            graphicsState.Push(new PdfGraphicsState());
        }

        /// <summary>
        /// Draws a line connecting two points. 
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the line.</param>
        /// <param name="x1">The x-coordinate of the first point.</param>
        /// <param name="y1">The y-coordinate of the first point.</param>
        /// <param name="x2">The x-coordinate of the second point.</param>
        /// <param name="y2">The y-coordinate of the second point.</param>
        public void DrawLine(PdfPen pen, double x1, double y1, double x2, double y2)
        {
            if (pen != null)
            {
                UncheckNode.SaveMenu(cosContentStream.InternalStream, pen, graphicsContainer);

                MivaFen.Mono.VectorLoader.FreeServer(cosContentStream.InternalStream, x1, y1, x2, y2);
                MivaFen.Mono.VectorLoader.AllocateMethod(cosContentStream.InternalStream);
            }
        }

        /// <summary>
        /// Draws a line connecting two points specified by the coordinate pairs.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the line.</param>
        /// <param name="pt1">The first points of the line.</param>
        /// <param name="pt2">The second points of the line.</param>
        public void DrawLine(PdfPen pen, PdfPoint pt1, PdfPoint pt2)
        {
            DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
        }

        /// <summary>
        /// Draws a rectangle in lines (no filling) specified by a pair of coordinates,
        /// a width, and a height.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the line.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        public void DrawRectangle(PdfPen pen, double x, double y, double width, double height)
        {
            this.DrawRectangle(pen, null, x, y, width, height, 0);
        }

        /// <summary>
        /// Draws a rectangle in lines (no filling) specified by a pair of coordinates,
        /// a width, a height, and a rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the line.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        /// <param name="rotation">The angle of rotation in degrees from the x-axis.</param>
        public void DrawRectangle(PdfPen pen, double x, double y, double width, double height, double rotation)
        {
            this.DrawRectangle(pen, null, x, y, width, height, rotation);
        }

        /// <summary>
        /// Draws a filled rectangle shape specified by a pair of coordinates,
        /// a width, and a height.
        /// </summary>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color and texture of the rectangle.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        public void DrawRectangle(PdfBrush brush, double x, double y, double width, double height)
        {
            this.DrawRectangle(null, brush, x, y, width, height, 0);
        }

        /// <summary>
        /// Draws a filled rectangle shape specified by a pair of coordinates,
        /// a width, a height, and a rotation.
        /// </summary>
        /// <param name="brush">A <see cref="MivaFen.Graphics.PdfBrush"/> that determines the color of the rectangle's fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        /// <param name="rotation">The angle of rotation in degrees from the x-axis.</param>
        public void DrawRectangle(PdfBrush brush, double x, double y, double width, double height, double rotation)
        {
            this.DrawRectangle(null, brush, x, y, width, height, rotation);
        }

        /// <summary>
        /// Draws a filled rectangle shape and another one in `lines' with a different
        /// color specified by a pair of coordinates, a width, and a height.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the line.</param>
        /// <param name="brush">A <see cref="MivaFen.Graphics.PdfBrush"/> that determines the color of the rectangle's fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        public void DrawRectangle(PdfPen pen, PdfBrush brush, double x, double y, double width, double height)
        {
            DrawRectangle(pen, brush, x, y, width, height, 0);
        }

        /// <summary>
        /// Draws a filled rectangle shape and another one in `lines' with a different
        /// color specified by a pair of coordinates, a width, a height, and a rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the line.</param>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color of the rectangle's fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        /// <param name="rotation">The angle of rotation in degrees from the x-axis.</param>
        public void DrawRectangle(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double rotation)
        {
            // Nothing at all is written when both pen and brush are null. When pen and brush are
            // both given, one combined fill-and-stroke operator is used, so the outline paints
            // over the fill.
            if (pen != null || brush != null)
            {
                // Both calls run before the path is built. Each is given the possibly-null pen or
                // brush and is expected to update only the matching colour and line state.
                UncheckNode.SaveMenu(cosContentStream.InternalStream, pen, graphicsContainer);
                UncheckNode.SaveMenu(cosContentStream.InternalStream, brush, graphicsContainer);

                MivaFen.Mono.VectorLoader.CopyTreeNode(cosContentStream.InternalStream, x, y, width, height, rotation);
                if (pen != null && brush != null)
                {
                    MivaFen.Mono.VectorLoader.AllocateCondition(cosContentStream.InternalStream);
                }
                else if (pen != null)
                {
                    MivaFen.Mono.VectorLoader.AllocateMethod(cosContentStream.InternalStream);
                }
                else 
                {
                    MivaFen.Mono.VectorLoader.EnableAssembly(cosContentStream.InternalStream);
                }
            }
        }

        /// <summary>
        /// Draws a round-cornered rectangle in lines (no filling) specified by a pair of
        /// coordinates, a width, a height, and ellipse dimensions.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the line.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        /// <param name="ellipseWidth">The width of the ellipse that defines corner curve.</param>
        /// <param name="ellipseHeight">The height of the ellipse that defines corner curve.</param>
        public void DrawRoundRectangle(PdfPen pen, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight)
        {
            this.DrawRoundRectangle(pen, null, x, y, width, height, ellipseWidth, ellipseHeight, 0);
        }

        public void DrawRoundRectangle(PdfPen pen, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight, double rotation)
        {
            this.DrawRoundRectangle(pen, null, x, y, width, height, ellipseWidth, ellipseHeight, rotation);
        }

        /// <summary>
        /// Draws a round-cornered rectangle filled with brush. Outline is not drawn.
        /// </summary>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color and texture of the rectangle.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        /// <param name="ellipseWidth">The width of the ellipse that defines corner curve.</param>
        /// <param name="ellipseHeight">The height of the ellipse that defines corner curve.</param>
        public void DrawRoundRectangle(PdfBrush brush, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight)
        {
            this.DrawRoundRectangle(null, brush, x, y, width, height, ellipseWidth, ellipseHeight, 0);
        }

        public void DrawRoundRectangle(PdfBrush brush, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight, double rotation)
        {
            this.DrawRoundRectangle(null, brush, x, y, width, height, ellipseWidth, ellipseHeight, rotation);
        }

        /// <summary>
        /// Draws a round-cornered rectangle filled with brush and outlined with pen.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the line.</param>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color and texture of the rectangle.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        /// <param name="ellipseWidth">The width of the ellipse that defines corner curve.</param>
        /// <param name="ellipseHeight">The height of the ellipse that defines corner curve.</param>
        public void DrawRoundRectangle(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight)
        {
            this.DrawRoundRectangle(pen, brush, x, y, width, height, ellipseWidth, ellipseHeight, 0);
        }

        public void DrawRoundRectangle(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight, double rotation)
        {
            if (pen != null || brush != null)
            {
                UncheckNode.SaveMenu(cosContentStream.InternalStream, pen, graphicsContainer);
                UncheckNode.SaveMenu(cosContentStream.InternalStream, brush, graphicsContainer);
                MivaFen.Mono.VectorLoader.SaveMenu(cosContentStream.InternalStream, x, y, width, height, ellipseWidth, ellipseHeight, rotation);

                if (pen != null && brush != null)
                {
                    MivaFen.Mono.VectorLoader.AllocateCondition(cosContentStream.InternalStream);
                }
                else if (pen != null)
                {
                    MivaFen.Mono.VectorLoader.AllocateMethod(cosContentStream.InternalStream);
                }
                else 
                {
                    MivaFen.Mono.VectorLoader.EnableAssembly(cosContentStream.InternalStream);
                }
            }
        }

        /// <summary>
        /// Draws shape represented by PdfPath using pen.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the path shape edges.</param>
        /// <param name="path">A <see cref="PdfPath"/> that defines shape.</param>
        public void DrawPath(PdfPen pen, PdfPath path)
        {
            DrawPath(pen, null, path);
        }

        /// <summary>
        /// Draws shape represented by PdfPath using brush.
        /// Outline of the shape is not drawn.
        /// </summary>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color of the shape's fill.</param>
        /// <param name="path">A <see cref="PdfPath"/> that defines shape.</param>
        public void DrawPath(PdfBrush brush, PdfPath path)
        {
            this.DrawPath(null, brush, path);
        }

        /// <summary>
        /// Draws shape represented by PdfPath using brush.
        /// Outline of the shape is not drawn.
        /// </summary>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color of the shape's fill.</param>
        /// <param name="path">A <see cref="PdfPath"/> that defines shape.</param>
        /// <param name="fillMode">A <see cref="PdfFillMode"/> enumeration that describes how shape is filled.</param>
        public void DrawPath(PdfBrush brush, PdfPath path, PdfFillMode fillMode)
        {
            this.DrawPath(null, brush, path, fillMode);
        }

        /// <summary>
        /// Draws shape represented by PdfPath using pen and brush.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the shape's outline.</param>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color of the shape's fill.</param>
        /// <param name="path">A <see cref="PdfPath"/> that defines shape.</param>
        public void DrawPath(PdfPen pen, PdfBrush brush, PdfPath path)
        {
            this.DrawPath(pen, brush, path, PdfFillMode.NonZeroWinding);
        }

        /// <summary>
        /// Draws shape represented by PdfPath using pen and brush.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the shape's outline.</param>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color of the shape's fill.</param>
        /// <param name="path">A <see cref="PdfPath"/> that defines shape to fill and/or outline.</param>
        /// <param name="fillMode">A <see cref="PdfFillMode"/> enumeration that describes how shape is filled.</param>
        public void DrawPath(PdfPen pen, PdfBrush brush, PdfPath path, PdfFillMode fillMode)
        {
            // A null path throws even when pen and brush are both null, unlike the shape methods,
            // which silently do nothing.
            if (path == null)
            {
                throw new ArgumentNullException(ClientSettings.CloneDirectory(73955), ClientSettings.CloneDirectory(73964));
            }

            if (pen != null || brush != null)
            {
                UncheckNode.SaveMenu(cosContentStream.InternalStream, pen, graphicsContainer);
                UncheckNode.SaveMenu(cosContentStream.InternalStream, brush, graphicsContainer);

                path.DisposeMethod.WriteTo(cosContentStream.InternalStream);

                if (pen != null && brush != null)
                {
                    // Only NonZeroWinding selects the plain fill operators. Any other fill mode
                    // selects the even-odd variants, both for fill-and-stroke and for fill only.
                    if (fillMode == PdfFillMode.NonZeroWinding)
                    {
                        MivaFen.Mono.VectorLoader.AllocateCondition(cosContentStream.InternalStream);
                    }
                    else
                    {
                        MivaFen.Mono.VectorLoader.CleanDockingPane(cosContentStream.InternalStream);
                    }
                }
                else if (pen != null)
                {
                    // With a pen alone, the fill mode has no effect because stroking does not use
                    // a winding rule.
                    MivaFen.Mono.VectorLoader.AllocateMethod(cosContentStream.InternalStream);
                }
                else
                {
                    if (fillMode == PdfFillMode.NonZeroWinding)
                    {
                        MivaFen.Mono.VectorLoader.EnableAssembly(cosContentStream.InternalStream);
                    }
                    else
                    {
                        MivaFen.Mono.VectorLoader.GenerateImage(cosContentStream.InternalStream);
                    }
                }
            }
        }

        /// <summary>
        /// Draws an ellipse specified by a pair of coordinates, a width, and a height.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the ellipse outline.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the ellipse.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the ellipse.</param>
        /// <param name="width">The width of the ellipse.</param>
        /// <param name="height">The height of the ellipse.</param>
        public void DrawEllipse(PdfPen pen, double x, double y, double width, double height)
        {
            this.DrawEllipse(pen, null, x, y, width, height, 0);
        }

        /// <summary>
        /// Draws an ellipse specified by a pair of coordinates, a width, a height, and rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the ellipse outline.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the ellipse.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the ellipse.</param>
        /// <param name="width">The width of the ellipse.</param>
        /// <param name="height">The height of the ellipse.</param>
        /// <param name="rotation">The angle of rotation in degrees from the x-axis.</param>
        public void DrawEllipse(PdfPen pen, double x, double y, double width, double height, double rotation)
        {
            this.DrawEllipse(pen, null, x, y, width, height, rotation);
        }

        /// <summary>
        /// Draws a filled ellipse specified by a pair of coordinates, a width, and a height.
        /// </summary>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color and texture of the ellipse.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the ellipse.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the ellipse.</param>
        /// <param name="width">The width of the ellipse.</param>
        /// <param name="height">The height of the ellipse.</param>
        public void DrawEllipse(PdfBrush brush, double x, double y, double width, double height)
        {
            this.DrawEllipse(null, brush, x, y, width, height, 0);
        }

        /// <summary>
        /// Draws a filled ellipse specified by a pair of coordinates, a width, a height, and rotation.
        /// </summary>
        /// <param name="brush">A <see cref="MivaFen.Graphics.PdfBrush"/> that determines the color of the ellipse fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the ellipse.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the ellipse.</param>
        /// <param name="width">The width of the ellipse.</param>
        /// <param name="height">The height of the ellipse.</param>
        /// <param name="rotation">The angle of rotation in degrees from the x-axis.</param>
        public void DrawEllipse(PdfBrush brush, double x, double y, double width, double height, double rotation)
        {
            this.DrawEllipse(null, brush, x, y, width, height, rotation);
        }

        /// <summary>
        /// Draws and fills an ellipse specified by a pair of coordinates, a width, and a height.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the ellipse outline.</param>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color and texture of the ellipse.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the ellipse.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the ellipse.</param>
        /// <param name="width">The width of the ellipse.</param>
        /// <param name="height">The height of the ellipse.</param>
        public void DrawEllipse(PdfPen pen, PdfBrush brush, double x, double y, double width, double height)
        {
            DrawEllipse(pen, brush, x, y, width, height, 0);
        }

        /// <summary>
        /// Draws and fills an ellipse specified by a pair of coordinates, a width, a height, and rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the ellipse outline.</param>
        /// <param name="brush">A <see cref="MivaFen.Graphics.PdfBrush"/> that determines the color of the ellipse fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the ellipse.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the ellipse.</param>
        /// <param name="width">The width of the ellipse.</param>
        /// <param name="height">The height of the ellipse.</param>
        /// <param name="rotation">The angle of rotation in degrees from the x-axis.</param>
        public void DrawEllipse(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double rotation)
        {
            if (pen != null || brush != null)
            {
                UncheckNode.SaveMenu(cosContentStream.InternalStream, pen, graphicsContainer);
                UncheckNode.SaveMenu(cosContentStream.InternalStream, brush, graphicsContainer);

                MivaFen.Mono.VectorLoader.DisconnectToolbar(cosContentStream.InternalStream, x, y, width, height, rotation);
                if (pen != null && brush != null)
                {
                    MivaFen.Mono.VectorLoader.AllocateCondition(cosContentStream.InternalStream);
                }
                else if (pen != null)
                {
                    MivaFen.Mono.VectorLoader.AllocateMethod(cosContentStream.InternalStream);
                }
                else 
                {
                    MivaFen.Mono.VectorLoader.EnableAssembly(cosContentStream.InternalStream);
                }
            }
        }

        /// <summary>
        /// Draws an arc representing a portion of an ellipse specified by a pair of coordinates, a
        /// width, a height, and rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the arc.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the arc...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the arc...</param>
        /// <param name="width">The width of the arc...</param>
        /// <param name="height">The height of the arc...</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the arc.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the arc.</param>
        public void DrawArc(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            this.DrawArc(pen, null, x, y, width, height, startAngle, sweepAngle, 0);
        }

        /// <summary>
        /// Draws an arc representing a portion of an ellipse specified by a pair of coordinates, a
        /// width, a height, and rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the arc.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the arc...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the arc...</param>
        /// <param name="width">The width of the arc...</param>
        /// <param name="height">The height of the arc...</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the arc.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the arc.</param>
        /// <param name="rotation">The angle of rotation in degrees from the x-axis.</param>
        public void DrawArc(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
        {
            this.DrawArc(pen, null, x, y, width, height, startAngle, sweepAngle, rotation);
        }

        /// <summary>
        /// Draws and fills an arc representing a portion of an ellipse specified by a pair
        /// of coordinates, a width, a height, and rotation.
        /// </summary>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color and texture of the arc.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the arc...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the arc...</param>
        /// <param name="width">The width of the arc...</param>
        /// <param name="height">The height of the arc...</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the arc.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the arc.</param>
        public void DrawArc(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            this.DrawArc(null, brush, x, y, width, height, startAngle, sweepAngle, 0);
        }

        /// <summary>
        /// Draws and fills an arc representing a portion of an ellipse specified by a pair
        /// of coordinates, a width, a height, and rotation.
        /// </summary>
        /// <param name="brush">A <see cref="MivaFen.Graphics.PdfBrush"/> that determines the color of the arc fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the arc...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the arc...</param>
        /// <param name="width">The width of the arc...</param>
        /// <param name="height">The height of the arc...</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the arc</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the arc.</param>
        /// <param name="rotation">The angle of rotation in degrees from the x-axis.</param>
        public void DrawArc(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
        {
            this.DrawArc(null, brush, x, y, width, height, startAngle, sweepAngle, rotation);
        }

        /// <summary>
        /// Draws an arc representing a portion of an ellipse specified by a pair
        /// of coordinates, a width, a height, and rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the arc.</param>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color and texture of the arc.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the arc...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the arc...</param>
        /// <param name="width">The width of the arc...</param>
        /// <param name="height">The height of the arc...</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the arc.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the arc.</param>
        public void DrawArc(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            this.DrawArc(pen, brush, x, y, width, height, startAngle, sweepAngle, 0);
        }

        /// <summary>
        /// Draws an arc representing a portion of an ellipse specified by a pair
        /// of coordinates, a width, a height, and rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the arc.</param>
        /// <param name="brush">A <see cref="MivaFen.Graphics.PdfBrush"/> that determines the color of the arc fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the arc...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the arc...</param>
        /// <param name="width">The width of the arc...</param>
        /// <param name="height">The height of the arc...</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the arc.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the arc.</param>
        /// <param name="rotation">The angle of rotation in degrees from the x-axis.</param>
        public void DrawArc(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
        {
            if (pen != null || brush != null)
            {
                UncheckNode.SaveMenu(cosContentStream.InternalStream, pen, graphicsContainer);
                UncheckNode.SaveMenu(cosContentStream.InternalStream, brush, graphicsContainer);

                MivaFen.Mono.VectorLoader.HideQueue(cosContentStream.InternalStream, x, y, width, height, startAngle, sweepAngle, rotation, 0, false);
                if (pen != null && brush != null)
                {
                    MivaFen.Mono.VectorLoader.AllocateCondition(cosContentStream.InternalStream);
                }
                else if (pen != null)
                {
                    MivaFen.Mono.VectorLoader.AllocateMethod(cosContentStream.InternalStream);
                }
                else
                {
                    MivaFen.Mono.VectorLoader.EnableAssembly(cosContentStream.InternalStream);
                }
            }
        }

        /// <summary>
        /// Draws a pie shape representing a portion of an ellipse specified by a pair of
        /// coordinates, a width, a height, and rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the pie shape.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the pie...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the pie...</param>
        /// <param name="width">The width of the pie...</param>
        /// <param name="height">The height of the pie....</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the pie shape.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the pie shape.</param>
        public void DrawPie(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            this.DrawPie(pen, x, y, width, height, startAngle, sweepAngle, 0);
        }

        /// <summary>
        /// Draws a pie shape representing a portion of an ellipse specified by a pair of
        /// coordinates, a width, a height, and rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the pie shape.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the pie...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the pie...</param>
        /// <param name="width">The width of the pie...</param>
        /// <param name="height">The height of the pie....</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the pie shape.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the pie shape.</param>
        /// <param name="rotation">The angle of rotation in degrees from the x-axis.</param>
        public void DrawPie(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
        {
            this.DrawPie(pen, null, x, y, width, height, startAngle, sweepAngle, rotation);
        }

        /// <summary>
        /// Draws and fills a pie shape representing a portion of an ellipse specified by a pair
        /// of coordinates, a width, a height, and rotation.
        /// </summary>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color and texture of the pie shape fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the pie...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the pie...</param>
        /// <param name="width">The width of the pie...</param>
        /// <param name="height">The height of the pie....</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the pie shape.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the pie shape.</param>
        public void DrawPie(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            this.DrawPie(brush, x, y, width, height, startAngle, sweepAngle, 0);
        }

        /// <summary>
        /// Draws and fills a pie shape representing a portion of an ellipse specified by a pair
        /// of coordinates, a width, a height, and rotation.
        /// </summary>
        /// <param name="brush">A <see cref="MivaFen.Graphics.PdfBrush"/> that determines the color of the pie shape fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the pie...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the pie...</param>
        /// <param name="width">The width of the pie...</param>
        /// <param name="height">The height of the pie....</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the pie shape.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the pie shape.</param>
        /// <param name="rotation">The angle of rotation in degrees from the x-axis.</param>
        public void DrawPie(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
        {
            this.DrawPie(null, brush, x, y, width, height, startAngle, sweepAngle, rotation);
        }

        /// <summary>
        /// Draws and fills a pie shape representing a portion of an ellipse specified by a pair
        /// of coordinates, a width, a height, and rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the pie shape.</param>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color and texture of the pie shape fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the pie...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the pie...</param>
        /// <param name="width">The width of the pie...</param>
        /// <param name="height">The height of the pie....</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the pie shape.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the pie shape.</param>
        public void DrawPie(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            this.DrawPie(pen, brush, x, y, width, height, startAngle, sweepAngle, 0);
        }

        /// <summary>
        /// Draws and fills a pie shape representing a portion of an ellipse specified by a pair
        /// of coordinates, a width, a height, and rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the pie shape.</param>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color and texture of the pie shape fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the pie...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the pie...</param>
        /// <param name="width">The width of the pie...</param>
        /// <param name="height">The height of the pie....</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the pie shape.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the pie shape.</param>
        /// <param name="rotation">The angle of rotation in degrees from the x-axis.</param>
        public void DrawPie(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
        {
            if (pen != null || brush != null)
            {
                UncheckNode.SaveMenu(cosContentStream.InternalStream, pen, graphicsContainer);
                UncheckNode.SaveMenu(cosContentStream.InternalStream, brush, graphicsContainer);

                MivaFen.Mono.VectorLoader.HideQueue(cosContentStream.InternalStream, x, y, width, height, startAngle, sweepAngle, rotation, 1, false);
                if (pen != null && brush != null)
                {
                    MivaFen.Mono.VectorLoader.AllocateCondition(cosContentStream.InternalStream);
                }
                else if (pen != null)
                {
                    MivaFen.Mono.VectorLoader.AllocateMethod(cosContentStream.InternalStream);
                }
                else
                {
                    MivaFen.Mono.VectorLoader.EnableAssembly(cosContentStream.InternalStream);
                }
            }
        }

        /// <summary>
        /// Draws a donut shape representing a portion of an donut specified by a pair of
        /// coordinates, a width, a height, a donut height and rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the donut shape.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the donut...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the donut...</param>
        /// <param name="width">The width of the donut...</param>
        /// <param name="height">The height of the donut....</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the donut shape.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the donut shape.</param>
        /// <param name="donutHeight">The height of the donut.</param>
        public void DrawDonut(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle, double donutHeight)
        {
            DrawDonut(pen, x, y, width, height, startAngle, sweepAngle, donutHeight, 0);
        }

        /// <summary>
        /// Draws a donut shape representing a portion of an donut specified by a pair of
        /// coordinates, a width, a height, a donut height and rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the donut shape.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the donut...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the donut...</param>
        /// <param name="width">The width of the donut...</param>
        /// <param name="height">The height of the donut....</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the donut shape.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the donut shape.</param>
        /// <param name="donutHeight">The height of the donut.</param>
        /// <param name="rotation">The angle of rotation in degrees from the x-axis.</param>
        public void DrawDonut(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle, double donutHeight, double rotation)
        {
            DrawDonut(pen, null, x, y, width, height, startAngle, sweepAngle, donutHeight, rotation);
        }

        /// <summary>
        /// Draws and fills a donut shape representing a portion of an donut specified by a pair of
        /// coordinates, a width, a height, a donut height and rotation.
        /// </summary>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color and texture of the donut shape fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the donut...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the donut...</param>
        /// <param name="width">The width of the donut...</param>
        /// <param name="height">The height of the donut....</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the donut shape.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the donut shape.</param>
        /// <param name="donutHeight">The height of the donut.</param>
        public void DrawDonut(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double donutHeight)
        {
            DrawDonut(brush, x, y, width, height, startAngle, sweepAngle, donutHeight, 0);
        }

        /// <summary>
        /// Draws and fills a donut shape representing a portion of an donut specified by a pair of
        /// coordinates, a width, a height, a donut height and rotation.
        /// </summary>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color of the donut shape fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the donut...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the donut...</param>
        /// <param name="width">The width of the donut...</param>
        /// <param name="height">The height of the donut....</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the donut shape.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the donut shape.</param>
        /// <param name="donutHeight">The height of the donut.</param>
        /// <param name="rotation">The angle of rotation in degrees from the x-axis.</param>
        public void DrawDonut(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double donutHeight, double rotation)
        {
            DrawDonut(null, brush, x, y, width, height, startAngle, sweepAngle, donutHeight, rotation);
        }

        /// <summary>
        /// Draws and fills a donut shape representing a portion of an donut specified by a pair of
        /// coordinates, a width, a height, a donut height and rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the donut shape.</param>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color and texture of the donut shape fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the donut...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the donut...</param>
        /// <param name="width">The width of the donut...</param>
        /// <param name="height">The height of the donut....</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the donut shape.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the donut shape.</param>
        /// <param name="donutHeight">The height of the donut.</param>
        public void DrawDonut(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double donutHeight)
        {
            DrawDonut(pen, brush, x, y, width, height, startAngle, sweepAngle, donutHeight, 0);
        }

        /// <summary>
        /// Draws and fills a donut shape representing a portion of an donut specified by a pair of
        /// coordinates, a width, a height, a donut height and rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the donut shape.</param>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color and texture of the donut shape fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the donut...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the donut...</param>
        /// <param name="width">The width of the donut...</param>
        /// <param name="height">The height of the donut....</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the donut shape.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the donut shape.</param>
        /// <param name="donutHeight">The height of the donut.</param>
        /// <param name="rotation">The angle of rotation in degrees from the x-axis.</param>
        public void DrawDonut(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double donutHeight, double rotation)
        {
            // A non-positive ring thickness degrades to an open arc outline. The brush is ignored
            // in that case because an arc has no interior.
            if (donutHeight <= 0)
            {
                DrawArc(pen, null, x, y, width, height, startAngle, sweepAngle, rotation);
            }
            else if (donutHeight >= height / 2)
            {
                DrawPie(pen, brush, x, y, width, height, startAngle, sweepAngle, rotation);
            }
            else if (pen != null || brush != null)
            {
                UncheckNode.SaveMenu(cosContentStream.InternalStream, pen, graphicsContainer);
                UncheckNode.SaveMenu(cosContentStream.InternalStream, brush, graphicsContainer);

                // The outer arc is traced forward, then the inner arc is traced backward from
                // start + sweep by -sweep. Together they form one closed ring segment. For a 100
                // high box with thickness 20, the inner ellipse is inset by 20 on each side and
                // measures width - 40 by 60.
                MivaFen.Mono.VectorLoader.HideQueue(cosContentStream.InternalStream, x, y, width, height, startAngle, sweepAngle, rotation, 3, false);
                // The final true argument continues the path from the outer arc's end rather than
                // starting a new subpath. Without it the ring would not close as one shape.
                MivaFen.Mono.VectorLoader.HideQueue(cosContentStream.InternalStream, x + donutHeight, y + donutHeight, width - 2 * donutHeight, height - 2 * donutHeight, startAngle + sweepAngle, -sweepAngle, rotation, 3, true);
    
                if (pen != null && brush != null)
                {
                    MivaFen.Mono.VectorLoader.AllocateCondition(cosContentStream.InternalStream);
                }
                else if (pen != null)
                {
                    MivaFen.Mono.VectorLoader.AllocateMethod(cosContentStream.InternalStream);
                }
                else
                {
                    MivaFen.Mono.VectorLoader.EnableAssembly(cosContentStream.InternalStream);
                }
            }
        }

        /// <summary>
        /// Draws a chord shape representing a portion of an ellipse specified by a pair of
        /// coordinates, a width, a height, and rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the chord shape.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the chord...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the chord...</param>
        /// <param name="width">The width of the chord...</param>
        /// <param name="height">The height of the chord....</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the chord shape.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the chord shape.</param>
        public void DrawChord(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            DrawChord(pen, x, y, width, height, startAngle, sweepAngle, 0);
        }

        /// <summary>
        /// Draws a chord shape representing a portion of an ellipse specified by a pair of
        /// coordinates, a width, a height, and rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the chord shape.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the chord...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the chord...</param>
        /// <param name="width">The width of the chord...</param>
        /// <param name="height">The height of the chord....</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the chord shape.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the chord shape.</param>
        /// <param name="rotation">The angle of rotation in degrees from the x-axis.</param>
        public void DrawChord(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
        {
            this.DrawChord(pen, null, x, y, width, height, startAngle, sweepAngle, rotation);
        }

        /// <summary>
        /// Draws and fills a chord shape representing a portion of an ellipse specified by a pair
        /// of coordinates, a width, a height, and rotation.
        /// </summary>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color and texture of the shape fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the chord...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the chord...</param>
        /// <param name="width">The width of the chord...</param>
        /// <param name="height">The height of the chord....</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the chord shape.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the chord shape.</param>
        public void DrawChord(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            this.DrawChord(brush, x, y, width, height, startAngle, sweepAngle, 0);
        }

        /// <summary>
        /// Draws and fills a chord shape representing a portion of an ellipse specified by a pair
        /// of coordinates, a width, a height, and rotation.
        /// </summary>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color and texture of the shape fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the chord...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the chord...</param>
        /// <param name="width">The width of the chord...</param>
        /// <param name="height">The height of the chord....</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the chord shape.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the chord shape.</param>
        /// <param name="rotation">The angle of rotation in degrees from the x-axis.</param>
        public void DrawChord(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
        {
            this.DrawChord(null, brush, x, y, width, height, startAngle, sweepAngle, rotation);
        }

        /// <summary>
        /// Draws and fills a chord shape representing a portion of an ellipse specified by a pair
        /// of coordinates, a width, a height, and rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the chord shape.</param>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color and texture of the shape fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the chord...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the chord...</param>
        /// <param name="width">The width of the chord...</param>
        /// <param name="height">The height of the chord....</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the chord shape.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the chord shape.</param>
        public void DrawChord(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            this.DrawChord(pen, brush, x, y, width, height, startAngle, sweepAngle, 0);
        }

        /// <summary>
        /// Draws and fills a chord shape representing a portion of an ellipse specified by a pair
        /// of coordinates, a width, a height, and rotation.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of the chord shape.</param>
        /// <param name="brush">A <see cref="PdfBrush"/> that determines the color and texture of the shape fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the chord...</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the chord...</param>
        /// <param name="width">The width of the chord...</param>
        /// <param name="height">The height of the chord....</param>
        /// <param name="startAngle">Angle in degrees from the x-axis to the starting point of the chord shape.</param>
        /// <param name="sweepAngle">The angle in degrees between startAngle and the end of the chord shape.</param>
        /// <param name="rotation">The angle of rotation in degrees from the x-axis.</param>
        public void DrawChord(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
        {
            if (pen != null || brush != null)
            {
                UncheckNode.SaveMenu(cosContentStream.InternalStream, pen, graphicsContainer);
                UncheckNode.SaveMenu(cosContentStream.InternalStream, brush, graphicsContainer);

                MivaFen.Mono.VectorLoader.HideQueue(cosContentStream.InternalStream, x, y, width, height, startAngle, sweepAngle, rotation, 2, false);
                if (pen != null && brush != null)
                {
                    MivaFen.Mono.VectorLoader.AllocateCondition(cosContentStream.InternalStream);
                }
                else if (pen != null)
                {
                    MivaFen.Mono.VectorLoader.AllocateMethod(cosContentStream.InternalStream);
                }
                else
                {
                    MivaFen.Mono.VectorLoader.EnableAssembly(cosContentStream.InternalStream);
                }
            }
        }

        /// <summary>
        /// Folds any angle in degrees into [0, 360). For example, -30 becomes 330 and 725 becomes
        /// 5. Each loop removes one full turn per pass, so very large inputs take proportionally
        /// many passes.
        /// </summary>
        private static double NormalizeAngle(double angle)
        {
            while (angle >= 360)
            {
                angle -= 360;
            }
            while (angle < 0)
            {
                angle += 360;
            }
            return angle;
        }

        /// <summary>
        /// Finds the angles at which two cloud circles of radius r, centred on neighbouring arc
        /// centres, meet each other. Angle 0 is the first returned value and is used as the start
        /// of the earlier circle's arc. Angle 1 is used as the end of the later circle's arc.
        /// </summary>
        private static double[] GetArcAngles(ArcCenter prevCenter, ArcCenter center, double r)
        {
            double dx = center.X - prevCenter.X;
            double dy = center.Y - prevCenter.Y;
            double chordLen = System.Math.Sqrt(dx * dx + dy * dy);
            // v is half the distance between the centres divided by the radius. For r = 10 and
            // centres 12 apart, v = 0.6 and Acos gives about 0.927 rad (about 53.1 degrees).
            double v = 0.5 * chordLen / r;
            // Acos returns NaN outside [-1, 1]. Centres more than 2r apart (no real intersection)
            // are clamped to v = 1, which gives a zero half-angle instead of NaN.
            if (v < -1.0)
            {
                v = -1.0;
            }
            if (v > 1.0)
            {
                v = 1.0;
            }
            double angle1 = System.Math.Atan2(dy, dx);
            double dAngle = System.Math.Acos(v);

            // The first angle is measured back from the direction between the centres. The second
            // is measured on the opposite side, which is why PI is added.
            return new double[] { angle1 - dAngle, Math.PI + angle1 + dAngle };
        }

        /// <summary>
        /// Draws a cloud border around a closed polygon as a chain of overlapping circular arcs of
        /// the given radius. The brush fills the shape and the pen outlines it. Extension is
        /// clamped to 0..90 degrees and widens each stroked arc. With niceCorners, the arcs are
        /// spread evenly along each edge so an arc centre falls on every corner.
        /// </summary>
        public void DrawCloud(PdfPen pen, PdfBrush brush, PdfPoint[] polygon, double radius, double extension, bool niceCorners)
        {
            if (pen != null || brush != null)
            {
                // Extension is clamped before use because it is subtracted from sweep angles
                // below. Values outside 0..90 would produce reversed or over-long arcs.
                if (extension < 0)
                {
                    extension = 0;
                }
                if (extension > 90)
                {
                    extension = 90;
                }

                UncheckNode.SaveMenu(cosContentStream.InternalStream, pen, graphicsContainer);
                UncheckNode.SaveMenu(cosContentStream.InternalStream, brush, graphicsContainer);

                List<ArcCenter> arc_centers = new List<ArcCenter>();

                // The spacing between arc centres is 5/6 of the diameter, so neighbouring circles
                // always overlap. With radius 6, the step is 10.
                double step = 2 * radius * 5 / 6;

                // Starts from the last vertex so that the first edge processed is the closing edge
                // from the last point back to the first. The polygon must therefore have at least
                // one point.
                PdfPoint point1 = polygon[polygon.Length - 1];
                PdfPoint point2;
                double xx, yy, len, t;
                double u;
                int n;

                for (int i = 0; i < polygon.Length; i++)
                {
                    point2 = polygon[i];
                    xx = point2.X - point1.X;
                    yy = point2.Y - point1.Y;
                    len = System.Math.Sqrt(xx * xx + yy * yy);
                    // xx and yy become the unit direction of the edge, so t below is a distance
                    // along the edge.
                    xx /= len;
                    yy /= len;

                    u = step;
                    if (niceCorners)
                    {
                        // Rounds the edge length to a whole number of steps, with at least one,
                        // and stretches the step to fit exactly. For len 35 and step 10, n =
                        // (int)4.0 = 4 and u = 8.75.
                        n = (int)(len / step + 0.5);
                        if (n < 1)
                        {
                            n = 1;
                        }
                        u = len / n;
                    }

                    // The 0.1 * u margin stops a centre from being placed at or just before the
                    // edge's end point. That point is the start of the next edge, where the next
                    // iteration places its own centre, so no duplicate appears.
                    for (t = 0; t + 0.1 * u < len; t += u)
                    {
                        arc_centers.Add(new ArcCenter(point1.X + t * xx, point1.Y + t * yy));
                    }

                    point1 = point2;
                }

                // Begins with the last centre as the predecessor so the arc between the last and
                // first centres closes the ring. This needs at least one centre, which holds
                // whenever the polygon has at least one edge.
                ArcCenter prevCenter = arc_centers[arc_centers.Count - 1];
                for (int i = 0; i < arc_centers.Count; i++)
                {
                    ArcCenter center1P = arc_centers[i];
                    double[] toR = GetArcAngles(prevCenter, center1P, radius);

                    // The intersection with the next circle becomes the predecessor's start angle.
                    // The matching end angle is stored temporarily in SweepAngle of the current
                    // centre and is turned into a real sweep in the next loop.
                    prevCenter.StartAngle = NormalizeAngle(toR[0] * 180 / Math.PI);
                    // Subtracting the extension here makes each arc end earlier, so the arc sweeps
                    // further when it is later started extension degrees sooner.
                    center1P.SweepAngle = NormalizeAngle(toR[1] * 180 / Math.PI) - extension;

                    prevCenter = center1P;
                }

                for (int i = 0; i < arc_centers.Count; i++)
                {
                    ArcCenter p = arc_centers[i];
                    // Converts the stored end angle into a sweep from the start angle. A negative
                    // result wraps by adding 360. For example, start 40 and end 300 gives -260,
                    // which becomes a sweep of 100.
                    p.SweepAngle = p.StartAngle - p.SweepAngle;
                    if (p.SweepAngle < 0)
                    {
                        p.SweepAngle = 360 + p.SweepAngle;
                    }
                }

                // The fill is built as one connected path of all arcs. The final argument joins
                // each arc to the previous one, except the first, which starts a new subpath.
                if (brush != null)
                {
                    PdfPath clipPath = new PdfPath();
                    for (int i = 0; i < arc_centers.Count; i++)
                    {
                        // 360 minus the start angle flips the angle direction to match the arc
                        // API's orientation.
                        clipPath.AddArcFromCurrentPoint(arc_centers[i].X - radius, arc_centers[i].Y - radius, 2 * radius, 2 * radius, 360 - arc_centers[i].StartAngle, arc_centers[i].SweepAngle, i > 0);
                    }
                    clipPath.CloseSubpath();
                    DrawPath(brush, clipPath);
                }

                if (pen != null)
                {
                    // With no extension, the arcs meet exactly, so one closed path strokes
                    // cleanly. With an extension, the arcs overlap past their meeting points, so
                    // each is stroked separately as its own arc, starting extension degrees
                    // earlier.
                    if (extension < 0.01)
                    {
                        PdfPath path = new PdfPath();
                        for (int i = 0; i < arc_centers.Count; i++) 
                        {
                            path.AddArcFromCurrentPoint(arc_centers[i].X - radius, arc_centers[i].Y - radius, 2 * radius, 2 * radius, 360 - arc_centers[i].StartAngle, arc_centers[i].SweepAngle, i > 0);
                        }
                        path.CloseSubpath();
                        DrawPath(pen, path);
                    }
                    else
                    {
                        for (int i = 0; i < arc_centers.Count; i++)
                        {
                            DrawArc(pen, arc_centers[i].X - radius, arc_centers[i].Y - radius, 2 * radius, 2 * radius, 360 - arc_centers[i].StartAngle - extension, arc_centers[i].SweepAngle);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws a cubic bezier PdfPath specified by a four points.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of path.</param>
        /// <param name="pt1">A <see cref="PdfPoint"/> represents start point of the bezier curve.</param>
        /// <param name="pt2">A <see cref="PdfPoint"/> represents first control point of the bezier curve.</param>
        /// <param name="pt3">A <see cref="PdfPoint"/> represents second control point of the bezier curve.</param>
        /// <param name="pt4">A <see cref="PdfPoint"/> represents end point of the bezier curve.</param>
        public void DrawBezier(PdfPen pen, PdfPoint pt1, PdfPoint pt2, PdfPoint pt3, PdfPoint pt4)
        {
            this.DrawBezier(pen, pt1.X, pt1.Y, pt2.X, pt2.Y, pt3.X, pt3.Y, pt4.X, pt4.Y);
        }

        /// <summary>
        /// Draws a cubic bezier PdfPath specified by a four points.
        /// </summary>
        /// <param name="pen">A <see cref="PdfPen"/> that determines the color and width of path.</param>
        /// <param name="x1">The x-coordinate of the start of the bezier curve.</param>
        /// <param name="y1">The y-coordinate of the start of the bezier curve.</param>
        /// <param name="x2">The x-coordinate of the first control point of the bezier curve.</param>
        /// <param name="y2">The y-coordinate of the first control point of the bezier curve.</param>
        /// <param name="x3">The x-coordinate of the second control point of the bezier curve.</param>
        /// <param name="y3">The y-coordinate of the second control point of the bezier curve.</param>
        /// <param name="x4">The x-coordinate of the end of the bezier curve.</param>
        /// <param name="y4">The y-coordinate of the end of the bezier curve.</param>
        public void DrawBezier(PdfPen pen, double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
        {
            if (pen != null)
            {
                UncheckNode.SaveMenu(cosContentStream.InternalStream, pen, graphicsContainer);

                MivaFen.Mono.VectorLoader.InsertEmulator(cosContentStream.InternalStream, x1, y1, x2, y2, x3, y3, x4, y4);
                MivaFen.Mono.VectorLoader.AllocateMethod(cosContentStream.InternalStream);
            }
        }

        public PdfSize DrawImage(PdfImage image, double x, double y, double width, double height)
        {
            return this.DrawImage(image, x, y, width, height, 0);
        }

        public PdfSize DrawImage(PdfImage image, double x, double y, double width, double height, double rotation)
        {
            return this.DrawImage(image, x, y, width, height, rotation, PdfFlipDirection.NoFlip);
        }

        public PdfSize DrawImage(PdfImage image, double x, double y, double width, double height, double rotation, PdfFlipDirection flipDirection)
        {
            if (image == null)
            {
                throw new ArgumentNullException(ClientSettings.CloneDirectory(74005), ClientSettings.CloneDirectory(74016));
            }
            // At least one dimension must be non-zero. Both zero leaves nothing from which to
            // derive the other dimension.
            if (width == 0 && height == 0)
            {
                throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(74057));
            }

            // actualSize starts as the requested size and is updated with every derived value, so
            // callers learn the size actually used.
            PdfSize actualSize = new PdfSize(width, height);
            // Aspect ratio is width over height of the image's logical size. A 200 by 100 image
            // gives 2.
            double ratio = (double)image.LogicalWidth / (double)image.LogicalHeight;
            // Both dimensions negative means "fit inside a box of this size, keeping the aspect
            // ratio". For the 200 by 100 image with -50, -50, the trial height is 25, which fits,
            // so the image is drawn at 50 by 25.
            if (width < 0 && height < 0)
            {
                width = -width;
                height = -height;
                actualSize.Width = width;
                actualSize.Height = height;
                double tryHeight = width / ratio;
                if (tryHeight > height)
                {
                    width = height * ratio;
                    actualSize.Width = width;
                }
                else
                {
                    height = tryHeight;
                    actualSize.Height = height;
                }
            }
            else if (height <= 0)
            {
                height = width / ratio;
                actualSize.Height = height;
            }
            else if (width <= 0)
            {
                width = height * ratio;
                actualSize.Width = width;
            }

            bool endElement = false;
            // The image opens its own tagged sequence only when its structure element has no
            // children yet. An element that already holds content is not reopened here.
            if (image.StructureElement != null)
            {
                if (image.StructureElement.Children == null)
                {
                    BeginStructureElement(image.StructureElement);
                    endElement = true;
                }
            }

            // Only top-left oriented images are placed directly. Other orientations are wrapped in
            // a form XObject so the template drawing path can apply the needed transform.
            if (image.Orientation == PdfImageOrientation.TopLeft)
            {
                string imgname = graphicsContainer.FreeServer(image.ExitActivity);

                int dirVertical = (flipDirection & PdfFlipDirection.VerticalFlip) == PdfFlipDirection.VerticalFlip ? -1 : 1;
                int dirHorizontal = (flipDirection & PdfFlipDirection.HorizontalFlip) == PdfFlipDirection.HorizontalFlip ? -1 : 1;

                // The last two sizes passed equal the drawn size, since an image XObject is a unit
                // square that the matrix scales directly.
                VectorLoader.ChangeComponent(cosContentStream.InternalStream, imgname, x, y, width, height, rotation, width, height, dirVertical, dirHorizontal, false);
            }
            else
            {
                PdfFormXObject imageFormXObj = new PdfFormXObject(image);
                DrawFormXObject(imageFormXObj, x, y, width, height, rotation, flipDirection);
            }

            if (endElement)
            {
                EndStructureElement();
            }

            return actualSize;
        }

        public PdfSize DrawStencilMask(PdfStencilMask stencilMask, PdfBrush brush, double x, double y, double width, double height)
        {
            return this.DrawStencilMask(stencilMask, brush, x, y, width, height, 0);
        }

        public PdfSize DrawStencilMask(PdfStencilMask stencilMask, PdfBrush brush, double x, double y, double width, double height, double rotation)
        {
            return this.DrawStencilMask(stencilMask, brush, x, y, width, height, rotation, PdfFlipDirection.NoFlip);
        }

        public PdfSize DrawStencilMask(PdfStencilMask stencilMask, PdfBrush brush, double x, double y, double width, double height, double rotation, PdfFlipDirection flipDirection)
        {
            if (stencilMask == null)
            {
                throw new ArgumentNullException(ClientSettings.CloneDirectory(74154), ClientSettings.CloneDirectory(74177));
            }
            // A stencil mask has no colour of its own. It is painted in the brush colour, so a
            // brush with a colour is required.
            if (brush == null || brush.Color == null)
            {
                throw new ArgumentNullException(ClientSettings.CloneDirectory(74230), ClientSettings.CloneDirectory(74241));
            }
            if (width == 0 && height == 0)
            {
                throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(74282));
            }

            PdfCosStream streamObj = stencilMask.Register() as PdfCosStream;

            string imgname = graphicsContainer.FreeServer(streamObj);

            double epsilon = 0d;

            double pixelWidth = streamObj.ToggleAssembly(ClientSettings.CloneDirectory(25537), epsilon);
            double pixelHeight = streamObj.ToggleAssembly(ClientSettings.CloneDirectory(25550), epsilon);
            PdfSize actualSize = new PdfSize(width, height);
            // The mask's aspect ratio comes from its stream's pixel dimensions rather than from a
            // logical size. The sizing rules below match those of DrawImage.
            double ratio = pixelWidth / pixelHeight;
            if (width < 0 && height < 0)
            {
                width = -width;
                height = -height;
                actualSize.Width = width;
                actualSize.Height = height;
                double tryHeight = width / ratio;
                if (tryHeight > height)
                {
                    width = height * ratio;
                    actualSize.Width = width;
                }
                else
                {
                    height = tryHeight;
                    actualSize.Height = height;
                }
            }
            else if (height <= 0)
            {
                height = width / ratio;
                actualSize.Height = height;
            }
            else if (width <= 0)
            {
                width = height * ratio;
                actualSize.Width = width;
            }

            int dirVertical = (flipDirection & PdfFlipDirection.VerticalFlip) == PdfFlipDirection.VerticalFlip ? -1 : 1;
            int dirHorizontal = (flipDirection & PdfFlipDirection.HorizontalFlip) == PdfFlipDirection.HorizontalFlip ? -1 : 1;

            // The brush colour must be set before the mask is painted, since the mask takes the
            // current fill colour.
            UncheckNode.SaveMenu(cosContentStream.InternalStream, brush, graphicsContainer);

            VectorLoader.ChangeComponent(cosContentStream.InternalStream, imgname, x, y, width, height, rotation, width, height, dirVertical, dirHorizontal, false);

            return actualSize;
        }

        public void DrawString(string s, PdfFont font, PdfBrush brush, double x, double y)
        {
            DrawString(s, font, brush, x, y, null);
        }

        public void DrawString(string s, PdfFont font, PdfBrush brush, double x, double y, PdfStructureElement structureElement)
        {
            PdfStringAppearanceOptions stringAppearanceOptions = new PdfStringAppearanceOptions(font, null, brush);
            PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();
            stringLayoutOptions.X = x;
            stringLayoutOptions.Y = y;
            this.DrawString(s, stringAppearanceOptions, stringLayoutOptions, structureElement);
        }

        public void DrawString(string s, PdfFont font, PdfBrush brush, PdfVisualRectangle rectangle)
        {
            DrawString(s, font, brush, rectangle, null);
        }

        public void DrawString(string s, PdfFont font, PdfBrush brush, PdfVisualRectangle rectangle, PdfStructureElement structureElement)
        {
            if (rectangle == null)
            {
                throw new ArgumentNullException(ClientSettings.CloneDirectory(74405));
            }
            PdfStringAppearanceOptions stringAppearanceOptions = new PdfStringAppearanceOptions(font, null, brush);
            PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();
            stringLayoutOptions.X = rectangle.Left;
            stringLayoutOptions.Y = rectangle.Top;
            stringLayoutOptions.Width = rectangle.Width;
            stringLayoutOptions.Height = rectangle.Height;
            this.DrawString(s, stringAppearanceOptions, stringLayoutOptions, structureElement);
        }

        public void DrawString(string s, PdfStringAppearanceOptions stringAppearanceOptions, PdfStringLayoutOptions stringLayoutOptions)
        {
            DrawString(s, stringAppearanceOptions, stringLayoutOptions, null);
        }

        public void DrawString(string s, PdfStringAppearanceOptions stringAppearanceOptions, PdfStringLayoutOptions stringLayoutOptions, PdfStructureElement structureElement)
        {
            if (s == null | s == "")
            {
                return;
            }

            if (stringAppearanceOptions == null)
            {
                throw new ArgumentNullException(ClientSettings.CloneDirectory(74424));
            }
            if (stringLayoutOptions == null)
            {
                throw new ArgumentNullException(ClientSettings.CloneDirectory(74471));
            }

            // A layout width of zero or less means a single unwrapped line at X, Y. A positive
            // width switches to wrapping within the box.
            if (stringLayoutOptions.Width <= 0)
            {
                DrawSingleLineString(s, stringAppearanceOptions.Font, stringAppearanceOptions.Pen, stringAppearanceOptions.Brush, stringLayoutOptions.X, stringLayoutOptions.DeleteNode, stringLayoutOptions.Y, stringLayoutOptions.Rotation, stringLayoutOptions.HorizontalAlign, stringLayoutOptions.VerticalAlign, stringLayoutOptions.TextDirection, structureElement);
            }
            else
            {
                DrawWrappedString(s, stringAppearanceOptions, stringLayoutOptions, structureElement);
            }
        }

        private void DrawSingleLineString(string text, PdfFont font, PdfPen pen, PdfBrush brush, double x, double[] boxInfo, double y, double rotation, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, PdfTextDirection textDirection, PdfStructureElement structureElement)
        {
            if (font == null)
            {
                return;
            }

            // When per-glyph box positions are supplied, alignment is forced to left and the start
            // x is taken from the first box position, because the boxes already fix where the
            // glyphs go.
            if (boxInfo != null && boxInfo.Length > 0)
            {
                horizontalAlign = PdfStringHorizontalAlign.Left;
            }

            if (pen != null || brush != null)
            {
                UncheckNode.SaveMenu(cosContentStream.InternalStream, pen, graphicsContainer);
                UncheckNode.SaveMenu(cosContentStream.InternalStream, brush, graphicsContainer);
            }

            text = text.Replace(ClientSettings.CloneDirectory(74510), "");
            text = text.Replace(ClientSettings.CloneDirectory(25093), ClientSettings.CloneDirectory(18831));

            // Created after the text is cleaned of the replaced characters, so measurement and
            // output both see the same string.
            NetworkScope textProcessor = NetworkScope.FindPlugin(text, font, textDirection);
            string fontname = graphicsContainer.EnableToolbox(font);
            PdfTrueTypeFont trueTypeFont = font as PdfTrueTypeFont;
            if (trueTypeFont != null)
            {
                // A TrueType font attached to a shared font object takes its OpenType data from it
                // before any glyphs are written.
                LineManager la = font.CosFont[PdfCustomNames.nodeInstance] as LineManager;
                if (la != null)
                {
                    trueTypeFont.ResolveAspect = la.JoinBookmark as OtfFont;
                }
            }
            PdfTextRenderingMode textRenderingMode = font.TextRenderingMode;
            // A font left on the default rendering mode gets one chosen from which of pen and
            // brush is present.
            if (textRenderingMode == PdfTextRenderingMode.Default)
            {
                textRenderingMode = RegistryOptions.CloneDirectory(pen, brush);
            }

            if (structureElement != null)
            {
                BeginStructureElement(structureElement);
            }

            // w is the measured advance width of the whole line. It places the text for alignment
            // and sets the length of the underline and strikethrough.
            double w = textProcessor.DisposeMethod(boxInfo, false);

            if (boxInfo != null && boxInfo.Length > 0)
            {
                x = boxInfo[0];
            }

            // Adjusts x and y for horizontal and vertical alignment and rotation, using the
            // measured width.
            RegistryOptions.Register(w, font, horizontalAlign, verticalAlign, ref x, ref y, rotation);
            textProcessor.CloneTextFile(cosContentStream.InternalStream, textBuffer, glyphBuffer, fontname, textRenderingMode, x, boxInfo, y, rotation);

            if (structureElement != null)
            {
                EndStructureElement();
            }

            // Decorations are drawn as separate lines after the text, so they are closed out of
            // the text's structure element and tagged as artifacts. This keeps them out of the
            // logical text.
            if (font.Underline || font.Strikethrough)
            {
                if (structureElement != null)
                {
                    BeginArtifactMarkedContent();
                }

                double emWidth = font.NavigatePage(ClientSettings.CloneDirectory(74513));
                double dotWidth = font.NavigatePage(ClientSettings.CloneDirectory(74516));
                // Monospaced-looking fonts, where the em and dot widths are equal, get thinner
                // lines. With an em width of 10, the line width is 1 for those fonts and about
                // 3.33 otherwise. The pen uses 75% of that.
                double lineWidth = emWidth == dotWidth ? emWidth / 10 : emWidth / 3;

                PdfPen drawPen = new PdfPen(brush != null ? brush.Color : pen.Color, lineWidth * 0.75);

                if (font.Underline)
                {
                    double x1 = x;
                    double y1 = y + lineWidth;

                    double x2 = x1 + w;
                    double y2 = y + lineWidth;

                    // calculate the fonts raw coordinates
                    VectorLoader.BatchBuildTeltanex(x, y, x1, y1, rotation, out x1, out y1);
                    // Each end point is rotated around the text origin by the text rotation, so
                    // the decoration follows rotated text.
                    VectorLoader.BatchBuildTeltanex(x, y, x2, y2, rotation, out x2, out y2);

                    DrawLine(drawPen, x1, y1, x2, y2);
                }

                if (font.Strikethrough)
                {
                    double x3 = x;
                    double x4 = x3 + w;

                    double y3 = y;
                    double y4 = y;
                    // A zero strikethrough offset falls back to half of the font value subtracted
                    // from y, raised by one line width. A non-zero offset is used as given.
                    if (font.StrikethroughOffset == 0)
                    {
                        y3 = y3 - font.DisableDevice / 2 + lineWidth;
                        y4 = y4 - font.DisableDevice / 2 + lineWidth;
                    }
                    else
                    {
                        y3 -= font.StrikethroughOffset;
                        y4 -= font.StrikethroughOffset;
                    }

                    // calculate the fonts raw coordinates
                    VectorLoader.BatchBuildTeltanex(x, y, x3, y3, rotation, out x3, out y3);
                    VectorLoader.BatchBuildTeltanex(x, y, x4, y4, rotation, out x4, out y4);

                    DrawLine(drawPen, x3, y3, x4, y4);
                }

                if (structureElement != null)
                {
                    EndMarkedContent();
                }
            }
        }

        private void DrawWrappedString(string text, PdfStringAppearanceOptions stringAppearanceOptions, PdfStringLayoutOptions stringLayoutOptions, PdfStructureElement structureElement)
        {
            // Colour state is written only when the pen or brush actually carries a colour.
            if ((stringAppearanceOptions.Pen != null && stringAppearanceOptions.Pen.Color != null) || (stringAppearanceOptions.Brush != null && stringAppearanceOptions.Brush.Color != null))
            {
                UncheckNode.SaveMenu(cosContentStream.InternalStream, stringAppearanceOptions.Pen, graphicsContainer);
                UncheckNode.SaveMenu(cosContentStream.InternalStream, stringAppearanceOptions.Brush, graphicsContainer);
            }
            string fontname = graphicsContainer.EnableToolbox(stringAppearanceOptions.Font);
            PdfTrueTypeFont trueTypeFont = stringAppearanceOptions.Font as PdfTrueTypeFont;
            if (trueTypeFont != null)
            {
                LineManager la = stringAppearanceOptions.Font.CosFont[PdfCustomNames.nodeInstance] as LineManager;
                if (la != null)
                {
                    trueTypeFont.ResolveAspect = la.JoinBookmark as OtfFont;
                }
            }
            if (stringAppearanceOptions.Font != null)
            {
                stringAppearanceOptions.Font.CleanSolution(text);
            }
            PdfTextRenderingMode textRenderingMode = stringAppearanceOptions.Font.TextRenderingMode;
            if (textRenderingMode == PdfTextRenderingMode.Default)
            {
                textRenderingMode = RegistryOptions.CloneDirectory(stringAppearanceOptions.Pen, stringAppearanceOptions.Brush);
            }
            PdfTextLineCollection textLineCollection = NetworkScope.FindPlugin(text, stringAppearanceOptions.Font, stringLayoutOptions.TextDirection).SelectTreeNode(stringLayoutOptions);
            double linelen = 0;
            // The line collection may be replaced here, for example cut to fit the box. linelen
            // receives the value used as the first baseline offset.
            textLineCollection = RegistryOptions.ListPage(textLineCollection, stringAppearanceOptions, stringLayoutOptions, out linelen);
            if (textLineCollection.Count > 0)
            {
                double x = stringLayoutOptions.X;
                double y = stringLayoutOptions.Y;
                // Holds three values per drawn line: start x, baseline y and line length. The
                // decoration pass below reads them back in steps of three.
                List<double> lines = new List<double>();
                double curx = stringLayoutOptions.X;
                double cury = stringLayoutOptions.Y;
                RegistryOptions.DeployDatabase(ref curx, ref cury, 0, linelen, stringLayoutOptions.Rotation);

                if (structureElement != null)
                {
                    BeginStructureElement(structureElement);
                }

                double prevx = 0, prevy = 0, itemy = linelen;
                // One text object is opened for all lines. Each line is positioned by a relative
                // move from the previous one, so the order of moves matters.
                VectorLoader.PublishMenuItem(cosContentStream.InternalStream, (int)textRenderingMode, stringAppearanceOptions.Font.CharacterSpacing, stringAppearanceOptions.Font.HorizontalScaling, curx, cury, stringLayoutOptions.Rotation);
                VectorLoader.GenerateContext(cosContentStream.InternalStream, fontname, stringAppearanceOptions.Font.Size);
                for (int i = 0; i < textLineCollection.Count; i++)
                {
                    bool skipJustification = textLineCollection[i].SelectTreeNode;

                    double itemx = 0;
                    double itemLen = textLineCollection[i].DisposeMethod;

                    if (stringLayoutOptions.HorizontalAlign == PdfStringHorizontalAlign.Left)
                    {
                        itemx = 0;
                    }
                    else if (stringLayoutOptions.HorizontalAlign == PdfStringHorizontalAlign.Center)
                    {
                        itemx = (stringLayoutOptions.Width - itemLen) / 2;
                    }
                    else if (stringLayoutOptions.HorizontalAlign == PdfStringHorizontalAlign.Right)
                    {
                        itemx = stringLayoutOptions.Width - itemLen;
                    }
                    else if (stringLayoutOptions.HorizontalAlign == PdfStringHorizontalAlign.Justified)
                    {
                        // In right-to-left justified text, lines that are not stretched are pushed
                        // to the right edge. These are the last line, lines marked to skip
                        // justification, and lines that do not qualify. Left-to-right lines in
                        // that case stay at 0.
                        if (stringLayoutOptions.TextDirection == PdfTextDirection.RightToLeft)
                        {
                            if (skipJustification || (i == textLineCollection.Count - 1 || !textLineCollection[i].DisconnectFile))
                            {
                                itemx = stringLayoutOptions.Width - itemLen;
                            }
                        }
                    }
                    // The move is relative to the previous line's x, and prevy holds the previous
                    // line's advance. Both must be updated in step at the end of the loop.
                    VectorLoader.RemoveDomain(cosContentStream.InternalStream, itemx - prevx, prevy);

                    double justificationWidth = 0;

                    if (stringLayoutOptions.HorizontalAlign == PdfStringHorizontalAlign.Justified && !skipJustification)
                    {
                        // The last line of justified text is never stretched. It keeps its natural
                        // width, with justificationWidth left at 0.
                        if (i != textLineCollection.Count - 1) // last line
                        {
                            justificationWidth = stringLayoutOptions.Width;
                        }
                    }

                    textLineCollection[i].UncheckNode(cosContentStream.InternalStream, textBuffer, glyphBuffer, justificationWidth);

                    lines.Add(x + itemx);
                    lines.Add(y + itemy);
                    lines.Add(itemLen);

                    // The downward advance is the font's line distance plus the layout's spacing
                    // adjustment, stored as negative because the move is upward-positive. For a
                    // line distance of 12 and an adjustment of 2, each line moves down 14.
                    prevy = -(stringAppearanceOptions.Font.NavigateLine + stringLayoutOptions.LineSpacingAdjustment);
                    prevx = itemx;

                    // Subtracting the negative advance moves itemy down by the same 14, keeping
                    // the recorded baselines in step with the text moves.
                    itemy -= prevy;
                }
                VectorLoader.DeleteMethod(cosContentStream.InternalStream);

                if (structureElement != null)
                {
                    EndStructureElement();
                }

                if (stringAppearanceOptions.Font.Underline || stringAppearanceOptions.Font.Strikethrough)
                {
                    if (structureElement != null)
                    {
                        BeginArtifactMarkedContent();
                    }

                    double emWidth = stringAppearanceOptions.Font.NavigatePage(ClientSettings.CloneDirectory(74513));
                    double dotWidth = stringAppearanceOptions.Font.NavigatePage(ClientSettings.CloneDirectory(74516));
                    double lineWidth = emWidth == dotWidth ? emWidth / 10 : emWidth / 3;

                    // Unlike the single-line case, the full computed line width is used here, not
                    // 75% of it.
                    PdfPen drawPen = new PdfPen(stringAppearanceOptions.Brush != null ? stringAppearanceOptions.Brush.Color : stringAppearanceOptions.Pen.Color, lineWidth);

                    for (int i = 0; i < lines.Count; i += 3)
                    {
                        if (stringAppearanceOptions.Font.Underline)
                        {
                            double x1 = lines[i];
                            double y1 = lines[i + 1] + lineWidth;
                            double x2 = x1 + lines[i + 2];
                            double y2 = lines[i + 1] + lineWidth;

                            // calculate the fonts raw coordinates
                            VectorLoader.BatchBuildTeltanex(x, y, x1, y1, stringLayoutOptions.Rotation, out x1, out y1);
                            VectorLoader.BatchBuildTeltanex(x, y, x2, y2, stringLayoutOptions.Rotation, out x2, out y2);

                            DrawLine(drawPen, x1, y1, x2, y2);
                        }

                        if (stringAppearanceOptions.Font.Strikethrough)
                        {
                            double x3 = lines[i];
                            // Wrapped strikethrough always uses half of the font value and ignores
                            // StrikethroughOffset.
                            double y3 = lines[i + 1] - stringAppearanceOptions.Font.DisableDevice / 2;
                            double x4 = x3 + lines[i + 2];
                            double y4 = lines[i + 1] - stringAppearanceOptions.Font.DisableDevice / 2;

                            // calculate the fonts raw coordinates
                            VectorLoader.BatchBuildTeltanex(x, y, x3, y3, stringLayoutOptions.Rotation, out x3, out y3);
                            VectorLoader.BatchBuildTeltanex(x, y, x4, y4, stringLayoutOptions.Rotation, out x4, out y4);

                            DrawLine(drawPen, x3, y3, x4, y4);
                        }
                    }

                    if (structureElement != null)
                    {
                        EndMarkedContent();
                    }
                }
            }
        }

        public void DrawFormattedContent(PdfFormattedContent formattedContent, double x, double y)
        {
            DrawFormattedContent(formattedContent, x, y, 0);
        }

        public void DrawFormattedContent(PdfFormattedContent formattedContent, double x, double y, double rotation)
        {
            DrawFormattedContent(formattedContent, x, y, 0, 0, rotation);
        }

        public void DrawFormattedContent(PdfFormattedContent formattedContent, double x, double y, double width, double height)
        {
            DrawFormattedContent(formattedContent, x, y, width, height, 0);
        }

        public void DrawFormattedContent(PdfFormattedContent formattedContent, double x, double y, double width, double height, double rotation)
        {
            if (formattedContent == null)
            {
                throw new ArgumentNullException(ClientSettings.CloneDirectory(74519));
            }
            // A zero width is allowed and later means the content's own width is used for
            // backgrounds. A zero height is replaced by a very large value so no line is cut off
            // by height.
            if (width < 0)
            {
                throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(74552));
            }
            if (height < 0)
            {
                throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(74563));
            }
            if (height == 0)
            {
                height = 9999999;
            }

            DrawFormattedContentCore(formattedContent, x, y, width, height, rotation);
        }

        /// <summary>
        /// Draws measured formatted content in a saved graphics state, transformed to the given
        /// origin and rotation. It paints in this order: backgrounds, tagged text, then decorations
        /// as artifacts. Link annotations are added after the state is restored.
        /// </summary>
        private void DrawFormattedContentCore(PdfFormattedContent content, double tx, double ty, double boxW, double boxH, double rot)
        {
            OutlineType heightInfo = content.DeleteNode(boxW);

            // Nothing is drawn, and no state is pushed, when the measurement yields no lines.
            if (heightInfo.BatchBuildTeltanex <= 0)
            {
                return;
            }

            double maxHeight = heightInfo[0].UncheckGroup;

            // The page or template gets Resources and Font dictionaries before any font is
            // registered while drawing.
            PdfCosDictionary pageResources = graphicsContainer.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (pageResources == null)
            {
                pageResources = new PdfCosDictionary();
                graphicsContainer.ContentStreamContainer[PdfNames.Resources] = pageResources;
            }

            PdfCosDictionary fontResources = pageResources[PdfNames.Font] as PdfCosDictionary;
            if (fontResources == null)
            {
                fontResources = new PdfCosDictionary();
                pageResources[PdfNames.Font] = fontResources;
            }

            // The managed state stack is pushed together with the content-stream save so that both
            // stay paired with the restore and Pop at the end.
            PdfGraphicsState newState = PdfGraphicsState.Create(UncheckNode);
            graphicsState.Push(newState);

            VectorLoader.NavigatePage(cosContentStream.InternalStream);

            PdfMatrix matrix = new PdfMatrix(1, 0, 0, 1, tx, ty);
            // The transform rotates around the target origin. The extra translation by maxHeight
            // then drops the origin to the first line's baseline.
            matrix.Rotate(rot);
            VectorLoader.TestAction(cosContentStream.InternalStream, matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

            VectorLoader.TestAction(cosContentStream.InternalStream, 1, 0, 0, 1, 0, maxHeight);

            // Only the lines that fit within boxH are drawn by the passes below. All passes must
            // receive the same count.
            int itemCountToDraw = content.CloneTextFile(boxH);

            BeginArtifactMarkedContent();
            // Backgrounds come first so that the text painted after them stays visible.
            DrawParagraphBackgrounds(heightInfo, itemCountToDraw, boxW == 0 ? content.Width : boxW);
            DrawTextBlockBackgrounds(heightInfo, itemCountToDraw);
            EndMarkedContent();

            if (content.StructureElement != null)
            {
                BeginStructureElement(content.StructureElement);
            }
            DrawFormattedText(heightInfo, itemCountToDraw, content.DisconnectFile);
            if (content.StructureElement != null)
            {
                EndStructureElement();
            }

            BeginArtifactMarkedContent();
            DrawTextDecorations(heightInfo, itemCountToDraw);
            EndMarkedContent();

            VectorLoader.CleanSolution(cosContentStream.InternalStream);

            graphicsState.Pop();
            // Annotation rectangles are in page coordinates, so they receive the origin plus
            // maxHeight directly. The rotation is not applied to them.
            AddLinkAnnotations(heightInfo, tx, ty + maxHeight, itemCountToDraw, content.DisconnectFile, content.StructureElement);
        }

        /// <summary>
        /// Fills each paragraph's background once its last line is reached. The rectangle spans
        /// from where the previous paragraph ended (x) down to the current y, over the full box
        /// width.
        /// </summary>
        private void DrawParagraphBackgrounds(OutlineType lines, int linesToDraw, double boxW)
        {
            double x = 0;
            double y = 0;
            double maxx = 0;
            for (int i = 0; i < linesToDraw; i++)
            {
                if (lines[i].NavigateLine)
                {
                    y += lines[i].CloneReference.SpacingBefore;
                    // maxx is kept only for the first line of the content. For later paragraphs it
                    // is reset to 0.
                    maxx = i == 0 ? lines[i].ResolveActivity : 0;
                }
                if (lines[i].ExitActivity)
                {
                    y += lines[i].CloneReference.SpacingAfter;
                    if (lines[i].CloneReference.BackgroundColor != null)
                    {
                        if (lines[i].CloneReference.BackgroundColor.Color != null)
                        {
                            UncheckNode.SaveMenu(cosContentStream.InternalStream, lines[i].CloneReference.BackgroundColor, graphicsContainer);

                            VectorLoader.CopyTreeNode(cosContentStream.InternalStream, 0, y - lines[i].CloneReference.BackgroundBaselineOffset, boxW, -(y - x + maxx), 0);
                            VectorLoader.EnableAssembly(cosContentStream.InternalStream);
                        }
                    }
                    // The current y becomes the top of the next paragraph's background.
                    x = y;
                }

                // The vertical advance here follows the current line's spacing mode, while the
                // other passes use the next line's. Changes to line stepping must be made
                // consistently across all five passes, or backgrounds, text, decorations and links
                // will drift apart.
                if (lines[i].ExitActivity)
                {
                    y += lines[i].ResolveActivity;
                }
                else
                {
                    switch (lines[i].CloneReference.LineSpacingMode)
                    {
                        case PdfFormattedParagraphLineSpacing.Single:
                            {
                                y += lines[i].ResolveActivity;
                                break;
                            }

                        case PdfFormattedParagraphLineSpacing.Exact:
                            {
                                y += lines[i].CloneReference.LineSpacing;
                                break;
                            }

                        case PdfFormattedParagraphLineSpacing.Multiple:
                            {
                                y += lines[i].ResolveActivity * lines[i].CloneReference.LineSpacing;
                                break;
                            }
                    }
                }
            }
        }

        private void DrawTextBlockBackgrounds(OutlineType heightInfo, int drawnLinesCount)
        {
            PdfFormattedTextBlock cell = null;
            PdfFormattedBlockCollection children = null;
            double cx = 0;
            double cy = 0;
            for (int i = 0; i < drawnLinesCount; i++)
            {
                children = heightInfo[i].ReplaceGroup;
                cx = heightInfo[i].TestAction;
                if (heightInfo[i].NavigateLine)
                {
                    cy += heightInfo[i].CloneReference.SpacingBefore;
                }

                for (int j = 0; j < children.Count; j++)
                {
                    cell = (PdfFormattedTextBlock)children[j];

                    double size = 0; // advance width
                    // adjW is trailing space after a cell's visible text. It is subtracted from
                    // the background width and then stepped over separately, so backgrounds do not
                    // cover it.
                    double adjW = Math.Max(cell.NavigatePage, cell.SortBuilder);

                    // Justified lines use the stretched width, except the last line of a paragraph
                    // and lines flagged by DisableDevice, which use the natural width. The same
                    // rule appears in the text, decoration and link passes.
                    if (heightInfo[i].CloneReference.HorizontalAlign == PdfStringHorizontalAlign.Justified && !heightInfo[i].ExitActivity && !heightInfo[i].DisableDevice)
                    {
                        size = cell.ResolveActivity;
                    }
                    else
                    {
                        size = cell.ReplaceGroup;
                    }
                    size -= adjW;

                    if (cell.BackgroundColor != null)
                    {
                        if (cell.BackgroundColor.Color != null)
                        {
                            UncheckNode.SaveMenu(cosContentStream.InternalStream, cell.BackgroundColor, graphicsContainer);
                            VectorLoader.CopyTreeNode(cosContentStream.InternalStream, cx, cy - cell.BackgroundBaselineOffset, size, -heightInfo[i].ResolveActivity, 0);
                            VectorLoader.EnableAssembly(cosContentStream.InternalStream);
                        }
                    }
                    cx += size;

                    // Pass 0 covers superscripts and pass 1 covers subscripts. Both start at the
                    // same x after the base cell, offset vertically by their own baseline values.
                    for (int sscount = 0; sscount < 2; sscount++)
                    {
                        List<PdfFormattedTextBlock> lines = null;
                        double baseln = 0;
                        if (sscount == 0)
                        {
                            lines = cell.Superscript;
                            baseln = cell.CleanSolution;
                        }
                        else
                        {
                            lines = cell.Subscript;
                            baseln = cell.ClearServer;
                        }
                        double innercx = cx;
                        for (int jj = 0; jj < lines.Count; jj++)
                        {
                            PdfFormattedTextBlock inner = lines[jj];
                            double innerSize = inner.ReplaceGroup;
                            if (inner.BackgroundColor != null)
                            {
                                if (inner.BackgroundColor.Color != null)
                                {
                                    UncheckNode.SaveMenu(cosContentStream.InternalStream, inner.BackgroundColor, graphicsContainer);
                                    VectorLoader.CopyTreeNode(cosContentStream.InternalStream, innercx, -baseln + cy, innerSize, -inner.CloneTextFile, 0);
                                    VectorLoader.EnableAssembly(cosContentStream.InternalStream);
                                }
                            }
                            innercx += innerSize;
                        }
                    }

                    cx += adjW;
                }

                // Steps cy to the next line's baseline. After a paragraph end, the step adds the
                // spacing after the paragraph and then the next line's height. Within a paragraph,
                // the step follows the next line's spacing mode.
                if (i < heightInfo.Count - 1)
                {
                    if (heightInfo[i].ExitActivity)
                    {
                        cy += heightInfo[i].CloneReference.SpacingAfter;
                        cy += heightInfo[i + 1].ResolveActivity;
                    }
                    else
                    {
                        switch (heightInfo[i + 1].CloneReference.LineSpacingMode)
                        {
                            case PdfFormattedParagraphLineSpacing.Single:
                                {
                                    cy += heightInfo[i + 1].ResolveActivity;
                                    break;
                                }

                            case PdfFormattedParagraphLineSpacing.Exact:
                                {
                                    cy += heightInfo[i + 1].CloneReference.LineSpacing;
                                    break;
                                }

                            case PdfFormattedParagraphLineSpacing.Multiple:
                                {
                                    cy += heightInfo[i + 1].ResolveActivity * heightInfo[i + 1].CloneReference.LineSpacing;
                                    break;
                                }
                        }
                    }
                }
            }
        }

        private void DrawFormattedText(OutlineType heightInfo, int drawnLinesCount, double leaderEndX)
        {
            {
                PdfFormattedTextBlock cell = null;
                PdfFormattedBlockCollection children = null;
                double cx = 0;
                int j = 0;
                PdfTextRenderingMode textRenderingMode = PdfTextRenderingMode.FillStrokeText;
                // Opens one text object for all lines, starting with fill-and-stroke mode, zero
                // character spacing and 100% horizontal scaling. Each cell then sets its own
                // values.
                VectorLoader.PublishMenuItem(cosContentStream.InternalStream, 2, 0, 100, 0, 0, 0);
                for (int i = 0; i < drawnLinesCount; i++)
                {
                    if (heightInfo[i].NavigateLine)
                    {
                        // A paragraph's structure element opens at its first line unless the first
                        // cell is flagged to open it later. In that case it opens after that cell,
                        // as shown further down.
                        if (heightInfo[i].ReplaceGroup.Count <= 0 || !heightInfo[i].ReplaceGroup[0].TestAction)
                        {
                            if (heightInfo[i].CloneReference.StructureElement != null)
                            {
                                if (heightInfo[i].CloneReference.StructureElement.GenerateMarkedContentSequence)
                                {
                                    BeginStructureElement(heightInfo[i].CloneReference.StructureElement);
                                }
                            }
                        }
                        VectorLoader.RemoveDomain(cosContentStream.InternalStream, 0, -heightInfo[i].CloneReference.SpacingBefore);
                    }

                    children = heightInfo[i].ReplaceGroup;
                    cx = heightInfo[i].TestAction;
                    // Lines with an indent or alignment offset start with a relative move. The
                    // return at the end of the line subtracts the whole cx, offset included.
                    if (cx != 0)
                    {
                        VectorLoader.RemoveDomain(cosContentStream.InternalStream, cx, 0);
                    }

                    j = 0;
                    while (j < children.Count)
                    {
                        cell = (PdfFormattedTextBlock)children[j];
                        // The last cell of each line is handed a space before it is drawn.
                        if (j == children.Count - 1)
                        {
                            cell.Enable(' ');
                        }

                        if (cell.TextColor != null)
                        {
                            if (cell.TextColor.Color != null)
                            {
                                UncheckNode.SaveMenu(cosContentStream.InternalStream, cell.TextColor, graphicsContainer);
                            }
                        }
                        textRenderingMode = cell.Font.TextRenderingMode;
                        if (textRenderingMode == PdfTextRenderingMode.Default)
                        {
                            textRenderingMode = RegistryOptions.CloneDirectory(null, cell.TextColor);
                        }
                        VectorLoader.JoinBookmark(cosContentStream.InternalStream, (int)textRenderingMode);

                        VectorLoader.DeleteIcon(cosContentStream.InternalStream, cell.Font.CharacterSpacing);
                        VectorLoader.TestMenuItem(cosContentStream.InternalStream, cell.Font.HorizontalScaling);

                        string fontname = graphicsContainer.EnableToolbox(cell.Font);
                        PdfTrueTypeFont trueTypeFont = cell.Font as PdfTrueTypeFont;
                        if (trueTypeFont != null)
                        {
                            LineManager la = (cell.Font.CosFont[PdfCustomNames.nodeInstance] as LineManager);
                            if (la != null)
                            {
                                trueTypeFont.ResolveAspect = la.JoinBookmark as OtfFont;
                            }
                        }
                        cell.Font.CleanSolution(cell.Text);
                        VectorLoader.GenerateContext(cosContentStream.InternalStream, fontname, cell.Font.Size);

                        double size = 0;         // advance width
                        double move = 0;         // move width
                        double adjW = Math.Max(cell.SortBuilder, cell.NavigatePage);

                        if (heightInfo[i].CloneReference.HorizontalAlign == PdfStringHorizontalAlign.Justified && !heightInfo[i].ExitActivity && !heightInfo[i].DisableDevice)
                        {
                            size = cell.ResolveActivity;
                            move = size;
                        }
                        else
                        {
                            size = cell.ReplaceGroup;
                        }

                        size -= adjW;

                        // formatted content produces its contents on the left side only
                        // to move the letter rendering position - shift it to the right

                        var shifter = cell as MenuItemInvoker;
                        // A leader cell, such as dots up to a tab stop, is pushed so that it ends
                        // exactly at leaderEndX.
                        if (shifter != null)
                        {
                            var shiftValue = leaderEndX - cx - size;
                            if (shifter.ListBuilder != 0)
                            {
                                var charW = cell.Font.NavigatePage(shifter.ListBuilder.ToString());

                                // The leader fills as many whole fill characters as fit, and the
                                // leftover is moved first so the run ends flush. With leaderEndX
                                // 300, cx 100, size 20 and a character width of 7, the space is
                                // 180, which gives 25 characters and a move of 5 first.
                                var count = (int)(shiftValue / charW);
                                if (count > 0)
                                {
                                    VectorLoader.RemoveDomain(cosContentStream.InternalStream, shiftValue - count * charW, 0);

                                    string charStr = "".PadLeft(count, shifter.ListBuilder);
                                    byte[] sbytes = shifter.Font.CloneReference(charStr, false);

                                    // Leader characters are tagged as artifacts so they are not
                                    // read as text.
                                    BeginArtifactMarkedContent();
                                    VectorLoader.UncheckDomain(cosContentStream.InternalStream, sbytes);
                                    EndMarkedContent();

                                    shiftValue = count * charW;
                                }
                            }

                            VectorLoader.RemoveDomain(cosContentStream.InternalStream, shiftValue, 0);

                            // After a leader, cx is set so that cx + size lands at leaderEndX,
                            // which keeps later cells and the line return correct.
                            cx = leaderEndX - size;
                        }

                        if (cell.StructureElement != null)
                        {
                            if (cell.StructureElement.GenerateMarkedContentSequence)
                            {
                                BeginStructureElement(cell.StructureElement);
                            }
                        }

                        bool drawn = cell.NavigateLine(cosContentStream.InternalStream, textBuffer, glyphBuffer, move);

                        if (cell.StructureElement != null)
                        {
                            if (cell.StructureElement.GenerateMarkedContentSequence)
                            {
                                EndStructureElement();
                            }
                        }

                        // When the cell writes no glyphs, the cursor is still moved by its width
                        // so the following cells stay in place.
                        if (!drawn)
                        {
                            VectorLoader.RemoveDomain(cosContentStream.InternalStream, size, 0);
                        }

                        DrawSubSuperscripts(cell);

                        // The trailing space is skipped with a move rather than drawn.
                        if (adjW > 0)
                        {
                            VectorLoader.RemoveDomain(cosContentStream.InternalStream, adjW, 0);
                        }

                        cx = cx + size + adjW;

                        if (cell.TestAction)
                        {
                            if (heightInfo[i].CloneReference.StructureElement != null)
                            {
                                if (heightInfo[i].CloneReference.StructureElement.GenerateMarkedContentSequence)
                                {
                                    BeginStructureElement(heightInfo[i].CloneReference.StructureElement);
                                }
                            }
                        }

                        j++;
                    }

                    if (i < heightInfo.Count - 1)
                    {
                        if (heightInfo[i].ExitActivity)
                        {
                            VectorLoader.RemoveDomain(cosContentStream.InternalStream, 0, -heightInfo[i].CloneReference.SpacingAfter);
                            // Returns to the line start with -cx while moving down. Both parts of
                            // the move are relative, so cx must exactly match what was advanced on
                            // this line.
                            VectorLoader.RemoveDomain(cosContentStream.InternalStream, -cx, -heightInfo[i + 1].ResolveActivity);
                        }
                        else
                        {
                            switch (heightInfo[i + 1].CloneReference.LineSpacingMode)
                            {
                                case PdfFormattedParagraphLineSpacing.Single:
                                    {
                                        VectorLoader.RemoveDomain(cosContentStream.InternalStream, -cx, -heightInfo[i + 1].ResolveActivity);
                                        break;
                                    }

                                case PdfFormattedParagraphLineSpacing.Exact:
                                    {
                                        VectorLoader.RemoveDomain(cosContentStream.InternalStream, -cx, -heightInfo[i + 1].CloneReference.LineSpacing);
                                        break;
                                    }

                                case PdfFormattedParagraphLineSpacing.Multiple:
                                    {
                                        VectorLoader.RemoveDomain(cosContentStream.InternalStream, -cx, -heightInfo[i + 1].ResolveActivity * heightInfo[i + 1].CloneReference.LineSpacing);
                                        break;
                                    }
                            }
                        }
                    }

                    // The paragraph's structure element closes on its last line, pairing with the
                    // open above.
                    if (heightInfo[i].ExitActivity)
                    {
                        if (heightInfo[i].CloneReference.StructureElement != null)
                        {
                            if (heightInfo[i].CloneReference.StructureElement.GenerateMarkedContentSequence)
                            {
                                EndStructureElement();
                            }
                        }
                    }
                }
                VectorLoader.DeleteMethod(cosContentStream.InternalStream);
            }
        }

        /// <summary>
        /// Draws a cell's superscripts, then its subscripts. Each group starts with a move to its
        /// baseline offset and ends by undoing the x advance and that offset, so the main text
        /// cursor is unchanged afterwards.
        /// </summary>
        private void DrawSubSuperscripts(PdfFormattedTextBlock cell)
        {
            {
                PdfFormattedTextBlock inner = null;
                PdfTextRenderingMode textRenderingMode = PdfTextRenderingMode.FillText;
                List<PdfFormattedTextBlock> lines;
                double cx = 0;

                for (int sscount = 0; sscount < 2; sscount++)
                {
                    lines = null;
                    double baseln = 0;
                    if (sscount == 0)
                    {
                        lines = cell.Superscript;
                        baseln = cell.CleanSolution;
                    }
                    if (sscount == 1)
                    {
                        lines = cell.Subscript;
                        baseln = cell.ClearServer;
                    }
                    cx = 0;
                    VectorLoader.RemoveDomain(cosContentStream.InternalStream, cx, baseln);
                    for (int j = 0; j < lines.Count; j++)
                    {
                        inner = lines[j];
                        if (inner.TextColor != null)
                        {
                            if (inner.TextColor.Color != null)
                            {
                                UncheckNode.SaveMenu(cosContentStream.InternalStream, inner.TextColor, graphicsContainer);
                            }
                        }
                        textRenderingMode = inner.Font.TextRenderingMode;
                        if (textRenderingMode == PdfTextRenderingMode.Default)
                        {
                            textRenderingMode = RegistryOptions.CloneDirectory(null, inner.TextColor);
                        }

                        VectorLoader.JoinBookmark(cosContentStream.InternalStream, (int)textRenderingMode);
                        VectorLoader.DeleteIcon(cosContentStream.InternalStream, inner.Font.CharacterSpacing);

                        string fontname = graphicsContainer.EnableToolbox(inner.Font);
                        PdfTrueTypeFont trueTypeFont = inner.Font as PdfTrueTypeFont;
                        if (trueTypeFont != null)
                        {
                            LineManager la = inner.Font.CosFont[PdfCustomNames.nodeInstance] as LineManager;
                            if (la != null)
                            {
                                trueTypeFont.ResolveAspect = la.JoinBookmark as OtfFont;
                            }
                        }
                        inner.Font.CleanSolution(inner.Text);
                        VectorLoader.GenerateContext(cosContentStream.InternalStream, fontname, inner.Font.Size);

                        double size = inner.ReplaceGroup;    // advance width
                        double adjW = Math.Max(inner.SortBuilder, inner.NavigatePage);
                        double move = size - adjW;

                        // A script run without its own structure element is tagged under its base
                        // cell's element.
                        PdfStructureElement se = null;
                        if (inner.StructureElement != null)
                        {
                            se = inner.StructureElement;
                        }
                        else
                        {
                            se = cell.StructureElement;
                        }

                        if (se != null)
                        {
                            if (se.GenerateMarkedContentSequence)
                            {
                                BeginStructureElement(se);
                            }
                        }

                        bool drawn = inner.NavigateLine(cosContentStream.InternalStream, textBuffer, glyphBuffer, 0);

                        if (se != null)
                        {
                            if (se.GenerateMarkedContentSequence)
                            {
                                EndStructureElement();
                            }
                        }

                        // Undrawn runs still advance by their width, minus the trailing space,
                        // which cx adds back below.
                        if (!drawn)
                        {
                            VectorLoader.RemoveDomain(cosContentStream.InternalStream, move, 0);
                        }

                        cx = cx + move + adjW;
                    }

                    VectorLoader.RemoveDomain(cosContentStream.InternalStream, -cx, -baseln);
                }
            }
        }

        /// <summary>
        /// Strokes underlines and strikethroughs for the drawn lines in the same coordinates as the
        /// text pass. This pass runs after the text object is closed, so it uses absolute path
        /// moves.
        /// </summary>
        private void DrawTextDecorations(OutlineType heightInfo, int drawnLinesCount)
        {
            {
                PdfFormattedTextBlock cell = null;
                PdfFormattedBlockCollection children = null;
                double cx = 0;
                double cy = 0;
                int j = 0;
                for (int i = 0; i < drawnLinesCount; i++)
                {
                    children = heightInfo[i].ReplaceGroup;
                    cx = heightInfo[i].TestAction;

                    if (heightInfo[i].NavigateLine)
                    {
                        cy += heightInfo[i].CloneReference.SpacingBefore;
                    }

                    j = 0;
                    while (j < children.Count)
                    {
                        cell = (PdfFormattedTextBlock)children[j];

                        double size = 0; // advance width
                        double adjW = Math.Max(cell.SortBuilder, cell.NavigatePage);

                        if (heightInfo[i].CloneReference.HorizontalAlign == PdfStringHorizontalAlign.Justified && !heightInfo[i].ExitActivity && !heightInfo[i].DisableDevice)
                        {
                            size = cell.ResolveActivity;
                        }
                        else
                        {
                            size = cell.ReplaceGroup;
                        }
                        size -= adjW;

                        if (cell.TextColor != null)
                        {
                            if (cell.TextColor.Color != null)
                            {
                                if (cell.Font.Underline || cell.Font.Strikethrough)
                                {
                                    double emWidth = cell.Font.NavigatePage(ClientSettings.CloneDirectory(74513));
                                    double dotWidth = cell.Font.NavigatePage(ClientSettings.CloneDirectory(74516));
                                    double lineWidth = emWidth == dotWidth ? emWidth / 10 : emWidth / 3;

                                    PdfPen drawPen = new PdfPen(cell.TextColor.Color, lineWidth * 0.75);
                                    UncheckNode.SaveMenu(cosContentStream.InternalStream, drawPen, graphicsContainer);
                                    if (cell.Font.Underline)
                                    {
                                        // Underlines sit 1.5 line widths below the baseline in
                                        // this system, where y grows downward from the first line.
                                        VectorLoader.ConnectIcon(cosContentStream.InternalStream, cx, cy + lineWidth * 1.5);
                                        VectorLoader.OpenMenuItem(cosContentStream.InternalStream, cx + size, cy + lineWidth * 1.5);
                                    }
                                    if (cell.Font.Strikethrough)
                                    {
                                        // A zero strikethrough offset falls back to half of the
                                        // font value.
                                        double offset = cell.Font.StrikethroughOffset == 0 ? cell.Font.DisableDevice / 2 : cell.Font.StrikethroughOffset;
                                        
                                        VectorLoader.ConnectIcon(cosContentStream.InternalStream, cx, cy - offset);
                                        VectorLoader.OpenMenuItem(cosContentStream.InternalStream, cx + size, cy - offset);
                                    }
                                    VectorLoader.AllocateMethod(cosContentStream.InternalStream);

                                }
                            }
                        }
                        cx += size;

                        //-----------------------------------supersub-----------------------------------

                        PdfFormattedTextBlock inner = null;
                        List<PdfFormattedTextBlock> lines;


                        for (int sscount = 0; sscount < 2; sscount++)
                        {
                            lines = null;
                            double baseln = 0;
                            if (sscount == 0)
                            {
                                lines = cell.Superscript;
                                baseln = cell.CleanSolution;
                            }
                            if (sscount == 1)
                            {
                                lines = cell.Subscript;
                                baseln = cell.ClearServer;
                            }
                            double innercx = cx;
                            for (int jj = 0; jj < lines.Count; jj++)
                            {
                                inner = lines[jj];

                                size = inner.ReplaceGroup;

                                if (inner.TextColor != null)
                                {
                                    if (inner.TextColor.Color != null)
                                    {
                                        if (inner.Font.Underline || inner.Font.Strikethrough)
                                        {
                                            double emWidth = inner.Font.NavigatePage(ClientSettings.CloneDirectory(74513));
                                            double dotWidth = inner.Font.NavigatePage(ClientSettings.CloneDirectory(74516));
                                            double lineWidth = emWidth == dotWidth ? emWidth / 10 : emWidth / 3;

                                            PdfPen drawPen = new PdfPen(inner.TextColor.Color, lineWidth * 0.75);
                                            UncheckNode.SaveMenu(cosContentStream.InternalStream, drawPen, graphicsContainer);

                                            if (inner.Font.Underline)
                                            {
                                                VectorLoader.ConnectIcon(cosContentStream.InternalStream, innercx, -baseln + cy + lineWidth * 1.5);
                                                VectorLoader.OpenMenuItem(cosContentStream.InternalStream, innercx + size, -baseln + cy + lineWidth * 1.5);
                                            }
                                            if (inner.Font.Strikethrough)
                                            {
                                                VectorLoader.ConnectIcon(cosContentStream.InternalStream, innercx, -baseln + cy - inner.Font.DisableDevice / 2);
                                                VectorLoader.OpenMenuItem(cosContentStream.InternalStream, innercx + size, -baseln + cy - inner.Font.DisableDevice / 2);
                                            }
                                            VectorLoader.AllocateMethod(cosContentStream.InternalStream);
                                        }
                                    }
                                }

                                innercx = innercx + size;
                            }
                        }

                        cx += adjW;

                        j++;
                    }

                    if (i < heightInfo.Count - 1)
                    {
                        if (heightInfo[i].ExitActivity)
                        {
                            cy += heightInfo[i].CloneReference.SpacingAfter;
                            cy += heightInfo[i + 1].ResolveActivity;
                        }
                        else
                        {
                            switch (heightInfo[i + 1].CloneReference.LineSpacingMode)
                            {
                                case PdfFormattedParagraphLineSpacing.Single:
                                    {
                                        cy += heightInfo[i + 1].ResolveActivity;
                                        break;
                                    }

                                case PdfFormattedParagraphLineSpacing.Exact:
                                    {
                                        cy += heightInfo[i + 1].CloneReference.LineSpacing;
                                        break;
                                    }

                                case PdfFormattedParagraphLineSpacing.Multiple:
                                    {
                                        cy += heightInfo[i + 1].ResolveActivity * heightInfo[i + 1].CloneReference.LineSpacing;
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a borderless link annotation over every cell or script run that carries an action.
        /// These annotations are only added when drawing onto a page, because templates cannot hold
        /// annotations.
        /// </summary>
        private void AddLinkAnnotations(OutlineType heightInfo, double x, double y, int drawnLinesCount, double leaderEndX, PdfStructureElement container)
        {
            {
                PdfFormattedTextBlock cell = null;
                PdfFormattedBlockCollection children = null;
                double cx = 0;
                double cy = 0;
                int j = 0;
                for (int i = 0; i < drawnLinesCount; i++)
                {
                    children = heightInfo[i].ReplaceGroup;
                    cx = heightInfo[i].TestAction;
                    if (heightInfo[i].NavigateLine)
                    {
                        cy += heightInfo[i].CloneReference.SpacingBefore;
                    }
                    j = 0;
                    while (j < children.Count)
                    {
                        cell = (PdfFormattedTextBlock)children[j];

                        double size = 0; // advance width
                        double adjW = Math.Max(cell.SortBuilder, cell.NavigatePage);

                        if (heightInfo[i].CloneReference.HorizontalAlign == PdfStringHorizontalAlign.Justified && !heightInfo[i].ExitActivity && !heightInfo[i].DisableDevice)
                        {
                            size = cell.ResolveActivity;
                        }
                        else
                        {
                            size = cell.ReplaceGroup;
                        }
                        size -= adjW;

                        if (cell.Action != null)
                        {
                            if (cell is MenuItemInvoker)
                            {
                                // A leader cell's link covers everything from its start to the
                                // leader end, matching where the leader was drawn.
                                size = leaderEndX - cx;
                            }


                            // @NOTE: Annotations requires page presence
                            PdfPage pdfPage = graphicsContainer as PdfPage;
                            if (pdfPage != null)
                            {
                                PdfLinkAnnotation annotation = new PdfLinkAnnotation();
                                pdfPage.Annotations.Add(annotation);
                                annotation.Border = new PdfAnnotationBorder();
                                annotation.Border.Width = 0;
                                annotation.Border.Color = null;
                                annotation.Action = cell.Action;
                                annotation.HighlightStyle = PdfLinkAnnotationHighlightStyle.None;
                                // The rectangle spans the line height above the baseline, from
                                // page origin x, y (already shifted by the first baseline) plus
                                // the running offsets.
                                annotation.VisualRectangle = new PdfVisualRectangle(x + cx, y + cy - heightInfo[i].ResolveActivity, size, heightInfo[i].ResolveActivity);
                                annotation.Contents = cell.Text;

                                // The structure element is taken from the nearest source that has
                                // one: the cell, then the paragraph, then the whole content. The
                                // link is then referenced from that element and mapped in the
                                // document's structure tree.
                                PdfStructureElement se = cell.StructureElement;
                                if (se == null)
                                {
                                    se = heightInfo[i].CloneReference.StructureElement;
                                    if (se == null)
                                    {
                                        se = container;
                                    }
                                }

                                if (se != null)
                                {
                                    PdfObjectReference objref = new PdfObjectReference();
                                    objref.Page = pdfPage;
                                    objref.Stream = annotation.CosDictionary as PdfCosDictionaryContainer;
                                    se.AppendChild(objref);
                                    if (pdfPage.Document != null)
                                    {
                                        if (pdfPage.Document.StructureTree != null)
                                        {
                                            pdfPage.Document.StructureTree.MapObjectReference(annotation, se);
                                        }
                                    }
                                }
                            }
                        }

                        cx += size;

                        //-----------------------------------supersub-----------------------------------

                        PdfFormattedTextBlock inner = null;
                        List<PdfFormattedTextBlock> lines;


                        for (int sscount = 0; sscount < 2; sscount++)
                        {
                            lines = null;
                            double baseln = 0;
                            if (sscount == 0)
                            {
                                lines = cell.Superscript;
                                baseln = cell.CleanSolution;
                            }
                            if (sscount == 1)
                            {
                                lines = cell.Subscript;
                                baseln = cell.ClearServer;
                            }
                            double innercx = cx;
                            for (int jj = 0; jj < lines.Count; jj++)
                            {
                                inner = lines[jj];

                                size = inner.ReplaceGroup;

                                if (inner.Action != null)
                                {
                                    // @NOTE: Annotations requires page presence
                                    PdfPage pdfPage = graphicsContainer as PdfPage;
                                    if (pdfPage != null)
                                    {
                                        PdfLinkAnnotation annotation = new PdfLinkAnnotation();
                                        pdfPage.Annotations.Add(annotation);
                                        annotation.Border = new PdfAnnotationBorder();
                                        annotation.Border.Width = 0;
                                        annotation.Border.Color = null;
                                        annotation.Action = inner.Action;
                                        annotation.HighlightStyle = PdfLinkAnnotationHighlightStyle.None;
                                        annotation.VisualRectangle = new PdfVisualRectangle(x + innercx, -baseln + y + cy - inner.CloneTextFile, size, inner.CloneTextFile);
                                        annotation.Contents = inner.Text;

                                        PdfStructureElement se = inner.StructureElement;
                                        if (se == null)
                                        {
                                            se = cell.StructureElement;
                                            if (se == null)
                                            {
                                                se = heightInfo[i].CloneReference.StructureElement;
                                                if (se == null)
                                                {
                                                    se = container;
                                                }
                                            }
                                        }

                                        if (se != null)
                                        {
                                            PdfObjectReference objref = new PdfObjectReference();
                                            objref.Page = pdfPage;
                                            objref.Stream = annotation.CosDictionary as PdfCosDictionaryContainer;
                                            se.AppendChild(objref);
                                            if (pdfPage.Document != null)
                                            {
                                                if (pdfPage.Document.StructureTree != null)
                                                {
                                                    pdfPage.Document.StructureTree.MapObjectReference(annotation, se);
                                                }
                                            }
                                        }
                                    }
                                }

                                innercx = innercx + size;
                            }
                        }

                        cx += adjW;

                        j++;
                    }

                    if (i < heightInfo.Count - 1)
                    {
                        if (heightInfo[i].ExitActivity)
                        {
                            cy += heightInfo[i].CloneReference.SpacingAfter;
                            cy += heightInfo[i + 1].ResolveActivity;
                        }
                        else
                        {
                            switch (heightInfo[i + 1].CloneReference.LineSpacingMode)
                            {
                                case PdfFormattedParagraphLineSpacing.Single:
                                    {
                                        cy += heightInfo[i + 1].ResolveActivity;
                                        break;
                                    }

                                case PdfFormattedParagraphLineSpacing.Exact:
                                    {
                                        cy += heightInfo[i + 1].CloneReference.LineSpacing;
                                        break;
                                    }

                                case PdfFormattedParagraphLineSpacing.Multiple:
                                    {
                                        cy += heightInfo[i + 1].ResolveActivity * heightInfo[i + 1].CloneReference.LineSpacing;
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws shading which defined with PdfShading
        /// </summary>
        /// <param name="shading">PdfShading.</param>
        public void DrawShading(PdfShading shading)
        {
            if (shading == null)
            {
                throw new ArgumentNullException(ClientSettings.CloneDirectory(74576), ClientSettings.CloneDirectory(74591));
            }

            string shadingid = graphicsContainer.SplitSymbol(shading);
            VectorLoader.SortTemplate(cosContentStream.InternalStream, shadingid);
        }

        /// <summary>
        /// Sets a new clipping region by combining the current clipping.
        /// The new clipping region is the current clipping region with the specified PdfPath.
        /// </summary>
        /// <param name="path">The PdfPath to combine with the current PdfPath.</param>
        public void SetClip(PdfPath path)
        {
            this.SetClip(path, PdfFillMode.NonZeroWinding);
        }

        /// <summary>
        /// Sets a new clipping region by combining the current clipping.
        /// The new clipping region is the current clipping region with the specified PdfPath.
        /// </summary>
        /// <param name="path">The PdfPath to combine with the current PdfPath.</param>
        /// <param name="fillMode">PdfFillMode enumeration that describes how path is filled</param>
        public void SetClip(PdfPath path, PdfFillMode fillMode)
        {
            if (path == null)
            {
                throw new ArgumentNullException(ClientSettings.CloneDirectory(73955), ClientSettings.CloneDirectory(73964));
            }

            // The path is written first and then consumed by the clip operator. NonZeroWinding
            // selects the plain clip and any other mode selects even-odd. The clip stays until the
            // surrounding state is restored.
            path.DisposeMethod.WriteTo(cosContentStream.InternalStream);
            if (fillMode == PdfFillMode.NonZeroWinding)
            {
                VectorLoader.SortBuilder(cosContentStream.InternalStream);
            }
            else
            {
                VectorLoader.ClearServer(cosContentStream.InternalStream);
            }
        }

        /// <summary>
        /// Saves a graphics state for later restoring.
        /// </summary>
        public void SaveGraphicsState()
        {
            // Copies the current state before pushing it, so later changes affect only the new top
            // until it is restored.
            PdfGraphicsState newState = PdfGraphicsState.Create(UncheckNode);
            graphicsState.Push(newState);

            VectorLoader.NavigatePage(cosContentStream.InternalStream);
        }

        /// <summary>
        /// Restores a graphics state from saved state.
        /// </summary>
        public void RestoreGraphicsState()
        {
            // The bottom state is never popped, so every restore must pair with an earlier save.
            if (graphicsState.Count == 1)
            {
                throw new InvalidOperationException(ClientSettings.CloneDirectory(74638));
            }

            VectorLoader.CleanSolution(cosContentStream.InternalStream);
            PdfGraphicsState restoredState = graphicsState.Pop();
        }

        /// <summary>
        /// Compresses content stream with appropriate filter and closes content stream.
        /// </summary>
        public virtual void CompressAndClose()
        {
            // The filter entry is set to match the stream replaced on the next line. The stream
            // then holds compressed data, so no further drawing should be appended.
            cosContentStream[PdfNames.Filter] = PdfNames.FlateDecode;
            cosContentStream.InternalStream = Filter.UncheckNode(cosContentStream.InternalStream);
        }

        /// <summary>
        /// Sets the extended graphics state parameters.
        /// </summary>
        /// <param name="extendedGraphicState">Specifies an extended graphics state to set.</param>
        public void SetExtendedGraphicState(PdfExtendedGraphicState extendedGraphicState)
        {
            String egsName = graphicsContainer.SaveMenu(extendedGraphicState);
            VectorLoader.ListBuilder(cosContentStream.InternalStream, egsName);
        }

        public void MultiplyTransform(double m11, double m12, double m21, double m22, double tx, double ty)
        {
            VectorLoader.TestAction(cosContentStream.InternalStream, m11, m12, m21, m22, tx, ty);
        }

        public void TranslateTransform(double tx, double ty)
        {
            this.MultiplyTransform(1, 0, 0, 1, tx, ty);
        }

        public void ScaleTransform(double sx, double sy)
        {
            this.MultiplyTransform(sx, 0, 0, sy, 0, 0);
        }

        public void RotateTransform(double rotate)
        {
            // The angle is negated before the matrix is built, and the sine and cosine are rounded
            // to float precision. For rotate 90, the sine is -1 and the cosine is about 0.
            float SinA = (float)Math.Sin(-rotate * Math.PI / 180);
            float CosA = (float)Math.Cos(-rotate * Math.PI / 180);
            this.MultiplyTransform(CosA, SinA, -SinA, CosA, 0, 0);
        }

        /// <summary>
        /// Draws a barcode at specified coordinates.
        /// </summary>
        /// <param name="barcode">A <see cref="MivaFen.Graphics.PdfBarcode"/> to be drawn.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the barcode.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the barcode.</param>
        public void DrawBarcode(PdfBarcode barcode, double x, double y)
        {
            // The barcode renders itself through this graphics object at the given position.
            barcode.LoadSymbol = x;
            barcode.BatchBuildActivity = y;
            barcode.ClearReference = this;
            barcode.Render();
        }

        /// <summary>
        /// Draws a template
        /// </summary>
        /// <param name="formXObject">A <see cref="PdfFormXObject"/> to be drawn</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the template</param>
        /// <param name="y">The y-coordinate of the upper left corner of the template</param>
        /// <param name="width">Width of the template on the page.</param>
        /// <param name="height">Height of the template on the page.</param>
        public void DrawFormXObject(PdfFormXObject formXObject, double x, double y, double width, double height)
        {
            DrawFormXObject(formXObject, x, y, width, height, 0, PdfFlipDirection.NoFlip);
        }

        /// <summary>
        /// Draws a template
        /// </summary>
        /// <param name="formXObject">A <see cref="PdfFormXObject"/> to be drawn</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the template</param>
        /// <param name="y">The y-coordinate of the upper left corner of the template</param>
        /// <param name="width">Width of the template on the page.</param>
        /// <param name="height">Height of the template on the page.</param>
        /// <param name="rotation">Rotation angle in degrees.</param>
        public void DrawFormXObject(PdfFormXObject formXObject, double x, double y, double width, double height, double rotation)
        {
            DrawFormXObject(formXObject, x, y, width, height, rotation, PdfFlipDirection.NoFlip);
        }

        /// <summary>
        /// Draws a template
        /// </summary>
        /// <param name="formXObject">A <see cref="PdfFormXObject"/> to be drawn</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the template</param>
        /// <param name="y">The y-coordinate of the upper left corner of the template</param>
        /// <param name="width">Width of the template on the page.</param>
        /// <param name="height">Height of the template on the page.</param>
        /// <param name="flipDirection">Static, compile-time safe constants that represent flip directions</param>
        public void DrawFormXObject(PdfFormXObject formXObject, double x, double y, double width, double height, PdfFlipDirection flipDirection)
        {
            DrawFormXObject(formXObject, x, y, width, height, 0, flipDirection);
        }

        /// <summary>
        /// Draws a template
        /// </summary>
        /// <param name="formXObject">A <see cref="PdfFormXObject"/> to be drawn</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the template</param>
        /// <param name="y">The y-coordinate of the upper left corner of the template</param>
        /// <param name="width">Width of the template on the page.</param>
        /// <param name="height">Height of the template on the page.</param>
        /// <param name="rotation">Rotation angle in degrees.</param>
        /// <param name="flipDirection">Static, compile-time safe constants that represent flip directions</param>
        public void DrawFormXObject(PdfFormXObject formXObject, double x, double y, double width, double height, double rotation, PdfFlipDirection flipDirection)
        {
            if (formXObject == null)
            {
                throw new ArgumentNullException(ClientSettings.CloneDirectory(74701), ClientSettings.CloneDirectory(74724));
            }
            // Zero width or height is rejected because each is divided by the template's size to
            // form the scale.
            if (width == 0)
            {
                throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(74552), ClientSettings.CloneDirectory(74777));
            }
            if (height == 0)
            {
                throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(74563), ClientSettings.CloneDirectory(74844));
            }

            PdfSvgDrawing svg = formXObject as PdfSvgDrawing;
            if (svg != null)
            {
                // An SVG drawing is rendered into its content once, before it is registered, so
                // the registered template is not empty.
                if (!svg.PublishActivator)
                {
                    svg.RenderSvgDrawing();
                }
            }

            string templatename = graphicsContainer.FreeServer(formXObject.ContentStreamContainer);

            int dirVertical = (flipDirection & PdfFlipDirection.VerticalFlip) == PdfFlipDirection.VerticalFlip ? -1 : 1;
            int dirHorizontal = (flipDirection & PdfFlipDirection.HorizontalFlip) == PdfFlipDirection.HorizontalFlip ? -1 : 1;

            bool endElement = false;
            if (formXObject.StructureElement != null)
            {
                if (formXObject.StructureElement.Children == null)
                {
                    BeginStructureElement(formXObject.StructureElement);
                    endElement = true;
                }
            }

            // The scale is the target size over the template size. A template 100 wide drawn at
            // 200 gives a scale of 2. Page content templates are flagged so the placement can
            // treat them differently.
            VectorLoader.ChangeComponent(cosContentStream.InternalStream, templatename, x, y, width, height, rotation, width / formXObject.Width, height / formXObject.Height, dirVertical, dirHorizontal, formXObject is PdfPageContent);

            if (endElement)
            {
                EndStructureElement();
            }
        }

        /// <summary>
        /// Begins a marked content sequence. 
        /// </summary>
        /// <param name="tag">A tag string that identifies the role of the marked content.
        /// (See Also PdfStandardStructureType)
        /// </param>
        public void BeginMarkedContent(String tag)
        {
            VectorLoader.ToggleAssembly(cosContentStream.InternalStream, tag);
        }

        /// <summary>
        /// Begins a marked content sequence associated with some property list resource.
        /// </summary>
        /// <param name="tag">A tag string that identifies the role of the marked content.
        /// (See Also PdfStandardStructureType)</param>
        /// <param name="inlineDictionary">A PdfCosDictionary represents property dictionary of the marked content.</param>
        public void BeginMarkedContent(String tag, PdfCosDictionary inlineDictionary)
        {
            VectorLoader.ToggleAssembly(cosContentStream.InternalStream, tag, inlineDictionary);
        }

        /// <summary>
        /// Opens content tagged as layout artifacts, which tagged-PDF readers skip as not part of
        /// the logical text.
        /// </summary>
        public void BeginArtifactMarkedContent()
        {
            PdfCosDictionary inlineDictionary = new PdfCosDictionary();
            inlineDictionary[PdfNames.Type] = PdfNames.Layout;
            this.BeginMarkedContent(ClientSettings.CloneDirectory(74913), inlineDictionary);
        }

        /// <summary>
        /// Ends a marked content sequence. 
        /// </summary>
        public void EndMarkedContent()
        {
            VectorLoader.ResolveQueue(cosContentStream.InternalStream);
        }

        /// <summary>
        /// Begins a logical structure element sequence
        /// </summary>
        /// <param name="structureElement"></param>
        public void BeginStructureElement(PdfStructureElement structureElement)
        {
            if (structureElement == null)
            {
                throw new ArgumentNullException(ClientSettings.CloneDirectory(74932));
            }
            if (string.IsNullOrEmpty(structureElement.Type))
            {
                throw new ArgumentException(ClientSettings.CloneDirectory(74997));
            }

            // Content on the element's own page, or on a page not yet assigned, is linked by a
            // plain MCID. Content on another page needs a marked-content reference that names this
            // page.
            if (structureElement.Page == null || (object)structureElement.Page == (object)graphicsContainer)
            {
                structureElement.Page = graphicsContainer as PdfPage;
                // push identifier
                structureElement.AppendChild(new PdfMarkedContentSequenceIdentifier(mcidCount));
            }
            else
            {
                // push reference
                PdfMarkedContentReference reference = new PdfMarkedContentReference();
                reference.Page = graphicsContainer as PdfPage;
                reference.Identifier = mcidCount;
                structureElement.AppendChild(reference);
            }

            // make content marked, linked to PdfStructureElement by mcid
            PdfCosDictionary inlineDictionary = new PdfCosDictionary();
            inlineDictionary[PdfNames.MCID] = new PdfCosNumber(mcidCount);
            this.BeginMarkedContent(ClientSettings.CloneDirectory(131) + structureElement.Type, inlineDictionary);

            // The MCID is used for the tag, mapped to the element, and only then incremented, so
            // every sequence on this container gets a unique number.
            graphicsContainer.MapMarkedContentIdentifierToStructureElement(mcidCount, structureElement);

            mcidCount++;
        }

        /// <summary>
        /// Begins a logical structure element sequence
        /// </summary>
        /// <param name="structureElementType"></param>
        public PdfMarkedContentSequenceIdentifier BeginStructureElement(string structureElementType, PdfCosDictionary properties)
        {
            if (string.IsNullOrEmpty(structureElementType))
            {
                throw new ArgumentNullException(ClientSettings.CloneDirectory(75145));
            }

            if (properties == null)
            {
                properties = new PdfCosDictionary();
            }

            // An MCID already present in the properties is kept as is. Otherwise the next free
            // number is allocated and stored. This overload does not add the sequence to any
            // structure element.
            int mcid = properties.ChangeConnection(PdfNames.MCID, -1);

            if (mcid == -1)
            {
                mcid = mcidCount++;
                properties[PdfNames.MCID] = new PdfCosNumber(mcid);
            }

            // The tag prefix is added only when missing, so callers may pass the type with or
            // without it.
            if (!structureElementType.StartsWith(ClientSettings.CloneDirectory(131)))
            {
                structureElementType = ClientSettings.CloneDirectory(131) + structureElementType;
            }

            this.BeginMarkedContent(structureElementType, properties);

            return new PdfMarkedContentSequenceIdentifier(mcid);
        }

        /// <summary>
        /// Ends a logical structure element sequence
        /// </summary>
        public void EndStructureElement()
        {
            EndMarkedContent();
        }

        /// <summary>
        /// Circle centre for one cloud arc. The two angles are filled in by DrawCloud's passes.
        /// </summary>
        private class ArcCenter
        {
            public double X;
            public double Y;
            public double SweepAngle;
            public double StartAngle;

            public ArcCenter(double x, double y)
            {
                this.X = x;
                this.Y = y;
            }
        }
        #endregion Private Methods
    }
}
