/*
 * Splits a polyline into dashes. Vertices arrive through SplitMenu and are finished by
 * ClearDirectory. CheckSelection and ShowMenuItem build the dash array, and IncreaseDeployment
 * sets the phase. ShowDockingPane is then called repeatedly, each call returning the next point
 * through its ref arguments. That point is either a dash boundary inside a segment or a vertex,
 * with code 2 when the stretch ending there lies in an even dash entry, 1 for an odd entry or the
 * first vertex, and 0 once the path is used up.
 */
using System;
using System.Linq;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
    class MemoryStream : DirectoryTree
    {
        /// <summary>
        /// Maximum dash entries; since entries are added in pairs, at most 16 pairs are kept.
        /// </summary>
        const int userDataCollection = 32;

        /// <summary>
        /// Dash lengths, alternating between even and odd entries.
        /// </summary>
        double[] urlDisposed;
        /// <summary>
        /// Sum of all dash entries.
        /// </summary>
        double valuesAvailable;
        /// <summary>
        /// Number of dash entries in use.
        /// </summary>
        uint captionSet;
        /// <summary>
        /// Dash phase as given, with its sign kept; ShowDockingPane reapplies it only when it is
        /// not negative.
        /// </summary>
        double parentWrapper;
        /// <summary>
        /// Length trimmed from the path end by LoadPackage; it is 0 after construction, which
        /// disables trimming.
        /// </summary>
        double variableHeader;
        /// <summary>
        /// Distance already used in the current dash entry.
        /// </summary>
        double outputDisposed;
        /// <summary>
        /// Index of the current dash entry.
        /// </summary>
        uint dataList;
        /// <summary>
        /// Length left in the current segment.
        /// </summary>
        double nodeAvailable;
        /// <summary>
        /// Start vertex of the segment being walked; firstKeywords holds its end vertex.
        /// </summary>
        DockingPaneAttribute parentMessage;
        DockingPaneAttribute firstKeywords;
        /// <summary>
        /// Vertex store; its userDataCollection list holds the path.
        /// </summary>
        OptionsLayout activeManager;
        /// <summary>
        /// When nonzero, the walk returns to vertex 0 after the last vertex.
        /// </summary>
        int previousNode;

        /// <summary>
        /// Walk state: 0 while vertices are being added, 1 once they are finished, 2 while points
        /// are emitted, and 3 after the last point.
        /// </summary>
        ControlDictionary urlHandle;

        /// <summary>
        /// Index of the vertex at which the current segment ends.
        /// </summary>
        int keywords;

        enum ControlDictionary
        {
            userDataCollection = 0,
            urlDisposed = 1,
            valuesAvailable = 2,
            captionSet = 3,
        }


        internal MemoryStream()
        {
            this.urlDisposed = new double[userDataCollection];
            this.activeManager = new OptionsLayout();
            this.urlHandle = ControlDictionary.userDataCollection;
            this.variableHeader = 0;
        }

        internal void CheckSelection()
        {
            this.valuesAvailable = 0;
            this.captionSet = 0;
            this.outputDisposed = 0;
            this.dataList = 0;
        }

        internal void ShowMenuItem(double userDataCollection, double urlDisposed)
        {
            // Pairs are added whole, so the count stays even and a 17th pair is dropped.
            if (this.captionSet < 32)
            {
                this.valuesAvailable += userDataCollection + urlDisposed;
                this.urlDisposed[(int)(this.captionSet++)] = userDataCollection;
                this.urlDisposed[(int)(this.captionSet++)] = urlDisposed;
            }
        }

        internal void IncreaseDeployment(double userDataCollection)
        {
            this.parentWrapper = userDataCollection;
            // Starts the dash position at the absolute value of the phase.
            CloseAssistant(System.Math.Abs(userDataCollection));
        }

        /// <summary>
        /// Moves the dash position forward from the start of the pattern. With dashes [3, 2] and
        /// distance 4, 4 &gt; 3 leaves 1 in entry 1, so the walk starts 1 unit into that entry. A
        /// distance equal to an entry's length stays at that entry's end instead of moving on.
        /// </summary>
        internal void CloseAssistant(double userDataCollection)
        {
            this.dataList = 0;
            this.outputDisposed = 0;
            while (userDataCollection > 0)
            {
                if (userDataCollection > this.urlDisposed[this.dataList])
                {
                    userDataCollection -= this.urlDisposed[this.dataList];
                    this.dataList++;
                    this.outputDisposed = 0;
                    // Wraps to entry 0 after the last entry, repeating the pattern.
                    if (this.dataList >= this.captionSet)
                        this.dataList = 0;
                }
                else
                {
                    this.outputDisposed = userDataCollection;
                    userDataCollection = 0;
                }
            }
        }

        /// <summary>
        /// Drops all vertices and returns to collecting.
        /// </summary>
        internal override void ShowDialog()
        {
            this.urlHandle = ControlDictionary.userDataCollection;
            this.activeManager.userDataCollection.Clear();
            this.previousNode = 0;
        }

        /// <summary>
        /// Each call reopens collection. Commands accepted by ViewEventArgs.TestToolbar add a
        /// vertex through JoinSymbol, and those accepted by CheckWindow go through UpdateGroup. Any
        /// other command sets previousNode from ViewEventArgs.SplitMenu.
        /// </summary>
        internal override void SplitMenu(double userDataCollection, double urlDisposed, int valuesAvailable)
        {
            this.urlHandle = ControlDictionary.userDataCollection;
            if (ViewEventArgs.TestToolbar(valuesAvailable))
            {
                this.activeManager.JoinSymbol(new DockingPaneAttribute(userDataCollection, urlDisposed));
            }
            else if (ViewEventArgs.CheckWindow(valuesAvailable))
            {
                this.activeManager.UpdateGroup(new DockingPaneAttribute(userDataCollection, urlDisposed));
            }
            else
            {
                this.previousNode = ViewEventArgs.SplitMenu(valuesAvailable);
            }
        }

        /// <summary>
        /// Finishes the vertex list only while still collecting: CheckStub gets the closed flag,
        /// then the end is trimmed. Every call then rewinds to vertex 0.
        /// </summary>
        internal override void ClearDirectory(int userDataCollection)
        {
            if (this.urlHandle == ControlDictionary.userDataCollection)
            {
                this.activeManager.CheckStub(this.previousNode != 0);
                LoadPackage(this.activeManager, this.variableHeader, this.previousNode);
            }
            this.urlHandle = ControlDictionary.urlDisposed;
            this.keywords = 0;
        }

        /// <summary>
        /// Shortens the path end by urlDisposed. A vertex's captionSet is treated as the length of
        /// the segment leaving it, since ShowDockingPane divides by it.
        /// </summary>
        internal void LoadPackage(OptionsLayout userDataCollection, double urlDisposed, int valuesAvailable = 0)
        {
            if (urlDisposed > 0)
            {
                if (userDataCollection.userDataCollection.Count > 1)
                {
                    double a;
                    int i = userDataCollection.userDataCollection.Count - 2;
                    // Removes whole final segments while each is no longer than what is left to
                    // trim; the loop never removes segment 0.
                    for (; i > 0; i--)
                    {
                        a = userDataCollection.userDataCollection[i].captionSet;
                        if (a > urlDisposed)
                            break;
                        userDataCollection.userDataCollection.RemoveAt(userDataCollection.userDataCollection.Count - 1);
                        urlDisposed -= a;
                    }
                    // With one vertex or none left, the whole path is dropped.
                    if (userDataCollection.userDataCollection.Count < 2)
                    {
                        userDataCollection.userDataCollection.Clear();
                        return;
                    }
                    i = userDataCollection.userDataCollection.Count - 1;

                    DockingPaneAttribute point0 = userDataCollection.userDataCollection[i - 1];
                    DockingPaneAttribute point1 = userDataCollection.userDataCollection[i];
                    // Moves the last vertex back along the last segment. From (0,0) to (10,0),
                    // with length 10 and 4 left to trim, a = 0.6 gives (6,0).
                    a = (point0.captionSet - urlDisposed) / point0.captionSet;
                    double x = point0.urlDisposed + (point1.urlDisposed - point0.urlDisposed) * a;
                    double y = point0.valuesAvailable + (point1.valuesAvailable - point0.valuesAvailable) * a;
                    point1.urlDisposed = x;
                    point1.valuesAvailable = y;
                    // If EditMethod on the pair returns false, the shortened last vertex is
                    // removed.
                    if (!point0.EditMethod(point1))
                        userDataCollection.userDataCollection.RemoveAt(userDataCollection.userDataCollection.Count - 1);

                    userDataCollection.CheckStub(valuesAvailable != 0);
                }
            }
        }

        /// <summary>
        /// Runs the state machine until ViewEventArgs.RebuildPackage accepts n. n starts at 1, and
        /// states with nothing to emit set it to 0, which ends the call with result 0.
        /// </summary>
        internal override int ShowDockingPane(ref double userDataCollection, ref double urlDisposed)
        {
            int n = 1;
            while (!ViewEventArgs.RebuildPackage(n))
            {
                switch (this.urlHandle)
                {
                    case ControlDictionary.userDataCollection:
                    case ControlDictionary.urlDisposed:
                        if (this.urlHandle == ControlDictionary.userDataCollection)
                        {
                            ClearDirectory(0);
                        }

                        // Fewer than one dash pair or fewer than two vertices means there is
                        // nothing to emit.
                        if (this.captionSet < 2 || this.activeManager.userDataCollection.Count < 2)
                        {
                            n = 0;
                            break;
                        }
                        this.urlHandle = ControlDictionary.valuesAvailable;
                        this.keywords = 1;
                        // The first segment runs from vertex 0 to vertex 1, and vertex 0 is
                        // returned with code 1.
                        this.parentMessage = this.activeManager.userDataCollection[0];
                        this.firstKeywords = this.activeManager.userDataCollection[1];
                        this.nodeAvailable = this.parentMessage.captionSet;
                        userDataCollection = this.parentMessage.urlDisposed;
                        urlDisposed = this.parentMessage.valuesAvailable;
                        // A phase of zero or more restarts the dash position at the phase; a
                        // negative phase leaves the position unchanged.
                        if (this.parentWrapper >= 0)
                            CloseAssistant(this.parentWrapper);
                        return 1;

                    case ControlDictionary.valuesAvailable:
                        // Length left in the current dash entry.
                        double deltaDist = (this.urlDisposed[(int)this.dataList] - this.outputDisposed);
                        // Even entries give 2 and odd entries give 1, chosen before the entry
                        // advances.
                        int n1 = ((this.dataList & 1) != 0) ? 1 : 2;
                        // The dash entry ends inside the segment. Take segment (0,0) to (10,0)
                        // with dashes [3, 2] from the start: 10 > 3 leaves 7, and x = 10 - 10*7/10
                        // = 3 gives (3,0) with code 2. Next, 7 > 2 leaves 5 and gives (5,0) with
                        // code 1.
                        if (this.nodeAvailable > deltaDist)
                        {
                            this.nodeAvailable -= deltaDist;
                            this.dataList++;
                            if (this.dataList >= this.captionSet)
                                this.dataList = 0;
                            this.outputDisposed = 0;
                            userDataCollection = this.firstKeywords.urlDisposed - (this.firstKeywords.urlDisposed - this.parentMessage.urlDisposed) * this.nodeAvailable / this.parentMessage.captionSet;
                            urlDisposed = this.firstKeywords.valuesAvailable - (this.firstKeywords.valuesAvailable - this.parentMessage.valuesAvailable) * this.nodeAvailable / this.parentMessage.captionSet;

                            return n1;
                        }
                        else
                        {
                            // The segment ends first, so its remaining length is added to the dash
                            // position and the end vertex is returned.
                            this.outputDisposed += this.nodeAvailable;
                            userDataCollection = this.firstKeywords.urlDisposed;
                            urlDisposed = this.firstKeywords.valuesAvailable;

                            this.keywords++;
                            this.parentMessage = this.firstKeywords;

                            this.nodeAvailable = this.parentMessage.captionSet;

                            // Take a closed path with 3 vertices. After the segments ending at
                            // vertices 1 and 2, keywords reaches 3, equals the count, and targets
                            // vertex 0. The next end makes keywords 4 and finishes.
                            if (this.previousNode != 0)
                            {
                                if (this.keywords > this.activeManager.userDataCollection.Count)
                                {
                                    this.urlHandle = ControlDictionary.captionSet;
                                    return n1;
                                }
                                this.firstKeywords = this.activeManager.userDataCollection[this.keywords >= this.activeManager.userDataCollection.Count ? 0 : this.keywords];
                                return n1;
                            }
                            // An open path finishes at its last vertex.
                            if (this.keywords >= this.activeManager.userDataCollection.Count)
                            {
                                this.urlHandle = ControlDictionary.captionSet;
                                return n1;
                            }
                            this.firstKeywords = this.activeManager.userDataCollection[this.keywords];
                            return n1;
                        }

                    case ControlDictionary.captionSet:
                        // Once finished, setting n to 0 lets the RebuildPackage check end the
                        // loop.
                        n = 0;
                        break;
                }
            }

            return 0;
        }
    }
}
