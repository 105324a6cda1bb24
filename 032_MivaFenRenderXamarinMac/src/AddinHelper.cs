/*
 * Collects path vertices as records of x, y and a command code, each built by the factory, and
 * serves them back either in order or from the end of the list. CheckStream and SearchConnection
 * walk a linked chain of GraphicPathItem entries. The first maps every point through a PdfMatrix
 * and the second uses the points as given. Items 1 and 2 become single vertices, curve items are
 * flattened by TextFileSet into many vertices, and item 6 closes the current figure. A reader
 * calls ListImage to set the position and then calls NavigateBuilder until it returns 0.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    class AddinHelper : ImageType
    {
        /// <summary>
        /// Builds each stored vertex record from a pair of coordinates and a command code.
        /// </summary>
        AddinFactory factory;
        /// <summary>
        /// Flattening tolerance handed to every TextFileSet made for a curve item; FormatClient
        /// replaces it.
        /// </summary>
        double tolerance;
        internal List<OptionsQueue> propStoreCollection;
        /// <summary>
        /// Position of the next vertex that NavigateBuilder returns; only ListImage and
        /// NavigateBuilder itself change it.
        /// </summary>
        int readIndex;

        internal AddinHelper(double tolerance, AddinFactory factory)
        {
            propStoreCollection = new List<OptionsQueue>();
            this.tolerance = tolerance;
            this.factory = factory;
        }

        /// <summary>
        /// Copies the stored coordinates at index into x and y and returns the stored command word
        /// unchanged, including any 128 bit.
        /// </summary>
        int ReadVertex(int index, ref double x, ref double y)
        {
            x = propStoreCollection[index].sessionMap;
            y = propStoreCollection[index].versionInitialized;
            return propStoreCollection[index].lineInstance;
        }

        int CommandAt(int index)
        {
            return propStoreCollection[index].lineInstance;
        }
        /// <summary>
        /// Keeps only bit 128 (BuilderList.childFilter) of the stored command, so the result is
        /// either 0 or 128.
        /// </summary>
        int FlagsAt(int index)
        {
            return propStoreCollection[index].lineInstance & BuilderList.childFilter;
        }

        /// <summary>
        /// Empties the vertex list and replaces the curve tolerance; readIndex is left as it was,
        /// so ListImage sets the read position again before reading.
        /// </summary>
        internal void FormatClient(double tolerance)
        {
            propStoreCollection.Clear();
            this.tolerance = tolerance;
        }

        /// <summary>
        /// Past the end it returns 0, the code BuilderList.FormatClient treats as the end;
        /// otherwise it reads the vertex at readIndex and then advances readIndex.
        /// </summary>
        internal override int NavigateBuilder(ref double x, ref double y)
        {
            if (readIndex >= propStoreCollection.Count) return 0;
            return ReadVertex(readIndex++, ref x, ref y);
        }

        /// <summary>
        /// Reads the second-to-last vertex; with fewer than two vertices it returns 0 and leaves x
        /// and y untouched.
        /// </summary>
        internal int ResolveNetwork(ref double x, ref double y)
        {
            if (propStoreCollection.Count > 1)
                return ReadVertex(propStoreCollection.Count - 2, ref x, ref y);
            return 0;
        }

        /// <summary>
        /// Reads the last vertex; on an empty list it returns 0 and leaves x and y untouched.
        /// </summary>
        internal int ConnectWindow(ref double x, ref double y)
        {
            if (propStoreCollection.Count > 0)
                return ReadVertex(propStoreCollection.Count - 1, ref x, ref y);
            return 0;
        }


        /// <summary>
        /// Every vertex from every source is appended here, so the list order is the drawing order.
        /// </summary>
        internal void ConnectCommand(double x, double y, int command) => propStoreCollection.Add(factory.UpdateSolution(x, y, command));

        /// <summary>
        /// Appends a vertex with command 1.
        /// </summary>
        internal void ReduceView(double x, double y) => ConnectCommand(x, y, BuilderList.sessionMap);

        /// <summary>
        /// Appends a vertex with command 2.
        /// </summary>
        internal void ReplaceDevice(double x, double y) => ConnectCommand(x, y, BuilderList.versionInitialized);

        /// <summary>
        /// Sets where the next NavigateBuilder read begins; 0 rewinds to the first vertex.
        /// </summary>
        internal override void ListImage(int index) => readIndex = index;

        /// <summary>
        /// Rewinds the curve's flattener and appends each vertex it yields until it yields the 0
        /// code, with the flags read alongside each code ORed into what is stored.
        /// </summary>
        private void AddCurve(TextFileSet curve, int depth = 0, bool joinMove = true)
        {
            double x = 0, y = 0; int command, flags = 0;
            curve.AllocateTeltanex();
            while (!BuilderList.FormatClient(command = curve.ListImage(ref x, ref y, ref flags)))
            {
                // When joinMove is set and vertices already exist, a command 1 from the curve
                // becomes command 2, so the curve continues the current figure instead of opening
                // a new one.
                if (BuilderList.ResolveNetwork(command) && joinMove)
                {
                    if (propStoreCollection.Count > 0)
                        command = (BuilderList.versionInitialized | flags);
                }
                ConnectCommand(x, y, command | flags);
            }
        }

        /// <summary>
        /// Appends a close record, command 64 | 15 = 79 at (0, 0), but only when the last stored
        /// command lies in 1..14. An empty list or a list that already ends in a close is left
        /// alone, so repeated closes add just one record.
        /// </summary>
        internal void FormatProcess()
        {
            if (propStoreCollection.Count > 0)
            {
                if (BuilderList.DeployConfig(CommandAt(propStoreCollection.Count - 1)))
                    ConnectCommand(0, 0, BuilderList.nodeID | BuilderList.firstCancel);
            }
        }

        /// <summary>
        /// Transformed walk: mx and my track the current point after the matrix is applied, and
        /// every curve starts from it. Items with codes outside 1..6 are skipped.
        /// </summary>
        internal void CheckStream(GraphicPathItem item, PdfMatrix matrix, bool close, TextFileConverter converter)
        {
            double mx = 0, my = 0;
            for (; item != null; item = item.Next)
            {
                switch (item.ItemCommand)
                {
                    // Items 1 and 2 each read one point, which also becomes the new current point.
                    case 1:
                        mx = item.Points[0]; my = item.Points[1];
                        matrix.TransformPoint(ref mx, ref my);
                        ReduceView(mx, my); break;
                    case 2:
                        mx = item.Points[0]; my = item.Points[1];
                        matrix.TransformPoint(ref mx, ref my);
                        ReplaceDevice(mx, my); break;
                    // Six values give two control points and an end point, and the curve starts at
                    // the current point; the end point then becomes the current point.
                    case 3:
                        {
                            double bx1, by1, bx2, by2, bx3, by3;
                            bx1 = item.Points[0]; by1 = item.Points[1];
                            bx2 = item.Points[2]; by2 = item.Points[3];
                            bx3 = item.Points[4]; by3 = item.Points[5];
                            matrix.TransformPoint(ref bx1, ref by1);
                            matrix.TransformPoint(ref bx2, ref by2);
                            matrix.TransformPoint(ref bx3, ref by3);
                            var bezier = new TextFileSet(mx, my, bx1, by1, bx2, by2, bx3, by3, tolerance, converter);
                            AddCurve(bezier);
                            mx = bx3; my = by3;
                            break;
                        }

                    // Four values supply the second control point and the end point; the current
                    // point itself serves as the first control point.
                    case 4:
                        {
                            double bx2, by2, bx3, by3;
                            bx2 = item.Points[0]; by2 = item.Points[1];
                            bx3 = item.Points[2]; by3 = item.Points[3];
                            matrix.TransformPoint(ref bx2, ref by2);
                            matrix.TransformPoint(ref bx3, ref by3);
                            var bezier = new TextFileSet(mx, my, mx, my, bx2, by2, bx3, by3, tolerance, converter);
                            AddCurve(bezier);
                            mx = bx3; my = by3;
                            break;
                        }

                    // Four values supply the first control point and the end point; the end point
                    // is repeated as the second control point.
                    case 5:
                        {
                            double bx1, by1, bx3, by3;
                            bx1 = item.Points[0]; by1 = item.Points[1];
                            bx3 = item.Points[2]; by3 = item.Points[3];
                            matrix.TransformPoint(ref bx1, ref by1);
                            matrix.TransformPoint(ref bx3, ref by3);
                            var bezier = new TextFileSet(mx, my, bx1, by1, bx3, by3, bx3, by3, tolerance, converter);
                            AddCurve(bezier);
                            mx = bx3; my = by3;
                            break;
                        }

                    // Item 6 closes the figure without moving the current point.
                    case 6:
                        FormatProcess();
                        break;
                }
            }

            // With close set, the last figure is closed too; FormatProcess adds nothing if the
            // path already ends in a close.
            if (close)
                FormatProcess();
        }

        /// <summary>
        /// Same walk as CheckStream, but the points are stored exactly as given, with no matrix
        /// applied.
        /// </summary>
        internal void SearchConnection(GraphicPathItem item, bool close, TextFileConverter converter)
        {
            double mx = 0, my = 0;
            GraphicPathItem v;
            for (; item != null; item = v)
            {
                switch (item.ItemCommand)
                {
                    case 1:
                        mx = item.Points[0]; my = item.Points[1];
                        ReduceView(mx, my);
                        break;
                    case 2:
                        mx = item.Points[0]; my = item.Points[1];
                        ReplaceDevice(mx, my);
                        break;
                    case 3:
                        {
                            double bx1, by1, bx2, by2, bx3, by3;
                            bx1 = item.Points[0]; by1 = item.Points[1];
                            bx2 = item.Points[2]; by2 = item.Points[3];
                            bx3 = item.Points[4]; by3 = item.Points[5];
                            var bezier = new TextFileSet(mx, my, bx1, by1, bx2, by2, bx3, by3, tolerance, converter);
                            AddCurve(bezier);
                            mx = bx3; my = by3;
                            break;
                        }

                    case 4:
                        {
                            double bx2, by2, bx3, by3;
                            bx2 = item.Points[0]; by2 = item.Points[1];
                            bx3 = item.Points[2]; by3 = item.Points[3];
                            var bezier = new TextFileSet(mx, my, mx, my, bx2, by2, bx3, by3, tolerance, converter);
                            AddCurve(bezier);
                            mx = bx3; my = by3;
                            break;
                        }

                    case 5:
                        {
                            double bx1, by1, bx3, by3;
                            bx1 = item.Points[0]; by1 = item.Points[1];
                            bx3 = item.Points[2]; by3 = item.Points[3];
                            var bezier = new TextFileSet(mx, my, bx1, by1, bx3, by3, bx3, by3, tolerance, converter);
                            AddCurve(bezier);
                            mx = bx3; my = by3;
                            break;
                        }

                    case 6:
                        FormatProcess();
                        break;
                }
                v = item.Next;
            }


            if (close)
                FormatProcess();
        }
    }
}
