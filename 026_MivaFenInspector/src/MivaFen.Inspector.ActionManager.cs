/*
 * Gives typed access to entries of the AttachCommand store inherited from EditorSite, and each
 * property reads and writes one SelectionLoader key. Getters fetch the entry and convert it back.
 * Enums come from stored text, numbers come from a Component's AddMethod, and byte triples or
 * arrays come from a SolutionList's SavePage. When the entry is missing or of another kind, the
 * getter falls back to a fixed default. Setters build the matching wrapper (DriveLoader, Component
 * or SolutionList) and write it under the same key. Some setters swap low values for a text
 * marker, clamp them, or clear the entry. The class keeps no fields of its own, so every read
 * reflects whatever the store holds for that key at the time.
 */
using System;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Each getter tests the entry with as. A value written under a key in one shape but read
    /// expecting another shape yields the property's default instead of an exception. The text
    /// marker written by the low-value setters is one such case.
    /// </summary>
    public class ActionManager : EditorSite
    {
        public ActionManager()
        {
            // Seeds the previousPath entry before any property is used, so a new instance already
            // carries SelectionLoader.nextVersion there. DirectoryQueue and ImageConverter seed
            // the same key with other SelectionLoader values.
            this.AttachCommand[SelectionLoader.previousPath] = SelectionLoader.nextVersion;
        }

        /// <summary>
        /// Enum kept as text under reasonPosition. The setter writes the NavigateXmlFile(1671)
        /// prefix followed by the enum's ToString(). The getter passes the stored text and the
        /// SaveLine(1074267) fallback to VectorAttribute.ExitAssistant to rebuild a TextFileSet.
        /// </summary>
        public TextFileSet ToggleDatabase
        {
            get
            {
                return VectorAttribute.ExitAssistant<TextFileSet>(this.AttachCommand.CleanPackage(SelectionLoader.reasonPosition, ""), (TextFileSet)PaneManagerContextEditor.SaveLine(1074267));
            }
            set
            {
                // ToString() on an enum value that has no declared name gives its number, so the
                // stored text is then the prefix plus digits.
                this.AttachCommand[SelectionLoader.reasonPosition] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());
            }
        }

        public DomainSerializer EditConfig
        {
            get
            {
                // Starts from the default so that stored text matching none of the eight
                // comparisons below still yields a defined DomainSerializer.
                DomainSerializer result = (DomainSerializer)PaneManagerContextEditor.SaveLine(1074271);
                string text = this.AttachCommand.CleanPackage(SelectionLoader.currentCategory, "");
                string value = text;
                // The comparisons are exact and case-sensitive and are tried in order. The first
                // text that equals the stored string decides the result.
                if (value == IconConverterContextEditor.NavigateXmlFile(50002))
                {
                    result = (DomainSerializer)PaneManagerContextEditor.SaveLine(1074319);
                }
                else if (value == IconConverterContextEditor.NavigateXmlFile(50013))
                {
                    result = (DomainSerializer)PaneManagerContextEditor.SaveLine(1074323);
                }
                else if (value == IconConverterContextEditor.NavigateXmlFile(50024))
                {
                    result = (DomainSerializer)PaneManagerContextEditor.SaveLine(1074327);
                }
                else if (value == IconConverterContextEditor.NavigateXmlFile(50035))
                {
                    result = (DomainSerializer)PaneManagerContextEditor.SaveLine(1074331);
                }
                else if (value == IconConverterContextEditor.NavigateXmlFile(50046))
                {
                    result = (DomainSerializer)PaneManagerContextEditor.SaveLine(1074335);
                }
                else if (value == IconConverterContextEditor.NavigateXmlFile(50057))
                {
                    result = (DomainSerializer)PaneManagerContextEditor.SaveLine(1074339);
                }
                else if (value == IconConverterContextEditor.NavigateXmlFile(50068))
                {
                    result = (DomainSerializer)PaneManagerContextEditor.SaveLine(1074343);
                }
                else if (value == IconConverterContextEditor.NavigateXmlFile(50079))
                {
                    result = (DomainSerializer)PaneManagerContextEditor.SaveLine(1074347);
                }
                return result;
            }
            set
            {
                // The initial text is the same as the lineAvailable case. An enum value outside
                // the eight listed members is therefore stored with lineAvailable's text, and the
                // getter maps it through its first comparison.
                string value2 = IconConverterContextEditor.NavigateXmlFile(50002);
                switch (value)
                {
                    case DomainSerializer.lineAvailable:
                        value2 = IconConverterContextEditor.NavigateXmlFile(50002);
                        break;
                    case DomainSerializer.managerInitialized:
                        value2 = IconConverterContextEditor.NavigateXmlFile(50013);
                        break;
                    case DomainSerializer.lastPropStore:
                        value2 = IconConverterContextEditor.NavigateXmlFile(50024);
                        break;
                    case DomainSerializer.activeMessage:
                        value2 = IconConverterContextEditor.NavigateXmlFile(50035);
                        break;
                    case DomainSerializer.childVariable:
                        value2 = IconConverterContextEditor.NavigateXmlFile(50046);
                        break;
                    case DomainSerializer.messageCollection:
                        value2 = IconConverterContextEditor.NavigateXmlFile(50057);
                        break;
                    case DomainSerializer.activeManager:
                        value2 = IconConverterContextEditor.NavigateXmlFile(50068);
                        break;
                    case DomainSerializer.addressAvailable:
                        value2 = IconConverterContextEditor.NavigateXmlFile(50079);
                        break;
                }
                // The getter and this switch share the same eight texts, so a new member needs an
                // entry in both, or it round-trips as the default.
                this.AttachCommand[SelectionLoader.currentCategory] = new DriveLoader(value2);
            }
        }

        public PackageSerializer RemoveProcess
        {
            get
            {
                // Stays null unless the entry is a SolutionList whose OpenQueue equals
                // SaveLine(1074351). A Component, text or differently sized list under
                // currentSyncObject reads as null.
                PackageSerializer result = null;
                SolutionList solutionList = this.AttachCommand[SelectionLoader.currentSyncObject] as SolutionList;
                if (solutionList != null && solutionList.OpenQueue == PaneManagerContextEditor.SaveLine(1074351))
                {
                    double[] array = solutionList.SavePage();
                    // Builds each of the three bytes as its own scale times one array element plus
                    // its own offset. The cast to byte drops the fraction, so a computed 127.9
                    // becomes 127.
                    result = new PackageSerializer((byte)(PaneManagerContextEditor.AttachDrive(1074359) * array[PaneManagerContextEditor.SaveLine(1074367)] + PaneManagerContextEditor.AttachDrive(1074371)), (byte)(PaneManagerContextEditor.AttachDrive(1074379) * array[PaneManagerContextEditor.SaveLine(1074387)] + PaneManagerContextEditor.AttachDrive(1074391)), (byte)(PaneManagerContextEditor.AttachDrive(1074399) * array[PaneManagerContextEditor.SaveLine(1074407)] + PaneManagerContextEditor.AttachDrive(1074411)));
                }
                return result;
            }
            set
            {
                // Stores the numbers from value.FreeView as a SolutionList. Passing null writes a
                // null entry, so the getter then returns null.
                this.AttachCommand[SelectionLoader.currentSyncObject] = ((value != null) ? new SolutionList(value.FreeView) : null);
            }
        }

        /// <summary>
        /// Same three-byte conversion as RemoveProcess, but under pathCount, with its own required
        /// count, element indexes, scales and offsets.
        /// </summary>
        public PackageSerializer DisposeMethod
        {
            get
            {
                PackageSerializer result = null;
                SolutionList solutionList = this.AttachCommand[SelectionLoader.pathCount] as SolutionList;
                if (solutionList != null && solutionList.OpenQueue == PaneManagerContextEditor.SaveLine(1074419))
                {
                    double[] array = solutionList.SavePage();
                    result = new PackageSerializer((byte)(PaneManagerContextEditor.AttachDrive(1074427) * array[PaneManagerContextEditor.SaveLine(1074435)] + PaneManagerContextEditor.AttachDrive(1074439)), (byte)(PaneManagerContextEditor.AttachDrive(1074447) * array[PaneManagerContextEditor.SaveLine(1074455)] + PaneManagerContextEditor.AttachDrive(1074459)), (byte)(PaneManagerContextEditor.AttachDrive(1074467) * array[PaneManagerContextEditor.SaveLine(1074475)] + PaneManagerContextEditor.AttachDrive(1074479)));
                }
                return result;
            }
            set
            {
                // Null clears the entry; any other value is stored through its FreeView numbers.
                this.AttachCommand[SelectionLoader.pathCount] = ((value != null) ? new SolutionList(value.FreeView) : null);
            }
        }

        /// <summary>
        /// Text-kept enum like ToggleDatabase, under windowSet. CopyMethod uses the same
        /// DockingPaneLayout type under fontInitialized, and the two are stored independently.
        /// </summary>
        public DockingPaneLayout ExitAssistant
        {
            get
            {
                return VectorAttribute.ExitAssistant<DockingPaneLayout>(this.AttachCommand.CleanPackage(SelectionLoader.windowSet, ""), (DockingPaneLayout)PaneManagerContextEditor.SaveLine(1074487));
            }
            set
            {
                this.AttachCommand[SelectionLoader.windowSet] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());
            }
        }

        /// <summary>
        /// Numeric entry under captionCache. The setter wraps the double in a Component with no
        /// range check, so NaN and infinities are stored as given. The getter returns AddMethod, or
        /// AttachDrive(1074491) when the entry is missing or not a Component.
        /// </summary>
        public double EditSymbol
        {
            get
            {
                double result = PaneManagerContextEditor.AttachDrive(1074491);
                Component component = this.AttachCommand[SelectionLoader.captionCache] as Component;
                if (component != null)
                {
                    result = component.AddMethod;
                }
                return result;
            }
            set
            {
                this.AttachCommand[SelectionLoader.captionCache] = new Component(value);
            }
        }

        /// <summary>
        /// Same Component round trip under childContainer, defaulting to AttachDrive(1074499).
        /// </summary>
        public double AttachNetwork
        {
            get
            {
                double result = PaneManagerContextEditor.AttachDrive(1074499);
                Component component = this.AttachCommand[SelectionLoader.childContainer] as Component;
                if (component != null)
                {
                    result = component.AddMethod;
                }
                return result;
            }
            set
            {
                this.AttachCommand[SelectionLoader.childContainer] = new Component(value);
            }
        }

        /// <summary>
        /// Three-byte value under lastUrl, decoded like RemoveProcess but with its own count,
        /// indexes and constants.
        /// </summary>
        public PackageSerializer ReduceDialog
        {
            get
            {
                PackageSerializer result = null;
                SolutionList solutionList = this.AttachCommand[SelectionLoader.lastUrl] as SolutionList;
                if (solutionList != null && solutionList.OpenQueue == PaneManagerContextEditor.SaveLine(1074507))
                {
                    double[] array = solutionList.SavePage();
                    result = new PackageSerializer((byte)(PaneManagerContextEditor.AttachDrive(1074515) * array[PaneManagerContextEditor.SaveLine(1074523)] + PaneManagerContextEditor.AttachDrive(1074527)), (byte)(PaneManagerContextEditor.AttachDrive(1074535) * array[PaneManagerContextEditor.SaveLine(1074543)] + PaneManagerContextEditor.AttachDrive(1074547)), (byte)(PaneManagerContextEditor.AttachDrive(1074555) * array[PaneManagerContextEditor.SaveLine(1074563)] + PaneManagerContextEditor.AttachDrive(1074567)));
                }
                return result;
            }
            set
            {
                this.AttachCommand[SelectionLoader.lastUrl] = ((value != null) ? new SolutionList(value.FreeView) : null);
            }
        }

        /// <summary>
        /// Plain numeric entry under keywordsLength, with AttachDrive(1074575) as the value
        /// returned when no Component is stored.
        /// </summary>
        public double JoinEmulator
        {
            get
            {
                double result = PaneManagerContextEditor.AttachDrive(1074575);
                Component component = this.AttachCommand[SelectionLoader.keywordsLength] as Component;
                if (component != null)
                {
                    result = component.AddMethod;
                }
                return result;
            }
            set
            {
                this.AttachCommand[SelectionLoader.keywordsLength] = new Component(value);
            }
        }

        /// <summary>
        /// Plain numeric entry under generatorSet. Any double is accepted, and the default is
        /// AttachDrive(1074583).
        /// </summary>
        public double CopyLine
        {
            get
            {
                double result = PaneManagerContextEditor.AttachDrive(1074583);
                Component component = this.AttachCommand[SelectionLoader.generatorSet] as Component;
                if (component != null)
                {
                    result = component.AddMethod;
                }
                return result;
            }
            set
            {
                this.AttachCommand[SelectionLoader.generatorSet] = new Component(value);
            }
        }

        /// <summary>
        /// Plain numeric entry under nextVariable, defaulting to AttachDrive(1074591).
        /// </summary>
        public double ReplaceTextFile
        {
            get
            {
                double result = PaneManagerContextEditor.AttachDrive(1074591);
                Component component = this.AttachCommand[SelectionLoader.nextVariable] as Component;
                if (component != null)
                {
                    result = component.AddMethod;
                }
                return result;
            }
            set
            {
                this.AttachCommand[SelectionLoader.nextVariable] = new Component(value);
            }
        }

        /// <summary>
        /// Plain numeric entry under managerHandle, defaulting to AttachDrive(1074599).
        /// </summary>
        public double HidePartition
        {
            get
            {
                double result = PaneManagerContextEditor.AttachDrive(1074599);
                Component component = this.AttachCommand[SelectionLoader.managerHandle] as Component;
                if (component != null)
                {
                    result = component.AddMethod;
                }
                return result;
            }
            set
            {
                this.AttachCommand[SelectionLoader.managerHandle] = new Component(value);
            }
        }

        /// <summary>
        /// Plain numeric entry under lastSyncObject, defaulting to AttachDrive(1074607).
        /// </summary>
        public double DetachStore
        {
            get
            {
                double result = PaneManagerContextEditor.AttachDrive(1074607);
                Component component = this.AttachCommand[SelectionLoader.lastSyncObject] as Component;
                if (component != null)
                {
                    result = component.AddMethod;
                }
                return result;
            }
            set
            {
                this.AttachCommand[SelectionLoader.lastSyncObject] = new Component(value);
            }
        }

        /// <summary>
        /// Text-kept ToolboxEventArgs under variableAvailable, using the same prefix and
        /// ExitAssistant round trip as ToggleDatabase, with fallback SaveLine(1074615).
        /// </summary>
        public ToolboxEventArgs PublishReference
        {
            get
            {
                return VectorAttribute.ExitAssistant<ToolboxEventArgs>(this.AttachCommand.CleanPackage(SelectionLoader.variableAvailable, ""), (ToolboxEventArgs)PaneManagerContextEditor.SaveLine(1074615));
            }
            set
            {
                this.AttachCommand[SelectionLoader.variableAvailable] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());
            }
        }

        public ResourceTree AttachDrive
        {
            get
            {
                // Null unless the entry is a SolutionList with the OpenQueue given by
                // SaveLine(1074619). The ResourceTree is built from the array that SavePage
                // returns.
                ResourceTree result = null;
                SolutionList solutionList = this.AttachCommand[SelectionLoader.namesCache] as SolutionList;
                if (solutionList != null && solutionList.OpenQueue == PaneManagerContextEditor.SaveLine(1074619))
                {
                    solutionList.SavePage();
                    result = new ResourceTree(solutionList.SavePage());
                }
                return result;
            }
            set
            {
                // Writes the object from value.NavigateXmlFile directly as the entry. The getter
                // succeeds only if that object is a SolutionList of the expected OpenQueue.
                // Passing null clears the key.
                this.AttachCommand[SelectionLoader.namesCache] = ((value != null) ? value.NavigateXmlFile : null);
            }
        }

        public double ProcessMenu
        {
            get
            {
                // The default is returned both when the entry is missing and when the setter
                // stored the text marker instead of a number.
                double result = PaneManagerContextEditor.AttachDrive(1074627);
                Component component = this.AttachCommand[SelectionLoader.lockList] as Component;
                if (component != null)
                {
                    result = component.AddMethod;
                }
                return result;
            }
            set
            {
                // Values below AttachDrive(1074635) are stored as the NavigateXmlFile(50090) text
                // rather than a Component, so they never read back as numbers. NaN fails the <
                // test and is stored as a Component.
                if (value < PaneManagerContextEditor.AttachDrive(1074635))
                {
                    this.AttachCommand[SelectionLoader.lockList] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(50090));
                    return;
                }
                this.AttachCommand[SelectionLoader.lockList] = new Component(value);
            }
        }

        public double SelectMenuItem
        {
            get
            {
                double result = PaneManagerContextEditor.AttachDrive(1074643);
                Component component = this.AttachCommand[SelectionLoader.handlerDisposed] as Component;
                if (component != null)
                {
                    result = component.AddMethod;
                }
                return result;
            }
            set
            {
                // Same low-value rule as ProcessMenu: below AttachDrive(1074651), handlerDisposed
                // receives the text marker and the getter returns AttachDrive(1074643).
                if (value < PaneManagerContextEditor.AttachDrive(1074651))
                {
                    this.AttachCommand[SelectionLoader.handlerDisposed] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(50090));
                    return;
                }
                this.AttachCommand[SelectionLoader.handlerDisposed] = new Component(value);
            }
        }

        /// <summary>
        /// Text-kept GroupStack under currentUrl, rebuilt by ExitAssistant with fallback
        /// SaveLine(1074659).
        /// </summary>
        public GroupStack DisableAssistant
        {
            get
            {
                return VectorAttribute.ExitAssistant<GroupStack>(this.AttachCommand.CleanPackage(SelectionLoader.currentUrl, ""), (GroupStack)PaneManagerContextEditor.SaveLine(1074659));
            }
            set
            {
                this.AttachCommand[SelectionLoader.currentUrl] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());
            }
        }

        /// <summary>
        /// Text-kept ActivatorQueue under variableCollection, with fallback SaveLine(1074663).
        /// </summary>
        public ActivatorQueue AddAssembly
        {
            get
            {
                return VectorAttribute.ExitAssistant<ActivatorQueue>(this.AttachCommand.CleanPackage(SelectionLoader.variableCollection, ""), (ActivatorQueue)PaneManagerContextEditor.SaveLine(1074663));
            }
            set
            {
                this.AttachCommand[SelectionLoader.variableCollection] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());
            }
        }

        /// <summary>
        /// Second DockingPaneLayout, stored under fontInitialized with its own fallback
        /// SaveLine(1074667).
        /// </summary>
        public DockingPaneLayout CopyMethod
        {
            get
            {
                return VectorAttribute.ExitAssistant<DockingPaneLayout>(this.AttachCommand.CleanPackage(SelectionLoader.fontInitialized, ""), (DockingPaneLayout)PaneManagerContextEditor.SaveLine(1074667));
            }
            set
            {
                this.AttachCommand[SelectionLoader.fontInitialized] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());
            }
        }

        /// <summary>
        /// Plain numeric entry under currentLine, defaulting to AttachDrive(1074671).
        /// </summary>
        public double DisposeGroup
        {
            get
            {
                double result = PaneManagerContextEditor.AttachDrive(1074671);
                Component component = this.AttachCommand[SelectionLoader.currentLine] as Component;
                if (component != null)
                {
                    result = component.AddMethod;
                }
                return result;
            }
            set
            {
                this.AttachCommand[SelectionLoader.currentLine] = new Component(value);
            }
        }

        /// <summary>
        /// Plain numeric entry under containerCache, defaulting to AttachDrive(1074679).
        /// </summary>
        public double SaveAspect
        {
            get
            {
                double result = PaneManagerContextEditor.AttachDrive(1074679);
                Component component = this.AttachCommand[SelectionLoader.containerCache] as Component;
                if (component != null)
                {
                    result = component.AddMethod;
                }
                return result;
            }
            set
            {
                this.AttachCommand[SelectionLoader.containerCache] = new Component(value);
            }
        }

        public double OrderComponent
        {
            get
            {
                // The getter reads back only values that the setter stored as a Component. Both
                // marker branches below leave text that the getter treats as missing.
                double result = PaneManagerContextEditor.AttachDrive(1074687);
                Component component = this.AttachCommand[SelectionLoader.caption] as Component;
                if (component != null)
                {
                    result = component.AddMethod;
                }
                return result;
            }
            set
            {
                // The inner test gives 1 when value is above AttachDrive(1074695) and 0 otherwise.
                // NaN also gives 1, because NaN <= x is false. That flag is then compared with
                // SaveLine(1074703), and a match stores the NavigateXmlFile(28164) text.
                if ((!(value <= PaneManagerContextEditor.AttachDrive(1074695)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1074703))
                {
                    this.AttachCommand[SelectionLoader.caption] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(28164));
                    return;
                }
                // A second bound and flag are checked only if the first did not match, so the
                // first check wins when both would apply. A match stores the same
                // NavigateXmlFile(50090) marker used by the other low-value setters.
                if ((!(value <= PaneManagerContextEditor.AttachDrive(1074707)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1074715))
                {
                    this.AttachCommand[SelectionLoader.caption] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(50090));
                    return;
                }
                // Reached only when neither flag comparison matched, and this is the one path
                // whose value the getter can return.
                this.AttachCommand[SelectionLoader.caption] = new Component(value);
            }
        }

        public NodeSettings ExitToolbar
        {
            get
            {
                // Default used when the text under nameCount equals none of the three fixed texts
                // compared below.
                NodeSettings result = (NodeSettings)PaneManagerContextEditor.SaveLine(1074719);
                string text = this.AttachCommand.CleanPackage(SelectionLoader.nameCount, "");
                string value = text;
                if (value == IconConverterContextEditor.NavigateXmlFile(50101))
                {
                    result = (NodeSettings)PaneManagerContextEditor.SaveLine(1074723);
                }
                else if (value == IconConverterContextEditor.NavigateXmlFile(50110))
                {
                    result = (NodeSettings)PaneManagerContextEditor.SaveLine(1074727);
                }
                else if (value == IconConverterContextEditor.NavigateXmlFile(28164))
                {
                    result = (NodeSettings)PaneManagerContextEditor.SaveLine(1074731);
                }
                return result;
            }
            set
            {
                // Starts with the activeMessage text, so an enum value other than the three listed
                // is stored as activeMessage and read back through the NavigateXmlFile(28164)
                // comparison.
                string value2 = IconConverterContextEditor.NavigateXmlFile(28164);
                switch (value)
                {
                    case NodeSettings.activeMessage:
                        value2 = IconConverterContextEditor.NavigateXmlFile(28164);
                        break;
                    case NodeSettings.managerInitialized:
                        value2 = IconConverterContextEditor.NavigateXmlFile(50101);
                        break;
                    case NodeSettings.lineAvailable:
                        value2 = IconConverterContextEditor.NavigateXmlFile(50110);
                        break;
                }
                this.AttachCommand[SelectionLoader.nameCount] = new DriveLoader(value2);
            }
        }

        public PackageSerializer EditBuilder
        {
            get
            {
                // Three-byte value under timerDisposed, gated on OpenQueue equal to
                // SaveLine(1074735) and decoded like RemoveProcess with its own constants.
                PackageSerializer result = null;
                SolutionList solutionList = this.AttachCommand[SelectionLoader.timerDisposed] as SolutionList;
                if (solutionList != null && solutionList.OpenQueue == PaneManagerContextEditor.SaveLine(1074735))
                {
                    double[] array = solutionList.SavePage();
                    result = new PackageSerializer((byte)(PaneManagerContextEditor.AttachDrive(1074743) * array[PaneManagerContextEditor.SaveLine(1074751)] + PaneManagerContextEditor.AttachDrive(1074755)), (byte)(PaneManagerContextEditor.AttachDrive(1074763) * array[PaneManagerContextEditor.SaveLine(1074771)] + PaneManagerContextEditor.AttachDrive(1074775)), (byte)(PaneManagerContextEditor.AttachDrive(1074783) * array[PaneManagerContextEditor.SaveLine(1074791)] + PaneManagerContextEditor.AttachDrive(1074795)));
                }
                return result;
            }
            set
            {
                this.AttachCommand[SelectionLoader.timerDisposed] = ((value != null) ? new SolutionList(value.FreeView) : null);
            }
        }

        public double FreeView
        {
            get
            {
                double result = PaneManagerContextEditor.AttachDrive(1074803);
                Component component = this.AttachCommand[SelectionLoader.firstCancel] as Component;
                if (component != null)
                {
                    result = component.AddMethod;
                }
                return result;
            }
            set
            {
                // Values below AttachDrive(1074811) are replaced with AttachDrive(1074819) and
                // still stored as a number. This differs from the setters that write a text
                // marker. NaN fails the test and passes through unchanged.
                if (value < PaneManagerContextEditor.AttachDrive(1074811))
                {
                    value = PaneManagerContextEditor.AttachDrive(1074819);
                }
                this.AttachCommand[SelectionLoader.firstCancel] = new Component(value);
            }
        }

        /// <summary>
        /// Text-kept DomainScope under containerToken, with fallback SaveLine(1074827).
        /// </summary>
        public DomainScope RemoveGroup
        {
            get
            {
                return VectorAttribute.ExitAssistant<DomainScope>(this.AttachCommand.CleanPackage(SelectionLoader.containerToken, ""), (DomainScope)PaneManagerContextEditor.SaveLine(1074827));
            }
            set
            {
                this.AttachCommand[SelectionLoader.containerToken] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());
            }
        }

        /// <summary>
        /// Text-kept AssemblyTable under syncObject, with fallback SaveLine(1074831).
        /// </summary>
        public AssemblyTable ShowConnection
        {
            get
            {
                return VectorAttribute.ExitAssistant<AssemblyTable>(this.AttachCommand.CleanPackage(SelectionLoader.syncObject, ""), (AssemblyTable)PaneManagerContextEditor.SaveLine(1074831));
            }
            set
            {
                this.AttachCommand[SelectionLoader.syncObject] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());
            }
        }

        /// <summary>
        /// Text-kept TemplateStream under managerSet, with fallback SaveLine(1074835).
        /// </summary>
        public TemplateStream SelectProcess
        {
            get
            {
                return VectorAttribute.ExitAssistant<TemplateStream>(this.AttachCommand.CleanPackage(SelectionLoader.managerSet, ""), (TemplateStream)PaneManagerContextEditor.SaveLine(1074835));
            }
            set
            {
                this.AttachCommand[SelectionLoader.managerSet] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());
            }
        }

        public int DetachVector
        {
            get
            {
                int result = PaneManagerContextEditor.SaveLine(1074839);
                Component component = this.AttachCommand[SelectionLoader.lastNames] as Component;
                if (component != null)
                {
                    result = (int)component.AddMethod;
                }
                return result;
            }
            set
            {
                // Below SaveLine(1074843), the entry becomes the NavigateXmlFile(50090) text, and
                // the getter then returns SaveLine(1074839).
                if (value < PaneManagerContextEditor.SaveLine(1074843))
                {
                    this.AttachCommand[SelectionLoader.lastNames] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(50090));
                    return;
                }
                this.AttachCommand[SelectionLoader.lastNames] = new Component(Convert.ToDouble(value));
            }
        }

        public int BuildBitmap
        {
            get
            {
                int result = PaneManagerContextEditor.SaveLine(1074847);
                Component component = this.AttachCommand[SelectionLoader.generatorInitialized] as Component;
                if (component != null)
                {
                    result = (int)component.AddMethod;
                }
                return result;
            }
            set
            {
                AddinHelper addinHelper = this.AttachCommand;
                DriveLoader key = SelectionLoader.generatorInitialized;
                Component value2;
                // Below SaveLine(1074851), the key is cleared with null rather than given a text
                // marker. Either way, the getter then returns SaveLine(1074847).
                if (value < PaneManagerContextEditor.SaveLine(1074851))
                {
                    value2 = null;
                }
                else
                {
                    value2 = new Component(Convert.ToDouble(value));
                }
                addinHelper[key] = value2;
            }
        }

        /// <summary>
        /// Plain numeric entry under propStoreEnabled, defaulting to AttachDrive(1074855).
        /// </summary>
        public double CloneMenuItem
        {
            get
            {
                double result = PaneManagerContextEditor.AttachDrive(1074855);
                Component component = this.AttachCommand[SelectionLoader.propStoreEnabled] as Component;
                if (component != null)
                {
                    result = component.AddMethod;
                }
                return result;
            }
            set
            {
                this.AttachCommand[SelectionLoader.propStoreEnabled] = new Component(value);
            }
        }

        public double[] DetachRegistry
        {
            get
            {
                double[] result = null;
                Component component = this.AttachCommand[SelectionLoader.generatorMap] as Component;
                // A lone number stored as a Component is widened into a new array. Its length
                // comes from SaveLine(1074863) and its filled slot from SaveLine(1074867), and any
                // other slots keep the default 0.0.
                if (component != null)
                {
                    double[] array = new double[PaneManagerContextEditor.SaveLine(1074863)];
                    array[PaneManagerContextEditor.SaveLine(1074867)] = component.AddMethod;
                    result = array;
                }
                else
                {
                    // When the entry is not a Component, a SolutionList supplies the array through
                    // SavePage. Any other entry, or none, gives null.
                    SolutionList solutionList = this.AttachCommand[SelectionLoader.generatorMap] as SolutionList;
                    if (solutionList != null)
                    {
                        result = solutionList.SavePage();
                    }
                }
                return result;
            }
            set
            {
                // Null and an array whose length equals SaveLine(1074871) both clear the key, so
                // the getter returns null afterwards.
                if (value == null || value.Length == PaneManagerContextEditor.SaveLine(1074871))
                {
                    this.AttachCommand[SelectionLoader.generatorMap] = null;
                    return;
                }
                // An array whose length equals SaveLine(1074879) is reduced to its element at
                // SaveLine(1074883) and stored as a Component. The getter's first branch expands
                // that shape back into an array.
                if (value.Length == PaneManagerContextEditor.SaveLine(1074879))
                {
                    this.AttachCommand[SelectionLoader.generatorMap] = new Component(value[PaneManagerContextEditor.SaveLine(1074883)]);
                    return;
                }
                // Every other length is kept as a SolutionList, which the getter returns through
                // SavePage.
                this.AttachCommand[SelectionLoader.generatorMap] = new SolutionList(value);
            }
        }
    }
}
