/*
 * Records a path as a list of entries, each holding x, y and an integer segment code, and replays
 * them one at a time through ListAssembly. UnregisterActivator and ViewStore walk a GraphicPath's
 * operator and point arrays; the first applies a PdfMatrix to each point and the second uses the
 * points as given. Start points are recorded with code 1 and line points with code 2. Curves are
 * handed to a TextFileQueue with ConnectGroup, and AddFunction drains its output into records.
 * Close operators, and an optional final close, call OrderReference, which may append a code 79
 * entry. TestToolbar empties the list, and PrintFile sets where replay starts.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    internal class ToolboxHelper:PluginScope
    {
        
        /// <summary>
        /// One queue is reused for every curve. ConnectGroup is handed the current nodeAvailable on
        /// each call, so later TestToolbar changes still reach it.
        /// </summary>
        TextFileQueue outputDisposed;
        PageSettings dataList;
        double nodeAvailable;
               /// <summary>
               /// Entries are in path order. Each comes from dataList.JoinSymbol, so what it
               /// returns decides whether entries are distinct objects.
               /// </summary>
               internal List<ControlEventArgs> parentMessage;
        /// <summary>
        /// Replay cursor into parentMessage. Only PrintFile and ListAssembly change it; TestToolbar
        /// leaves it as is.
        /// </summary>
        int firstKeywords;
        internal ToolboxHelper(double userDataCollection, PageSettings urlDisposed)
        {
            parentMessage = new List<ControlEventArgs>();
            nodeAvailable = userDataCollection;
            dataList = urlDisposed;
                        outputDisposed = new TextFileQueue(0, 0, 0, 0, 0, 0, 0, 0, userDataCollection, null);
        }
                                /// <summary>
                                /// Copies the entry's coordinates out through the refs and returns
                                /// its code. An index outside the list makes the List indexer
                                /// throw, so callers check the bounds first.
                                /// </summary>
                                private int IncreaseXmlFile(int userDataCollection, ref double urlDisposed, ref double valuesAvailable)
        {
            urlDisposed = parentMessage[userDataCollection].urlDisposed;
            valuesAvailable = parentMessage[userDataCollection].valuesAvailable;
            return parentMessage[userDataCollection].userDataCollection;
        }
        private int RebuildPackage(int userDataCollection)
        {
            return parentMessage[userDataCollection].userDataCollection;
        }
        internal void TestToolbar(double userDataCollection)
        {
            parentMessage.Clear();
            nodeAvailable = userDataCollection;
        }
                                /// <summary>
                                /// Returns 0 once the cursor reaches the end, leaving both refs
                                /// untouched. Otherwise it yields the entry at the cursor and
                                /// advances. For example, with two entries and the cursor at 0,
                                /// three calls return code, code, 0.
                                /// </summary>
                                internal override int ListAssembly(ref double userDataCollection, ref double urlDisposed)
        {
            if (firstKeywords >= parentMessage.Count)
            {
                return 0;
            }
            return IncreaseXmlFile(firstKeywords++, ref userDataCollection, ref urlDisposed);
        }
        internal void RegisterOutline(double userDataCollection, double urlDisposed, int valuesAvailable)
        {
            parentMessage.Add(dataList.JoinSymbol(userDataCollection, urlDisposed, valuesAvailable));
        }
        internal void UncheckTextFile(double userDataCollection, double urlDisposed)
        {
            RegisterOutline(userDataCollection, urlDisposed, 1);
        }
        internal void JoinActivator(double userDataCollection, double urlDisposed)
        {
            RegisterOutline(userDataCollection, urlDisposed, 2);
        }
                              /// <summary>
                              /// Setting 0 rewinds the replay to the first entry.
                              /// </summary>
                              internal override void PrintFile(int userDataCollection)        {
              firstKeywords = userDataCollection;
        }
                                                /// <summary>
                                                /// Pulls points from the queue until
                                                /// ViewEventArgs.RebuildPackage accepts the code, and
                                                /// records each point with its code ORed with flags.
                                                /// The terminating code is not recorded.
                                                /// </summary>
                                                private void AddFunction(TextFileQueue userDataCollection, int urlDisposed = 0, bool valuesAvailable = true)
        {
            double x = 0;
            double y = 0;
            int segmentType;
            int flags = 0;
            userDataCollection.DisposeDrive();
            while (!ViewEventArgs.RebuildPackage(segmentType = userDataCollection.ResolveStore(ref x, ref y, ref flags)))
            {
                // When the list already has entries, a code that ViewEventArgs.TestToolbar accepts
                // is turned into a line code, so the curve continues the current path instead of
                // starting a new one. With flags 0 the entry gets code 2, the same as
                // JoinActivator; ORing flags again below changes nothing.
                if (ViewEventArgs.TestToolbar(segmentType) && valuesAvailable)
                {
                    if (parentMessage.Count > 0)
                    {
                        segmentType = 2 | flags;
                    }
                }
                RegisterOutline(x, y, segmentType | flags);
            }
        }
        /// <summary>
        /// Does nothing on an empty list. Otherwise it appends (0, 0, 79) only when
        /// ViewEventArgs.CheckWindow accepts the code of the last entry.
        /// </summary>
        internal void OrderReference()
        {
            if (parentMessage.Count > 0)
            {
                if (ViewEventArgs.CheckWindow(RebuildPackage(parentMessage.Count - 1)))
                {
                    RegisterOutline(0, 0, 79);
                }
            }
        }
                              /// <summary>
                              /// Operators and Points are walked separately: j starts at
                              /// PointsStart and moves two doubles per point. Start and Line use
                              /// one point, Bezier uses three, and Bezier2 and Bezier1 use two
                              /// each. x and y hold the current point in transformed space, which
                              /// each curve uses as its start, and they begin at 0, 0.
                              /// </summary>
                              internal void UnregisterActivator(GraphicPath userDataCollection, PdfMatrix urlDisposed, bool valuesAvailable, VectorResolver captionSet)
        {
            double x = 0, y = 0;
            double x2, y2, x3, y3, x4, y4;
            int j = userDataCollection.PointsStart;
            for (int i = userDataCollection.OperatorsStart; i < userDataCollection.OperatorsStart + userDataCollection.OperatorsCount; i++)
            {
                switch (userDataCollection.Operators[i])
                {
                    case (int)GraphicPathPointType.Start:
                        x = userDataCollection.Points[j++];
                        y = userDataCollection.Points[j++];
                        // Each point is transformed before it is recorded, so entries and the next
                        // curve's start are both in output space.
                        urlDisposed.TransformPoint(ref x, ref y);
                        UncheckTextFile(x, y);
                        break;
                    case (int)GraphicPathPointType.Line:
                        x = userDataCollection.Points[j++];
                        y = userDataCollection.Points[j++];
                        urlDisposed.TransformPoint(ref x, ref y);
                        JoinActivator(x, y);
                        break;
                    case (int)GraphicPathPointType.Bezier:
                        x2 = userDataCollection.Points[j++];
                        y2 = userDataCollection.Points[j++];
                        x3 = userDataCollection.Points[j++];
                        y3 = userDataCollection.Points[j++];
                        x4 = userDataCollection.Points[j++];
                        y4 = userDataCollection.Points[j++];
                        urlDisposed.TransformPoint(ref x2, ref y2);
                        urlDisposed.TransformPoint(ref x3, ref y3);
                        urlDisposed.TransformPoint(ref x4, ref y4);
                        // The start x, y is already transformed, so only the new points pass
                        // through the matrix.
                        outputDisposed.ConnectGroup(x, y, x2, y2, x3, y3, x4, y4, nodeAvailable, captionSet);
                        AddFunction(outputDisposed, 0, true);
                        // The curve's endpoint becomes the current point for the next segment.
                        x = x4;
                        y = y4;
                        break;
                    // The start point is repeated as the first control point. For example, start
                    // (0,0) with points (5,5) and (10,0) becomes ConnectGroup(0,0, 0,0, 5,5, 10,0,
                    // …).
                    case (int)GraphicPathPointType.Bezier2:
                        x3 = userDataCollection.Points[j++];
                        y3 = userDataCollection.Points[j++];
                        x4 = userDataCollection.Points[j++];
                        y4 = userDataCollection.Points[j++];
                        urlDisposed.TransformPoint(ref x3, ref y3);
                        urlDisposed.TransformPoint(ref x4, ref y4);
                        outputDisposed.ConnectGroup(x, y, x, y, x3, y3, x4, y4, nodeAvailable, captionSet);
                        AddFunction(outputDisposed, 0, true);
                        x = x4;
                        y = y4;
                        break;
                    // The endpoint is repeated as the second control point, so (2,4) and (6,0)
                    // from start (0,0) give ConnectGroup(0,0, 2,4, 6,0, 6,0, …).
                    case (int)GraphicPathPointType.Bezier1:
                        x2 = userDataCollection.Points[j++];
                        y2 = userDataCollection.Points[j++];
                        x4 = userDataCollection.Points[j++];
                        y4 = userDataCollection.Points[j++];
                        urlDisposed.TransformPoint(ref x2, ref y2);
                        urlDisposed.TransformPoint(ref x4, ref y4);
                        outputDisposed.ConnectGroup(x, y, x2, y2, x4, y4, x4, y4, nodeAvailable, captionSet);
                        AddFunction(outputDisposed, 0, true);
                        x = x4;
                        y = y4;
                        break;
                    case (int)GraphicPathPointType.Close:
                        OrderReference();
                        break;
                }
            }
            // Closes the figure at the end even when the path has no Close operator.
            // OrderReference still checks the last entry's code.
            if (valuesAvailable)
            {
                OrderReference();
            }
        }
                              /// <summary>
                              /// Same walk as UnregisterActivator, but points are used as given
                              /// with no matrix. x and y track the untransformed current point as
                              /// each curve's start.
                              /// </summary>
                              internal void ViewStore(GraphicPath userDataCollection, bool urlDisposed, VectorResolver valuesAvailable)
        {
            double x = 0, y = 0;
            double x2, y2, x3, y3, x4, y4;
            int j = userDataCollection.PointsStart;
            for (int i = userDataCollection.OperatorsStart; i < userDataCollection.OperatorsStart + userDataCollection.OperatorsCount; i++)
            {
                switch (userDataCollection.Operators[i])
                {
                    case (int)GraphicPathPointType.Start:
                        x = userDataCollection.Points[j++];
                        y = userDataCollection.Points[j++];
                        UncheckTextFile(x, y);
                        break;
                    case (int)GraphicPathPointType.Line:
                        x = userDataCollection.Points[j++];
                        y = userDataCollection.Points[j++];
                        JoinActivator(x, y);
                        break;
                    case (int)GraphicPathPointType.Bezier:
                        x2 = userDataCollection.Points[j++];
                        y2 = userDataCollection.Points[j++];
                        x3 = userDataCollection.Points[j++];
                        y3 = userDataCollection.Points[j++];
                        x4 = userDataCollection.Points[j++];
                        y4 = userDataCollection.Points[j++];
                        outputDisposed.ConnectGroup(x, y, x2, y2, x3, y3, x4, y4, nodeAvailable, valuesAvailable);
                        AddFunction(outputDisposed, 0, true);
                        x = x4;
                        y = y4;
                        break;
                    case (int)GraphicPathPointType.Bezier2:
                        x3 = userDataCollection.Points[j++];
                        y3 = userDataCollection.Points[j++];
                        x4 = userDataCollection.Points[j++];
                        y4 = userDataCollection.Points[j++];
                        // The start point is passed twice, taking the place of the first control
                        // point.
                        outputDisposed.ConnectGroup(x, y, x, y, x3, y3, x4, y4, nodeAvailable, valuesAvailable);
                        AddFunction(outputDisposed, 0, true);
                        x = x4;
                        y = y4;
                        break;
                    case (int)GraphicPathPointType.Bezier1:
                        x2 = userDataCollection.Points[j++];
                        y2 = userDataCollection.Points[j++];
                        x4 = userDataCollection.Points[j++];
                        y4 = userDataCollection.Points[j++];
                        // The endpoint is passed twice, filling the second control point.
                        outputDisposed.ConnectGroup(x, y, x2, y2, x4, y4, x4, y4, nodeAvailable, valuesAvailable);
                        AddFunction(outputDisposed, 0, true);
                        x = x4;
                        y = y4;
                        break;
                    case (int)GraphicPathPointType.Close:
                        OrderReference();
                        break;
                }
            }
            if (urlDisposed)
            {
                OrderReference();
            }
        }
    }
}
