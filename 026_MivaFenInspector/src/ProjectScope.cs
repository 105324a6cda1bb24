/*
 * Keeps a current output target, a TreeNodeQueue built on it and a current ProjectLayout, and
 * turns each incoming StreamSettings operation into calls on that queue, mapping coordinates
 * through the settings' layout and then the current layout. RemoveEmulator creates the root
 * target, queue, layouts and colour buffer, so it has to run before any other operation.
 * QuoteView, NavigateIcon and ListConfig open a nested region: they push the current queue and
 * target onto two stacks and switch to a new surface. DisposeActivator, CheckTeltanex and
 * UpdateIcon close that region by popping both stacks and taking the layout back from the popped
 * queue. Several operations share lastColor as a scratch colour buffer and userDataDisposed as the
 * key into a page's per-key dictionaries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace MivaFen.Inspector;

/// <summary>
/// Derives from PaneLayout. NavigateDevice returns a fresh instance of this type typed as a
/// PaneLayout.
/// </summary>
internal class ProjectScope : PaneLayout
{
    /// <summary>
    /// Comes from the constructor. Its HideTreeNode is passed on in GenerateResource and
    /// SearchAction, and NavigateDevice hands it to the new instance.
    /// </summary>
    private RegistryScope firstContainer;
    /// <summary>
    /// Sized once in the constructor. This same array instance is passed to every TreeNodeQueue
    /// this object creates, so all nested queues share it.
    /// </summary>
    private int[] activeAddress;
    /// <summary>
    /// Set only by SearchConnection(int) and 0 until then. It is the key into a page's
    /// UncheckEmulator and IncreaseDatabase dictionaries, the last argument of every colour
    /// Allocate call, and a constructor argument for each new queue.
    /// </summary>
    private int userDataDisposed;
    /// <summary>
    /// Comes from the constructor. It is passed to each new TreeNodeQueue and copied by
    /// NavigateDevice.
    /// </summary>
    private int currentNode;
    /// <summary>
    /// Written by RemoveEmulator from its queryHeader argument.
    /// </summary>
    private int addressSet;
    /// <summary>
    /// Written by RemoveEmulator from its addressMap argument. The same pair is also composed into
    /// handler there.
    /// </summary>
    private double queryHeader;
    private double addressMap;
    /// <summary>
    /// Written by RemoveEmulator. QuoteView compares a mapped box against multiples of its
    /// ReduceAspect and SplitBookmark, and passes it to LineHelper.GenerateForm.
    /// </summary>
    private DialogDictionary timer;
    /// <summary>
    /// The queue that most operations write to. A new one replaces it when a nested region opens,
    /// and the popped one is restored when the region closes.
    /// </summary>
    private TreeNodeQueue managerInstance;
    /// <summary>
    /// The target the current queue was built on. Nested regions replace it with a new surface from
    /// NavigateIcon or BuildDialog and save the outer one on userDataID.
    /// </summary>
    private ConfigFactory previousContainer;
    /// <summary>
    /// Pushed and popped together with userDataID. Every opening method pushes both stacks and
    /// every closing method pops both, so their depths stay equal.
    /// </summary>
    private Stack<TreeNodeQueue> generatorCache;
    private Stack<ConfigFactory> userDataID;
    /// <summary>
    /// The layout in effect for the current region. Opening methods copy and shift it, and closing
    /// methods take it back from the restored queue's RemoveEmulator rather than keeping a saved
    /// copy.
    /// </summary>
    private ProjectLayout handler;
    /// <summary>
    /// Built in RemoveEmulator from handler after the root layout has been composed in. QuoteView
    /// and ListConfig give it to each new queue through FreeCommand.
    /// </summary>
    private ProjectLayout lockAvailable;
    /// <summary>
    /// Scratch colour buffer allocated by RemoveEmulator. ChangeNetwork, InsertProject and
    /// SearchAction refill it through Allocate before they read it.
    /// </summary>
    private byte[] lastColor;
    /// <summary>
    /// Copy of RemoveEmulator's bool argument. It decides whether InsertProject runs its corner
    /// test.
    /// </summary>
    private bool managerLength;
    private Dictionary<string, string> valuesPosition;
    /// <summary>
    /// Creates only the two empty stacks, the one-entry dictionary and the shared int array. The
    /// queue, layouts and lastColor stay null until RemoveEmulator runs.
    /// </summary>
    internal ProjectScope(int firstContainer, RegistryScope activeAddress)
    {
        valuesPosition = new Dictionary<string, string>();
        // Seeds the dictionary that EnablePage returns with one entry. Both its key and its value
        // come from ImageOptionsAspectDesigner.BuildDomain.
        valuesPosition[ImageOptionsAspectDesigner.BuildDomain(32732)] = ImageOptionsAspectDesigner.BuildDomain(32757);
        generatorCache = new Stack<TreeNodeQueue>();
        userDataID = new Stack<ConfigFactory>();
        this.activeAddress = new int[PaneScopeAspectDesigner.HideSolution(74377)];
        currentNode = firstContainer;
        this.firstContainer = activeAddress;
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Dictionary<string, string> EnablePage
    {
        get
        {
            return valuesPosition;
        }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public ProjectLayout PrintNetwork(double firstContainer, double activeAddress, double userDataDisposed, double currentNode, int addressSet)
    {
        double flipX = PaneScopeAspectDesigner.ReduceAspect(72861);
        double flipY = PaneScopeAspectDesigner.ReduceAspect(72869);
        ProjectLayout pdfMatrix = new ProjectLayout();
        int n = addressSet;
        if (n == 0)
        {
            // addressSet 0 is the only branch that translates first and then composes the flip
            // from DisconnectXmlFile(flipX, -flipY). The other branches flip before they
            // translate.
            pdfMatrix.QuoteReference(-firstContainer, -currentNode);
            pdfMatrix.GenerateForm(ProjectLayout.DisconnectXmlFile(flipX, -flipY), PaneScopeAspectDesigner.HideSolution(72909) != 0);
        }
        else if (n == PaneScopeAspectDesigner.HideSolution(72881) || n == PaneScopeAspectDesigner.HideSolution(72897))
        {
            pdfMatrix.EnablePage(PaneScopeAspectDesigner.ReduceAspect(72913));
            pdfMatrix.PrintNetwork(flipX, -flipY);
            // This branch uses firstContainer with activeAddress, whereas the 0 branch uses
            // firstContainer with currentNode.
            pdfMatrix.QuoteReference(-firstContainer, -activeAddress);
        }
        else if (n == PaneScopeAspectDesigner.HideSolution(72885) || n == PaneScopeAspectDesigner.HideSolution(72901))
        {
            pdfMatrix.PrintNetwork(-flipX, flipY);
            pdfMatrix.QuoteReference(-userDataDisposed, -activeAddress);
        }
        else if (n == PaneScopeAspectDesigner.HideSolution(72889) || n == PaneScopeAspectDesigner.HideSolution(72905))
        {
            pdfMatrix.EnablePage(PaneScopeAspectDesigner.ReduceAspect(72921));
            pdfMatrix.PrintNetwork(flipX, -flipY);
            pdfMatrix.QuoteReference(-userDataDisposed, -currentNode);
        }
        return pdfMatrix;
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public ConfigFactory CopyConfig(int firstContainer, int activeAddress, int userDataDisposed, int currentNode)
    {
        int[] numArray = new int[userDataDisposed * currentNode];
        return CopyConfig(numArray, firstContainer, activeAddress, userDataDisposed, currentNode);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public ConfigFactory CopyConfig(int[] firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet)
    {
        return new TreeNodeList(firstContainer, activeAddress, userDataDisposed, currentNode, addressSet);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void RemoveEmulator(ConfigFactory firstContainer, ProjectLayout activeAddress, LineList userDataDisposed, LineList currentNode, DialogDictionary addressSet, int queryHeader, double addressMap, double timer, bool managerInstance)
    {
        previousContainer = firstContainer;
        // The queue takes this.userDataDisposed as it stands now, which is 0 unless
        // SearchConnection ran earlier.
        this.managerInstance = new TreeNodeQueue(firstContainer, this.userDataDisposed, this.currentNode, this.activeAddress);
        // A given LineList sets the clip through its two corner fields and its
        // Publish/ReduceAspect extents. When it is null, the target's own generatorCache box is
        // used in the same way.
        if (currentNode != null)
        {
            this.managerInstance.QuoteView(currentNode.firstContainer, currentNode.activeAddress, currentNode.Publish, currentNode.ReduceAspect);
        }
        else
        {
            this.managerInstance.QuoteView(firstContainer.generatorCache.firstContainer, firstContainer.generatorCache.activeAddress, firstContainer.generatorCache.Publish, firstContainer.generatorCache.ReduceAspect);
        }
        handler = new ProjectLayout(activeAddress);
        // Composes the layout built from addressMap and timer into handler. lockAvailable is built
        // after this line, so it includes that step.
        handler.GenerateForm(ProjectLayout.DisconnectXmlFile(addressMap, timer), PaneScopeAspectDesigner.HideSolution(72929) != 0);
        lockAvailable = new ProjectLayout(handler);
        // The queue gets handler through SearchConnection and lockAvailable through FreeCommand.
        // QuoteView and ListConfig later give their new queues lockAvailable again, so that base
        // layout carries into nested regions.
        this.managerInstance.SearchConnection(handler);
        this.managerInstance.FreeCommand(lockAvailable);
        managerLength = managerInstance;
        this.addressSet = queryHeader;
        this.timer = addressSet;
        this.queryHeader = addressMap;
        this.addressMap = timer;
        lastColor = new byte[PaneScopeAspectDesigner.HideSolution(72933)];
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ClearDomain()
    {
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Allocate()
    {
        // Forwards to whichever target is current, so the result depends on how many nested
        // regions are open.
        previousContainer.PublishServer();
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public PaneLayout NavigateDevice()
    {
        return new ProjectScope(currentNode, firstContainer);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SearchConnection(int firstContainer)
    {
        userDataDisposed = firstContainer;
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FreeCommand(StreamSettings firstContainer)
    {
        // The as cast hands the queue null when currentNode isn't a string.
        managerInstance.ChangeNetwork(firstContainer.currentNode as string);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void AllocatePane(StreamSettings firstContainer)
    {
        managerInstance.FindBuilder(firstContainer.currentNode as string);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SortActivator(StreamSettings firstContainer)
    {
        managerInstance.DisconnectXmlFile(firstContainer.generatorCache);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ChangeNetwork(StreamSettings firstContainer)
    {
        firstContainer.queryHeader.Allocate(firstContainer.addressMap, PaneScopeAspectDesigner.HideSolution(72937), lastColor, PaneScopeAspectDesigner.HideSolution(72941), userDataDisposed);
        lastColor[PaneScopeAspectDesigner.HideSolution(72945)] = (byte)(firstContainer.timer * PaneScopeAspectDesigner.ReduceAspect(72949));
        managerInstance.NavigateDevice(firstContainer.addressSet);
        // The bool argument is true only when the masked low bits of handler equal the fixed
        // value. lastColor goes out as filled just above.
        managerInstance.PublishServer(firstContainer.currentNode as Memory, firstContainer.previousContainer, ((int)firstContainer.handler & PaneScopeAspectDesigner.HideSolution(72957)) == PaneScopeAspectDesigner.HideSolution(72961), lastColor);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DisconnectXmlFile(StreamSettings firstContainer)
    {
        managerInstance.NavigateDevice(firstContainer.addressSet);
        managerInstance.SearchAction(firstContainer.currentNode as Memory, firstContainer.previousContainer, (ConnectionDesigner)PaneScopeAspectDesigner.HideSolution(72965), PaneScopeAspectDesigner.HideSolution(72969) != 0);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void InsertProject(StreamSettings firstContainer)
    {
        firstContainer.queryHeader.Allocate(firstContainer.addressMap, PaneScopeAspectDesigner.HideSolution(72973), lastColor, PaneScopeAspectDesigner.HideSolution(72977), userDataDisposed);
        lastColor[PaneScopeAspectDesigner.HideSolution(72981)] = (byte)(firstContainer.timer * PaneScopeAspectDesigner.ReduceAspect(72985));
        bool generate = PaneScopeAspectDesigner.HideSolution(72993) != 0;
        if (managerLength)
        {
            double x1 = PaneScopeAspectDesigner.ReduceAspect(72997);
            double y1 = PaneScopeAspectDesigner.ReduceAspect(73005);
            double x2 = PaneScopeAspectDesigner.ReduceAspect(73013);
            double y2 = PaneScopeAspectDesigner.ReduceAspect(73021);
            // DeployRegistry returning null leaves the fixed corner values and the initial flag
            // unchanged.
            double[] coords = (firstContainer.currentNode as Memory).DeployRegistry();
            if (coords != null)
            {
                generate = PaneScopeAspectDesigner.HideSolution(73029) != 0;
                x1 = coords[PaneScopeAspectDesigner.HideSolution(73033)];
                y1 = coords[PaneScopeAspectDesigner.HideSolution(73037)];
                x2 = coords[PaneScopeAspectDesigner.HideSolution(73041)];
                y2 = coords[PaneScopeAspectDesigner.HideSolution(73045)];
                // The corners go through a copy of handler that has the settings' layout composed
                // in, which is the same mapping the queue will use.
                ProjectLayout pdfMatrix = new ProjectLayout(handler);
                pdfMatrix.GenerateForm(firstContainer.addressSet);
                // Maps corners in the order (x1,y1), (x1,y2), (x2,y2), (x2,y1). Only the first
                // three are read by the test below.
                pdfMatrix.ClearDomain(x1, y1, out double tx1, out double ty1);
                pdfMatrix.ClearDomain(x1, y2, out double tx2, out double ty2);
                pdfMatrix.ClearDomain(x2, y2, out double tx3, out double ty3);
                pdfMatrix.ClearDomain(x2, y1, out double tx4, out double ty4);
                // Equal ty1 and ty2 with equal tx2 and tx3 means the x1 edge came out horizontal
                // and the y2 edge vertical, a quarter-turn, and that case takes a fixed result.
                // Otherwise, a changed x along the x1 edge takes another fixed result. In the
                // remaining case the flag is whether the y2 edge kept a constant y.
                generate = (ty1 == ty2 && tx2 == tx3) ? PaneScopeAspectDesigner.HideSolution(73053) != 0 : tx1 != tx2 ? PaneScopeAspectDesigner.HideSolution(73049) != 0 : ty2 == ty3;
            }
        }
        managerInstance.NavigateDevice(firstContainer.addressSet);
        // The mode passed on is one of two fixed values, chosen by whether the masked bits of
        // handler equal the comparison value.
        managerInstance.GenerateResource(firstContainer.currentNode as Memory, (ConnectionDesigner)(((int)firstContainer.handler & PaneScopeAspectDesigner.HideSolution(73057)) == PaneScopeAspectDesigner.HideSolution(73061) ? PaneScopeAspectDesigner.HideSolution(73069) : PaneScopeAspectDesigner.HideSolution(73065)), generate, lastColor);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FindBuilder(StreamSettings firstContainer)
    {
        // caseType keeps only the masked low bits of handler. Besides the equality test below, it
        // sets the final SearchAction flag when it exceeds a threshold.
        byte caseType = (byte)((int)firstContainer.handler & PaneScopeAspectDesigner.HideSolution(73073));
        double minX = PaneScopeAspectDesigner.ReduceAspect(73077);
        double minY = PaneScopeAspectDesigner.ReduceAspect(73085);
        double maxX = PaneScopeAspectDesigner.ReduceAspect(73093);
        double maxY = PaneScopeAspectDesigner.ReduceAspect(73101);
        bool repaint = PaneScopeAspectDesigner.HideSolution(73109) != 0;
        if (caseType == PaneScopeAspectDesigner.HideSolution(73113))
        {
            double[] coords = (firstContainer.currentNode as Memory).DeployRegistry();
            if (coords != null)
            {
                repaint = PaneScopeAspectDesigner.HideSolution(73117) != 0;
                minX = coords[PaneScopeAspectDesigner.HideSolution(73121)];
                minY = coords[PaneScopeAspectDesigner.HideSolution(73125)];
                maxX = coords[PaneScopeAspectDesigner.HideSolution(73129)];
                maxY = coords[PaneScopeAspectDesigner.HideSolution(73133)];
            }
        }
        if (repaint)
        {
            ProjectLayout pdfMatrix = new ProjectLayout(handler);
            pdfMatrix.GenerateForm(firstContainer.addressSet);
            // All four corners are mapped here, unlike InsertProject, because all four feed the
            // min/max below.
            pdfMatrix.ClearDomain(minX, minY, out double x1, out double y1);
            pdfMatrix.ClearDomain(minX, maxY, out double x2, out double y2);
            pdfMatrix.ClearDomain(maxX, maxY, out double x3, out double y3);
            pdfMatrix.ClearDomain(maxX, minY, out double x4, out double y4);
            // When the mapped x1 and x2 agree within the tolerance, the minX edge stayed vertical
            // and the result is fixed. Otherwise the flag is whether y1 and y2 agree, meaning that
            // edge turned horizontal. A box rotated by any other angle fails both tests and falls
            // through to SearchAction.
            repaint = Math.Abs(x1 - x2) < PaneScopeAspectDesigner.ReduceAspect(73137) ? PaneScopeAspectDesigner.HideSolution(73153) != 0 : Math.Abs(y1 - y2) < PaneScopeAspectDesigner.ReduceAspect(73145);
            if (repaint)
            {
                // Taking the min and max of all four mapped corners gives an axis-aligned box
                // whichever corner ended up where. For example, corners mapped to (110,20),
                // (10,20), (10,70) and (110,70) give x 10..110 and y 20..70.
                minX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
                minY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
                maxX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
                maxY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
            }
        }
        if (repaint)
        {
            // The offset is added before truncation. With the example box, width is (int)(110 - 10
            // + offset).
            int width = (int)(maxX - minX + PaneScopeAspectDesigner.ReduceAspect(73157));
            // One specific truncated width is replaced by another fixed value before it reaches
            // the queue. Height gets the same treatment just below.
            if (width == PaneScopeAspectDesigner.HideSolution(73165))
            {
                width = PaneScopeAspectDesigner.HideSolution(73169);
            }
            int height = (int)(maxY - minY + PaneScopeAspectDesigner.ReduceAspect(73173));
            if (height == PaneScopeAspectDesigner.HideSolution(73181))
            {
                height = PaneScopeAspectDesigner.HideSolution(73185);
            }
            // The clip origin is also offset and truncated, so it is rounded the same way as the
            // extents.
            managerInstance.QuoteView((int)(minX + PaneScopeAspectDesigner.ReduceAspect(73189)), (int)(minY + PaneScopeAspectDesigner.ReduceAspect(73197)), width, height);
        }
        else
        {
            managerInstance.NavigateDevice(firstContainer.addressSet);
            // SearchAction gets a null companion here, whereas DisconnectXmlFile passes
            // previousContainer.
            managerInstance.SearchAction(firstContainer.currentNode as Memory, null, (ConnectionDesigner)(((int)firstContainer.handler & PaneScopeAspectDesigner.HideSolution(73205)) == PaneScopeAspectDesigner.HideSolution(73209) ? PaneScopeAspectDesigner.HideSolution(73217) : PaneScopeAspectDesigner.HideSolution(73213)), caseType > (uint)PaneScopeAspectDesigner.HideSolution(73221));
        }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void PublishServer(StreamSettings firstContainer)
    {
        StoreManager activator = firstContainer.currentNode as StoreManager;
        // A manager without an EnablePage value returns before any state is touched.
        if (activator.EnablePage == null)
        {
            return;
        }
        ProjectLayout pdfmatrix = new ProjectLayout(handler);
        // pdfmatrix is the current layout with the manager's own CopyConfig layout composed in. It
        // maps the manager's box here and is composed into pdfMatrix2 further down.
        pdfmatrix.GenerateForm(activator.CopyConfig);
        int x = PaneScopeAspectDesigner.HideSolution(73225);
        int y = PaneScopeAspectDesigner.HideSolution(73229);
        int width = PaneScopeAspectDesigner.HideSolution(73233);
        int height = PaneScopeAspectDesigner.HideSolution(73237);
        // Reads the queue's current clip back as origin and size. A zero width, or the fixed
        // condition on height, ends the call because there is no area to render into.
        managerInstance.AllocatePane(ref x, ref y, ref width, ref height);
        if (width == 0 ? PaneScopeAspectDesigner.HideSolution(73245) != 0 : height == PaneScopeAspectDesigner.HideSolution(73241))
        {
            return;
        }
        // The clip is turned into corner form here, x and y as one corner and x+width, y+height as
        // the other.
        LineList pageBounds = new LineList(x, y, x + width, y + height);
        byte[] bkgColor = null;
        // The background colour is filled only when the manager's RemoveEmulator is true. Later,
        // bkgColor being non-null is the only signal that a fill is wanted.
        if (activator.RemoveEmulator == true)
        {
            bkgColor = new byte[PaneScopeAspectDesigner.HideSolution(73249)];
            activator.EnablePage.Allocate(activator.ClearDomain, PaneScopeAspectDesigner.HideSolution(73253), bkgColor, PaneScopeAspectDesigner.HideSolution(73257), userDataDisposed);
        }
        // When the first pair of QuoteReference entries is in ascending order, the second pair
        // decides the test; otherwise a fixed value decides it. Only when the test passes is the
        // manager's own box mapped and used to narrow the clip.
        if (activator.QuoteReference[PaneScopeAspectDesigner.HideSolution(73261)] < activator.QuoteReference[PaneScopeAspectDesigner.HideSolution(73265)] ? activator.QuoteReference[PaneScopeAspectDesigner.HideSolution(73269)] < activator.QuoteReference[PaneScopeAspectDesigner.HideSolution(73273)] : PaneScopeAspectDesigner.HideSolution(73277) != 0)
        {
            double[] rect2 = pdfmatrix.InsertProject(activator.QuoteReference[PaneScopeAspectDesigner.HideSolution(73281)], activator.QuoteReference[PaneScopeAspectDesigner.HideSolution(73285)], activator.QuoteReference[PaneScopeAspectDesigner.HideSolution(73289)], activator.QuoteReference[PaneScopeAspectDesigner.HideSolution(73293)]);
            LineList lines2 = new LineList(rect2[PaneScopeAspectDesigner.HideSolution(73297)], rect2[PaneScopeAspectDesigner.HideSolution(73301)], rect2[PaneScopeAspectDesigner.HideSolution(73305)], rect2[PaneScopeAspectDesigner.HideSolution(73309)]);
            // After LineList.UncheckEmulator combines the two boxes, a result with zero Publish,
            // or a ReduceAspect equal to the fixed value, returns without rendering.
            pageBounds = LineList.UncheckEmulator(pageBounds, lines2);
            if (pageBounds.Publish == 0 ? PaneScopeAspectDesigner.HideSolution(73317) != 0 : pageBounds.ReduceAspect == PaneScopeAspectDesigner.HideSolution(73313))
            {
                return;
            }
        }
        // pdfMatrix2 is built from the negated origin of pageBounds. The mapped box it yields
        // supplies the Publish and ReduceAspect used to size the intermediate surface.
        ProjectLayout pdfMatrix2 = ProjectLayout.SortActivator(-pageBounds.firstContainer, -pageBounds.activeAddress);
        double[] rect = pdfMatrix2.InsertProject(pageBounds.firstContainer, pageBounds.activeAddress, pageBounds.userDataDisposed, pageBounds.currentNode);
        LineList lines = new LineList(rect[PaneScopeAspectDesigner.HideSolution(73321)], rect[PaneScopeAspectDesigner.HideSolution(73325)], rect[PaneScopeAspectDesigner.HideSolution(73329)], rect[PaneScopeAspectDesigner.HideSolution(73333)]);
        ConfigFactory sceneFormat = null;
        bool join = PaneScopeAspectDesigner.HideSolution(73337) != 0;
        // The first branch depends on whether previousContainer is a Client or an AspectEventArgs,
        // and the second on OutlineFactory or MenuStack. Each of these two branches sets join and
        // makes a fixed-type surface. Any other target makes its own surface through NavigateIcon,
        // and join keeps its initial value.
        if ((object)previousContainer is Client ? PaneScopeAspectDesigner.HideSolution(73341) != 0 : (object)previousContainer is AspectEventArgs)
        {
            join = PaneScopeAspectDesigner.HideSolution(73345) != 0;
            sceneFormat = new ToolboxSerializer<byte>(PaneScopeAspectDesigner.HideSolution(73349), PaneScopeAspectDesigner.HideSolution(73353), lines.Publish, lines.ReduceAspect);
        }
        else if ((object)previousContainer is OutlineFactory ? PaneScopeAspectDesigner.HideSolution(73357) != 0 : (object)previousContainer is MenuStack)
        {
            join = PaneScopeAspectDesigner.HideSolution(73361) != 0;
            sceneFormat = new Project(PaneScopeAspectDesigner.HideSolution(73365), PaneScopeAspectDesigner.HideSolution(73369), lines.Publish, lines.ReduceAspect);
        }
        else
        {
            sceneFormat = previousContainer.NavigateIcon(PaneScopeAspectDesigner.HideSolution(73373), PaneScopeAspectDesigner.HideSolution(73377), lines.Publish, lines.ReduceAspect);
        }
        // The manager layout is composed after the shift, so points go through pdfmatrix's steps
        // in the order ProjectLayout.GenerateForm defines.
        pdfMatrix2.GenerateForm(pdfmatrix);
        if (bkgColor != null)
        {
            // Only the first three colour bytes come from the filled buffer. The fourth byte is a
            // fixed value.
            sceneFormat.CheckTeltanex(bkgColor[PaneScopeAspectDesigner.HideSolution(73381)], bkgColor[PaneScopeAspectDesigner.HideSolution(73385)], bkgColor[PaneScopeAspectDesigner.HideSolution(73389)], (byte)PaneScopeAspectDesigner.HideSolution(73393));
        }
        // scType is taken from the manager's BuildFile entry under
        // SolutionEventArgs.categoryCount, with a fallback value, and truncated to int.
        int scType = (int)activator.BuildFile.DetachDisk(SolutionEventArgs.categoryCount, PaneScopeAspectDesigner.ReduceAspect(73397));
        // Surfaces that are ComponentInfo<int> or ComponentInfo<byte> get the typed ViewInvoker
        // overloads and every other surface gets the general ones. In both paths an scType outside
        // the five cases after the base is subtracted renders nothing.
        if ((object)sceneFormat is ComponentInfo<int> ? PaneScopeAspectDesigner.HideSolution(73405) != 0 : (object)sceneFormat is ComponentInfo<byte>)
        {
            switch (scType - PaneScopeAspectDesigner.HideSolution(73409))
            {
                case 0:
                    if ((object)sceneFormat is ComponentInfo<int>)
                    {
                        // The fourth argument is the settings' timer scaled, offset and truncated
                        // to int. Every case in both switches computes it this way, but each case
                        // has its own constants.
                        ViewInvoker.OrderPackage(activator, (object)sceneFormat as ComponentInfo<int>, pdfMatrix2, (int)(firstContainer.timer * PaneScopeAspectDesigner.ReduceAspect(73413) + PaneScopeAspectDesigner.ReduceAspect(73421)), userDataDisposed);
                    }
                    else
                    {
                        ViewInvoker.OrderPackage(activator, (object)sceneFormat as ComponentInfo<byte>, pdfMatrix2, (int)(firstContainer.timer * PaneScopeAspectDesigner.ReduceAspect(73429) + PaneScopeAspectDesigner.ReduceAspect(73437)), userDataDisposed);
                    }
                    break;
                case 1:
                    if ((object)sceneFormat is ComponentInfo<int>)
                    {
                        ViewInvoker.Publish(activator, (object)sceneFormat as ComponentInfo<int>, pdfMatrix2, (int)(firstContainer.timer * PaneScopeAspectDesigner.ReduceAspect(73445) + PaneScopeAspectDesigner.ReduceAspect(73453)), userDataDisposed);
                    }
                    else
                    {
                        ViewInvoker.Publish(activator, (object)sceneFormat as ComponentInfo<byte>, pdfMatrix2, (int)(firstContainer.timer * PaneScopeAspectDesigner.ReduceAspect(73461) + PaneScopeAspectDesigner.ReduceAspect(73469)), userDataDisposed);
                    }
                    break;
                case 2:
                    if ((object)sceneFormat is ComponentInfo<int>)
                    {
                        ViewInvoker.ReduceAspect(activator, (object)sceneFormat as ComponentInfo<int>, pdfMatrix2, (int)(firstContainer.timer * PaneScopeAspectDesigner.ReduceAspect(73477) + PaneScopeAspectDesigner.ReduceAspect(73485)), userDataDisposed);
                    }
                    else
                    {
                        ViewInvoker.ReduceAspect(activator, (object)sceneFormat as ComponentInfo<byte>, pdfMatrix2, (int)(firstContainer.timer * PaneScopeAspectDesigner.ReduceAspect(73493) + PaneScopeAspectDesigner.ReduceAspect(73501)), userDataDisposed);
                    }
                    break;
                case 3:
                    if ((object)sceneFormat is ComponentInfo<int>)
                    {
                        ViewInvoker.SplitBookmark(activator, (object)sceneFormat as ComponentInfo<int>, pdfMatrix2, (int)(firstContainer.timer * PaneScopeAspectDesigner.ReduceAspect(73509) + PaneScopeAspectDesigner.ReduceAspect(73517)), userDataDisposed);
                    }
                    else
                    {
                        ViewInvoker.SplitBookmark(activator, (object)sceneFormat as ComponentInfo<byte>, pdfMatrix2, (int)(firstContainer.timer * PaneScopeAspectDesigner.ReduceAspect(73525) + PaneScopeAspectDesigner.ReduceAspect(73533)), userDataDisposed);
                    }
                    break;
                case 4:
                    if ((object)sceneFormat is ComponentInfo<int>)
                    {
                        ViewInvoker.Join(activator, (object)sceneFormat as ComponentInfo<int>, pdfMatrix2, (int)(firstContainer.timer * PaneScopeAspectDesigner.ReduceAspect(73541) + PaneScopeAspectDesigner.ReduceAspect(73549)), userDataDisposed);
                    }
                    else
                    {
                        ViewInvoker.Join(activator, (object)sceneFormat as ComponentInfo<byte>, pdfMatrix2, (int)(firstContainer.timer * PaneScopeAspectDesigner.ReduceAspect(73557) + PaneScopeAspectDesigner.ReduceAspect(73565)), userDataDisposed);
                    }
                    break;
            }
        }
        else
        {
            switch (scType - PaneScopeAspectDesigner.HideSolution(73573))
            {
                case 0:
                    ViewInvoker.OrderPackage(activator, sceneFormat, pdfMatrix2, (int)(firstContainer.timer * PaneScopeAspectDesigner.ReduceAspect(73577) + PaneScopeAspectDesigner.ReduceAspect(73585)), userDataDisposed);
                    break;
                case 1:
                    ViewInvoker.Publish(activator, sceneFormat, pdfMatrix2, (int)(firstContainer.timer * PaneScopeAspectDesigner.ReduceAspect(73593) + PaneScopeAspectDesigner.ReduceAspect(73601)), userDataDisposed);
                    break;
                case 2:
                    ViewInvoker.ReduceAspect(activator, sceneFormat, pdfMatrix2, (int)(firstContainer.timer * PaneScopeAspectDesigner.ReduceAspect(73609) + PaneScopeAspectDesigner.ReduceAspect(73617)), userDataDisposed);
                    break;
                case 3:
                    ViewInvoker.SplitBookmark(activator, sceneFormat, pdfMatrix2, (int)(firstContainer.timer * PaneScopeAspectDesigner.ReduceAspect(73625) + PaneScopeAspectDesigner.ReduceAspect(73633)), userDataDisposed);
                    break;
                case 4:
                    ViewInvoker.Join(activator, sceneFormat, pdfMatrix2, (int)(firstContainer.timer * PaneScopeAspectDesigner.ReduceAspect(73641) + PaneScopeAspectDesigner.ReduceAspect(73649)), userDataDisposed);
                    break;
            }
        }
        // JoinForm is called on a ToolboxSerializer<byte> or otherwise on a Project, the two
        // surface types built in the join branches above.
        if (join == true)
        {
            if ((object)sceneFormat is ToolboxSerializer<byte>)
            {
                sceneFormat = ((object)sceneFormat as ToolboxSerializer<byte>).JoinForm();
            }
            else
            {
                sceneFormat = ((object)sceneFormat as Project).JoinForm();
            }
        }
        // The queue's Allocate result is passed as the mapping data. The surface is placed at the
        // pageBounds origin, the same point that pdfMatrix2 moved to zero.
        DeploymentTree matrices = managerInstance.Allocate();
        managerInstance.SaveActivator(sceneFormat, PaneScopeAspectDesigner.HideSolution(73657), PaneScopeAspectDesigner.HideSolution(73661), sceneFormat.timer, sceneFormat.managerInstance, pageBounds.firstContainer, pageBounds.activeAddress, matrices, PaneScopeAspectDesigner.HideSolution(73665));
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void GenerateResource(StreamSettings firstContainer)
    {
        bool reparment = PaneScopeAspectDesigner.HideSolution(73669) != 0;
        ProcessOptions data = (object)(firstContainer.currentNode as PartitionInfo).Publish as ProcessOptions;
        ActivityTree path = (object)data.BatchBuildDeployment.GenerateResource as ActivityTree;
        // The settings' layout is applied before any branch, so each routine below sees it.
        managerInstance.NavigateDevice(firstContainer.addressSet);
        // The entry length is compared with DisconnectDirectory × ReplaceServer × a fixed factor.
        // For example, with 4 and 3 the length must equal 12 times that factor to take the
        // EditStub path.
        if (path.SaveActivator[PaneScopeAspectDesigner.HideSolution(73673)].Length == data.DisconnectDirectory * data.ReplaceServer * PaneScopeAspectDesigner.HideSolution(73677))
        {
            managerInstance.EditStub(data.BatchBuildDeployment, firstContainer.timer, reparment, this.firstContainer.HideTreeNode);
            return;
        }
        if (data.BatchBuildDeployment.NavigateIcon == null)
        {
            managerInstance.CheckTeltanex(data.BatchBuildDeployment, firstContainer.timer, reparment, this.firstContainer.HideTreeNode);
            return;
        }
        if (data.BatchBuildDeployment.DisposeActivator == PaneScopeAspectDesigner.HideSolution(73681))
        {
            managerInstance.ListConfig(data.BatchBuildDeployment, firstContainer.timer, reparment, this.firstContainer.HideTreeNode);
            return;
        }
        byte[] address = data.BatchBuildDeployment.NavigateIcon;
        int scaleType = data.BatchBuildDeployment.DisposeActivator;
        // Offsets 1 and 3 always use UpdateIcon. Offset 0 chooses between JoinFile and UpdateIcon,
        // and any other offset calls nothing.
        switch (scaleType - PaneScopeAspectDesigner.HideSolution(73685))
        {
            case 0:
                // Compares the leading bytes of address, one by one, with fixed values. A full
                // match sends the bytes to JoinFile; otherwise they go to UpdateIcon.
                if ((address[PaneScopeAspectDesigner.HideSolution(73689)] == 0 && address[PaneScopeAspectDesigner.HideSolution(73693)] == 0 && address[PaneScopeAspectDesigner.HideSolution(73697)] == 0 && address[PaneScopeAspectDesigner.HideSolution(73701)] == PaneScopeAspectDesigner.HideSolution(73705) && address[PaneScopeAspectDesigner.HideSolution(73709)] == PaneScopeAspectDesigner.HideSolution(73713) && address[PaneScopeAspectDesigner.HideSolution(73717)] == PaneScopeAspectDesigner.HideSolution(73721) && address[PaneScopeAspectDesigner.HideSolution(73725)] == PaneScopeAspectDesigner.HideSolution(73729)) ? address[PaneScopeAspectDesigner.HideSolution(73733)] == PaneScopeAspectDesigner.HideSolution(73737) : PaneScopeAspectDesigner.HideSolution(73741) != 0)
                {
                    managerInstance.JoinFile(data.BatchBuildDeployment, data.BatchBuildDeployment.NavigateIcon, firstContainer.timer, PaneScopeAspectDesigner.HideSolution(73745) != 0, this.firstContainer.HideTreeNode);
                    break;
                }
                managerInstance.UpdateIcon(data.BatchBuildDeployment, data.BatchBuildDeployment.NavigateIcon, firstContainer.timer, PaneScopeAspectDesigner.HideSolution(73749) != 0, this.firstContainer.HideTreeNode);
                break;
            case 1:
            case 3:
                managerInstance.UpdateIcon(data.BatchBuildDeployment, data.BatchBuildDeployment.NavigateIcon, firstContainer.timer, PaneScopeAspectDesigner.HideSolution(73753) != 0, this.firstContainer.HideTreeNode);
                break;
        }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SearchAction(StreamSettings firstContainer)
    {
        firstContainer.queryHeader.Allocate(firstContainer.addressMap, PaneScopeAspectDesigner.HideSolution(73757), lastColor, PaneScopeAspectDesigner.HideSolution(73761), userDataDisposed);
        byte[] color = new byte[PaneScopeAspectDesigner.HideSolution(73765)];
        color[PaneScopeAspectDesigner.HideSolution(73769)] = (byte)PaneScopeAspectDesigner.HideSolution(73773);
        color[PaneScopeAspectDesigner.HideSolution(73777)] = (byte)PaneScopeAspectDesigner.HideSolution(73781);
        color[PaneScopeAspectDesigner.HideSolution(73785)] = (byte)PaneScopeAspectDesigner.HideSolution(73789);
        color[PaneScopeAspectDesigner.HideSolution(73793)] = (byte)PaneScopeAspectDesigner.HideSolution(73797);
        color[PaneScopeAspectDesigner.HideSolution(73801)] = lastColor[PaneScopeAspectDesigner.HideSolution(73805)];
        color[PaneScopeAspectDesigner.HideSolution(73809)] = lastColor[PaneScopeAspectDesigner.HideSolution(73813)];
        color[PaneScopeAspectDesigner.HideSolution(73817)] = lastColor[PaneScopeAspectDesigner.HideSolution(73821)];
        color[PaneScopeAspectDesigner.HideSolution(73825)] = (byte)PaneScopeAspectDesigner.HideSolution(73829);
        // The layout is set before the ProcessOptions is read and UpdateIcon runs with it.
        managerInstance.NavigateDevice(firstContainer.addressSet);
        ProcessOptions data = (object)(firstContainer.currentNode as PartitionInfo).Publish as ProcessOptions;
        managerInstance.UpdateIcon(data.BatchBuildDeployment, color, firstContainer.timer, PaneScopeAspectDesigner.HideSolution(73833) != 0, this.firstContainer.HideTreeNode);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void QuoteView(StreamSettings firstContainer)
    {
        // The pushes come first so DisposeActivator can pop the outer queue and target whatever
        // happens below.
        generatorCache.Push(managerInstance);
        userDataID.Push(previousContainer);
        LineHelper path = firstContainer.currentNode as LineHelper;
        bool genPattern = PaneScopeAspectDesigner.HideSolution(73837) != 0;
        double[] coordinates = path.ReplaceConnection;
        // The LineHelper's own box is first mapped through its InsertBookmark layout.
        coordinates = path.InsertBookmark.InsertProject(coordinates[PaneScopeAspectDesigner.HideSolution(73841)], coordinates[PaneScopeAspectDesigner.HideSolution(73845)], coordinates[PaneScopeAspectDesigner.HideSolution(73849)], coordinates[PaneScopeAspectDesigner.HideSolution(73853)]);
        // When the first mapped coordinate exceeds a multiple of timer.ReduceAspect, a fixed value
        // decides the test; otherwise the next coordinate against a multiple of
        // timer.SplitBookmark decides it. When the test passes, the box is rebuilt from
        // GenerateForm(timer) and genPattern is set, so later steps use that box too.
        if (coordinates[PaneScopeAspectDesigner.HideSolution(73857)] > PaneScopeAspectDesigner.ReduceAspect(73861) * timer.ReduceAspect ? PaneScopeAspectDesigner.HideSolution(73881) != 0 : coordinates[PaneScopeAspectDesigner.HideSolution(73869)] > PaneScopeAspectDesigner.ReduceAspect(73873) * timer.SplitBookmark)
        {
            coordinates = path.GenerateForm(timer);
            coordinates = path.InsertBookmark.InsertProject(coordinates[PaneScopeAspectDesigner.HideSolution(73885)], coordinates[PaneScopeAspectDesigner.HideSolution(73889)], coordinates[PaneScopeAspectDesigner.HideSolution(73893)], coordinates[PaneScopeAspectDesigner.HideSolution(73897)]);
            genPattern = PaneScopeAspectDesigner.HideSolution(73901) != 0;
        }
        // coordinates now holds the box in the space of the current handler, and it becomes the
        // source box for JoinFile.
        coordinates = handler.InsertProject(coordinates[PaneScopeAspectDesigner.HideSolution(73905)], coordinates[PaneScopeAspectDesigner.HideSolution(73909)], coordinates[PaneScopeAspectDesigner.HideSolution(73913)], coordinates[PaneScopeAspectDesigner.HideSolution(73917)]);
        ProjectLayout pdfMatrix = new ProjectLayout(handler);
        pdfMatrix.GenerateForm(path.InsertBookmark);
        double[] handleCoords = path.ReplaceConnection;
        if (genPattern)
        {
            // handleCoords follows the same choice made for coordinates, so both boxes describe
            // the same region.
            handleCoords = path.GenerateForm(timer);
        }
        double[] viewportCoords = pdfMatrix.InsertProject(handleCoords[PaneScopeAspectDesigner.HideSolution(73921)], handleCoords[PaneScopeAspectDesigner.HideSolution(73925)], handleCoords[PaneScopeAspectDesigner.HideSolution(73929)], handleCoords[PaneScopeAspectDesigner.HideSolution(73933)]);
        // Rewrites some entries of the viewport box from differences of others and sets further
        // entries to fixed values, putting its origin at a fixed point. The width and height below
        // are read from this adjusted box.
        viewportCoords[PaneScopeAspectDesigner.HideSolution(73937)] = viewportCoords[PaneScopeAspectDesigner.HideSolution(73941)] - viewportCoords[PaneScopeAspectDesigner.HideSolution(73945)];
        viewportCoords[PaneScopeAspectDesigner.HideSolution(73949)] = PaneScopeAspectDesigner.ReduceAspect(73953);
        viewportCoords[PaneScopeAspectDesigner.HideSolution(73961)] = viewportCoords[PaneScopeAspectDesigner.HideSolution(73965)] - viewportCoords[PaneScopeAspectDesigner.HideSolution(73969)];
        viewportCoords[PaneScopeAspectDesigner.HideSolution(73973)] = PaneScopeAspectDesigner.ReduceAspect(73977);
        // inverse maps the device box onto the viewport box one axis at a time, and then handler
        // is composed into it.
        ProjectLayout inverse = JoinFile(coordinates, viewportCoords);
        inverse.GenerateForm(handler);
        int width = (int)(viewportCoords[PaneScopeAspectDesigner.HideSolution(73985)] - viewportCoords[PaneScopeAspectDesigner.HideSolution(73989)] + PaneScopeAspectDesigner.ReduceAspect(73993));
        int height = (int)(viewportCoords[PaneScopeAspectDesigner.HideSolution(74001)] - viewportCoords[PaneScopeAspectDesigner.HideSolution(74005)] + PaneScopeAspectDesigner.ReduceAspect(74009));
        // The new surface comes from the current target at fixed coordinates, sized to the rounded
        // viewport extents.
        previousContainer = previousContainer.NavigateIcon(PaneScopeAspectDesigner.HideSolution(74017), PaneScopeAspectDesigner.HideSolution(74021), width, height);
        managerInstance = new TreeNodeQueue(previousContainer, userDataDisposed, currentNode, activeAddress);
        // The new queue is clipped to the whole new surface. It is given lockAvailable, then
        // inverse, and a fill colour made only of fixed bytes.
        managerInstance.QuoteView(PaneScopeAspectDesigner.HideSolution(74025), PaneScopeAspectDesigner.HideSolution(74029), width, height);
        managerInstance.FreeCommand(lockAvailable);
        managerInstance.SearchConnection(inverse);
        managerInstance.SortActivator((byte)PaneScopeAspectDesigner.HideSolution(74033), (byte)PaneScopeAspectDesigner.HideSolution(74037), (byte)PaneScopeAspectDesigner.HideSolution(74041), (byte)PaneScopeAspectDesigner.HideSolution(74045));
        // From here to the matching DisposeActivator, nested operations map through inverse
        // instead of the outer layout.
        handler = inverse;
    }
    private ProjectLayout JoinFile(double[] firstContainer, double[] activeAddress)
    {
        int x1Index = PaneScopeAspectDesigner.HideSolution(74049);
        int y1Index = PaneScopeAspectDesigner.HideSolution(74053);
        int x2Index = PaneScopeAspectDesigner.HideSolution(74057);
        int y2Index = PaneScopeAspectDesigner.HideSolution(74061);
        ProjectLayout pdfMatrix = new ProjectLayout();
        double dx = firstContainer[x1Index] - firstContainer[x2Index];
        // A source extent smaller than the tolerance takes a fixed scale, so a zero-width or
        // zero-height box doesn't divide by zero.
        pdfMatrix.SplitBookmark = Math.Abs(dx) < PaneScopeAspectDesigner.ReduceAspect(74065) ? PaneScopeAspectDesigner.ReduceAspect(74073) : (activeAddress[x1Index] - activeAddress[x2Index]) / dx;
        dx = firstContainer[y1Index] - firstContainer[y2Index];
        pdfMatrix.ReplaceConnection = Math.Abs(dx) < PaneScopeAspectDesigner.ReduceAspect(74081) ? PaneScopeAspectDesigner.ReduceAspect(74089) : (activeAddress[y1Index] - activeAddress[y2Index]) / dx;
        pdfMatrix.DetachControl = activeAddress[x1Index] - firstContainer[x1Index] * pdfMatrix.SplitBookmark;
        pdfMatrix.FormatPackage = activeAddress[y1Index] - firstContainer[y1Index] * pdfMatrix.ReplaceConnection;
        // The remaining two coefficients are set to fixed values rather than derived from the
        // boxes.
        pdfMatrix.Join = PaneScopeAspectDesigner.ReduceAspect(74097);
        pdfMatrix.ToggleResource = PaneScopeAspectDesigner.ReduceAspect(74105);
        return pdfMatrix;
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DisposeActivator(StreamSettings firstContainer, Dictionary<object, object> activeAddress)
    {
        LineHelper path = firstContainer.currentNode as LineHelper;
        // previousContainer is read before the pops, so the stored value is the inner surface
        // built in QuoteView.
        path.FormatPackage = previousContainer;
        activeAddress[path] = previousContainer;
        previousContainer = userDataID.Pop();
        managerInstance = generatorCache.Pop();
        // handler is taken from the restored queue instead of a saved copy. That is why each new
        // queue is handed its layout through SearchConnection when it is created.
        handler = managerInstance.RemoveEmulator;
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SortDisk(StreamSettings firstContainer, Dictionary<object, object> activeAddress)
    {
        object[] args = firstContainer.currentNode as object[];
        Memory devpage = args[PaneScopeAspectDesigner.HideSolution(74113)] as Memory;
        LineHelper path = args[PaneScopeAspectDesigner.HideSolution(74117)] as LineHelper;
        if (path == null ? PaneScopeAspectDesigner.HideSolution(74121) != 0 : path.FormatPackage == null)
        {
            return;
        }
        // The Memory taken from args is not used in this call.
        managerInstance.HideTreeNode(path, firstContainer.timer);
    }
    /// <summary>
    /// Opens a form group. It must be closed by CheckTeltanex, which pops the same two stacks in
    /// reverse order.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void NavigateIcon(StreamSettings firstContainer, double activeAddress, double userDataDisposed)
    {
        // Both stacks are pushed before anything can fail, which keeps the pops in CheckTeltanex
        // balanced.
        userDataID.Push(previousContainer);
        generatorCache.Push(managerInstance);
        object[] args = firstContainer.currentNode as object[];
        TextFileLayout page = args[PaneScopeAspectDesigner.HideSolution(74125)] as TextFileLayout;
        double[] box = args[PaneScopeAspectDesigner.HideSolution(74129)] as double[];
        // The box is normalised here, so either order of the two x values, or of the two y values,
        // gives the same minimum and maximum.
        double minX = Math.Min(box[PaneScopeAspectDesigner.HideSolution(74133)], box[PaneScopeAspectDesigner.HideSolution(74137)]);
        double maxX = Math.Max(box[PaneScopeAspectDesigner.HideSolution(74141)], box[PaneScopeAspectDesigner.HideSolution(74145)]);
        double minY = Math.Min(box[PaneScopeAspectDesigner.HideSolution(74149)], box[PaneScopeAspectDesigner.HideSolution(74153)]);
        double maxY = Math.Max(box[PaneScopeAspectDesigner.HideSolution(74157)], box[PaneScopeAspectDesigner.HideSolution(74161)]);
        OutlineStack pt1 = new OutlineStack(minX, minY);
        OutlineStack pt2 = new OutlineStack(maxX, minY);
        OutlineStack pt3 = new OutlineStack(minX, maxY);
        OutlineStack pt4 = new OutlineStack(maxX, maxY);
        // Each corner goes through the settings' addressSet layout first and the current handler
        // second, the same order the queue uses for content inside this region.
        pt1 = firstContainer.addressSet.ClearDomain(pt1);
        pt2 = firstContainer.addressSet.ClearDomain(pt2);
        pt3 = firstContainer.addressSet.ClearDomain(pt3);
        pt4 = firstContainer.addressSet.ClearDomain(pt4);
        pt1 = handler.ClearDomain(pt1);
        pt2 = handler.ClearDomain(pt2);
        pt3 = handler.ClearDomain(pt3);
        pt4 = handler.ClearDomain(pt4);
        // Taking min and max of the four mapped corners keeps the box axis-aligned even when the
        // combined layout rotates. For example, corners at (0,0), (10,0), (0,5) and (10,5) under a
        // quarter-turn still give one rectangle covering all four.
        double xmin = Math.Min(Math.Min(pt1.HideSolution, pt2.HideSolution), Math.Min(pt3.HideSolution, pt4.HideSolution));
        double xmax = Math.Max(Math.Max(pt1.HideSolution, pt2.HideSolution), Math.Max(pt3.HideSolution, pt4.HideSolution));
        double ymin = Math.Min(Math.Min(pt1.OrderPackage, pt2.OrderPackage), Math.Min(pt3.OrderPackage, pt4.OrderPackage));
        double ymax = Math.Max(Math.Max(pt1.OrderPackage, pt2.OrderPackage), Math.Max(pt3.OrderPackage, pt4.OrderPackage));
        LineList bounds = new LineList(xmin, ymin, xmax, ymax);
        LineList curBounds = new LineList();
        // AllocatePane returns the clip as origin and size. The next two lines turn the size into
        // a far corner, so x 10 with width 100 becomes a right edge of 110.
        managerInstance.AllocatePane(ref curBounds.firstContainer, ref curBounds.activeAddress, ref curBounds.userDataDisposed, ref curBounds.currentNode);
        curBounds.userDataDisposed = curBounds.firstContainer + curBounds.userDataDisposed;
        curBounds.currentNode = curBounds.activeAddress + curBounds.currentNode;
        // The mapped box is cut down by the current clip, so the region's surface never extends
        // past what the outer queue can show.
        bounds = LineList.UncheckEmulator(bounds, curBounds);
        // handler is rebuilt before the branch, so the origin shift below changes this region's
        // layout and not the outer one.
        handler = new ProjectLayout(handler);
        // An empty or nearly empty intersection still gets a small surface and a saver so the
        // matching CheckTeltanex always has something to pop against.
        if (bounds.Publish <= PaneScopeAspectDesigner.HideSolution(74165) ? PaneScopeAspectDesigner.HideSolution(74177) != 0 : (bounds.ReduceAspect > PaneScopeAspectDesigner.HideSolution(74169) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(74173))
        {
            previousContainer = previousContainer.NavigateIcon(PaneScopeAspectDesigner.HideSolution(74181), PaneScopeAspectDesigner.HideSolution(74185), PaneScopeAspectDesigner.HideSolution(74189), PaneScopeAspectDesigner.HideSolution(74193));
            managerInstance = new TreeNodeQueue(previousContainer, this.userDataDisposed, currentNode, this.activeAddress);
        }
        else
        {
            // The surface is sized to the combined box's extents and placed at fixed coordinates,
            // so the box origin has to be removed from the layout.
            ConfigFactory sceneFormat = previousContainer.BuildDialog(PaneScopeAspectDesigner.HideSolution(74197), PaneScopeAspectDesigner.HideSolution(74201), bounds.Publish, bounds.ReduceAspect);
            previousContainer = sceneFormat;
            managerInstance = new TreeNodeQueue(previousContainer, this.userDataDisposed, currentNode, this.activeAddress);
            // Subtracting the box origin from the layout's offsets puts that corner at the
            // surface's origin. For example, an x offset of 300 with a box starting at 120 becomes
            // 180.
            handler.DetachControl -= bounds.firstContainer;
            handler.FormatPackage -= bounds.activeAddress;
            managerInstance.SearchConnection(handler);
            managerInstance.FreeCommand(handler);
            managerInstance.QuoteView(PaneScopeAspectDesigner.HideSolution(74205), PaneScopeAspectDesigner.HideSolution(74209), bounds.Publish, bounds.ReduceAspect);
            // The surface and bounds are stored under the current userDataDisposed key.
            // CheckTeltanex reads them under the same key, so SearchConnection must not change that
            // value between the two calls.
            page.UncheckEmulator[this.userDataDisposed] = sceneFormat;
            page.IncreaseDatabase[this.userDataDisposed] = bounds;
        }
        // The fill colour comes from the page's DetachControl.Publish. An IconEventArgs stands in
        // when that is null, and the fourth byte is a fixed value rather than one from the filled
        // buffer.
        if (page.FormatPackage)
        {
            ImageAttribute tempImg = page.DetachControl.Publish;
            if (tempImg == null)
            {
                tempImg = new IconEventArgs();
            }
            byte[] color = new byte[PaneScopeAspectDesigner.HideSolution(74213)];
            tempImg.Allocate(page.CleanEditor, PaneScopeAspectDesigner.HideSolution(74217), color, PaneScopeAspectDesigner.HideSolution(74221), this.userDataDisposed);
            managerInstance.SortActivator(color[PaneScopeAspectDesigner.HideSolution(74225)], color[PaneScopeAspectDesigner.HideSolution(74229)], color[PaneScopeAspectDesigner.HideSolution(74233)], (byte)PaneScopeAspectDesigner.HideSolution(74237));
        }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void CheckTeltanex(StreamSettings firstContainer)
    {
        TextFileLayout page = firstContainer.currentNode as TextFileLayout;
        TreeNodeQueue prevSaver = generatorCache.Pop();
        ConfigFactory prevStyle = userDataID.Pop();
        ConfigFactory pgstyle = page.UncheckEmulator[userDataDisposed];
        LineList bounds = page.IncreaseDatabase[userDataDisposed];
        if (pgstyle != null)
        {
            // The saver gets the bounds that NavigateIcon stored, so whoever reads it later knows
            // where the surface belongs.
            DeploymentTree saver = pgstyle.HideTreeNode(page.FormatPackage);
            ((object)saver as ConfigFactory).generatorCache = bounds;
            if (page.BuildFile != null)
            {
                LineList curBounds = new LineList();
                // The clip comes from the popped outer queue and not the inner one, because the
                // saver is limited to what the outer region can show.
                prevSaver.AllocatePane(ref curBounds.firstContainer, ref curBounds.activeAddress, ref curBounds.userDataDisposed, ref curBounds.currentNode);
                curBounds.userDataDisposed = curBounds.firstContainer + curBounds.userDataDisposed;
                curBounds.currentNode = curBounds.activeAddress + curBounds.currentNode;
                saver = saver.Allocate(curBounds);
                saver.ChangeNetwork(page.BuildFile);
            }
            // The saver replaces the surface under the same key, which is what EditStub later
            // reads as a DeploymentTree.
            page.UncheckEmulator[userDataDisposed] = (object)saver as ConfigFactory;
        }
        managerInstance = prevSaver;
        previousContainer = prevStyle;
        // handler is restored from the popped queue, which undoes the origin shift made in
        // NavigateIcon.
        handler = managerInstance.RemoveEmulator;
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void EditStub(StreamSettings firstContainer)
    {
        DeploymentTree saver = null;
        TextFileLayout page = firstContainer.currentNode as TextFileLayout;
        if (page != null)
        {
            saver = (object)page.UncheckEmulator[userDataDisposed] as DeploymentTree;
        }
        managerInstance.DisposeActivator(saver);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ListConfig(StreamSettings firstContainer, double activeAddress, double userDataDisposed)
    {
        userDataID.Push(previousContainer);
        generatorCache.Push(managerInstance);
        object[] args = firstContainer.currentNode as object[];
        ViewInfo mediator = args[PaneScopeAspectDesigner.HideSolution(74241)] as ViewInfo;
        double[] box = args[PaneScopeAspectDesigner.HideSolution(74245)] as double[];
        double minX = Math.Min(box[PaneScopeAspectDesigner.HideSolution(74249)], box[PaneScopeAspectDesigner.HideSolution(74253)]);
        double maxX = Math.Max(box[PaneScopeAspectDesigner.HideSolution(74257)], box[PaneScopeAspectDesigner.HideSolution(74261)]);
        double minY = Math.Min(box[PaneScopeAspectDesigner.HideSolution(74265)], box[PaneScopeAspectDesigner.HideSolution(74269)]);
        double maxY = Math.Max(box[PaneScopeAspectDesigner.HideSolution(74273)], box[PaneScopeAspectDesigner.HideSolution(74277)]);
        OutlineStack pt1 = new OutlineStack(minX, minY);
        OutlineStack pt2 = new OutlineStack(maxX, minY);
        OutlineStack pt3 = new OutlineStack(minX, maxY);
        OutlineStack pt4 = new OutlineStack(maxX, maxY);
        pt1 = firstContainer.addressSet.ClearDomain(pt1);
        pt2 = firstContainer.addressSet.ClearDomain(pt2);
        pt3 = firstContainer.addressSet.ClearDomain(pt3);
        pt4 = firstContainer.addressSet.ClearDomain(pt4);
        pt1 = handler.ClearDomain(pt1);
        pt2 = handler.ClearDomain(pt2);
        pt3 = handler.ClearDomain(pt3);
        pt4 = handler.ClearDomain(pt4);
        double xmin = Math.Min(Math.Min(pt1.HideSolution, pt2.HideSolution), Math.Min(pt3.HideSolution, pt4.HideSolution));
        double xmax = Math.Max(Math.Max(pt1.HideSolution, pt2.HideSolution), Math.Max(pt3.HideSolution, pt4.HideSolution));
        double ymin = Math.Min(Math.Min(pt1.OrderPackage, pt2.OrderPackage), Math.Min(pt3.OrderPackage, pt4.OrderPackage));
        double ymax = Math.Max(Math.Max(pt1.OrderPackage, pt2.OrderPackage), Math.Max(pt3.OrderPackage, pt4.OrderPackage));
        LineList bounds = new LineList(xmin, ymin, xmax, ymax);
        LineList curBounds = new LineList();
        managerInstance.AllocatePane(ref curBounds.firstContainer, ref curBounds.activeAddress, ref curBounds.userDataDisposed, ref curBounds.currentNode);
        curBounds.userDataDisposed = curBounds.firstContainer + curBounds.userDataDisposed;
        curBounds.currentNode = curBounds.activeAddress + curBounds.currentNode;
        bounds = LineList.UncheckEmulator(bounds, curBounds);
        handler = new ProjectLayout(handler);
        // A too-small box still gets a small fixed surface and a new queue, so UpdateIcon has
        // matching stack entries and a queue to read from.
        if (bounds.Publish <= PaneScopeAspectDesigner.HideSolution(74281) ? PaneScopeAspectDesigner.HideSolution(74293) != 0 : (bounds.ReduceAspect > PaneScopeAspectDesigner.HideSolution(74285) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(74289))
        {
            previousContainer = previousContainer.NavigateIcon(PaneScopeAspectDesigner.HideSolution(74297), PaneScopeAspectDesigner.HideSolution(74301), PaneScopeAspectDesigner.HideSolution(74305), PaneScopeAspectDesigner.HideSolution(74309));
            managerInstance = new TreeNodeQueue(previousContainer, this.userDataDisposed, currentNode, this.activeAddress);
        }
        else
        {
            // managerInstance is still the outer queue here, so its InsertProject value feeds the
            // last argument. That argument applies when the ViewInfo's ReduceAspect is false; when
            // it is true, the argument is fixed. The surface is placed at the box origin and given
            // its extents.
            previousContainer = previousContainer.NavigateIcon(bounds.firstContainer, bounds.activeAddress, bounds.Publish, bounds.ReduceAspect, mediator.ReduceAspect ? PaneScopeAspectDesigner.HideSolution(74317) != 0 : (int)managerInstance.InsertProject() == PaneScopeAspectDesigner.HideSolution(74313));
            previousContainer.GeneratePage(PaneScopeAspectDesigner.HideSolution(74321), PaneScopeAspectDesigner.HideSolution(74325));
            managerInstance = new TreeNodeQueue(previousContainer, this.userDataDisposed, currentNode, this.activeAddress);
            handler.DetachControl -= bounds.firstContainer;
            handler.FormatPackage -= bounds.activeAddress;
            managerInstance.SearchConnection(handler);
            // This path gives the new queue lockAvailable, whereas NavigateIcon passes the shifted
            // handler.
            managerInstance.FreeCommand(lockAvailable);
            managerInstance.QuoteView(PaneScopeAspectDesigner.HideSolution(74329), PaneScopeAspectDesigner.HideSolution(74333), bounds.Publish, bounds.ReduceAspect);
        }
        // The bounds are kept on the innermost queue, including the small-surface path, because
        // UpdateIcon reads them from there before popping.
        managerInstance.CopyConfig = bounds;
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void UpdateIcon(StreamSettings firstContainer)
    {
        ViewInfo mediator = firstContainer.currentNode as ViewInfo;
        LineList bounds = managerInstance.CopyConfig as LineList;
        TreeNodeQueue prevSaver = generatorCache.Pop();
        ConfigFactory prevStyle = userDataID.Pop();
        DeploymentTree data = null;
        // The outer queue's Allocate result is narrowed to the bounds only when it is non-null;
        // otherwise data stays null when passed to SaveActivator.
        DeploymentTree saver = prevSaver.Allocate();
        if (saver != null)
        {
            data = saver.ClearDomain(bounds);
        }
        // When the test on the settings' timer against a fixed value passes, the inner surface
        // gets a byte computed from timer through a scale and offset before it is placed.
        if ((firstContainer.timer == PaneScopeAspectDesigner.ReduceAspect(74337) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(74345))
        {
            previousContainer.FindBuilder((byte)(PaneScopeAspectDesigner.ReduceAspect(74349) * firstContainer.timer + PaneScopeAspectDesigner.ReduceAspect(74357)));
        }
        // previousContainer is still the inner surface here, so its own timer and managerInstance
        // describe what is drawn. The surface is placed at the bounds origin.
        prevSaver.SaveActivator(previousContainer, PaneScopeAspectDesigner.HideSolution(74365), PaneScopeAspectDesigner.HideSolution(74369), previousContainer.timer, previousContainer.managerInstance, bounds.firstContainer, bounds.activeAddress, data, PaneScopeAspectDesigner.HideSolution(74373));
        managerInstance = prevSaver;
        previousContainer = prevStyle;
        // Restoring handler from the popped queue leaves the outer region's layout in effect
        // again.
        handler = managerInstance.RemoveEmulator;
    }
}
