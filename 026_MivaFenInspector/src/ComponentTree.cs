/*
 * Holds three shared, read-only descriptors. Each one pairs an optional short array with an int
 * array and three int parameters, and all three are built once by the static constructor. The
 * first two descriptors get short arrays that are sized and filled during type initialization. The
 * third has no short array. The instance fields are written only in the constructor, and the
 * descriptors keep references to the arrays held by DomainHelper rather than private copies.
 */
namespace MivaFen.Inspector
{
    internal sealed class ComponentTree
    {
        
        private const int firstContainer = 15;
        
        private const int activeAddress = 19;
        
        private const int userDataDisposed = 30;
        
        private const int currentNode = 256;
        
        private const int addressSet = 29;
        
        private const int queryHeader = 286;
        
        internal const int addressMap = 7;
        
        internal static readonly short[] timer;
        
        internal static readonly short[] managerInstance;
        
        internal static readonly ComponentTree previousContainer;
        
        internal static readonly ComponentTree generatorCache;
        
        internal static readonly ComponentTree userDataID;
        
        internal short[] handler;
        
        internal int[] lockAvailable;
        
        internal int lastColor;
        
        internal int managerLength;
        
        internal int valuesPosition;
        
        /// <summary>
        /// Stores the array references as given, without copying them. Descriptors built from the
        /// same arrays therefore see the same contents, and a change to one of those arrays shows
        /// through every descriptor that holds it.
        /// </summary>
        internal ComponentTree(short[] treeCodes, int[] extraBits, int extraBase, int elementCount, int maxLength)
        {
            this.handler = treeCodes;
            this.lockAvailable = extraBits;
            this.lastColor = extraBase;
            this.managerLength = elementCount;
            this.valuesPosition = maxLength;
        }
        
        static ComponentTree()
        {
            // Each table gets its length from PaneScopeAspectDesigner.HideSolution, and
            // SplitBookmark then fills it. Both are assigned to timer and managerInstance before
            // the descriptors are built, because the constructor calls below read those static
            // fields; reversing the order would leave previousContainer and generatorCache holding
            // null.
            short[] literalTree = new short[PaneScopeAspectDesigner.HideSolution(2688402)];
            PaneScopeAspectDesigner.SplitBookmark(literalTree, 2688406);
            timer = literalTree;
            short[] distanceTree = new short[PaneScopeAspectDesigner.HideSolution(2689560)];
            PaneScopeAspectDesigner.SplitBookmark(distanceTree, 2689564);
            managerInstance = distanceTree;
            previousContainer = new ComponentTree(timer, DomainHelper.handler, PaneScopeAspectDesigner.HideSolution(2689685), PaneScopeAspectDesigner.HideSolution(2689689), PaneScopeAspectDesigner.HideSolution(2689693));
            generatorCache = new ComponentTree(managerInstance, DomainHelper.lockAvailable, PaneScopeAspectDesigner.HideSolution(2689697), PaneScopeAspectDesigner.HideSolution(2689701), PaneScopeAspectDesigner.HideSolution(2689705));
            // userDataID is built with a null short array. Code that reads handler from this
            // descriptor has to allow for null, unlike with the other two descriptors.
            userDataID = new ComponentTree(null, DomainHelper.lastColor, PaneScopeAspectDesigner.HideSolution(2689709), PaneScopeAspectDesigner.HideSolution(2689713), PaneScopeAspectDesigner.HideSolution(2689717));
        }
    }
}
