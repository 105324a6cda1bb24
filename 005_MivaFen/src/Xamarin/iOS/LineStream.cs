/*
 * Picks and runs a per-kind line processor. ReplaceLine reads an enum from the OptionsScope it is
 * given and returns a new instance of one of several LineStream-derived types, falling back to
 * ToolboxInvoker. The base class holds a set of protected boolean flags behind read-only
 * properties, plus a settable GroupLoader and a settable uint. Most of its virtual hooks throw
 * NotImplementedException, while the two hooks with out parameters report false. ViewReference is
 * the one concrete routine: it walks the items of a ReferenceInvoker as adjacent pairs and checks
 * each pair's BatchBuildVector values against a table chosen by a FileList kind. It runs an extra
 * call sequence on every matching pair, with BatchBuildStream called before the scan and
 * TogglePane after it.
 */
using System;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS {

    /// <summary>
    /// Base of every type ReplaceLine creates; each of those must derive from LineStream, because
    /// all of them are assigned to a LineStream variable.
    /// </summary>
    internal class LineStream {

        /// <summary>
        /// Every method parameter named wrapperHeader in this class hides this constant inside that
        /// method's body.
        /// </summary>
        internal const int wrapperHeader = 32;


        /// <summary>
        /// Readable only through DisconnectBitmap; the empty constructor leaves it null.
        /// </summary>
        protected NetworkHelper syncObjectCollection;

        /// <summary>
        /// Backing field for ExtractAssistant, the only reference-typed property here that can also
        /// be set.
        /// </summary>
        protected GroupLoader urlCount;

        /// <summary>
        /// Backing field for FreeXmlFile; it starts at zero.
        /// </summary>
        private uint rootQuery;

        /// <summary>
        /// These flags start false. Each one is read by exactly one property, and being protected,
        /// only this class or a derived type can change it.
        /// </summary>
        protected bool address;
        protected bool childPath;
        protected bool firstId;
        protected bool userDataCount;

        protected bool cancelMap;
        protected bool variableCount;

        protected bool propStoreHandle;
        protected bool optionsInitialized;

        protected bool rootVersion;


        /// <summary>
        /// Does no work, so every field keeps its default: null references, a zero uint and false
        /// flags.
        /// </summary>
        public LineStream() {}

        /// <summary>
        /// Allocates a fresh instance on every call; no instance is cached or shared between calls.
        /// </summary>
        internal static LineStream ReplaceLine(OptionsScope wrapperHeader) {
            LineStream line;
            // Only this one enum value steers the choice; nothing else on the OptionsScope is read
            // here.
            PartitionContext kind = wrapperHeader.ClearDockingPane.OrderPage;
            switch (kind) {
            case PartitionContext.address:
                line = new ControlAttribute();
                break;
            // Eighteen kinds share MenuContext, so adding a kind to this group needs only one more
            // case label.
            case PartitionContext.optionsInitialized:
            case PartitionContext.rootVersion:
            case PartitionContext.rootHandler:
            case PartitionContext.logEnabled:
            case PartitionContext.currentData:
            case PartitionContext.categoryInstance:
            case PartitionContext.queryPosition:
            case PartitionContext.colorSet:
            case PartitionContext.activeVersion:
            case PartitionContext.variableHeader:
            case PartitionContext.variableHandle:
            case PartitionContext.nextLock:
            case PartitionContext.generatorEnabled:
            case PartitionContext.handlerInstance:
            case PartitionContext.valuesSet:
            case PartitionContext.uriHeader:
            case PartitionContext.firstNode:
            case PartitionContext.lastColor:
                line = new MenuContext();
                break;
            case PartitionContext.namesCache:
                line = new TreeNodeTable();
                break;
            case PartitionContext.versionSet:
                line = new PaneType();
                break;
            // Two kinds map to ToolbarLayout.
            case PartitionContext.fontCount:
            case PartitionContext.fontDisposed:
                line = new ToolbarLayout();
                break;
            case PartitionContext.firstPropStore:
                line = new TeltanexHelper();
                break;
            // Any value not named above, including one outside the named enum members, lands here,
            // so every branch assigns a new object.
            default:
                line = new ToolboxInvoker();
                break;
            }
            // Every path assigns line a newly constructed object, so the result is never null.
            return line;
        }
        internal NetworkHelper DisconnectBitmap {
            get { return(this.syncObjectCollection); }
        }
        /// <summary>
        /// Returns false whatever state the instance is in.
        /// </summary>
        internal bool UnregisterPane {
            get { return(false); }
        }
        internal GroupLoader ExtractAssistant {
            get { return(this.urlCount); }

            set { this.urlCount = value; }
        }
        internal uint FreeXmlFile {
            get { return(this.rootQuery); }

            set { this.rootQuery = value; }
        }
        /// <summary>
        /// These nine properties each mirror one flag, in declaration order, and have no setters.
        /// </summary>
        internal bool UncheckSolution {
            get { return(this.address); }
        }
        internal bool DisposeSymbol {
            get { return(this.childPath); }
        }
        internal bool RegisterDisk {
            get { return(this.firstId); }
        }
        internal bool DisposeForm {
            get { return(this.userDataCount); }
        }
        internal bool ResolveProject {
            get { return(this.cancelMap); }
        }
        internal bool ReplacePartition {
            get { return(this.variableCount); }
        }
        internal bool DisposeMemory {
            get { return(this.propStoreHandle); }
        }
        internal bool ResolveDomain {
            get { return(this.optionsInitialized); }
        }
        internal bool ResolveTextFile {
            get { return(this.rootVersion); }
        }

        /// <summary>
        /// An unoverridden hook fails when it is called, not when the object is built. Each hook
        /// builds its exception message from ActivatorInfo.CheckClient with its own numeric
        /// argument.
        /// </summary>
        internal virtual void ClearProcess(OptionsScope wrapperHeader) {
            throw (new NotImplementedException(ActivatorInfo.CheckClient(0x14171))); }

        internal virtual void TogglePane(OptionsScope wrapperHeader) {
            throw (new NotImplementedException(ActivatorInfo.CheckClient(0x14190))); }

        /// <summary>
        /// Has the same throwing behaviour as the other hooks, even though its return type is
        /// object.
        /// </summary>
        internal virtual object CheckForm(IconResolver wrapperHeader) {
            throw (new NotImplementedException(ActivatorInfo.CheckClient(0x141b1))); }

        internal virtual void ExitPackage(IconResolver wrapperHeader, ReferenceInvoker syncObjectCollection, OtfFont urlCount) {
            throw (new NotImplementedException(ActivatorInfo.CheckClient(0x141c6))); }

        internal virtual void CloseView(IconResolver               wrapperHeader,
                                               ReferenceInvoker syncObjectCollection,
                                               OtfFont                     urlCount) {
            throw (new NotImplementedException(ActivatorInfo.CheckClient(0x141e3))); }

        /// <summary>
        /// Unlike the throwing hooks, the base version is safe to call: it returns false and
        /// reports zero through both out parameters.
        /// </summary>
        internal virtual bool CleanAction(DirectoryManager wrapperHeader,
                                                 int      syncObjectCollection,
                                                 out int        urlCount,
                                                 out int        rootQuery) {
            // The language requires both out parameters to be assigned before returning, and the
            // chained assignment sets both to 0.
            urlCount = rootQuery = (0);
            return(false); }

        /// <summary>
        /// Behaves like CleanAction but with a single out parameter, which is zeroed before it
        /// returns false.
        /// </summary>
        internal virtual bool JoinComponent(DirectoryManager wrapperHeader,
                                                   int      syncObjectCollection,
                                                             int      urlCount,
                                                   out int        rootQuery) {
            rootQuery = (0);
            return(false); }

        /// <summary>
        /// Throws when it is not overridden, like the other hooks that return nothing.
        /// </summary>
        internal virtual void IncreaseTextFile(IconResolver               wrapperHeader,
                                                      ReferenceInvoker syncObjectCollection,
                                                                int      urlCount,
                                                                          int       rootQuery) {
            throw (new NotImplementedException(ActivatorInfo.CheckClient(0x14206))); }

        internal virtual void BatchBuildStream(IconResolver               wrapperHeader,
                                                    ReferenceInvoker syncObjectCollection,
                                                    OtfFont                     urlCount) {
            throw (new NotImplementedException(ActivatorInfo.CheckClient(0x1421f))); }

        /// <summary>
        /// Passes 9676 to CheckPane, then calls SortView on whatever BatchBuildOptions returns, in
        /// that fixed order.
        /// </summary>
        static void CheckServer(ReferenceInvoker wrapperHeader) {
            wrapperHeader.CheckPane(9676);
            wrapperHeader.BatchBuildOptions().SortView();
        }
        /// <summary>
        /// Runs CheckServer and then CloseView. A matched pair therefore gets one more CloseView
        /// than an unmatched one.
        /// </summary>
        static void ShowDatabase(ReferenceInvoker wrapperHeader) {
            CheckServer(wrapperHeader);
            wrapperHeader.CloseView();
        }
        /// <summary>
        /// Scans the items of syncObjectCollection as overlapping pairs, using its AddMenuItem
        /// property as the cursor. The match rules depend on the FileList kind of its
        /// CleanActivity.
        /// </summary>
        internal void ViewReference(IconResolver               wrapperHeader,
                                           ReferenceInvoker syncObjectCollection,
                                           OtfFont                     urlCount) {
            // Exits when bit 0x10 of currentValues is set. For example, 0x13 has the bit and
            // returns at once, skipping both BatchBuildStream and TogglePane, while 0x0F carries
            // on.
            if ((syncObjectCollection.currentValues & 0x10) != 0) {
                return;
            }
            // Must run before EnableDatabase is read, so the count below is taken only after this
            // call.
            syncObjectCollection.BatchBuildStream();
            // The count is read once here and never re-read inside the loops, so any change in
            // size during the scan does not move the loop bound.
            int count = syncObjectCollection.EnableDatabase;
            // The switch has no default. A kind that is not listed skips the scan but still
            // reaches TogglePane.
            FileList kind = syncObjectCollection.CleanActivity.LoadConfig;
            bool matched;
            int first;
            int second;
            switch (kind) {
            case FileList.address:
               // Each kind resets the cursor to zero. The loop runs only while an item exists at
               // offset 1: with a count of 0 or 1 the body never runs, and with a count of 5 it
               // runs for cursor values 0 through 3. No line in this method advances AddMenuItem
               // after the reset, so progress depends on the calls made in the body.
               syncObjectCollection.AddMenuItem = 0; while (syncObjectCollection.AddMenuItem + 1 < count) {
                  matched = false;
                  // RegisterTreeNode() with no argument gives the first value of the pair, and
                  // RegisterTreeNode(1) gives the second.
                  first = syncObjectCollection.RegisterTreeNode().BatchBuildVector;
                  switch (first) {
                  // A first value of 2309 matches when followed by any one of the twelve values
                  // listed below.
                  case 2309:
                     second = syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     switch (second) {
                     case 2362:
                     case 2363:
                     case 2366:
                     case 2373:
                     case 2374:
                     case 2377:
                     case 2378:
                     case 2379:
                     case 2380:
                     case 2383:
                     case 2390:
                     case 2391:
                        matched = true;
                        break;
                     }
                     break;
                  case 2310:
                     second = syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     // The range is inclusive, so 2362 and 2373 through 2376 match, while 2377
                     // does not.
                     if (second == 2362 || (second >= 2373 && second <= 2376)) {
                        matched = true;
                     }
                     break;
                  case 2313:
                     // The long literal widens the int before the comparison, so the result is the
                     // same as an int comparison.
                     matched = 2369L == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  case 2319:
                     second = syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     if (second >= 2373 && second <= 2375) {
                        matched = true;
                     }
                     break;
                  case 2352:
                     // The only three-item rule: 2352, then 2381, then 2311 at offset 2. The read
                     // at offset 2 happens only if the AddMenuItem + 2 < count guard below holds.
                     if (2381 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector) {
                        // Keeps offset 2 within the count. For example, with a count of 4 and the
                        // cursor at 2, 4 < 4 is false, so the third item is not read and the pair
                        // does not match.
                        if (syncObjectCollection.AddMenuItem + 2 < count) {
                           if (2311 == syncObjectCollection.RegisterTreeNode(2).BatchBuildVector) {
                              // An extra CloseView for the three-item match. That iteration
                              // therefore calls CloseView three times: here, at the per-pair call
                              // below, and inside ShowDatabase.
                              syncObjectCollection.CloseView();
                              matched = true;
                           }
                        }
                     }
                     break;
                  }
                  // Runs for every pair, matched or not, and always before ShowDatabase.
                  syncObjectCollection.CloseView();
                  // Only a pair marked as matched gets the CheckPane, SortView and extra CloseView
                  // sequence.
                  if (matched) {
                     ShowDatabase(syncObjectCollection);
                  }
               } break;
            // Three one-to-one rules. For example, 2437 followed by 2494 matches, while 2437
            // followed by 2495 does not.
            case FileList.childPath:
               syncObjectCollection.AddMenuItem = 0; while (syncObjectCollection.AddMenuItem + 1 < count) {
                  matched = false;
                  first = syncObjectCollection.RegisterTreeNode().BatchBuildVector;
                  switch (first) {
                  case 2437:
                     matched = 2494 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  case 2443:
                     matched = 2499 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  case 2444:
                     matched = 2530 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  }
                  syncObjectCollection.CloseView();
                  if (matched) {
                     ShowDatabase(syncObjectCollection);
                  }
               } break;
            // For example, a first value of 2674 matches only when followed by 2623, 2624 or 2631.
            case FileList.firstId:
               syncObjectCollection.AddMenuItem = 0; while (syncObjectCollection.AddMenuItem + 1 < count) {
                  matched = false;
                  first = syncObjectCollection.RegisterTreeNode().BatchBuildVector;
                  switch (first) {
                  case 2565:
                     second = syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     switch (second) {
                     case 2622:
                     case 2632:
                     case 2636:
                        matched = true;
                        break;
                     }
                     break;
                  case 2674:
                     second = syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     if ((second >= 2623 && second <= 2624) || second == 2631) {
                        matched = true;
                     }
                     break;
                  case 2675:
                     second = syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     if ((second >= 2625 && second <= 2626) || second == 2635) {
                        matched = true;
                     }
                     break;
                  }
                  syncObjectCollection.CloseView();
                  if (matched) {
                     ShowDatabase(syncObjectCollection);
                  }
               } break;
            // 2757 appears both as an accepted second value after 2693 and as a first value of its
            // own that needs 2750.
            case FileList.userDataCount:
               syncObjectCollection.AddMenuItem = 0; while (syncObjectCollection.AddMenuItem + 1 < count) {
                  matched = false;
                  first = syncObjectCollection.RegisterTreeNode().BatchBuildVector;
                  switch (first) {
                  case 2693:
                     second = syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     switch (second) {
                     case 2750:
                     case 2757:
                     case 2759:
                     case 2760:
                     case 2761:
                     case 2763:
                     case 2764:
                        matched = true;
                        break;
                     }
                     break;
                  case 2757:
                     matched = 2750 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  }
                  syncObjectCollection.CloseView();
                  if (matched) {
                     ShowDatabase(syncObjectCollection);
                  }
               } break;
            // 2831 and 2835 share one rule and both need 2903 as the second value.
            case FileList.cancelMap:
               syncObjectCollection.AddMenuItem = 0; while (syncObjectCollection.AddMenuItem + 1 < count) {
                  matched = false;
                  first = syncObjectCollection.RegisterTreeNode().BatchBuildVector;
                  switch (first) {
                  case 2821:
                     matched = 2878 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  case 2831:
                  case 2835:
                     matched = 2903 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  }
                  syncObjectCollection.CloseView();
                  if (matched) {
                     ShowDatabase(syncObjectCollection);
                  }
               } break;
            // The nested checks short-circuit, so offset 1 is read only when the first value is
            // 2949.
            case FileList.rootQuery:
               syncObjectCollection.AddMenuItem = 0; while (syncObjectCollection.AddMenuItem + 1 < count) {
                  matched = false;
                  if (2949 == syncObjectCollection.RegisterTreeNode().BatchBuildVector) {
                     if (3010 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector) {
                        matched = true;
                     }
                  }
                  syncObjectCollection.CloseView();
                  if (matched) {
                     ShowDatabase(syncObjectCollection);
                  }
               } break;
            // 3157 is accepted after any of four first values, and 3148 only after 3090.
            case FileList.variableCount:
               syncObjectCollection.AddMenuItem = 0; while (syncObjectCollection.AddMenuItem + 1 < count) {
                  matched = false;
                  first = syncObjectCollection.RegisterTreeNode().BatchBuildVector;
                  switch (first) {
                  case 3090:
                     second = syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     if (second == 3148 || second == 3157) {
                        matched = true;
                     }
                     break;
                  case 3135:
                  case 3142:
                  case 3146:
                     matched = 3157 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  }
                  syncObjectCollection.CloseView();
                  if (matched) {
                     ShowDatabase(syncObjectCollection);
                  }
               } break;
            // 3209 and 3211 both need 3262, while 3218 needs 3276.
            case FileList.propStoreHandle:
               syncObjectCollection.AddMenuItem = 0; while (syncObjectCollection.AddMenuItem + 1 < count) {
                  matched = false;
                  first = syncObjectCollection.RegisterTreeNode().BatchBuildVector;
                  switch (first) {
                  case 3209:
                  case 3211:
                     matched = 3262 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  case 3218:
                     matched = 3276 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  }
                  syncObjectCollection.CloseView();
                  if (matched) {
                     ShowDatabase(syncObjectCollection);
                  }
               } break;
            // 3415 is accepted after 3335, 3337 or 3346, and 3346 also accepts 3390.
            case FileList.optionsInitialized:
               syncObjectCollection.AddMenuItem = 0; while (syncObjectCollection.AddMenuItem + 1 < count) {
                  matched = false;
                  first = syncObjectCollection.RegisterTreeNode().BatchBuildVector;
                  switch (first) {
                  case 3335:
                  case 3337:
                     matched = 3415 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  case 3342:
                     matched = 3398 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  case 3346:
                     second = syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     if (second == 3390 || second == 3415) {
                        matched = true;
                     }
                     break;
                  }
                  syncObjectCollection.CloseView();
                  if (matched) {
                     ShowDatabase(syncObjectCollection);
                  }
               } break;
            // The widest table. After 3473, the values 3530, 3545–3546 and 3548–3550 match, so
            // 3547 is rejected.
            case FileList.namesList:
               syncObjectCollection.AddMenuItem = 0; while (syncObjectCollection.AddMenuItem + 1 < count) {
                  matched = false;
                  first = syncObjectCollection.RegisterTreeNode().BatchBuildVector;
                  switch (first) {
                  case 3461:
                     second = syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     if (second >= 3535 && second <= 3537) {
                        matched = true;
                     }
                     break;
                  case 3467:
                  case 3471:
                  case 3476:
                     matched = 3551L == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  case 3469:
                     matched = 3544L == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  case 3473:
                     second = syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     if (second == 3530 || (second >= 3545 && second <= 3546) || (second >= 3548 && second <= 3550)) {
                        matched = true;
                     }
                     break;
                  }
                  syncObjectCollection.CloseView();
                  if (matched) {
                     ShowDatabase(syncObjectCollection);
                  }
               } break;
            // Has the same shape as the smaller kinds but uses five-digit values, each first value
            // needing exactly one second value.
            case FileList.timerDisposed:
               syncObjectCollection.AddMenuItem = 0; while (syncObjectCollection.AddMenuItem + 1 < count) {
                  matched = false;
                  first = syncObjectCollection.RegisterTreeNode().BatchBuildVector;
                  switch (first) {
                  case 69637:
                     matched = 69688 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  case 69643:
                     matched = 69694 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  case 69647:
                     matched = 69698 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  }
                  syncObjectCollection.CloseView();
                  if (matched) {
                     ShowDatabase(syncObjectCollection);
                  }
               } break;
            // 70188 acts both as an accepted second value and as a first value, which needs 70192
            // or 70193.
            case FileList.rootPath:
               syncObjectCollection.AddMenuItem = 0; while (syncObjectCollection.AddMenuItem + 1 < count) {
                  matched = false;
                  first = syncObjectCollection.RegisterTreeNode().BatchBuildVector;
                  switch (first) {
                  case 70144:
                     second = syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     switch (second) {
                     case 70188:
                     case 70193:
                     case 70195:
                        matched = true;
                        break;
                     }
                     break;
                  case 70150:
                     matched = 70188 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  case 70188:
                     second = syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     if (second >= 70192 && second <= 70193) {
                        matched = true;
                     }
                     break;
                  case 70208:
                     matched = 70190 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  }
                  syncObjectCollection.CloseView();
                  if (matched) {
                     ShowDatabase(syncObjectCollection);
                  }
               } break;
            // Only one first value, 70320, can match. It accepts 70368 or 70373 through 70376 as
            // the second value.
            case FileList.lockID:
               syncObjectCollection.AddMenuItem = 0; while (syncObjectCollection.AddMenuItem + 1 < count) {
                  matched = false;
                  if (syncObjectCollection.RegisterTreeNode().BatchBuildVector == 70320) {
                     second = syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     if (second == 70368 || (second >= 70373 && second <= 70376)) {
                        matched = true;
                     }
                  }
                  syncObjectCollection.CloseView();
                  if (matched) {
                     ShowDatabase(syncObjectCollection);
                  }
               } break;
            // 70795 and 70797 share the second value 70842, and 70826 accepts 70837 or 70838.
            case FileList.valuesToken:
               syncObjectCollection.AddMenuItem = 0; while (syncObjectCollection.AddMenuItem + 1 < count) {
                  matched = false;
                  first = syncObjectCollection.RegisterTreeNode().BatchBuildVector;
                  switch (first) {
                  case 70785:
                     matched = 70832 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  case 70795:
                  case 70797:
                     matched = 70842 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  case 70826:
                     second = syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     if (second >= 70837 && second <= 70838) {
                        matched = true;
                     }
                     break;
                  }
                  syncObjectCollection.CloseView();
                  if (matched) {
                     ShowDatabase(syncObjectCollection);
                  }
               } break;
            // Both values are tested as two-value ranges, so four combinations match. For example,
            // 71169 followed by 71225 matches.
            case FileList.dataAvailable:
               syncObjectCollection.AddMenuItem = 0; while (syncObjectCollection.AddMenuItem + 1 < count) {
                  matched = false;
                  first = syncObjectCollection.RegisterTreeNode().BatchBuildVector;
                  if (first >= 71168 && first <= 71169) {
                     second = syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     if (second >= 71225 && second <= 71226) {
                        matched = true;
                     }
                  }
                  syncObjectCollection.CloseView();
                  if (matched) {
                     ShowDatabase(syncObjectCollection);
                  }
               } break;
            // 71296 accepts 71341, 71348 or 71349, while 71302 accepts only 71346.
            case FileList.childContainer:
               syncObjectCollection.AddMenuItem = 0; while (syncObjectCollection.AddMenuItem + 1 < count) {
                  matched = false;
                  first = syncObjectCollection.RegisterTreeNode().BatchBuildVector;
                  switch (first) {
                  case 71296:
                     second = syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     if (second == 71341 || (second >= 71348 && second <= 71349)) {
                        matched = true;
                     }
                     break;
                  case 71302:
                     matched = 71346 == syncObjectCollection.RegisterTreeNode(1).BatchBuildVector;
                     break;
                  }
                  syncObjectCollection.CloseView();
                  if (matched) {
                     ShowDatabase(syncObjectCollection);
                  }
               } break;
            }
            // Pairs with BatchBuildStream at the start and runs for every kind that passed the
            // 0x10 check. No try/finally wraps the scan, so this call is reached only when the
            // scan completes without throwing.
            syncObjectCollection.TogglePane();
        }

        /// <summary>
        /// Derives from ReferenceLoader and adds only a parameterless constructor and AttachDevice.
        /// </summary>
        internal class XmlFileEventArgs: ReferenceLoader {


            public XmlFileEventArgs() {}

            /// <summary>
            /// Returns false without reading any of its three arguments.
            /// </summary>
            public bool AttachDevice(IconResolver wrapperHeader,
                                     OtfFont      syncObjectCollection,
                                     ReferenceInvoker urlCount) {
                return(false); } }
    }
}
