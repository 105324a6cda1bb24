/*
 * Builds and navigates a quad-tree of integer rectangles. The root constructor sets the area and a
 * level count, then subdivides repeatedly through DeleteSelection, which allocates four children,
 * links them to their parent and has SelectTextFile split the parent's extents between them. Each
 * node records its depth, its position 0 to 3, a level and a base-4 position code, and these drive
 * lookup. OrderVector finds the leaf holding a point, SplitDisk moves to a given level and
 * position, and CloneStub and LoadDevice step to later leaves, returning null when none is
 * reachable.
 */
namespace MivaFen.Xamarin.iOS {
    using System;

    /// <summary>
    /// Node of a tree of rectangular regions.  Each subdivided node holds
    /// four child nodes covering its area.
    /// </summary>
    ///
    internal class AspectOptions
    {

        /// <summary>
        /// These constants share names with the parameters of the constructor and methods below, so
        /// inside those bodies the names read the arguments, not these values.
        /// </summary>
        internal const int keywordsAvailable = 3;

        internal const int lastUserData = 1;

        internal const int namesCount = 2;

        internal const int handlerCollection = 0;

        /// <summary>
        /// Offset carried from parent to child: the first child keeps the parent's value, the
        /// second and third add one, the fourth adds two. The constructor never assigns it, because
        /// its parameter of the same name shadows it, so the root holds 0.
        /// </summary>
        internal int propStoreHeader;

        /// <summary>
        /// The height of this node </summary>
        ///
        internal int parentData;

        /// <summary>
        /// Whether or not this node has been subdivided into children
        /// </summary>
        ///
        internal bool filterID;

        /// <summary>
        /// The depth of this node
        /// </summary>
        ///
        internal int nodeHeader;

        internal int nextWrapper;

        internal int outputInitialized;

        internal DialogTable wrapperEnabled;

        /// <summary>
        /// The position of this node among the four children of its parent
        /// </summary>
        ///
        internal int generator;

        /// <summary>
        /// Level of the node. The root gets the level count, the first child of a node in position
        /// 0 gets one less, and every other child inherits its parent's level. Navigation treats a
        /// change of level as a boundary.
        /// </summary>
        internal int fontAvailable;

        /// <summary>
        /// Position code: the parent's code times four plus this node's position. The root has 0,
        /// its third child (position 2) has 2, and that child's fourth child has 2*4+3 = 11.
        /// </summary>
        internal int lastManager;

        /// <summary>
        /// Halved at each split, rounding up for the first column of children and down for the
        /// second. Widths are computed against it: for 5, the first child gets 3 and the second 2.
        /// </summary>
        internal int nextReason;

        /// <summary>
        /// Same halving as nextReason, but down the rows: the first row of children rounds up, the
        /// second rounds down, and heights are computed against it.
        /// </summary>
        internal int handlerSet;

        /// <summary>
        /// The x value this node begins at </summary>
        ///
        internal int parentFont;

        /// <summary>
        /// The y value this node begins at </summary>
        ///
        internal int childId;

        /// <summary>
        /// The width of this node </summary>
        ///
        internal int nameHandle;

        /// <summary>
        /// Converter pair handed in when this node is subdivided. It stays null on nodes that were
        /// never split.
        /// </summary>
        internal PartitionConverter sessionInitialized;

        internal PartitionConverter currentPropStore;

        internal int managerInstance;

        /// <summary>
        /// The parent of this node, null for the root </summary>
        ///
        private AspectOptions keywordsCount;

        /// <summary>
        /// Child slots filled by DeleteSelection: parentColor is position 0, queryMap 1, nodeMap 2
        /// and windowHeader 3, exposed through the accessor properties below.
        /// </summary>
        private AspectOptions windowHeader;

        private AspectOptions queryMap;

        private AspectOptions nodeMap;

        private AspectOptions parentColor;

        /// <summary>
        /// Used for children, so every field starts at its default and generator stays 0 for the
        /// first child. SelectTextFile fills in the geometry afterwards.
        /// </summary>
        internal AspectOptions ()
		{

		}

        /// <summary>
        /// Constructor used to create the root node.  Creates a node of the
        /// given width and height and subdivides it the given number of levels
        /// </summary>
        ///
        internal AspectOptions (int keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, int propStoreHeader, PartitionConverter[] parentData, PartitionConverter[] filterID) {
			// Width, height and the two halving offsets come straight from the arguments. The
			// start position stays 0,0 and the level is set to the requested subdivision count.
			nameHandle = keywordsAvailable;
			this.parentData = lastUserData;
			nextReason = namesCount;
			handlerSet = handlerCollection;
			fontAvailable = propStoreHeader;
			int index, panelIndex, hIndex;
			AspectOptions thisNode = this;
			// Each pass subdivides the node the previous pass returned, which is the first child,
			// so the splits form a chain down the first-child path and all other children stay
			// leaves. First children of position-0 nodes drop a level, so the passes see levels n,
			// n-1, ..., 1.
			for (int i = 0; i < propStoreHeader; i++) {
				index = thisNode.fontAvailable;
				// Both converter arrays are indexed by level minus one and clamped to their last
				// entry. With a two-entry array, levels 3 and 2 use index 1 and level 1 uses index
				// 0.
				panelIndex = (index <= parentData.Length) ? index - 1 : parentData.Length - 1;
				hIndex = (index <= filterID.Length) ? index - 1 : filterID.Length - 1;
				thisNode = thisNode.DeleteSelection(parentData[panelIndex], filterID[hIndex]);
			}
        }

        /// <summary>
        /// The parent node, null if none </summary>
        ///
        internal AspectOptions SelectPath {
            get {
                return keywordsCount;
            }
        }

        /// <summary>
        /// The first child node, null if none </summary>
        ///
        internal AspectOptions BuildStub {
            get {
                return parentColor;
            }
        }

        /// <summary>
        /// The second child node, null if none </summary>
        ///
        internal AspectOptions PublishCondition {
            get {
                return queryMap;
            }
        }

        /// <summary>
        /// The third child node, null if none </summary>
        ///
        internal AspectOptions AttachMenu {
            get {
                return nodeMap;
            }
        }

        /// <summary>
        /// The fourth child node, null if none </summary>
        ///
        internal AspectOptions ConnectMethod {
            get {
                return windowHeader;
            }
        }

        internal virtual AspectOptions LoadDevice {
            get {
                // Depth 0 marks the root, which has nothing after it.
                if (nodeHeader == 0) {
                    return null;
                } else {
                    AspectOptions loopNode = this;
                    // Climb to the first ancestor whose level differs from this node's level, or
                    // give up at the top.
                    do {
                        loopNode = loopNode.SelectPath;
                        if (loopNode == null) {
                            return null;
                        }
                    } while (loopNode.fontAvailable == fontAvailable);
                    // From that ancestor, take its second child and descend through first children
                    // to a leaf.
                    loopNode = loopNode.PublishCondition;
                    AspectOptions node;
                    for (; loopNode.filterID; loopNode = node) {
                        node = loopNode.BuildStub;
                    }
                    return loopNode;
                }
            }
        }

        internal PartitionConverter ExitAddin {
            get {
                return sessionInitialized;
            }
        }

        internal PartitionConverter BuildDockingPane {
            get {
                return currentPropStore;
            }
        }

        internal virtual AspectOptions CloneStub () {
            // Only leaves have a successor here, so a subdivided node is rejected.
            if (filterID) {
                throw new System.ArgumentException();
            }

            int type = generator;
            switch (type) {
                case 0: {
                        // The node in position 0 is followed by its parent's second child, but
                        // only when the parent shares its level. The root, having no parent,
                        // yields null.
                        AspectOptions node = SelectPath;
                        if (node == null || node.fontAvailable != fontAvailable) {
                            return null;
                        }
                        return node.PublishCondition;
                    }

                case 1: {
                        return SelectPath.AttachMenu;
                    }

                case 2: {
                        return SelectPath.ConnectMethod;
                    }

                // For a node in last position, climb past every last-position ancestor, take the
                // next sibling of the first one that is not last, then descend through first
                // children. For example, a fourth child whose parent is in position 1 leads to the
                // grandparent's third child's leftmost leaf.
                case 3: {
                        AspectOptions node = this;
                        while (node.generator == 3) {
                            node = node.SelectPath;
                        }
                        switch (node.generator) {
                            case 0: {
                                    node = node.SelectPath;
                                    if (node == null || node.fontAvailable != fontAvailable) {
                                        return null;
                                    } else {
                                        node = node.PublishCondition;
                                        break;
                                    }
                                }

                            case 1: {
                                    node = node.SelectPath.AttachMenu;
                                    break;
                                }

                            case 2: {
                                    node = node.SelectPath.ConnectMethod;
                                    break;
                                }

                            default: {
                                    throw new System.Exception(DirectoryOptions.FreeControl(507660));
                                }
                        }
                        while (node.filterID) {
                            node = node.BuildStub;
                        }
                        return node;
                    }

                default: {
                        throw new System.Exception(DirectoryOptions.FreeControl(507660));
                    }
            }
        }

        /// <summary>
        /// Returns the node at the given level and position code
        /// </summary>
        ///
        internal virtual AspectOptions SplitDisk (int keywordsAvailable, int lastUserData) {
            AspectOptions node = this;
            // The target level must lie between 0 and this node's level. If the level and code
            // both match this node, the node itself is returned.
            if (keywordsAvailable > node.fontAvailable || keywordsAvailable < 0) {
                throw new System.ArgumentException(DirectoryOptions.FreeControl(507723));
            } else if (keywordsAvailable == node.fontAvailable) {
                if (lastUserData == node.lastManager) {
                    return node;
                }
            }
            // A nonzero code means this node is not a root, so the search starts from its parent.
            if (node.lastManager != 0) {
                node = node.SelectPath;
            }
            // Descend through first children while the level is too high, then ascend while it is
            // too low.
            while (node.fontAvailable > keywordsAvailable) {
                node = node.BuildStub;
            }
            while (node.fontAvailable < keywordsAvailable) {
                node = node.SelectPath;
            }
            // The second argument picks child 1, 2 or 3 of the node reached. Any other value
            // returns that node itself.
            switch (lastUserData) {
                default: {
                        return node;
                    }

                case 1: {
                        return node.PublishCondition;
                    }

                case 2: {
                        return node.AttachMenu;
                    }

                case 3: {
                        return node.ConnectMethod;
                    }
            }
        }

        /// <summary>
        /// Returns the node at the specified x and y coordinates
        /// </summary>
        ///
        /// <param name="keywordsAvailable">  The x value of the node we're searching for </param>
        /// <param name="lastUserData">  The y value of the node we're searching for </param>
        /// <returns> The node surrounding the specified x and y values </returns>
        ///
        internal virtual AspectOptions OrderVector(int keywordsAvailable, int lastUserData) {
            // The point must fall inside this node's half-open rectangle, from x up to but not
            // including x plus width, and likewise for y.
            if (keywordsAvailable < parentFont || lastUserData < childId || keywordsAvailable >= parentFont + nameHandle || lastUserData >= (childId + parentData)) {
                throw new System.ArgumentException();
            }
            AspectOptions present;
            AspectOptions node = this;
            // The fourth child's start is the split point. With children split at (5,5), the point
            // (7,2) has x not below 5 and y below 5, so it goes to the second child.
            while (node.filterID) {
                present = node.ConnectMethod;
                if (keywordsAvailable < present.parentFont) {
                    node = (lastUserData < present.childId) ? node.BuildStub : node.AttachMenu;
                } else if (lastUserData < present.childId) {
                    node = node.PublishCondition;
                } else {
                    node = node.ConnectMethod;
                }
            }
            return node;
        }

        /// <summary>
        /// Subdivides this node into four child nodes and returns the first one
        /// </summary>
        ///
        protected internal AspectOptions DeleteSelection (PartitionConverter keywordsAvailable, PartitionConverter lastUserData) {
            if (filterID) {
                throw new System.ArgumentException();
            }
            // The flag is set before the children exist, so a second call on the same node throws.
            filterID = true;
            sessionInitialized = keywordsAvailable;
            currentPropStore = lastUserData;
            // All four children must exist before SelectTextFile runs, because it reads them
            // through the accessors.
            parentColor = new AspectOptions();
            nodeMap = new AspectOptions();
            queryMap = new AspectOptions();
            windowHeader = new AspectOptions();
            parentColor.keywordsCount = windowHeader.keywordsCount = queryMap.keywordsCount = nodeMap.keywordsCount = this;
            SelectTextFile();
            return parentColor;
        }

        /// <summary>
        /// Sets the position, size and level of the four child nodes
        /// </summary>
        ///
        protected internal virtual void SelectTextFile () {
            AspectOptions node = BuildStub;
            AspectOptions present = PublishCondition;
            AspectOptions update = AttachMenu;
            AspectOptions node2 = ConnectMethod;
            // First child: depth plus one, with offsets rounded up by halving. Its width is the
            // rounded-up half of offset plus width, minus its own offset. For offset 5 and width
            // 10 that gives 8-3 = 5.
            node.nodeHeader = ((nodeHeader + 1));
            node.nextReason = ((nextReason + 1) >> 1);
            node.handlerSet = ((handlerSet + 1) >> 1);
            node.parentFont = parentFont;
            node.childId = childId;
            node.nameHandle = (((nextReason + nameHandle + 1) >> 1) - node.nextReason);
            node.parentData = (((handlerSet + parentData + 1) >> 1) - node.handlerSet);
            // The level drops only under a position-0 parent, such as the root or a first child.
            node.fontAvailable = (generator == 0 ? fontAvailable - 1 : fontAvailable);
            node.propStoreHeader = propStoreHeader;
            node.lastManager = lastManager << 2;
            // Second child: offset rounded down, and x shifted by the first child's width. For
            // offset 5 and width 10 its width is 7-2 = 5, so the two widths sum to the parent's
            // width.
            present.generator = 1;
            present.nodeHeader = node.nodeHeader;
            present.nextReason = ((nextReason >> 1));
            present.handlerSet = node.handlerSet;
            present.parentFont = parentFont + node.nameHandle;
            present.childId = childId;
            present.nameHandle = (((nextReason + nameHandle) >> 1) - present.nextReason);
            present.parentData = node.parentData;
            present.fontAvailable = fontAvailable;
            present.propStoreHeader = propStoreHeader + 1;
            present.lastManager = (lastManager << 2) + 1;
            // Third child: first child's x and width, placed below the first child, with the
            // height split by rounding down.
            update.generator = 2;
            update.nodeHeader = (node.nodeHeader);
            update.nextReason = node.nextReason;
            update.handlerSet = ((handlerSet >> 1));
            update.parentFont = parentFont;
            update.childId = childId + node.parentData;
            update.nameHandle = node.nameHandle;
            update.parentData = (((handlerSet + parentData) >> 1) - update.handlerSet);
            update.fontAvailable = fontAvailable;
            update.propStoreHeader = propStoreHeader + 1;
            update.lastManager = (lastManager << 2) + 2;
            // Fourth child: takes the second child's x and width and the third child's y and
            // height, completing the grid.
            node2.generator = 3;
            node2.nodeHeader = (node.nodeHeader);
            node2.nextReason = (present.nextReason);
            node2.handlerSet = (update.handlerSet);
            node2.parentFont = present.parentFont;
            node2.childId = update.childId;
            node2.nameHandle = present.nameHandle;
            node2.parentData = update.parentData;
            node2.fontAvailable = fontAvailable;
            node2.propStoreHeader = propStoreHeader + 2;
            node2.lastManager = (lastManager << 2) + 3;
        }
    }
}
