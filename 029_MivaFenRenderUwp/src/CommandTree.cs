/*
 * Turns a list of path vertices into the points of a stroke outline, and resamples a 1-bit image
 * through a filter weight table into gray pixels. CommandTree collects vertices through
 * DisconnectNetwork, then returns one outline point per SortContext call. It does this by running
 * a state machine that builds each cap and join into a shared point buffer and then drains that
 * buffer. The buffer's points come from a ToolbarInvoker pool that reuses its nodes after
 * SearchRegistry rewinds it. NodeAttribute fills a table of 256 sub-pixel phases per tap from a
 * DirectoryManager weight function, and LineSet supplies a cubic B-spline. ProcessSite reads that
 * table in LoadForm to average a block of unpacked bits into one opaque gray pixel per output
 * position.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds an int type code, an x and y pair and a link to a following node; the constructor
    /// stores the int in currentCaption and the two doubles in filterCount and filterInitialized,
    /// the reverse of SelectionQueue's layout.
    /// </summary>
    internal class ComponentQueue
    {
        internal ComponentQueue(double x, double y, int type)
        {
            this.currentCaption = type;
            this.filterCount = x;
            this.filterInitialized = y;
        }
        internal int currentCaption;
        internal double filterCount;
        internal double filterInitialized;
        internal ComponentQueue keywordsInstance = null;
    }

    /// <summary>
    /// Pool of SelectionQueue points kept as a singly linked list: currentCaption is a fixed head
    /// node and filterCount a cursor that moves one node per ViewResource call, so after
    /// SearchRegistry rewinds the cursor, later calls overwrite the same nodes instead of
    /// allocating.
    /// </summary>
    internal class ToolbarInvoker
    {
        private SelectionQueue currentCaption;
        private SelectionQueue filterCount;

        /// <summary>
        /// SaveIcon runs here so that ViewResource can dereference the cursor from its first call.
        /// </summary>
        internal ToolbarInvoker()
        {
            this.SaveIcon();
        }

        /// <summary>
        /// Returns the node after the cursor, creating and linking one only when the list ends
        /// there and otherwise overwriting its fields; either way the cursor moves onto it.
        /// Example: after a rewind with three nodes linked, three calls return those same three
        /// objects and a fourth allocates. A caller keeping a returned node sees its values change
        /// once the pool is rewound and reused.
        /// </summary>
        internal SelectionQueue ViewResource(double x, double y, int type)
        {
            var element = this.filterCount.keywordsInstance;
            if (element == null)
            {
                element = new SelectionQueue(x, y, type);
                this.filterCount.keywordsInstance = element;
            }
            else
            {
                element.currentCaption = x;
                element.filterCount = y;
                element.filterInitialized = type;
            }

            this.filterCount = this.filterCount.keywordsInstance;
            return element;
        }

        /// <summary>
        /// Moves the cursor back to the head so the next ViewResource reuses the first node after
        /// it; nothing is freed or cleared.
        /// </summary>
        internal void SearchRegistry()
        {
            filterCount = currentCaption;
        }

        /// <summary>
        /// Starts a fresh list whose head is a (0, 0, 0) node that ViewResource never returns;
        /// nodes from the earlier list are dropped.
        /// </summary>
        internal void SaveIcon()
        {
            currentCaption = this.filterCount = new SelectionQueue(0, 0, 0);
        }
    }

    /// <summary>
    /// Point record with x in currentCaption, y in filterCount, an int type code and the link used
    /// by the ToolbarInvoker list.
    /// </summary>
    internal class SelectionQueue
    {
        internal SelectionQueue(double x, double y, int type)
        {
            this.currentCaption = x;
            this.filterCount = y;
            this.filterInitialized = type;
        }
        internal double currentCaption;
        internal double filterCount;
        internal int filterInitialized;
        internal SelectionQueue keywordsInstance = null;
    }

    /// <summary>
    /// Stroke generator: vertices arrive through DisconnectNetwork, and each SortContext call
    /// returns the next outline point with its command code. The state lives in wrapperDisposed,
    /// the state to resume once the point buffer is drained in addressCount, the vertex index in
    /// containerEnabled and the buffer index in childFont.
    /// </summary>
    internal class CommandTree : QueueScope
    {
        /// <summary>
        /// Turns each incoming (x, y, type) into the vertex object that is stored in
        /// dataInitialized.
        /// </summary>
        private DeploymentOptions rootManager;
        /// <summary>
        /// Supplies every cap and join point; rewinding this pool while syncObjectHeader is still
        /// being handed out would overwrite those points.
        /// </summary>
        private ToolbarInvoker messagePosition;
        /// <summary>
        /// Vertex store: SortContext indexes its currentCaption list and uses each entry's
        /// keywordsInstance as the length of the segment from that vertex to the next.
        /// </summary>
        private OptionsToken dataInitialized = new OptionsToken();
        /// <summary>
        /// Points of the cap or join being emitted; FindRegistry and IncreaseAssembly clear and
        /// refill it, and the timerID state drains it.
        /// </summary>
        private List<SelectionQueue> syncObjectHeader = new List<SelectionQueue>();
        /// <summary>
        /// Half the stroke width; 0.5 means a width of 1 through CloneDatabase.
        /// </summary>
        private double valuesCollection = 0.5;
        /// <summary>
        /// Miter limit for joins on the outer side of a turn, as a multiple of the half width.
        /// </summary>
        private double cancelCache = 4;
        /// <summary>
        /// Miter limit passed with the alternate join for the inner side of a turn.
        /// </summary>
        private double fontInitialized = 1.01f;
        /// <summary>
        /// Scale for the arc routines; a larger value gives a smaller angular step and so more arc
        /// points.
        /// </summary>
        private double generatorHeader = 1.0;
        private PdfLineCap lineDisposed = PdfLineCap.Butt;
        private PdfLineJoin generatorEnabled = PdfLineJoin.Miter;
        /// <summary>
        /// Join used on the inner side of a turn, where IncreaseAssembly gets a positive
        /// NavigatePage value.
        /// </summary>
        private PdfLineJoin colorHandle = PdfLineJoin.Miter;
        /// <summary>
        /// Nonzero marks the path as closed; DisconnectNetwork sets it and DisableComponent clears
        /// it when fewer than three vertices exist.
        /// </summary>
        int lastWindow = 0;
        /// <summary>
        /// Starts at the initial state, which makes the first SortContext call run
        /// DisableComponent.
        /// </summary>
        private AssistantLoader wrapperDisposed = AssistantLoader.currentCaption;
        /// <summary>
        /// State to return to once the timerID state has handed out every buffered point.
        /// </summary>
        private AssistantLoader addressCount;
        int containerEnabled = 0;
        int childFont = 0;

        internal CommandTree(ToolbarInvoker pointPool, DeploymentOptions vertexSource)
        {
            this.messagePosition = pointPool;
            this.rootManager = vertexSource;
        }

        /// <summary>
        /// Exposes the full width while storing half: setting 3 keeps 1.5 and reads back 3.
        /// </summary>
        internal double CloneDatabase
        {
            get
            {
                return this.valuesCollection * 2;
            }
            set
            {
                this.valuesCollection = value / 2;
            }
        }
        internal double CloseAspect
        {
            get
            {
                return this.cancelCache;
            }
            set
            {
                this.cancelCache = value;
            }
        }
        internal double UpdateVector
        {
            get
            {
                return this.fontInitialized;
            }
            set
            {
                this.fontInitialized = value;
            }
        }
        internal double OpenView
        {
            get
            {
                return this.generatorHeader;
            }
            set
            {
                this.generatorHeader = value;
            }
        }
        internal PdfLineCap ViewDirectory
        {
            get
            {
                return this.lineDisposed;
            }
            set
            {
                this.lineDisposed = value;
            }
        }
        internal PdfLineJoin AttachAction
        {
            get
            {
                return this.generatorEnabled;
            }
            set
            {
                this.generatorEnabled = value;
            }
        }
        internal PdfLineJoin PrintTextFile
        {
            get
            {
                return this.colorHandle;
            }
            set
            {
                this.colorHandle = value;
            }
        }

        /// <summary>
        /// Restores every setting to its default and empties the vertices and the point buffer, so
        /// one instance can be reused for another stroke style.
        /// </summary>
        internal void SearchActivity()
        {
            this.dataInitialized.currentCaption.Clear();
            syncObjectHeader.Clear();

            this.valuesCollection = 0.5f;
            this.cancelCache = 4.0f;
            this.fontInitialized = 1.01f;
            this.generatorHeader = 1.0f;
            this.lineDisposed = PdfLineCap.Butt;
            this.generatorEnabled = PdfLineJoin.Miter;
            this.colorHandle = PdfLineJoin.Miter;
            this.lastWindow = 0;
            this.wrapperDisposed = AssistantLoader.currentCaption;
            this.containerEnabled = 0;
            this.childFont = 0;
        }

        /// <summary>
        /// Empties the vertex list and reopens the path but keeps width, cap, joins and limits.
        /// </summary>
        internal override void DetachTreeNode()
        {
            this.dataInitialized.currentCaption.Clear();
            this.lastWindow = 0;
            this.wrapperDisposed = AssistantLoader.currentCaption;
        }

        /// <summary>
        /// Adds one vertex or records the closed marker. The state returns to initial so that the
        /// next SortContext rewinds over the changed list. A type that passes neither
        /// CommandResolver test adds no vertex; the result of
        /// CommandResolver.DisableComponent(type) becomes lastWindow.
        /// </summary>
        internal override void DisconnectNetwork(double x, double y, int type)
        {
            this.wrapperDisposed = AssistantLoader.currentCaption;
            if (CommandResolver.LoadDeployment(type))
            {
                this.dataInitialized.ViewResource(this.rootManager.ViewResource(x, y, type));
            }
            else if (CommandResolver.AttachDeployment(type))
            {
                this.dataInitialized.RegisterToolbox(this.rootManager.ViewResource(x, y, type));
            }
            else
            {
                this.lastWindow = CommandResolver.DisableComponent(type);
            }
        }

        /// <summary>
        /// Only from the initial state does it call dataInitialized.SearchRegistry with the closed
        /// flag, and with fewer than three vertices the path is treated as open, since a closed
        /// outline needs a triangle. It ends in the ready state with both counters at zero, so a
        /// later call from ready replays the same outline.
        /// </summary>
        internal override void DisableComponent(int type)
        {
            if (this.wrapperDisposed == AssistantLoader.currentCaption)
            {
                this.dataInitialized.SearchRegistry(this.lastWindow != 0);
                if (this.dataInitialized.currentCaption.Count < 3)
                {
                    this.lastWindow = 0;
                }
            }
            this.wrapperDisposed = AssistantLoader.filterCount;
            this.containerEnabled = 0;
            this.childFont = 0;
        }

        /// <summary>
        /// Hands out the next outline point in x and y and returns its command code, looping
        /// through states until one returns. The code starts at 2 on each call, and a state that
        /// begins a subpath sets it to 1 so the first point emitted afterwards carries 1. An open
        /// path gives start cap, forward joins, end cap, backward joins and then code 111. A closed
        /// path gives forward joins, code 95, backward joins beginning with code 1, and then 111.
        /// </summary>
        internal override int SortContext(ref double x, ref double y)
        {
            int result = 2;
            // States that only switch to another state break out of the switch, and the loop then
            // tests the current code with CommandResolver.SplitTemplate.
            while (!CommandResolver.SplitTemplate(result))
            {
                switch (this.wrapperDisposed)
                {
                    case AssistantLoader.currentCaption:
                    case AssistantLoader.filterCount:
                        {
                            if (this.wrapperDisposed == AssistantLoader.currentCaption)
                            {
                                this.DisableComponent(0);
                            }
                            // An open path needs two vertices and a closed one three; with fewer,
                            // the code becomes 0 and no outline point is produced.
                            if (this.dataInitialized.currentCaption.Count < 2 + (this.lastWindow != 0 ? 1 : 0))
                            {
                                result = 0;
                                break;
                            }
                            // A closed path has no caps and starts with the join at vertex 0; an
                            // open path starts with the start cap.
                            this.wrapperDisposed = this.lastWindow != 0 ? AssistantLoader.queryHeader : AssistantLoader.filterInitialized;
                            result = 1;
                            this.containerEnabled = 0;
                            this.childFont = 0;
                        }
                        break;
                    case AssistantLoader.filterInitialized:
                        // The start cap sits at vertex 0 and faces away from vertex 1, using the
                        // length stored on vertex 0 for the segment between them.
                        FindRegistry(
                            this.syncObjectHeader,
                            this.dataInitialized.currentCaption[0],
                            this.dataInitialized.currentCaption[1],
                            this.dataInitialized.currentCaption[0].keywordsInstance,
                            this.lineDisposed,
                            this.valuesCollection,
                            this.generatorHeader,
                            this.messagePosition
                            );
                        // On an open path joins begin at vertex 1, because vertex 0 carries the
                        // cap.
                        this.containerEnabled = 1;
                        this.addressCount = AssistantLoader.queryHeader;
                        this.wrapperDisposed = AssistantLoader.timerID;
                        this.childFont = 0;
                        break;
                    case AssistantLoader.keywordsInstance:
                        {
                            // The end cap sits at the last vertex and faces away from the second
                            // to last, whose stored length is that of the last segment.
                            int size = this.dataInitialized.currentCaption.Count;
                            FindRegistry(
                                this.syncObjectHeader,
                                this.dataInitialized.currentCaption[size - 1],
                                this.dataInitialized.currentCaption[size - 2],
                                this.dataInitialized.currentCaption[size - 2].keywordsInstance,
                                this.lineDisposed,
                                this.valuesCollection,
                                this.generatorHeader,
                                this.messagePosition
                                );
                            this.addressCount = AssistantLoader.childSession;
                            this.wrapperDisposed = AssistantLoader.timerID;
                            this.childFont = 0;
                        }
                        break;
                    case AssistantLoader.queryHeader:
                        {
                            // A closed path joins every vertex including the last and then returns
                            // code 95; an open path stops at the last vertex, which gets the end
                            // cap instead.
                            if (this.lastWindow != 0)
                            {
                                if (this.containerEnabled >= this.dataInitialized.currentCaption.Count)
                                {
                                    this.addressCount = AssistantLoader.containerCount;
                                    this.wrapperDisposed = AssistantLoader.previousVariable;
                                    break;
                                }
                            }
                            else
                            {
                                if (this.containerEnabled >= this.dataInitialized.currentCaption.Count - 1)
                                {
                                    this.wrapperDisposed = AssistantLoader.keywordsInstance;
                                    break;
                                }
                            }

                            // A vertex whose DialogSettings view has bit 128 set in queryHeader
                            // gets a miter join whatever generatorEnabled holds.
                            var filter = (((DialogSettings)(object)this.dataInitialized.currentCaption[this.containerEnabled]).queryHeader & 128) != 0 ? PdfLineJoin.Miter : this.generatorEnabled;
                            int size = this.dataInitialized.currentCaption.Count;
                            // Neighbours wrap by modulo: with 4 vertices, index 0 uses 3 as
                            // previous and 1 as next, and index 3 uses 2 and 0. The lengths are
                            // those of the segment into this vertex (stored on the previous one)
                            // and of the segment out of it.
                            IncreaseAssembly(
                                this.syncObjectHeader,
                                this.dataInitialized.currentCaption[(this.containerEnabled + size - 1) % size],
                                this.dataInitialized.currentCaption[this.containerEnabled],
                                this.dataInitialized.currentCaption[(this.containerEnabled + 1) % size],
                                this.dataInitialized.currentCaption[(this.containerEnabled + size - 1) % size].keywordsInstance,
                                this.dataInitialized.currentCaption[this.containerEnabled].keywordsInstance,
                                this.valuesCollection,
                                filter,
                                this.colorHandle,
                                this.cancelCache,
                                this.fontInitialized,
                                this.generatorHeader,
                                this.messagePosition
                                );
                            this.containerEnabled++;
                            // Saving the forward state means that once the buffer is drained,
                            // control comes back here for the next vertex.
                            this.addressCount = this.wrapperDisposed;
                            this.wrapperDisposed = AssistantLoader.timerID;
                            this.childFont = 0;
                        }
                        break;
                    case AssistantLoader.containerCount:
                    case AssistantLoader.childSession:
                        {
                            // Выводим результат
                            if (this.wrapperDisposed == AssistantLoader.containerCount)
                            {
                                // After the closed forward ring, the backward ring is a new
                                // subpath, so its first point gets code 1.
                                this.wrapperDisposed = AssistantLoader.childSession;
                                result = 1;
                            }

                            // The backward pass stops after index 1 on an open path, since vertex
                            // 0 has the start cap, and after index 0 on a closed path. Example: an
                            // open path of 4 vertices leaves the forward pass at index 3, then
                            // joins 2 and 1 and stops.
                            if (this.containerEnabled <= (this.lastWindow == 0 ? 1 : 0))
                            {
                                this.wrapperDisposed = AssistantLoader.previousLine;
                                this.addressCount = AssistantLoader.userDataToken;
                                break;
                            }

                            // Decrementing first makes the first backward join land at count − 1
                            // on a closed path and at count − 2 on an open one.
                            --this.containerEnabled;

                            var filter = (((DialogSettings)(object)this.dataInitialized.currentCaption[this.containerEnabled]).queryHeader & 128) != 0 ? PdfLineJoin.Miter : this.generatorEnabled;
                            int size = this.dataInitialized.currentCaption.Count;
                            // The same vertex is joined from the other side: previous and next
                            // swap roles, and the lengths become this vertex's own segment and the
                            // one stored on the vertex before it.
                            IncreaseAssembly(
                                this.syncObjectHeader,
                                this.dataInitialized.currentCaption[(this.containerEnabled + 1) % size],
                                this.dataInitialized.currentCaption[this.containerEnabled],
                                this.dataInitialized.currentCaption[(this.containerEnabled + size - 1) % size],
                                this.dataInitialized.currentCaption[this.containerEnabled].keywordsInstance,
                                this.dataInitialized.currentCaption[(this.containerEnabled + size - 1) % size].keywordsInstance,
                                this.valuesCollection,
                                filter,
                                this.colorHandle,
                                this.cancelCache,
                                this.fontInitialized,
                                this.generatorHeader,
                                this.messagePosition
                                );

                            this.addressCount = this.wrapperDisposed;
                            this.wrapperDisposed = AssistantLoader.timerID;
                            this.childFont = 0;
                        }
                        break;
                    case AssistantLoader.timerID:
                        {
                            // Once every buffered point is out, the state saved in addressCount
                            // resumes.
                            if (this.childFont >= this.syncObjectHeader.Count)
                            {
                                this.wrapperDisposed = this.addressCount;
                                break;
                            }

                            // The buffer index advances before returning, so the next call
                            // continues with the following point.
                            var element = this.syncObjectHeader[this.childFont++];
                            x = element.currentCaption;
                            y = element.filterCount;
                            return result;
                        }
                    case AssistantLoader.previousVariable:
                        {
                            this.wrapperDisposed = this.addressCount;
                            // No point is produced here: x and y keep their values, code 95 is
                            // returned, and the next call resumes the saved state.
                            return 95;
                        }
                    case AssistantLoader.previousLine:
                        {
                            this.wrapperDisposed = this.addressCount;
                            return 111;
                        }
                    // SortContext never leaves this state; only DisableComponent or
                    // DisconnectNetwork change it, so later calls keep producing code 0.
                    case AssistantLoader.userDataToken:
                        result = 0;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Computes the two points offset from p0 on either side of the segment p0-p1, perpendicular to it
        /// </summary>
        internal static void ReducePartition(double[] points, MemorySite p0, MemorySite p1, double length, double halfWidth)
        {
            // Because x is read from filterCount and y from filterInitialized, dx comes from the y
            // difference and dy from the x difference. Example: p0 (0, 0), p1 (10, 0), length 10
            // and halfWidth 2 give dx 0 and dy 2, so the points are (0, 2) and (0, −2). length
            // must be the nonzero p0 to p1 distance for the offset to be halfWidth long.
            double dx = (p1.filterInitialized - p0.filterInitialized) * halfWidth / length;
            double dy = (p1.filterCount - p0.filterCount) * halfWidth / length;
            points[0] = p0.filterCount - dx; points[1] = p0.filterInitialized + dy;
            points[2] = p0.filterCount + dx; points[3] = p0.filterInitialized - dy;
        }

        /// <summary>
        /// Replaces the contents of registrations with the cap at p0 for the segment toward p1.
        /// Butt gives the two side points at p0, Square gives the same two points pushed back by
        /// halfWidth, and Round gives a half circle of radius halfWidth behind p0 from one side
        /// point to the other.
        /// </summary>
        internal static void FindRegistry(List<SelectionQueue> registrations, MemorySite p0, MemorySite p1, double length,
            PdfLineCap pdfLineCap, double halfWidth, double scale, ToolbarInvoker cp)
        {
            registrations.Clear();

            double dx = (p1.filterInitialized - p0.filterInitialized) / length * halfWidth;
            double dy = (p1.filterCount - p0.filterCount) / length * halfWidth;
            double dmx = 0f;
            double dmy = 0f;

            // Находим смещения для внешних точек капа
            if (pdfLineCap != PdfLineCap.Round)
            {
                // Swapping the offsets turns the perpendicular into a step of halfWidth back along
                // the segment: with dx 0 and dy 2, dmx is 2 and dmy 0, moving the points to (−2,
                // 2) and (−2, −2).
                if (pdfLineCap == PdfLineCap.Square)
                {
                    // Выдвигаем конец линии за пределы на 1/2 ширины линии
                    dmx = dy;
                    dmy = dx;
                }

                // Строим 2 точки для капа
                registrations.Add(cp.ViewResource(p0.filterCount - dx - dmx, p0.filterInitialized + dy - dmy, 0));
                registrations.Add(cp.ViewResource(p0.filterCount + dx - dmx, p0.filterInitialized - dy - dmy, 0));
            }
            else
            {
                // Угол между линией и осью X
                double a = Math.Atan2(dy, -dx);

                // Противоположный угол
                double a2 = a + Math.PI;

                // Дуга поворота капа
                double b = Math.Acos(halfWidth / (halfWidth + 0.125 / scale)) * 2;

                // Начальная точка
                registrations.Add(cp.ViewResource(p0.filterCount - dx, p0.filterInitialized + dy, 0));

                // Заполняем дугу поворота
                a += b;
                // The step b grows smaller as halfWidth or scale grows: halfWidth 2 and scale 1
                // give 2·acos(2 / 2.125), about 0.69 rad, so the half turn gets four inner points.
                // Stopping b / 4 before a2 keeps an arc point from landing almost on the end
                // point.
                a2 -= b / 4;
                while (a < a2)
                {
                    registrations.Add(cp.ViewResource(
                        p0.filterCount + halfWidth * Math.Cos(a),
                        p0.filterInitialized + halfWidth * Math.Sin(a)
                        , 0));

                    a += b;
                }

                // Концевая точка
                registrations.Add(cp.ViewResource(p0.filterCount + dx, p0.filterInitialized - dy, 0));
            }
        }

        /// <summary>
        /// Replaces the contents of registrations with the points that turn the offset edge at p1
        /// from segment p0-p1 to p1-p2. For p0 (0, 0), p1 (10, 0), p2 (10, 10), NavigatePage
        /// returns −100 and the offset points (p1.x + sm_dx, p1.y − sm_dy) lie outside the turn, so
        /// pdfLineJoin and miterLimit apply. A positive value puts them inside, and alternateJoin
        /// is used with alternateMiterLimit and a scale of 1.
        /// </summary>
        internal static void IncreaseAssembly(List<SelectionQueue> registrations,
            MemorySite p0, MemorySite p1, MemorySite p2, double startLength, double endLength,
            double halfWidth, PdfLineJoin pdfLineJoin, PdfLineJoin alternateJoin, double miterLimit,
            double alternateMiterLimit, double scale, ToolbarInvoker cp)
        {
            // Находим смещения для линий, в виде долей ширины линии
            double sm_dx = halfWidth * (p1.filterInitialized - p0.filterInitialized) / startLength;
            double sm_dy = halfWidth * (p1.filterCount - p0.filterCount) / startLength;
            double em_dx = halfWidth * (p2.filterInitialized - p1.filterInitialized) / endLength;
            double em_dy = halfWidth * (p2.filterCount - p1.filterCount) / endLength;

            registrations.Clear();

            if (NavigatePage(p0.filterCount, p0.filterInitialized, p1.filterCount, p1.filterInitialized, p2.filterCount, p2.filterInitialized) > 0)
            {
                switch (alternateJoin)
                {
                    case PdfLineJoin.Miter:
                        RebuildDomain(registrations, p0, p1, p2, sm_dx, sm_dy, em_dx, em_dy, halfWidth,
                            PdfLineJoin.Miter, alternateMiterLimit, 1.0f, cp);
                        break;
                    case PdfLineJoin.Round:
                        // f is the squared distance between the two offset points; when it is
                        // below both squared segment lengths the offset edges are intersected as a
                        // miter, otherwise the side points are joined through the vertex and an
                        // arc.
                        double f = (sm_dx - em_dx) * (sm_dx - em_dx) + (sm_dy - em_dy) * (sm_dy - em_dy);
                        if (f < startLength * startLength && f < endLength * endLength)
                        {
                            RebuildDomain(registrations, p0, p1, p2, sm_dx, sm_dy, em_dx, em_dy, halfWidth,
                                PdfLineJoin.Miter, alternateMiterLimit, 1.0f, cp);
                            break;
                        }

                        // Выводим точку первой линии
                        registrations.Add(cp.ViewResource(
                            p1.filterCount + sm_dx,
                            p1.filterInitialized - sm_dy, 0));

                        // Выводим вершину
                        registrations.Add(cp.ViewResource(
                            p1.filterCount,
                            p1.filterInitialized, 0));

                        // Выводим скругление
                        HideDomain(registrations, p1.filterCount, p1.filterInitialized, em_dx, -em_dy, sm_dx, -sm_dy, halfWidth, scale, cp);

                        // Выводим вершину и точку второй линии
                        registrations.Add(cp.ViewResource(
                            p1.filterCount,
                            p1.filterInitialized, 0));
                        registrations.Add(cp.ViewResource(
                            p1.filterCount + em_dx,
                            p1.filterInitialized - em_dy, 0));
                        break;
                    // Any other inner join is a plain bevel made of the two side points.
                    default:
                        // Просто выводим точки перпендикулярные линиям
                        registrations.Add(cp.ViewResource(
                            p1.filterCount + sm_dx, p1.filterInitialized - sm_dy, 0)
                            );
                        registrations.Add(cp.ViewResource(
                            p1.filterCount + em_dx, p1.filterInitialized - em_dy, 0)
                            );
                        break;
                }
            }
            else
            {
                // Outer side of the turn: the configured join and miter limit apply.
                switch (pdfLineJoin)
                {
                    case PdfLineJoin.Miter:
                        RebuildDomain(registrations, p0, p1, p2, sm_dx, sm_dy, em_dx, em_dy, halfWidth,
                            pdfLineJoin, miterLimit, scale, cp);
                        break;
                    case PdfLineJoin.Round:
                        // Выводим скругление
                        HideDomain(registrations, p1.filterCount, p1.filterInitialized, sm_dx, -sm_dy, em_dx, -em_dy, halfWidth, scale, cp);
                        break;
                    default:
                        // Просто выводим перпендикулярные точки
                        registrations.Add(cp.ViewResource(
                            p1.filterCount + sm_dx, p1.filterInitialized - sm_dy, 0
                            ));
                        registrations.Add(cp.ViewResource(
                            p1.filterCount + em_dx, p1.filterInitialized - em_dy, 0
                            ));
                        break;
                }
            }
        }

        /// <summary>
        /// Extends both offset edges until they meet and uses the meeting point when it lies within
        /// halfWidth · miterLimit of p1. Example: a right-angle turn with halfWidth 2 meets about
        /// 2.83 from p1, inside the limit of 8 for miterLimit 4, so one point is emitted; a very
        /// sharp turn passes the limit and falls back.
        /// </summary>
        internal static void RebuildDomain(List<SelectionQueue> registration, MemorySite p0, MemorySite p1, MemorySite p2,
            double sm_dx, double sm_dy, double em_dx, double em_dy,
            double halfWidth, PdfLineJoin pdfLineJoin, double miterLimit, double scale,
            ToolbarInvoker cp)
        {
            double spx = p1.filterCount;
            double spy = p1.filterInitialized;
            // use2 stays true when no single point was emitted, and it selects the fallback switch
            // below.
            bool use2 = true;

            // spx and spy start at p1 because ChangeToolbox leaves them unchanged when it finds no
            // intersection.
            if (ChangeToolbox(
                p0.filterCount + sm_dx, p0.filterInitialized - sm_dy,
                p1.filterCount + sm_dx, p1.filterInitialized - sm_dy,
                p1.filterCount + em_dx, p1.filterInitialized - em_dy,
                p2.filterCount + em_dx, p2.filterInitialized - em_dy,
                ref spx, ref spy))
            {
                // Если точка пересечения не слишком далеко
                double len = Math.Sqrt((p1.filterCount - spx) * (p1.filterCount - spx) +
                    (p1.filterInitialized - spy) * (p1.filterInitialized - spy));
                double max = halfWidth * miterLimit;

                // The distance is measured from the vertex p1 to the meeting point.
                if (len <= max)
                {
                    registration.Add(cp.ViewResource(spx, spy, 0));

                    use2 = false;
                }
            }
            else
            {
                // Если у линий нет точки пересечения (паралельны),
                // проверяем, направлены ли линии в одну сторону или противоположно друг другу
                double v1 = p1.filterCount + sm_dx;
                // With parallel offset edges, the signs compare how far p0 and p2 lie along the
                // first segment's direction from the offset point. Example: p0 (0, 0), p1 (10, 0),
                // p2 (20, 0), halfWidth 2 give 20 and −20, so the signs differ; the path goes
                // straight on and one side point is enough. Equal signs mean the path doubles back
                // and goes to the fallback.
                double v2 = p1.filterInitialized - sm_dy;
                if ((v1 - p0.filterCount) * sm_dy - (p0.filterInitialized - v2) * sm_dx < 0 !=
                    (v1 - p2.filterCount) * sm_dy - (p2.filterInitialized - v2) * sm_dx < 0)
                {
                    registration.Add(cp.ViewResource(
                        p1.filterCount + sm_dx, p1.filterInitialized - sm_dy, 0));

                    use2 = false;
                }
            }

            if (use2)
            {
                // Miter here means the limit was exceeded or the path reversed, so the join is
                // bevelled with the two side points.
                switch (pdfLineJoin)
                {
                    case PdfLineJoin.Miter:
                        // Выводим перпендикулярные точки
                        registration.Add(cp.ViewResource(
                            p1.filterCount + sm_dx, p1.filterInitialized - sm_dy, 0));
                        registration.Add(cp.ViewResource(
                            p1.filterCount + em_dx, p1.filterInitialized - em_dy, 0));
                        break;
                    case PdfLineJoin.Round:
                        // Выводим скругление
                        HideDomain(registration, p1.filterCount, p1.filterInitialized, sm_dx, -sm_dy, em_dx, -em_dy, halfWidth, scale, cp);
                        break;
                    // Other joins place the first point miterLimit half-widths forward along p0-p1
                    // from the first side point, and the second the same distance backward along
                    // p1-p2 from the second side point.
                    default:
                        registration.Add(cp.ViewResource(
                            p1.filterCount + sm_dx + sm_dy * miterLimit,
                            p1.filterInitialized - sm_dy + sm_dx * miterLimit, 0));
                        registration.Add(cp.ViewResource(
                            p1.filterCount + em_dx - em_dy * miterLimit,
                            p1.filterInitialized - em_dy - em_dx * miterLimit, 0));
                        break;
                }
            }
        }

        /// <summary>
        /// Emits an arc around (x0, y0) from offset (x1, y1) to offset (x2, y2) with both end
        /// points included. A value of a − a2 strictly between 0 and π steps clockwise with
        /// decreasing angle, and anything else steps counterclockwise. a2 is shifted by 2π where
        /// needed so the loop ends within one turn. Example: a 0 and a2 π/2 give −π/2, so points
        /// run counterclockwise from 0 toward π/2.
        /// </summary>
        internal static void HideDomain(List<SelectionQueue> registration, double x0, double y0, double x1, double y1, double x2, double y2, double radius, double scale, ToolbarInvoker cp)
        {
            // Угол первого сегмента относительно оси X
            double a = Math.Atan2(y1, x1);

            // Угол второго сегмента относительно оси X
            double a2 = Math.Atan2(y2, x2);

            // Смотрим в какую сторону будем выводить точки скругления
            double a3 = a - a2;

            bool b = a3 > 0 && a3 < Math.PI;

            // The sign is dropped only for the arc points and the step; the two end points still
            // use the offsets as given.
            if (radius < 0)
            {
                radius = -radius;
            }

            // Дуга поворота "скругления"
            a3 = Math.Acos(radius / (radius + 0.125 / scale)) * 2;

            // Выводим точку начала сегмента
            registration.Add(cp.ViewResource(x0 + x1, y0 + y1, 0));

            if (!b)
            {
                if (a > a2)
                {
                    a2 += 2 * Math.PI;
                }

                a2 -= a3 / 4;
                a += a3;

                // Выводим точки скругления
                while (a < a2)
                {
                    registration.Add(cp.ViewResource(
                        x0 + radius * Math.Cos(a),
                        y0 + radius * Math.Sin(a), 0));

                    a += a3;
                }
            }
            else
            {
                if (a < a2)
                {
                    a2 -= 2 * Math.PI;
                }

                a2 += a3 / 4;
                a -= a3;

                // Выводим точки скругления
                while (a > a2)
                {
                    registration.Add(cp.ViewResource(
                        x0 + radius * Math.Cos(a),
                        y0 + radius * Math.Sin(a), 0));

                    a -= a3;
                }
            }

            // Выводим конечную точку
            registration.Add(cp.ViewResource(x0 + x2, y0 + y2, 0));
        }

        /// <summary>
        /// Returns the negated cross product of (p1 - p0) and (p2 - p1);
        /// 0 if the points are co-linear.
        /// </summary>
        internal static double NavigatePage(
            double p0x, double p0y,
            double p1x, double p1y,
            double p2x, double p2y)
        {
            // Example: (0, 0), (10, 0), (10, 10) give 0·0 − 10·10 = −100; a counterclockwise turn
            // with y pointing up is negative, and IncreaseAssembly uses only the sign.
            return (p2x - p1x) * (p1y - p0y) - (p2y - p1y) * (p1x - p0x);
        }

        /// <summary>
        /// Finds the intersection point of the line through (p0, p1) with the
        /// line through (p2, p3). Returns false if the lines are parallel.
        /// </summary>
        internal static bool ChangeToolbox(
            double p0x, double p0y,
            double p1x, double p1y,
            double p2x, double p2y,
            double p3x, double p3y,
            ref double xOut, ref double yOut)
        {
            // t and denom are 2D cross products, so t / denom is the position along p0-p1 where it
            // meets the other line. Example: p0 (0, 0), p1 (1, 0), p2 (5, −1), p3 (5, 1) give t 10
            // and denom 2, so the result is (5, 0).
            double t = (p0y - p2y) * (p3x - p2x) - (p0x - p2x) * (p3y - p2y);
            double denom = (p1x - p0x) * (p3y - p2y) - (p1y - p0y) * (p3x - p2x);

            // Линии паралельны
            if (Math.Abs(denom) < 1E-30f)
            {
                return false;
            }

            xOut = p0x + (p1x - p0x) * t / denom;
            yOut = p0y + (p1y - p0y) * t / denom;

            return true;
        }

        /// <summary>
        /// States of SortContext: currentCaption is initial and needs a rewind, and filterCount is
        /// ready. filterInitialized builds the start cap and keywordsInstance the end cap.
        /// queryHeader runs the forward joins, containerCount marks the end of a closed forward
        /// ring, and childSession runs the backward joins. timerID hands out buffered points,
        /// previousVariable returns 95, previousLine returns 111, and userDataToken is final.
        /// </summary>
        private enum AssistantLoader
        {
            currentCaption, filterCount, filterInitialized, keywordsInstance, queryHeader,
            containerCount, childSession, timerID, previousVariable, previousLine, userDataToken
        }
    }

    /// <summary>
    /// Weight table for an image filter: for each of 256 sub-pixel phases it holds timerID taps in
    /// 1/16384 units, with the phase as the low index, so tap j at phase i is at j · 256 + i.
    /// </summary>
    internal class NodeAttribute
    {
        /// <summary>
        /// Weight precision of 14 bits: filterCount is 16384, the sum each phase is normalised to,
        /// and filterInitialized is the 16383 mask.
        /// </summary>
        internal const int currentCaption = 14;
        internal const int filterCount = (1 << currentCaption);
        internal const int filterInitialized = filterCount - 1;
        /// <summary>
        /// Sub-pixel precision of 8 bits: queryHeader gives 256 phases and containerCount is the
        /// 255 mask.
        /// </summary>
        internal const int keywordsInstance = 8;
        internal const int queryHeader = 1 << keywordsInstance;
        internal const int containerCount = queryHeader - 1;

        /// <summary>
        /// Kernel radius
        /// </summary>
        double childSession;
        /// <summary>
        /// 2n
        /// </summary>
        uint timerID;
        /// <summary>
        /// First tap offset, −(timerID / 2 − 1); for timerID 4 it is −1.
        /// </summary>
        int previousVariable;
        /// <summary>
        /// Holds timerID · 256 weights; it only grows, so after a smaller radius it can be longer
        /// than the part in use.
        /// </summary>
        short[] previousLine;

        internal NodeAttribute()
        {
            // Room for one tap until AttachDeployment sizes the table.
            previousLine = new short[NodeAttribute.queryHeader];
        }

        internal uint SelectImage => timerID;
        internal short[] EnableConfig => previousLine;

        /// <summary>
        /// Makes every phase sum to exactly 16384, then mirrors the table around its centre. For
        /// each phase the taps are scaled by 16384 / sum and rounded, and the remaining error is
        /// removed by ±1 steps on taps near index timerID / 2, chosen by the toggle.
        /// </summary>
        internal void UnregisterMenu()
        {
            uint i;
            int toggle = 1;
            for (i = 0; i < NodeAttribute.queryHeader; i++)
            {
                while (true)
                {
                    int sum = 0;
                    uint j;
                    for (j = 0; j < timerID; j++)
                    {
                        sum += previousLine[j * NodeAttribute.queryHeader + i];
                    }
                    // The loop repeats until the sum matches exactly. Each pass adjusts at most
                    // one tap by ±1, the next one out when the centre tap is full.
                    if (sum == NodeAttribute.filterCount)
                    {
                        break;
                    }

                    // Example: taps summing to 16000 are multiplied by 1.024; if rounding leaves
                    // 16385, the step is −1 and one tap is lowered.
                    double scale = NodeAttribute.filterCount / (double)sum;
                    sum = 0;
                    for (j = 0; j < timerID; j++)
                    {
                        // The assignment stores the rounded weight and adds it to the new sum in
                        // one step.
                        sum += previousLine[j * NodeAttribute.queryHeader + i] = (short)(previousLine[j * NodeAttribute.queryHeader + i] * scale + 0.5);
                    }
                    sum -= NodeAttribute.filterCount;
                    int step = sum > 0 ? -1 : 1;
                    // No adjustment is tried when the scaled sum already matches or there are no
                    // taps; the while loop then checks the sum again.
                    int count = timerID == 0 || sum == 0 ? 0 : 1;
                    for (j = 0; j < count; j++)
                    {
                        toggle ^= 1;
                        uint k = toggle != 0 ? timerID / 2 + j / 2 : timerID / 2 - j / 2;
                        // count can grow to at most timerID, which bounds how many positions one
                        // pass tries.
                        if (previousLine[k * NodeAttribute.queryHeader + i] < NodeAttribute.filterCount)
                        {
                            previousLine[k * NodeAttribute.queryHeader + i] += (short)step;
                            sum += step;
                        }
                        else if (count < timerID)
                        {
                            count++;
                        }
                    }
                }
            }

            // Each entry right of the centre copies the entry the same distance left of it.
            // Example: timerID 4 gives 1024 entries and a centre of 512, so entry 600 takes the
            // value of entry 424.
            uint center = timerID * (uint)NodeAttribute.queryHeader / 2;
            for (i = 0; i < center; i++)
            {
                previousLine[center + i] = previousLine[center - i];
            }

            uint rightBorder = timerID * NodeAttribute.queryHeader - 1;
            // Entry 0 has no mirror partner; it takes the last entry, which the loop has just made
            // equal to entry 1.
            previousLine[0] = previousLine[rightBorder];
        }

        /// <summary>
        /// timerID is twice the rounded-up radius, so radii 2.0 and 1.5 both give 4 taps and a
        /// first offset of −1, and a smaller array is replaced by one of 1024 entries.
        /// </summary>
        internal void AttachDeployment(double radius)
        {
            childSession = radius;

            timerID = (uint)System.Math.Ceiling(radius) * 2;
            previousVariable = -((int)(timerID / 2) - 1);

            uint newSize = timerID * NodeAttribute.queryHeader;
            if (newSize > previousLine.Length)
            {
                previousLine = new short[newSize];
            }
        }

        /// <summary>
        /// Samples the filter every 1/256 pixel from the centre outwards and writes each weight on
        /// both sides in 1/16384 units, then normalises unless told not to. With LineSet (radius
        /// 2), entries 512 ± i hold the weight at distance i / 256, from 2/3 at the centre down to
        /// nearly 0 at 2.
        /// </summary>
        internal void SelectBitmap(DirectoryManager filter, bool normalize = true)
        {
            var radius = filter.ViewResource;
            AttachDeployment(radius);

            uint i, center;
            for (center = timerID * (uint)NodeAttribute.queryHeader / 2, i = 0; i < center; i++)
            {
                double x = i / (double)NodeAttribute.queryHeader;
                double y = filter.RegisterToolbox(x);
                // Example: at distance 0 the LineSet weight 2/3 becomes (short)(0.667 · 16384) =
                // 10922.
                previousLine[center + i] = previousLine[center - i] = (short)(y * NodeAttribute.filterCount);
            }

            uint border = timerID * NodeAttribute.queryHeader - 1;
            previousLine[0] = previousLine[border];

            if (normalize) UnregisterMenu();
        }
    }

    /// <summary>
    /// Base filter shape: currentCaption is the radius read through ViewResource, and
    /// RegisterToolbox gives the weight at a distance; this base returns the distance itself and
    /// leaves the radius at 0.
    /// </summary>
    internal class DirectoryManager
    {
        protected double currentCaption;

        internal double ViewResource => currentCaption;

        internal virtual double RegisterToolbox(double x)
        {
            return x;
        }
    }

    /// <summary>
    /// Radius-2 kernel whose weight is the cubic B-spline, ((x+2)³ − 4(x+1)³ + 6x³ − 4(x−1)³) / 6
    /// with each cube taken as 0 for a non-positive argument: 2/3 at 0, 1/6 at 1 and 0 at 2.
    /// </summary>
    internal class LineSet : DirectoryManager
    {
        internal LineSet()
        {
            this.currentCaption = 2.0f;
        }

        internal override double RegisterToolbox(double x)
        {
            return 1.0 / 6.0 * ((((SearchRegistry(x + 2) - (4 * SearchRegistry(x + 1))) + (6 * SearchRegistry(x))) - (4 * SearchRegistry(x - 1))));
        }

        /// <summary>
        /// Truncated cube: terms whose shifted argument is not positive drop out of the kernel sum.
        /// </summary>
        private double SearchRegistry(double x)
        {
            if (x <= 0) return 0;
            return x * x * x;
        }
    }

    /// <summary>
    /// Resamples a 1-bit image into opaque gray 32-bit pixels
    /// </summary>
    internal class ProcessSite : DockingPaneService
    {
        /// <summary>
        /// Маска значащего бита
        /// </summary>
        int currentCaption = 0;
        /// <summary>
        /// Кол-во бит в байте
        /// </summary>
        int filterCount = 0;

        /// <summary>
        /// Ширина массива данных в байтах
        /// </summary>
        int filterInitialized = 0;

        /// <summary>
        /// Буфер развёрнутых значений пикселей
        /// </summary>
        byte[] keywordsInstance;

        /// <summary>
        /// One bit per pixel: 8 pixels per byte, mask 1, and a row stride rounded up to whole
        /// bytes, so a containerEnabled of 10 pixels gives 2 bytes. The 65536-byte buffer receives
        /// the unpacked block for each output pixel in LoadForm.
        /// </summary>
        internal ProcessSite(PdfVisualImage currentCaption, AddinToken filterCount, NodeAttribute filterInitialized, byte[] keywordsInstance, byte queryHeader)
            : base(currentCaption, filterCount, filterInitialized, keywordsInstance, queryHeader)
        {
            this.handlerCount = (byte)1;
            this.filterCount = 8;
            this.currentCaption = 1;
            this.filterInitialized = (this.containerEnabled + 7) / 8;
            this.keywordsInstance = new byte[65536];
        }

        internal override int SortContext(int x, int y)
        {
            return 0;
        }

        // Расширяем битовый массив в byte, 0 или 1
        internal override void AllocatePath(int x, int y, int width, int height, byte[] buffer)
        {
            // Copies a width × height block starting at (x, y) into buffer as one byte per pixel,
            // with row i at i · width. Rows outside 0..rootManager − 1 are clamped to the nearest
            // edge row, columns left of 0 take the row's pixel 0, and columns past
            // containerEnabled repeat the last value written.
            byte value = 0;

            for (int i = 0; i < height; i++)
            {
                int yAdjusted = y + i;
                if (yAdjusted < 0)
                {
                    yAdjusted = 0;
                }
                else if (yAdjusted >= this.rootManager)
                {
                    yAdjusted = this.rootManager - 1;
                }

                int rowOffset = yAdjusted * this.filterInitialized;

                int j = 0;
                if (x + j < 0)
                {
                    // Старший бит первого байта строки
                    value = (byte)(this.wrapperDisposed[rowOffset] >> 7);

                    buffer[i * width + j] = value;
                    j++;
                    for (; x + j < 0; j++)
                    {
                        buffer[i * width + j] = value;
                    }
                }

                // Bits are read most significant first: pixel 10 is bit 5 of byte 1 in its row. t
                // stops at containerEnabled, so no byte beyond the row is read.
                for (int t = System.Math.Min(width, this.containerEnabled - x - j); j < t; j++)
                {
                    int xAdjusted = x + j;
                    int index = rowOffset + xAdjusted / this.filterCount;
                    int shift = 7 - xAdjusted % this.filterCount;

                    value = (byte)(this.wrapperDisposed[index] >> shift & this.currentCaption);

                    buffer[i * width + j] = value;
                }

                for (; j < width; j++)
                {
                    buffer[i * width + j] = value;
                }
            }
        }

        internal override void LoadForm(int[] pixels, int offset, int x, int y, int count)
        {
            lineDisposed.JoinIcon(x + childFont, y + previousVersion, count);

            int col = 0;
            int depth = 0;

            // Tap count of the containerCount table; fix15, that count times 256, is the table
            // length and the end index for both loops.
            uint center = containerCount.SelectImage;
            int fix15 = (int)center << 8;
            int dx = (int)center * childSession >> 1;
            int dy = (int)center * timerID >> 1;
            short[] colors = containerCount.EnableConfig;

            do
            {
                lineDisposed.PrintProject(ref x, ref y);

                x += (int)(colorHandle - dx);
                y += (int)(addressCount - dy);

                // col starts at 8192 rather than 0, and this is added to the weighted sum before
                // the division by depth.
                col = 1 << 13;
                depth = 0;

                int sy1 = y >> 8;
                // Table index of the first row tap: 255 minus the fraction, times the per-pixel
                // step previousLine, divided by 256. Example: fraction 0 and step 256 give index
                // 255.
                int sy0 = (255 - (y & 255)) * previousLine >> 8;

                int sx1 = x >> 8;
                int sx0 = (255 - (x & 255)) * previousVariable >> 8;
                int startXx = sx0;
                int startX = sx1;
                int startY = sy1;

                // Number of source samples covered by the filter kernel horizontally and vertically
                int sizex = (int)((fix15 - sx0 + previousVariable - 1) / previousVariable);
                // Rounded-up division: with fix15 1024, start 255 and step 256, (1024 − 255 + 255)
                // / 256 gives 4. That is the same count the loops below visit before the index
                // reaches fix15, so row · sizex + column stays inside the block.
                int sizey = (int)((fix15 - sy0 + previousLine - 1) / previousLine);

                // The block starts at row rootManager − startY − sizey, counting source rows from
                // the other edge of the image; sizex · sizey must fit the 65536-byte buffer.
                AllocatePath(startX, this.rootManager - startY - sizey, sizex, sizey, this.keywordsInstance);

                // Both loops test their end after the first pass, so at least one row and one
                // column are always read.
                for (int row = 0; ; row++)
                {
                    int vOpacity = colors[sy0];
                    sx0 = startXx;

                    for (int column = 0; ; column++)
                    {
                        // Each unpacked bit becomes 0 or 255.
                        int xOpacity = 255 * this.keywordsInstance[row * sizex + column];
                        // 8192 is half of NodeAttribute.filterCount and is added before the shift
                        // by syncObjectHeader.
                        int opacity = (vOpacity * colors[sx0] + 8192 >> syncObjectHeader);

                        // Accumulate the weighted value
                        col += (xOpacity * opacity);
                        depth += opacity; // Accumulate the weight

                        sx0 += previousVariable;

                        if (sx0 >= fix15)
                        {
                            // Columns processed
                            break;
                        }
                    }

                    // Rows processed
                    sy0 += (int)previousLine;

                    if (sy0 >= fix15)
                    {
                        break;
                    }
                }

                // Integer division by the summed weights needs a nonzero depth; the clamp below
                // keeps the result inside a byte even if negative weights push it outside.
                col /= depth; // Normalize!

                if (col < 0)
                {
                    col = 0;
                }
                else if (col > 255)
                {
                    col = 255;
                }

                // Example: col 128 gives 0xFF808080, full alpha and equal red, green and blue.
                pixels[offset] = unchecked((int)0xff000000 | (col << 16) | (col << 8) | col);

                offset++;
                // ToggleControl returns the interpolator for the next pixel, which replaces
                // lineDisposed before PrintProject runs again.
                lineDisposed = AddinToken.ToggleControl(lineDisposed);
                count--;
            } while (count > 0);
        }
    }
}
