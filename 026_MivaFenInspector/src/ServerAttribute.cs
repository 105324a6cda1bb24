namespace MivaFen.Inspector
{
    using System;

    /// <summary>
    /// Per-item options over one dictionary. Instances are created by DiskService from entries in
    /// its array.
    /// </summary>
    public class ServerAttribute
    {
        private AddinHelper lineAvailable;
        public ServerAttribute()
        {
            lineAvailable              = new AspectStack();
            // Defaults: a width of 4.0 and the flag under parentOptions set to true.
            lineAvailable[MivaFen.Inspector.SelectionLoader.messageHandle] = new Component((double) 4.0);
            lineAvailable[MivaFen.Inspector.SelectionLoader.parentOptions] = new StubResolver(true);
        }

        internal ServerAttribute(AddinHelper lineAvailable)
        {
            this.lineAvailable = lineAvailable;
        }

        internal AddinHelper NavigateXmlFile
        {
            get { return lineAvailable;  }
            set { lineAvailable = value; }
        }

        public double[] SaveLine
        {
            get
            {
                double[] numArray = null;
                SolutionList list = lineAvailable[MivaFen.Inspector.SelectionLoader.valuesSet] as SolutionList;
                if (list != null)
                {
                    numArray = list.SavePage();
                }
                return numArray;
            }
            set
            {
                if (value != null)
                {
                    // Requires exactly four numbers, and any other length throws. Null removes the
                    // entry.
                    if (value.Length != 4)
                    {
                        throw new System.ArgumentOutOfRangeException(MivaFen.Inspector.SelectionLoader.optionsConfig.AddMethod, MivaFen.Inspector.SelectionLoader.splitOptions.AddMethod);
                    }
                    SolutionList list = new SolutionList(value);
                    lineAvailable[MivaFen.Inspector.SelectionLoader.valuesSet] = list;
                }
                else
                {
                    lineAvailable[MivaFen.Inspector.SelectionLoader.valuesSet] = null;
                }
            }
        }

        public object[] RebuildAddin
        {
            get
            {
                object[] objArray = null;
                SolutionList list = lineAvailable[MivaFen.Inspector.SelectionLoader.previousPath] as SolutionList;
                if (list != null)
                {
                    // One slot per list entry. WindowTree entries come back as null, so nulls
                    // survive a set followed by a get.
                    objArray = new object[list.OpenQueue];
                    for (int i = 0; i < objArray.Length; i++)
                    {
                        WindowTree tree = list.PublishPane(i) as WindowTree;
                        if (tree != null)
                        {
                            objArray[i] = null;
                        }
                        else
                        {
                            objArray[i] = list.BatchBuildNetwork(i);
                        }
                    }
                }
                return objArray;
            }
            set
            {
                if (value != null)
                {
                    // Requires exactly six elements. A null element is stored as a WindowTree
                    // placeholder.
                    if (value.Length != 6)
                    {
                        throw new System.ArgumentOutOfRangeException(MivaFen.Inspector.SelectionLoader.validHandle.AddMethod, MivaFen.Inspector.SelectionLoader.optionsOwner.AddMethod);
                    }
                    SolutionList list = new SolutionList();
                    for (int i = 0; i < value.Length; i++)
                    {
                        if (value[i] == null)
                        {
                            list.ExtractOutline(new WindowTree());
                        }
                        else
                        {
                            // Unboxing cast, so each element must be a boxed double. A boxed int
                            // throws InvalidCastException.
                            list.ExtractOutline(new Component((double) value[i]));
                        }
                    }
                    lineAvailable[MivaFen.Inspector.SelectionLoader.previousPath] = list;
                }
                else
                {
                    lineAvailable[MivaFen.Inspector.SelectionLoader.previousPath] = null;
                }
            }
        }

        public double ReplaceComponent
        {
            get
            {
                return lineAvailable.UnregisterWindow("def", 2.0);
            }
            set
            {
                // Clamped to the range 0 to 100, so -1 stores 0 and 150 stores 100.
                if (value < 0.0)
                {
                    value = 0.0;
                }
                if (value > 100.0)
                {
                    value = 100.0;
                }
                lineAvailable[MivaFen.Inspector.SelectionLoader.messageHandle] = new Component(value);
            }
        }

        public PackageSerializer AttachDrive
        {
            get
            {
                PackageSerializer frame = null;
                SolutionList list = lineAvailable[MivaFen.Inspector.SelectionLoader.userDataMap] as SolutionList;
                // Expects three entries. Any other count yields null.
                if ((list != null) && (list.OpenQueue == 3))
                {
                    byte paddingPosition = (byte) ((byte) (((double) list.BatchBuildNetwork(0)) * 255.0));
                    byte paddingClient   = (byte) ((byte) (((double) list.BatchBuildNetwork(1)) * 255.0));
                    byte paddingRegion   = (byte) ((byte) (((double) list.BatchBuildNetwork(2)) * 255.0));
                    frame = new PackageSerializer(paddingPosition, paddingClient, paddingRegion);
                }
                return frame;
            }
            set
            {
                if (value != null)
                {
                    SolutionList list = new SolutionList();
                    // The first entry is the currentClient name, followed by three channel
                    // fractions.
                    list.ExtractOutline(new DriveLoader(MivaFen.Inspector.SelectionLoader.currentClient.AddMethod));
                    list.ExtractOutline(new Component(value.LoadEditor    / 255.0));
                    list.ExtractOutline(new Component(value.ShowConnection / 255.0));
                    list.ExtractOutline(new Component(value.CloneMenuItem  / 255.0));
                    lineAvailable[MivaFen.Inspector.SelectionLoader.userDataMap] = list;
                }
                else
                {
                    lineAvailable[MivaFen.Inspector.SelectionLoader.userDataMap] = null;
                }
            }
        }

        public bool ToggleDatabase
        {
            get
            {
                // A missing flag reads as false.
                return lineAvailable.SaveMemory(MivaFen.Inspector.SelectionLoader.parentOptions, false);
            }
            set
            {
                lineAvailable[MivaFen.Inspector.SelectionLoader.parentOptions]    = new StubResolver(value);
            }
        }

        public PackageSerializer EditConfig
        {
            get
            {
                PackageSerializer frame = null;
                SolutionList list = lineAvailable[MivaFen.Inspector.SelectionLoader.wrapperMap] as SolutionList;
                if ((list != null) && (list.OpenQueue == 3))
                {
                    byte paddingPosition = (byte) ((byte) (((double) list.BatchBuildNetwork(0)) * 255.0));
                    byte paddingClient   = (byte) ((byte) (((double) list.BatchBuildNetwork(1)) * 255.0));
                    byte paddingRegion   = (byte) ((byte) (((double) list.BatchBuildNetwork(2)) * 255.0));
                    frame = new PackageSerializer(paddingPosition, paddingClient, paddingRegion);
                }
                return frame;
            }
            set
            {
                if (value != null)
                {
                    SolutionList list = new SolutionList();
                    list.ExtractOutline(new DriveLoader(MivaFen.Inspector.SelectionLoader.currentClient.AddMethod));
                    list.ExtractOutline(new Component(value.LoadEditor    / 255.0));
                    list.ExtractOutline(new Component(value.ShowConnection / 255.0));
                    list.ExtractOutline(new Component(value.CloneMenuItem  / 255.0));
                    lineAvailable[MivaFen.Inspector.SelectionLoader.wrapperMap] = list;
                }
                else
                {
                    lineAvailable[MivaFen.Inspector.SelectionLoader.wrapperMap] = null;
                }
            }
        }
    }
}
