/*
 * Exposes typed properties over the activeMessage dictionary inherited from RegistryInvoker. Two
 * MenuItemQueue fields cache wrappers for the nested dictionaries stored under queryList and
 * wrapperID, and their setters keep the cache and the dictionary in step. Three ActionList array
 * properties flatten each element into two slots of a double array, which is stored as a
 * SolutionList and unpacked again on read. Three ControlSettings properties share one SolutionList
 * under addressCollection, each using its own slot. Their setters create and pad that list so the
 * slot exists, and their getters map the slot's string back to an enum member.
 */
namespace MivaFen.Inspector {
    public class FormProvider : RegistryInvoker {
        /// <summary>
        /// Wrapper for the nested dictionary under queryList, exposed by ExitAssistant.
        /// </summary>
        private MenuItemQueue lineAvailable;
        /// <summary>
        /// Wrapper for the nested dictionary under wrapperID, exposed by EditSymbol.
        /// </summary>
        private MenuItemQueue managerInitialized;

        public FormProvider() {
            // The base constructor has already created the dictionary and set categoryHandle. This
            // adds the messageID entry, which is the entry RegistryInvoker.DetachStore inspects
            // when deciding whether to build a FormProvider.
            this.activeMessage[SelectionLoader.messageID] = SelectionLoader.activeData;
        }

        internal FormProvider(AddinHelper lineAvailable) {
            // The base constructor still runs first and creates its own AspectStack; this line
            // discards it in favour of the given dictionary.
            this.activeMessage = lineAvailable;

            AddinHelper activeMessage = lineAvailable[SelectionLoader.queryList] as AddinHelper;

            // MenuItemQueue.ReplaceComponent can return null. The field then stays null, so
            // ExitAssistant can return null even though its setter refuses null.
            if (activeMessage != null) {
                this.lineAvailable = MenuItemQueue.ReplaceComponent(activeMessage);
            }

            // The local variable is reused for the second nested dictionary, this time under
            // wrapperID.
            activeMessage = lineAvailable[SelectionLoader.wrapperID] as AddinHelper;

            if (activeMessage != null) {
                this.managerInitialized = MenuItemQueue.ReplaceComponent(activeMessage);
            }
        }

        public ActionList[] DisposeMethod {
            get {
                ActionList[] disposed = null;

                SolutionList lastReports = this.activeMessage[SelectionLoader.keywordsCache] as SolutionList;

                if (lastReports != null) {
                    double[] models = lastReports.SavePage();
                    // Integer division makes one ActionList per pair of doubles and drops any
                    // trailing value that does not complete a pair.
                    disposed = new ActionList[models.Length / PaneManagerContextEditor.SaveLine(24497)];
                    for (int i = PaneManagerContextEditor.SaveLine(24501); i < disposed.Length; i += PaneManagerContextEditor.SaveLine(24517)) {
                        disposed[i] = new ActionList(models[PaneManagerContextEditor.SaveLine(24505) * i], models[PaneManagerContextEditor.SaveLine(24509) * i + PaneManagerContextEditor.SaveLine(24513)]);
                    }
                }
                return disposed;
            }

            set {
                if (value != null) {
                    double[] models = new double[PaneManagerContextEditor.SaveLine(24521) * value.Length];
                    for (int i = PaneManagerContextEditor.SaveLine(24525); i < value.Length; i += PaneManagerContextEditor.SaveLine(24541)) {
                        // Null elements are skipped and their slots keep the array's default of
                        // zero. On read they come back as ActionList objects built from zeros
                        // rather than as null.
                        if (value[i] != null) {
                            models[PaneManagerContextEditor.SaveLine(24529) * i] = value[i].SaveLine;
                            models[PaneManagerContextEditor.SaveLine(24533) * i + PaneManagerContextEditor.SaveLine(24537)] = value[i].RebuildAddin;
                        }
                    }

                    // The setter builds a new SolutionList each time instead of editing the old
                    // one; a null array stores null under the key instead.
                    this.activeMessage[SelectionLoader.keywordsCache] = new SolutionList(models);
                }
                else { this.activeMessage[SelectionLoader.keywordsCache] = null; }
            }
        }

        public MenuItemQueue ExitAssistant {
            get { return this.lineAvailable; }
            set {
                // ExitAssistant refuses null, whereas EditSymbol below accepts null and clears its
                // entry.
                if (value == null) {
                    throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(29969));
                }

                this.lineAvailable = value;
                // Stores the wrapper's own dictionary object, so later changes made through the
                // wrapper appear inside activeMessage.
                this.activeMessage[SelectionLoader.queryList] = this.lineAvailable.NavigateXmlFile;
            }
        }

        public MenuItemQueue EditSymbol {
            get { return this.managerInitialized; }
            set {
                this.managerInitialized = value;

                if (this.managerInitialized != null) {
                    this.activeMessage[SelectionLoader.wrapperID] = this.managerInitialized.NavigateXmlFile;
                }
                else { this.activeMessage[SelectionLoader.wrapperID] = null; }
            }
        }

        public ControlSettings AttachNetwork {
            get {
                // This default is returned when the list is absent, too short to hold this
                // property's slot, or holds a string that none of the comparisons match.
                ControlSettings disposed = (ControlSettings)PaneManagerContextEditor.SaveLine(24545);

                SolutionList lastReports = this.activeMessage[SelectionLoader.addressCollection] as SolutionList;

                // The length check keeps DetachClient from being asked for a slot the list does
                // not have.
                if (lastReports != null && lastReports.OpenQueue > PaneManagerContextEditor.SaveLine(24549)) {
                    string models = (string)lastReports.DetachClient(PaneManagerContextEditor.SaveLine(24557));

                    if (models == IconConverterContextEditor.NavigateXmlFile(30002)) {
                        disposed = (ControlSettings)PaneManagerContextEditor.SaveLine(24561);
                    } else if (models == IconConverterContextEditor.NavigateXmlFile(30007)) {
                        disposed = (ControlSettings)PaneManagerContextEditor.SaveLine(24565);
                    } else if (models == IconConverterContextEditor.NavigateXmlFile(30014)) {
                        disposed = (ControlSettings)PaneManagerContextEditor.SaveLine(24569);
                    } else if (models == IconConverterContextEditor.NavigateXmlFile(30021)) {
                        disposed = (ControlSettings)PaneManagerContextEditor.SaveLine(24573);
                    } else if (models == IconConverterContextEditor.NavigateXmlFile(30032)) {
                        disposed = (ControlSettings)PaneManagerContextEditor.SaveLine(24577);
                    } else if (models == IconConverterContextEditor.NavigateXmlFile(30039)) {
                        disposed = (ControlSettings)PaneManagerContextEditor.SaveLine(24581);
                    }
                }
                return disposed;
            }
            set {
                // The enum is compared as an int, so undefined numeric values outside the bounds
                // are rejected before anything is written.
                if ((int)value < PaneManagerContextEditor.SaveLine(24585) || (int)value > PaneManagerContextEditor.SaveLine(24589)) {
                    throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(30046));
                }

                SolutionList lastReports = this.activeMessage[SelectionLoader.addressCollection] as SolutionList;

                // A new list starts with the same three SelectionLoader entries no matter which of
                // the three ControlSettings setters creates it, so all three share one layout.
                if (lastReports == null) {
                    lastReports = new SolutionList();
                    lastReports.ExtractOutline(SelectionLoader.logInstance);
                    lastReports.ExtractOutline(SelectionLoader.categoryCollection);
                    lastReports.ExtractOutline(SelectionLoader.namesHeader);
                    this.activeMessage[SelectionLoader.addressCollection] = lastReports;
                }

                // Pads with WindowTree.PublishNode until this property's slot exists, leaving any
                // entries already in the list untouched.
                while (lastReports.OpenQueue < PaneManagerContextEditor.SaveLine(24597)) {
                    lastReports.ExtractOutline(WindowTree.PublishNode);
                }

                // PublishNode stays the stored value when the value is in range but matches none
                // of the six comparisons.
                OptionsConverter models = WindowTree.PublishNode;

                if ((int)value == PaneManagerContextEditor.SaveLine(24601)) {
                    models = SelectionLoader.logInstance;
                } else if ((int)value == PaneManagerContextEditor.SaveLine(24605)) {
                    models = SelectionLoader.managerCount;
                } else if ((int)value == PaneManagerContextEditor.SaveLine(24609)) {
                    models = SelectionLoader.valuesLength;
                } else if ((int)value == PaneManagerContextEditor.SaveLine(24613)) {
                    models = SelectionLoader.rootLock;
                } else if ((int)value == PaneManagerContextEditor.SaveLine(24617)) {
                    models = SelectionLoader.previousNode;
                } else if ((int)value == PaneManagerContextEditor.SaveLine(24621)) {
                    models = SelectionLoader.firstName;
                }

                // Only this property's slot is overwritten; the slots used by ReduceDialog and
                // JoinEmulator are left as they are.
                lastReports[PaneManagerContextEditor.SaveLine(24625)] = models;
            }
        }

        public ControlSettings ReduceDialog {
            get {
                // Follows the same pattern as AttachNetwork, with its own slot, its own six
                // strings and its own SelectionLoader values.
                ControlSettings disposed = (ControlSettings)PaneManagerContextEditor.SaveLine(24629);

                SolutionList lastReports = this.activeMessage[SelectionLoader.addressCollection] as SolutionList;

                if (lastReports != null && lastReports.OpenQueue > PaneManagerContextEditor.SaveLine(24633)) {
                    string models = (string)lastReports.DetachClient(PaneManagerContextEditor.SaveLine(24641));

                    if (models == IconConverterContextEditor.NavigateXmlFile(30103)) {
                        disposed = (ControlSettings)PaneManagerContextEditor.SaveLine(24645);
                    } else if (models == IconConverterContextEditor.NavigateXmlFile(30112)) {
                        disposed = (ControlSettings)PaneManagerContextEditor.SaveLine(24649);
                    } else if (models == IconConverterContextEditor.NavigateXmlFile(30119)) {
                        disposed = (ControlSettings)PaneManagerContextEditor.SaveLine(24653);
                    } else if (models == IconConverterContextEditor.NavigateXmlFile(30130)) {
                        disposed = (ControlSettings)PaneManagerContextEditor.SaveLine(24657);
                    } else if (models == IconConverterContextEditor.NavigateXmlFile(14986)) {
                        disposed = (ControlSettings)PaneManagerContextEditor.SaveLine(24661);
                    } else if (models == IconConverterContextEditor.NavigateXmlFile(30141)) {
                        disposed = (ControlSettings)PaneManagerContextEditor.SaveLine(24665);
                    }
                }
                return disposed;
            }
            set {
                if ((int)value < PaneManagerContextEditor.SaveLine(24669) || (int)value > PaneManagerContextEditor.SaveLine(24673)) {
                    throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(30152));
                }

                // The list is created with the same three seed entries as in AttachNetwork, so
                // whichever setter runs first, the shared layout is the same.
                SolutionList lastReports = this.activeMessage[SelectionLoader.addressCollection] as SolutionList;

                if (lastReports == null) {
                    lastReports = new SolutionList();
                    lastReports.ExtractOutline(SelectionLoader.logInstance);
                    lastReports.ExtractOutline(SelectionLoader.categoryCollection);
                    lastReports.ExtractOutline(SelectionLoader.namesHeader);
                    this.activeMessage[SelectionLoader.addressCollection] = lastReports;
                }

                while (lastReports.OpenQueue < PaneManagerContextEditor.SaveLine(24681)) {
                    lastReports.ExtractOutline(WindowTree.PublishNode);
                }

                OptionsConverter models = WindowTree.PublishNode;

                if ((int)value == PaneManagerContextEditor.SaveLine(24685)) {
                    models = SelectionLoader.categoryCollection;
                } else if ((int)value == PaneManagerContextEditor.SaveLine(24689)) {
                    models = SelectionLoader.lastOptions;
                } else if ((int)value == PaneManagerContextEditor.SaveLine(24693)) {
                    models = SelectionLoader.windowLength;
                } else if ((int)value == PaneManagerContextEditor.SaveLine(24697)) {
                    models = SelectionLoader.addressInstance;
                } else if ((int)value == PaneManagerContextEditor.SaveLine(24701)) {
                    models = SelectionLoader.namePosition;
                } else if ((int)value == PaneManagerContextEditor.SaveLine(24705)) {
                    models = SelectionLoader.optionsSet;
                }

                // Writes only ReduceDialog's slot of the shared list.
                lastReports[PaneManagerContextEditor.SaveLine(24709)] = models;
            }
        }

        public ControlSettings JoinEmulator {
            get {
                // Follows the same pattern again, but recognises only two strings, so there are
                // only two non-default results.
                ControlSettings disposed = (ControlSettings)PaneManagerContextEditor.SaveLine(24713);

                SolutionList lastReports = this.activeMessage[SelectionLoader.addressCollection] as SolutionList;

                if (lastReports != null && lastReports.OpenQueue > PaneManagerContextEditor.SaveLine(24717)) {
                    string models = (string)lastReports.DetachClient(PaneManagerContextEditor.SaveLine(24725));

                    if (models == IconConverterContextEditor.NavigateXmlFile(30201)) {
                        disposed = (ControlSettings)PaneManagerContextEditor.SaveLine(24729);
                    } else if (models == IconConverterContextEditor.NavigateXmlFile(30210)) {
                        disposed = (ControlSettings)PaneManagerContextEditor.SaveLine(24733);
                    }
                }
                return disposed;
            }
            set {
                if ((int)value < PaneManagerContextEditor.SaveLine(24737) || (int)value > PaneManagerContextEditor.SaveLine(24741)) {
                    throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(30219));
                }

                SolutionList lastReports = this.activeMessage[SelectionLoader.addressCollection] as SolutionList;

                if (lastReports == null) {
                    lastReports = new SolutionList();
                    lastReports.ExtractOutline(SelectionLoader.logInstance);
                    lastReports.ExtractOutline(SelectionLoader.categoryCollection);
                    lastReports.ExtractOutline(SelectionLoader.namesHeader);
                    this.activeMessage[SelectionLoader.addressCollection] = lastReports;
                }

                while (lastReports.OpenQueue < PaneManagerContextEditor.SaveLine(24749)) {
                    lastReports.ExtractOutline(WindowTree.PublishNode);
                }

                OptionsConverter models = WindowTree.PublishNode;

                // Only two values map to SelectionLoader entries; any other in-range value stores
                // PublishNode.
                if ((int)value == PaneManagerContextEditor.SaveLine(24753)) {
                    models = SelectionLoader.namesHeader;
                } else if ((int)value == PaneManagerContextEditor.SaveLine(24757)) {
                    models = SelectionLoader.childNode;
                }

                lastReports[PaneManagerContextEditor.SaveLine(24761)] = models;
            }
        }

        public ActionList[] CopyLine {
            get {
                ActionList[] disposed = null;
                SolutionList lastReports = this.activeMessage[SelectionLoader.@lock] as SolutionList;

                if (lastReports != null) {
                    double[] models = lastReports.SavePage();
                    disposed = new ActionList[models.Length / PaneManagerContextEditor.SaveLine(24765)];
                    for (int i = PaneManagerContextEditor.SaveLine(24769); i < disposed.Length; i += PaneManagerContextEditor.SaveLine(24785)) {
                        // Unlike DisposeMethod and ReplaceTextFile, CopyLine passes the second
                        // index expression as the first ActionList argument. Its setter likewise
                        // writes RebuildAddin to the first index expression and SaveLine to the
                        // second.
                        disposed[i] = new ActionList(models[PaneManagerContextEditor.SaveLine(24773) * i + PaneManagerContextEditor.SaveLine(24777)], models[PaneManagerContextEditor.SaveLine(24781) * i]);
                    }
                }
                return disposed;
            }

            set {
                // The CopyLine setter throws on null, whereas the other two array setters store
                // null under their key.
                if (value == null) {
                    throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(30274));
                }

                double[] models = new double[PaneManagerContextEditor.SaveLine(24789) * value.Length];
                for (int i = PaneManagerContextEditor.SaveLine(24793); i < value.Length; i += PaneManagerContextEditor.SaveLine(24809)) {
                    if (value[i] != null) {
                        models[PaneManagerContextEditor.SaveLine(24797) * i] = value[i].RebuildAddin;
                        models[PaneManagerContextEditor.SaveLine(24801) * i + PaneManagerContextEditor.SaveLine(24805)] = value[i].SaveLine;
                    }
                }

                // Stored under the @lock key, which only CopyLine reads.
                this.activeMessage[SelectionLoader.@lock] = new SolutionList(models);
            }
        }

        public ActionList[] ReplaceTextFile {
            get {
                ActionList[] disposed = null;

                // Same packing as DisposeMethod, but under captionDisposed.
                SolutionList lastReports = this.activeMessage[SelectionLoader.captionDisposed] as SolutionList;

                if (lastReports != null) {
                    double[] models = lastReports.SavePage();
                    disposed = new ActionList[models.Length / PaneManagerContextEditor.SaveLine(24813)];
                    for (int i = PaneManagerContextEditor.SaveLine(24817); i < disposed.Length; i += PaneManagerContextEditor.SaveLine(24833)) {
                        disposed[i] = new ActionList(models[PaneManagerContextEditor.SaveLine(24821) * i], models[PaneManagerContextEditor.SaveLine(24825) * i + PaneManagerContextEditor.SaveLine(24829)]);
                    }
                }
                return disposed;
            }

            set {
                if (value != null) {
                    double[] models = new double[PaneManagerContextEditor.SaveLine(24837) * value.Length];
                    for (int i = PaneManagerContextEditor.SaveLine(24841); i < value.Length; i += PaneManagerContextEditor.SaveLine(24857)) {
                        if (value[i] != null) {
                            models[PaneManagerContextEditor.SaveLine(24845) * i] = value[i].SaveLine;
                            models[PaneManagerContextEditor.SaveLine(24849) * i + PaneManagerContextEditor.SaveLine(24853)] = value[i].RebuildAddin;
                        }
                    }

                    // A null array clears the entry instead of throwing.
                    this.activeMessage[SelectionLoader.captionDisposed] = new SolutionList(models);
                } else { this.activeMessage[SelectionLoader.captionDisposed] = null; }
            }
        }
    }
}
