/*
 * Typed access to one keyed FormSet store held in logID, plus ActivityDesigner, a plain holder of
 * ten flags that never touches the store. The bool getters pass a TextFileConverter key to
 * ViewRegistry, and the three text-backed getters read a string through EditStub and map it to a
 * value. The setters wrap the value in a store object and write it under a TextFileConverter key:
 * StreamTable for bools, ImageLayout for prefixed text, WindowInfo for int arrays and StoreStack
 * for an int. Every property works on the same FormSet, which CloneDialog also returns, so a
 * direct write to it changes what the properties read.
 */
using System;

namespace MivaFen.Inspector
{
    public class MemoryScope
    {
        /// <summary>
        /// Assigned only in the constructors, so every read and write of one scope goes to the same
        /// FormSet.
        /// </summary>
        private FormSet logID;

        /// <summary>
        /// Builds the scope over a newly created FormSet rather than one supplied by a caller.
        /// </summary>
        public MemoryScope()
            : this(new FormSet())
        {

        }

        /// <summary>
        /// Lets internal code wrap an existing FormSet, so several scopes can share the same
        /// entries; the argument is stored as given, with no null check.
        /// </summary>
        internal MemoryScope(FormSet logID)
        {
            this.logID = logID;
        }

        /// <summary>
        /// Returns the backing FormSet itself, not a copy.
        /// </summary>
        public FormSet CloneDialog
        {
            get { return logID; }
        }

        /// <summary>
        /// Every bool property follows this pattern: the getter passes its key and a bool made from
        /// a ReplaceFile constant (nonzero means true) to ViewRegistry, and the setter always
        /// stores a new StreamTable, so setting a bool never removes the entry.
        /// </summary>
        public bool ReplaceFile
        {
            get
            {
                return logID.ViewRegistry(TextFileConverter.windowDisposed, ConfigSetDomainLoader.ReplaceFile(3728) != 0);
            }

            set
            {
                logID[TextFileConverter.windowDisposed] = new StreamTable(value);
            }
        }

        public bool UnregisterDirectory
        {
            get
            {
                return logID.ViewRegistry(TextFileConverter.timerSet, ConfigSetDomainLoader.ReplaceFile(3732) != 0);
            }

            set
            {
                logID[TextFileConverter.timerSet] = new StreamTable(value);
            }
        }

        public bool JoinControl
        {
            get
            {
                return logID.ViewRegistry(TextFileConverter.activeKeywords, ConfigSetDomainLoader.ReplaceFile(3736) != 0);
            }

            set
            {
                logID[TextFileConverter.activeKeywords] = new StreamTable(value);
            }
        }

        public bool DetachDirectory
        {
            get
            {
                return logID.ViewRegistry(TextFileConverter.uriSet, ConfigSetDomainLoader.ReplaceFile(3740) != 0);
            }

            set
            {
                logID[TextFileConverter.uriSet] = new StreamTable(value);
            }
        }

        public bool ClearFile
        {
            get
            {
                return logID.ViewRegistry(TextFileConverter.rootHandler, ConfigSetDomainLoader.ReplaceFile(3744) != 0);
            }

            set
            {
                logID[TextFileConverter.rootHandler] = new StreamTable(value);
            }
        }

        public bool CopyDeployment
        {
            get
            {
                return logID.ViewRegistry(TextFileConverter.keywordsID, ConfigSetDomainLoader.ReplaceFile(3748) != 0);
            }

            set
            {
                logID[TextFileConverter.keywordsID] = new StreamTable(value);
            }
        }

        /// <summary>
        /// Maps stored text to a ToolbarFactory: the text under activeFilter is compared with six
        /// CloneDialog strings in order, and the first match picks the value; text matching none
        /// keeps the ReplaceFile(3752) value.
        /// </summary>
        public ToolbarFactory DisableAction
        {
            get
            {
                ToolbarFactory result = (ToolbarFactory)ConfigSetDomainLoader.ReplaceFile(3752);
                // The second argument is the same string the first branch tests, so if EditStub
                // hands it back, the result is the ReplaceFile(3756) value.
                string name = logID.EditStub(TextFileConverter.activeFilter, TextFileTokenDomainLoader.CloneDialog(3288));
                // C# string == compares ordinally and case-sensitively, so stored text must match
                // a constant exactly to be recognised.
                if (name == TextFileTokenDomainLoader.CloneDialog(3288))
                {
                    result = (ToolbarFactory)ConfigSetDomainLoader.ReplaceFile(3756);
                }
                else if (name == TextFileTokenDomainLoader.CloneDialog(3305))
                {
                    result = (ToolbarFactory)ConfigSetDomainLoader.ReplaceFile(3760);
                }
                else if (name == TextFileTokenDomainLoader.CloneDialog(3330))
                {
                    result = (ToolbarFactory)ConfigSetDomainLoader.ReplaceFile(3764);
                }
                else if (name == TextFileTokenDomainLoader.CloneDialog(3351))
                {
                    result = (ToolbarFactory)ConfigSetDomainLoader.ReplaceFile(3768);
                }
                else if (name == TextFileTokenDomainLoader.CloneDialog(3374))
                {
                    result = (ToolbarFactory)ConfigSetDomainLoader.ReplaceFile(3772);
                }
                else if (name == TextFileTokenDomainLoader.CloneDialog(3387))
                {
                    result = (ToolbarFactory)ConfigSetDomainLoader.ReplaceFile(3776);
                }

                return result;
            }

            set
            {
                // The setter runs the getter first and turns "already equal" into 1 or 0; it
                // writes only when that number equals the ReplaceFile(3780) constant. The stored
                // text is the CloneDialog(1671) prefix followed by value.ToString().
                if ((DisableAction == value ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(3780))
                {
                    logID[TextFileConverter.activeFilter] = new ImageLayout(TextFileTokenDomainLoader.CloneDialog(1671) + value.ToString());
                }
            }
        }

        /// <summary>
        /// Same scheme as DisableAction over the parentTimer key, with two recognised strings; the
        /// string passed to EditStub is the one the first branch tests.
        /// </summary>
        public OutlineInfo RegisterResource
        {
            get
            {
                OutlineInfo result = (OutlineInfo)ConfigSetDomainLoader.ReplaceFile(3784);
                string name = logID.EditStub(TextFileConverter.parentTimer, TextFileTokenDomainLoader.CloneDialog(3418));
                if (name == TextFileTokenDomainLoader.CloneDialog(3418))
                {
                    result = (OutlineInfo)ConfigSetDomainLoader.ReplaceFile(3788);
                }
                else if (name == TextFileTokenDomainLoader.CloneDialog(3441))
                {
                    result = (OutlineInfo)ConfigSetDomainLoader.ReplaceFile(3792);
                }

                return result;
            }

            set
            {
                if ((RegisterResource == value ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(3796))
                {
                    logID[TextFileConverter.parentTimer] = new ImageLayout(TextFileTokenDomainLoader.CloneDialog(1671) + value.ToString());
                }
            }
        }

        /// <summary>
        /// Same scheme over addressHandle, with four recognised strings.
        /// </summary>
        public PageStack UnregisterComponent
        {
            get
            {
                PageStack result = (PageStack)ConfigSetDomainLoader.ReplaceFile(3800);
                string name = logID.EditStub(TextFileConverter.addressHandle, TextFileTokenDomainLoader.CloneDialog(3441));
                if (name == TextFileTokenDomainLoader.CloneDialog(3441))
                {
                    result = (PageStack)ConfigSetDomainLoader.ReplaceFile(3804);
                }
                else if (name == TextFileTokenDomainLoader.CloneDialog(3452))
                {
                    result = (PageStack)ConfigSetDomainLoader.ReplaceFile(3808);
                }
                else if (name == TextFileTokenDomainLoader.CloneDialog(3469))
                {
                    result = (PageStack)ConfigSetDomainLoader.ReplaceFile(3812);
                }
                else if (name == TextFileTokenDomainLoader.CloneDialog(3508))
                {
                    result = (PageStack)ConfigSetDomainLoader.ReplaceFile(3816);
                }

                return result;
            }

            set
            {
                if ((UnregisterComponent == value ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(3820))
                {
                    // The one value cast from ReplaceFile(3824) clears the entry by writing null;
                    // any other value is stored as prefixed text.
                    if (value == (PageStack)ConfigSetDomainLoader.ReplaceFile(3824))
                    {
                        logID[TextFileConverter.addressHandle] = null;
                    }
                    else
                    {
                        logID[TextFileConverter.addressHandle] = new ImageLayout(TextFileTokenDomainLoader.CloneDialog(1671) + value.ToString());
                    }
                }
            }
        }

        public bool DisconnectConnection
        {
            get
            {
                return logID.ViewRegistry(TextFileConverter.activeCaption, ConfigSetDomainLoader.ReplaceFile(3828) != 0);
            }

            set
            {
                logID[TextFileConverter.activeCaption] = new StreamTable(value);
            }
        }

        public int[] ToggleNetwork
        {
            get
            {
                int[] result = null;
                // The as cast yields null when the indexer returns null or an object that is not a
                // WindowInfo, and the getter then returns null instead of throwing.
                WindowInfo info = logID[TextFileConverter.sessionDisposed] as WindowInfo;
                if (info != null)
                {
                    result = info.TestControl();
                }

                return result;
            }

            set
            {
                // Null removes the entry rather than storing an empty WindowInfo.
                if (value == null)
                {
                    logID[TextFileConverter.sessionDisposed] = null;
                }
                else
                {
                    // An array whose length, divided by ReplaceFile(3832), leaves the remainder
                    // ReplaceFile(3836) throws ArgumentException before anything is written, so
                    // the old entry stays in place.
                    if (value.Length % ConfigSetDomainLoader.ReplaceFile(3832) == ConfigSetDomainLoader.ReplaceFile(3836))
                    {
                        throw new System.ArgumentException(TextFileTokenDomainLoader.CloneDialog(3549));
                    }

                    logID[TextFileConverter.sessionDisposed] = new WindowInfo(value);
                }
            }
        }

        public int PrintActivity
        {
            get
            {
                // The getter reads through ViewProcess with the string key CloneDialog(3666) and
                // ReplaceFile(3840) as its second argument, while the setter writes a StoreStack
                // under TextFileConverter.parentPath.
                return logID.ViewProcess(TextFileTokenDomainLoader.CloneDialog(3666), ConfigSetDomainLoader.ReplaceFile(3840));
            }

            set
            {
                logID[TextFileConverter.parentPath] = new StoreStack(value);
            }
        }
    }

    /// <summary>
    /// Each property reads and writes exactly one of the ten fields, with no checks or side
    /// effects.
    /// </summary>
    public class ActivityDesigner
    {
        private bool logID;
        private bool firstContainer;
        private bool nodeInstance;
        private bool valuesID;
        private bool windowList;
        private bool idCache;
        private bool lineEnabled;
        private bool variableLength;
        private bool lastFilter;
        private bool logMap;

        /// <summary>
        /// Sets only lastFilter, logMap and logID from ReplaceFile constants (nonzero is true); the
        /// other seven fields keep the bool default, false.
        /// </summary>
        public ActivityDesigner()
        {
            lastFilter = ConfigSetDomainLoader.ReplaceFile(4168) != 0;
            logMap = ConfigSetDomainLoader.ReplaceFile(4172) != 0;
            logID = ConfigSetDomainLoader.ReplaceFile(4176) != 0;
        }

        /// <summary>
        /// Gives all ten fields the same value, so passing true turns on every flag; the parameter
        /// shadows the logID field, hence this.logID in the last assignment.
        /// </summary>
        internal ActivityDesigner(bool logID)
        {
            lineEnabled = logID;
            windowList = logID;
            idCache = logID;
            variableLength = logID;
            valuesID = logID;
            logMap = logID;
            lastFilter = logID;
            nodeInstance = logID;
            firstContainer = logID;
            this.logID = logID;
        }

        public bool UnregisterComponent
        {
            get
            {
                return logID;
            }

            set
            {
                logID = value;
            }
        }

        public bool DisconnectConnection
        {
            get
            {
                return firstContainer;
            }

            set
            {
                firstContainer = value;
            }
        }

        public bool ToggleNetwork
        {
            get
            {
                return nodeInstance;
            }

            set
            {
                nodeInstance = value;
            }
        }

        public bool PrintActivity
        {
            get
            {
                return valuesID;
            }

            set
            {
                valuesID = value;
            }
        }

        public bool UnregisterQueue
        {
            get
            {
                return windowList;
            }

            set
            {
                windowList = value;
            }
        }

        public bool LoadDialog
        {
            get
            {
                return idCache;
            }

            set
            {
                idCache = value;
            }
        }

        public bool BuildImage
        {
            get
            {
                return lineEnabled;
            }

            set
            {
                lineEnabled = value;
            }
        }

        public bool ReduceReference
        {
            get
            {
                return variableLength;
            }

            set
            {
                variableLength = value;
            }
        }

        internal bool QuoteFile
        {
            get
            {
                return lastFilter;
            }
            set
            {
                lastFilter = value;
            }
        }

        internal bool IncreaseResource
        {
            get
            {
                return logMap;
            }
            set
            {
                logMap = value;
            }
        }
    }
}
