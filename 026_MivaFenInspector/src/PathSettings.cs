/*
 * Presents a record stored in an AddinHelper tree, with a name, a three-part value, a numeric mode
 * kept in 1 to 3, a sign-encoded flag and two alternative sub-objects. The internal constructor
 * rebuilds the LineLayout from the namePosition entry and chooses a DockingPaneAttribute
 * implementation from the type of the rootWrapper entry. Setting either of these later clears the
 * other, both in the tree and in its field. RemoveProcess links another PathSettings by writing
 * that object's tree under urlSet.
 */
namespace MivaFen.Inspector
{
    public class PathSettings
    {
        AddinHelper _tree;
        PathSettings _mirrorSettings;
        CommandToken _changed;
        LineLayout _gutterOptions;
        DockingPaneAttribute _margins;


        public PathSettings()
            : this(new AspectStack())
        {
            // Stored under the same key that the CopyLine setter writes.
            _tree[SelectionLoader.generatorPosition] = new Component(Constants.Invocations.CreateName);
        }

        internal PathSettings(AddinHelper parent)
        {
            // The CommandToken is created before anything else and never reassigned, so
            // DisposeMethod is never null.
            _changed = new CommandToken(this);

            _tree = parent;

            if (_tree[SelectionLoader.namePosition] != null)
            {
                _gutterOptions = LineLayout.AttachNetwork(_tree[SelectionLoader.namePosition] as AddinHelper);
            }
            
            if (_tree[SelectionLoader.rootWrapper] != null)
            {
                SolutionList propTree = _tree[SelectionLoader.rootWrapper] as SolutionList;

                if (propTree != null)
                {
                    // A list whose first item is a Component becomes a MethodConverter; any other
                    // list becomes a TreeNodeDesigner.
                    if (propTree[0] is Component)
                    {
                        _margins = new MethodConverter(propTree);
                    }
                    else
                    {
                        _margins = new TreeNodeDesigner(propTree);
                    }
                }
                else
                {
                    // A single BuilderResolver and a DriveLoader both end up as a ComponentEditor
                    // holding a BuilderResolver; other entry types leave _margins null.
                    BuilderResolver documentation = _tree[SelectionLoader.rootWrapper] as BuilderResolver;

                    if (documentation != null)
                    {
                        _margins = new ComponentEditor();
                        (_margins as ComponentEditor).ExitAssistant = documentation;
                    }
                    else
                    {
                        DriveLoader list = _tree[SelectionLoader.rootWrapper] as DriveLoader;

                        if (list != null)
                        {
                            _margins = new ComponentEditor();
                            (_margins as ComponentEditor).ExitAssistant = new BuilderResolver(list.AddMethod);
                        }
                    }
                }
            }
        }    

        internal AddinHelper AttachDrive
        {
            get => _tree;
            set => _tree = value;
        }

        public AddinHelper ToggleDatabase => _tree;

        public string EditConfig
        {
            get => _tree.CleanPackage(Constants.Strings.White, null);
            set
            {
                if (value == null)
                {
                    _tree[SelectionLoader.nextName] = null;
                }
                else
                {
                    _tree[SelectionLoader.nextName] = new BuilderResolver(value);
                }
            }
        }

        public PathSettings RemoveProcess
        {
            get => _mirrorSettings;
            internal set
            {
                // The tree is written only when the reference actually changes.
                if (value != _mirrorSettings)
                {
                    _mirrorSettings = value;

                    if (_mirrorSettings != null)
                    {
                        _tree[SelectionLoader.urlSet] = _mirrorSettings.AttachDrive;
                    }
                    else
                    {
                        _tree[SelectionLoader.urlSet] = null;
                    }
                }
            }
        }

        public CommandToken DisposeMethod => _changed;

        public PackageSerializer ExitAssistant
        {
            get
            {
                SolutionList color = _tree[SelectionLoader.valuesSet] as SolutionList;

                // Only a three-element list is read; each part is scaled by 255 and rounded to the
                // nearest value, so 0.5 gives 255 * 0.5 + 0.5 = 128. Anything else reads as (0, 0,
                // 0).
                if (color != null && color.OpenQueue == 3)
                {
                    double[] colorInfo = color.SavePage();
                    return new PackageSerializer((byte)(255 * colorInfo[0] + 0.5), (byte)(255 * colorInfo[1] + 0.5), (byte)(255 * colorInfo[2] + 0.5));
                }
                else
                {
                    return new PackageSerializer(0, 0, 0);
                }
            }
            set
            {
                if (value != null)
                {
                    // A null value stores null under the key rather than a zero triple.
                    _tree[SelectionLoader.valuesSet] = new SolutionList(value.FreeView);
                }
                else
                {
                    _tree[SelectionLoader.valuesSet] = null;
                }
            }      
        }     

        public ToolbarProvider EditSymbol
        {
            get
            {
                // Defaults to 1 when absent, and stored values above 3 also read as 1.
                int propInt = _tree.AttachConnection(Constants.Strings.Ways, 1);

                if (propInt > 3)
                {
                    propInt = 1;
                }

                return (ToolbarProvider)propInt;
            }
            set 
            {
                // Compares with the current reading, so writing the value already shown does
                // nothing; out-of-range values such as 0 or 7 are stored as 1.
                if (value != EditSymbol)
                {
                    int propValue = (int)value;
                    if (propValue < 1 || propValue > 3)
                    {
                        propValue = 1;
                    }

                    _tree[SelectionLoader.uriCache] = new Component((double)propValue);
                }
            }
        }     

        public LineLayout AttachNetwork
        {
            get => _gutterOptions;
            set
            {
                if (_gutterOptions != value)
                {
                    _gutterOptions = value;

                    if (_gutterOptions == null)
                    {
                        _tree[SelectionLoader.namePosition] = null;
                    }
                    else
                    {
                        // Setting a layout drops the margins entry and field so only one of the
                        // two is held; setting null clears only the layout.
                        _tree[SelectionLoader.namePosition] = _gutterOptions.ExitAssistant;
                        _tree[SelectionLoader.rootWrapper] = null;
                        _margins = null;
                    }
                }
            }
        }

        public DockingPaneAttribute ReduceDialog
        {
            get => _margins;
            set
            {
                if (_margins != value)
                {
                    _margins = value;

                    if (_margins == null)
                    {
                        _tree[SelectionLoader.rootWrapper] = null;
                    }
                    else
                    {
                        // A ComponentEditor contributes its wrapped BuilderResolver; other
                        // implementations supply their EditConfig value.
                        ComponentEditor composite = value as ComponentEditor;

                        if (composite != null)
                        {
                            _tree[SelectionLoader.rootWrapper] = composite.ExitAssistant;
                        }
                        else
                        {
                            _tree[SelectionLoader.rootWrapper] = _margins.EditConfig;
                        }
                        
                        _tree[SelectionLoader.namePosition] = null;
                        _gutterOptions = null;
                    }
                }
            }
        }

        public bool JoinEmulator
        {
            // The flag is encoded as the sign of CopyLine, so toggling negates it: 1 becomes -1
            // and the flag reads true. A stored 0 stays 0 when negated, so the flag cannot be set
            // while the value is 0.
            get => CopyLine < 0;
            set
            {
                if (value != JoinEmulator)
                {
                    CopyLine = -CopyLine;
                }
            }
        } 

        internal int CopyLine
        {
            // Reads default to 1; the setter skips the write when the value equals the current
            // reading.
            get => _tree.AttachConnection(Constants.Strings.SolutionDetermine, 1);
            set
            {
                if (value != CopyLine)
                {
                    _tree[SelectionLoader.generatorPosition] = new Component((double)value);
                }
            }
        }

        public override string ToString()
        {
            // May return null when no name is stored.
            return EditConfig;
        }
    }
}
