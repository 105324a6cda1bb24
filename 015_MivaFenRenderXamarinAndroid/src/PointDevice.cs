/*
 * Stores a path as a list of vertices, each holding a command and a point, and serves them back
 * one at a time through SplitToolbar. ToggleActivator and DetachDomain translate a GraphicPath's
 * operator codes into these vertices. The first passes every point through a matrix, and the
 * second uses points as given. Curve operators are flattened by RegistryLayout and appended
 * through AddCurve. Operator 0 becomes command 1, operator 1 becomes command 2, and bit 128 is a
 * flag that GetCloseFlag tests. ToolboxConverter is the point record that RegistryLayout's point
 * factory fills.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    internal class TextFileEditor : TreeNodeDesigner
    {
        private TextFileDesigner pointFactory;

        /// <summary>
        /// Passed to each RegistryLayout, so curves are flattened at this scale.
        /// </summary>
        private double scale;

        /// <summary>
        /// Stored vertices: lockID holds the command, pathHeader x and lastUri y, as GetPoint reads
        /// them.
        /// </summary>
        internal List<PageSet> caption;

        /// <summary>
        /// Position of the next vertex SplitToolbar returns; only SplitToolbar and SplitVector move
        /// it.
        /// </summary>
        private int readIndex;

        internal TextFileEditor(double scale, TextFileDesigner pointFactory) : base()
        {
            caption = new List<PageSet>();

            this.scale = scale;

            this.pointFactory = pointFactory;
        }

        private int GetPoint(int index, ref double x, ref double y)
        {
            x = caption[index].pathHeader;

            y = caption[index].lastUri;

            return caption[index].lockID;
        }

        private int GetCommand(int index)
        {
            return caption[index].lockID;
        }

        private int GetCloseFlag(int index)
        {
            // Non-zero only when bit 128 of the command is set, which is the flag RegistryLayout
            // puts on interior curve points.
            return (caption[index].lockID & 128);
        }

        /// <summary>
        /// Clears the vertices for a new path and changes the flattening scale; readIndex keeps its
        /// value, so reading starts again from the beginning only after SplitVector.
        /// </summary>
        internal void IncreaseTreeNode(double scale)
        {
            caption.Clear();

            this.scale = scale;
        }

        internal override int SplitToolbar(ref double x, ref double y)
        {
            // Past the last vertex, 0 is returned and readIndex stays where it is.
            if(readIndex >= caption.Count)
            {
                return 0;
            }

            return GetPoint(readIndex++, ref x, ref y);
        }

        /// <summary>
        /// Second-to-last vertex, or 0 with x and y untouched when fewer than two exist.
        /// </summary>
        internal int ReduceActivity(ref double x, ref double y)
        {
            if(caption.Count > 1)
            {
                return GetPoint(caption.Count - 2, ref x, ref y);
            }

            return 0;
        }

        /// <summary>
        /// Last vertex, or 0 with x and y untouched when the list is empty.
        /// </summary>
        internal int AllocateDrive(ref double x, ref double y)
        {
            if(caption.Count > 0)
            {
                return GetPoint(caption.Count - 1, ref x, ref y);
            }

            return 0;
        }

        internal void RegisterAction(double x, double y, int command)
        {
            caption.Add(pointFactory.FreePath(x, y, command));
        }

        internal void PrintActivity(double x, double y)
        {
            RegisterAction(x, y, 1);
        }

        internal void ReplaceToolbar(double x, double y)
        {
            RegisterAction(x, y, 2);
        }

        internal override void SplitVector(int index)
        {
            readIndex = index;
        }

        /// <summary>
        /// Rewinds the curve, then appends each of its points until the command tests as stop. The
        /// curve reports its first point as 1, later ones as 2 and 0 once exhausted, and curveFlags
        /// carries 128 for interior points.
        /// </summary>
        private void AddCurve(RegistryLayout curve, int flags = 0, bool joinStart = true)
        {
            double x = 0, y = 0;

            int command, curveFlags = 0;

            curve.SortBuilder();

            while(!SymbolDictionary.IncreaseTreeNode(command = curve.SplitVector(ref x, ref y, ref curveFlags)))
            {
                // With joinStart set and vertices already stored, the curve's opening point
                // becomes a line (2) so the curve continues the current path; on an empty list it
                // keeps command 1.
                if(SymbolDictionary.ReduceActivity(command) && joinStart)
                {
                    if(this.caption.Count > 0)
                    {
                        command = 2 | curveFlags;
                    }
                }

                RegisterAction(x, y, command | curveFlags);
            }
        }

        /// <summary>
        /// Appends command 79 at (0, 0) only when the last vertex's command passes DisableIcon, and
        /// does nothing on an empty list.
        /// </summary>
        internal void IncreaseImage()
        {
            if(caption.Count > 0)
            {
                if(SymbolDictionary.DisableIcon(GetCommand(caption.Count - 1)))
                {
                    RegisterAction(0, 0, 79);
                }
            }
        }

        /// <summary>
        /// Operators 0 and 1 consume two coordinates, 2 consumes six, and 3 and 4 consume four; 5
        /// and unknown codes consume none, which keeps pointIndex in step with the operators.
        /// currentX and currentY hold the transformed end of the last segment, where the next curve
        /// starts.
        /// </summary>
        internal void ToggleActivator(GraphicPath path, PdfMatrix matrix, bool close, XmlFileSettings factory)
        {
            double currentX = 0, currentY = 0;

            double x1, y1, x2, y2, x3, y3;

            int pointIndex = path.PointsStart;

            int operatorIndex = path.OperatorsStart;

            while(operatorIndex < (path.OperatorsStart + path.OperatorsCount))
            {
                switch(path.Operators[operatorIndex])
                {
                    case 0:
                        {
                            currentX = path.Points[pointIndex++];

                            currentY = path.Points[pointIndex++];

                            matrix.TransformPoint(ref currentX, ref currentY);

                            PrintActivity(currentX, currentY);
                        }
                        break;
                    case 1:
                        {
                            currentX = path.Points[pointIndex++];

                            currentY = path.Points[pointIndex++];

                            matrix.TransformPoint(ref currentX, ref currentY);

                            ReplaceToolbar(currentX, currentY);
                        }
                        break;
                    case 2:
                        {
                            x1 = path.Points[pointIndex++];

                            y1 = path.Points[pointIndex++];

                            x2 = path.Points[pointIndex++];

                            y2 = path.Points[pointIndex++];

                            x3 = path.Points[pointIndex++];

                            y3 = path.Points[pointIndex++];

                            matrix.TransformPoint(ref x1, ref y1);

                            matrix.TransformPoint(ref x2, ref y2);

                            matrix.TransformPoint(ref x3, ref y3);

                            // The start point is already transformed, so it shares a coordinate
                            // space with the transformed control and end points.
                            RegistryLayout curve = new RegistryLayout(currentX, currentY, x1, y1, x2, y2, x3, y3, this.scale, factory);

                            AddCurve(curve);

                            currentX = x3;

                            currentY = y3;
                        }
                        break;
                    case 3:
                        {
                            x2 = path.Points[pointIndex++];

                            y2 = path.Points[pointIndex++];

                            x3 = path.Points[pointIndex++];

                            y3 = path.Points[pointIndex++];

                            matrix.TransformPoint(ref x2, ref y2);

                            matrix.TransformPoint(ref x3, ref y3);

                            // Operator 3 reuses the current point as the first control point.
                            RegistryLayout curve = new RegistryLayout(currentX, currentY, currentX, currentY, x2, y2, x3, y3, this.scale, factory);

                            AddCurve(curve);

                            currentX = x3;

                            currentY = y3;
                        }
                        break;
                    case 4:
                        {
                            x1 = path.Points[pointIndex++];

                            y1 = path.Points[pointIndex++];

                            x3 = path.Points[pointIndex++];

                            y3 = path.Points[pointIndex++];

                            matrix.TransformPoint(ref x1, ref y1);

                            matrix.TransformPoint(ref x3, ref y3);

                            // Operator 4 supplies one control point and uses the end point as the
                            // second.
                            RegistryLayout curve = new RegistryLayout(currentX, currentY, x1, y1, x3, y3, x3, y3, this.scale, factory);

                            AddCurve(curve);

                            currentX = x3;

                            currentY = y3;
                        }
                        break;
                    case 5:
                        {
                            IncreaseImage();
                        }
                        break;
                    default:
                        break;
                }

                operatorIndex++;
            }

            // When close is set, a final IncreaseImage runs after all operators.
            if(close)
            {
                IncreaseImage();
            }
        }

        /// <summary>
        /// Same operator translation as ToggleActivator, but points are used as stored, with no
        /// matrix applied.
        /// </summary>
        internal void DetachDomain(GraphicPath path, bool close, XmlFileSettings factory)
        {
            double currentX = 0, currentY = 0;

            double x1, y1, x2, y2, x3, y3;

            int pointIndex = path.PointsStart;

            int operatorIndex = path.OperatorsStart;

            while(operatorIndex < (path.OperatorsStart + path.OperatorsCount))
            {
                switch(path.Operators[operatorIndex])
                {
                    case 0:
                        {
                            currentX = path.Points[pointIndex++];

                            currentY = path.Points[pointIndex++];

                            PrintActivity(currentX, currentY);
                        }
                        break;
                    case 1:
                        {
                            currentX = path.Points[pointIndex++];

                            currentY = path.Points[pointIndex++];

                            ReplaceToolbar(currentX, currentY);
                        }
                        break;
                    case 2:
                        {
                            x1 = path.Points[pointIndex++];

                            y1 = path.Points[pointIndex++];

                            x2 = path.Points[pointIndex++];

                            y2 = path.Points[pointIndex++];

                            x3 = path.Points[pointIndex++];

                            y3 = path.Points[pointIndex++];

                            RegistryLayout curve = new RegistryLayout(currentX, currentY, x1, y1, x2, y2, x3, y3, this.scale, factory);

                            AddCurve(curve);

                            currentX = x3;

                            currentY = y3;
                        }
                        break;
                    case 3:
                        {
                            x2 = path.Points[pointIndex++];

                            y2 = path.Points[pointIndex++];

                            x3 = path.Points[pointIndex++];

                            y3 = path.Points[pointIndex++];

                            RegistryLayout curve = new RegistryLayout(currentX, currentY, currentX, currentY, x2, y2, x3, y3, this.scale, factory);

                            AddCurve(curve);

                            currentX = x3;

                            currentY = y3;
                        }
                        break;
                    case 4:
                        {
                            x1 = path.Points[pointIndex++];

                            y1 = path.Points[pointIndex++];

                            x3 = path.Points[pointIndex++];

                            y3 = path.Points[pointIndex++];

                            RegistryLayout curve = new RegistryLayout(currentX, currentY, x1, y1, x3, y3, x3, y3, this.scale, factory);

                            AddCurve(curve);

                            currentX = x3;

                            currentY = y3;
                        }
                        break;
                    case 5:
                        {
                            IncreaseImage();
                        }
                        break;
                    default:
                        break;
                }

                operatorIndex++;
            }

            if(close)
            {
                IncreaseImage();
            }
        }
    }

    /// <summary>
    /// Point record with lockID as x, pathHeader as y and lastUri as flags; RegistryLayout gives
    /// its interior points flag 128.
    /// </summary>
    internal class ToolboxConverter
    {
        internal double lockID;

        internal double pathHeader;

        internal int lastUri;

        internal ToolboxConverter nextSyncObject;

        internal ToolboxConverter(double x, double y, int flags)
        {
            this.lockID = x;

            this.pathHeader = y;

            this.lastUri = flags;
        }
    }
}
