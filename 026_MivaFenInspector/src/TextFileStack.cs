using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Contains TextFileDataCollection cache data.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TextFileStack
    {
        /// <summary>
        /// Prefix for names made by FormatTeltanex; set once in the constructor and shared by every
        /// picture name this instance issues.
        /// </summary>
        string m_protocolId;
        /// <summary>
        /// Suffix counter for picture names; FormatTeltanex advances it on every call and never
        /// reuses a value within this instance.
        /// </summary>
        int m_idCounter;
        /// <summary>
        /// Object data of this instance.
        /// </summary>
        protected AspectStack activeMessage;
        /// <summary>
        /// Link to another TextFileStack, set and read through ResolveImage only; nothing in this
        /// class follows it.
        /// </summary>
        TextFileStack m_table;

        /// <summary>
        /// Initializes a new instance of TextFileStack class.
        /// </summary>
        /// <param name="actualData">file, url or folder</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TextFileStack(AspectStack actualData)
        {
            // The registries below are stored inside this object, so every name and lookup is
            // scoped to it and its parent chain.
            this.activeMessage = actualData;

            // Both fields are set once here; later picture names depend on them staying fixed for
            // the lifetime of the instance.
            m_protocolId = VectorAttribute.DisposeMethod(PaneManagerContextEditor.SaveLine(4160));
            m_idCounter = PaneManagerContextEditor.SaveLine(4164);
        }

        /// <summary>
        /// Gets object data.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AspectStack ClearResource
        {
            get
            {
                return this.activeMessage;
            }
            set
            {
                this.activeMessage = value;
            }
        }

        /// <summary>
        /// Gets PdfTypeCollection data.
        /// </summary>
        internal TextFileStack ResolveImage
        {
            get
            {
                return this.m_table;
            }
            set
            {
                this.m_table = value;
            }
        }

        /// <summary>
        /// Gets TextFileDataID data.
        /// </summary>
        internal int SelectIcon
        {
            get
            {
                // This first value is always overwritten by the next line.
                int value = PaneManagerContextEditor.SaveLine(4032);
                value = this.activeMessage.AttachConnection(SelectionLoader.sessionSet, PaneManagerContextEditor.SaveLine(4036));
                // When the first key gives this result, the second key is used as a fallback, so
                // the first key takes precedence.
                if (value == PaneManagerContextEditor.SaveLine(4040))
                {
                    value = this.activeMessage.AttachConnection(SelectionLoader.firstSession, PaneManagerContextEditor.SaveLine(4044));
                }
                return value;
            }
        }

        /// <summary>
        /// Creates text var/state settings.
        /// </summary>
        internal virtual void DetachRegistry()
        {
        }

        /// <summary>
        /// Creates linked structures for localized objects.
        /// </summary>
        internal virtual void ResolveNetwork()
        {
        }

        /// <summary>
        /// Gets HelpString data containts specified TextFileUrlInspection instance.
        /// </summary>
        /// <param name="actualData"></param>
        /// <returns>Returns created object the specified TextFileStack text reference.</returns>
        internal string SaveDevice(AddinHelper actualData)
        {
            // The registry may sit on an ancestor; names created below then go into that shared
            // registry rather than this object.
            AddinHelper activeProgram = this.FreeActivator();
            if (activeProgram == null)
            {
                activeProgram = new AddinHelper();
                this.activeMessage[SelectionLoader.previousKeywords] = activeProgram;
            }
            // Each resource kind has its own sub-registry keyed under the shared registry, so
            // names of different kinds do not collide.
            AddinHelper ns = activeProgram[SelectionLoader.valuesCollection] as AddinHelper;
            if (ns == null)
            {
                ns = new AddinHelper();
                activeProgram[SelectionLoader.valuesCollection] = ns;
            }
            string result = "";
            // Match by value, so registering the same object twice returns the name it already has
            // instead of a new one.
            foreach (KeyValuePair<DriveLoader, OptionsConverter> pair in ns.EditView)
            {
                if (pair.Value == actualData)
                {
                    result = pair.Key.AddMethod;
                    break;
                }
            }
            // An empty result means the object was not found and needs a fresh name.
            if (result.Length == PaneManagerContextEditor.SaveLine(4048))
            {
                int Id = PaneManagerContextEditor.SaveLine(4052);
                result = string.Format(IconConverterContextEditor.NavigateXmlFile(13890), Id);
                // Increase the counter until the formatted name is free, so an existing entry is
                // never overwritten.
                while (ns[result] != null)
                {
                    Id += PaneManagerContextEditor.SaveLine(4056);
                    result = string.Format(IconConverterContextEditor.NavigateXmlFile(13890), Id);
                }
                ns[result] = actualData;
            }
            return result;
        }

        /// <summary>
        /// Gets HelpUrl data containts specified PdfImageOptions instance.
        /// </summary>
        /// <param name="actualData"></param>
        /// <returns>Returns created object the specified TextFileStack text reference.</returns>
        internal string ExtractStub(SolutionOptions actualData)
        {
            bool isRuntime;
            // For some ResolveNetwork values the object is not registered at all and its own
            // SaveAspect is returned as the name.
            if ((int)actualData.ResolveNetwork != PaneManagerContextEditor.SaveLine(4060) && (int)actualData.ResolveNetwork != PaneManagerContextEditor.SaveLine(4064))
            {
                isRuntime = (int)actualData.ResolveNetwork == PaneManagerContextEditor.SaveLine(4068);
            }
            else
            {
                isRuntime = PaneManagerContextEditor.SaveLine(4072) != 0;
            }
            if (isRuntime)
            {
                // This early return leaves the registry unchanged.
                return actualData.SaveAspect;
            }
            AddinHelper activeProgram = this.FreeActivator();
            if (activeProgram == null)
            {
                activeProgram = new AddinHelper();
                this.activeMessage[SelectionLoader.previousKeywords] = activeProgram;
            }
            AddinHelper ns = activeProgram[SelectionLoader.firstMessage] as AddinHelper;
            if (ns == null)
            {
                ns = new AddinHelper();
                activeProgram[SelectionLoader.firstMessage] = ns;
            }
            string result = "";
            foreach (KeyValuePair<DriveLoader, OptionsConverter> pair in ns.EditView)
            {
                // The match is on CloneMenuItem, not on actualData itself, so two options objects
                // sharing one CloneMenuItem get the same name.
                if (pair.Value == actualData.CloneMenuItem)
                {
                    result = pair.Key.AddMethod;
                    break;
                }
            }
            if (result.Length == PaneManagerContextEditor.SaveLine(4076))
            {
                int Id = PaneManagerContextEditor.SaveLine(4080);
                result = string.Format(IconConverterContextEditor.NavigateXmlFile(13903), Id);
                while (ns[result] != null)
                {
                    Id += PaneManagerContextEditor.SaveLine(4084);
                    result = string.Format(IconConverterContextEditor.NavigateXmlFile(13903), Id);
                }
                ns[result] = actualData.CloneMenuItem;
            }
            return result;
        }

        /// <summary>
        /// Gets HelpDocument data containts specified PdfPage instance.
        /// </summary>
        /// <param name="actualData"></param>
        /// <returns>Returns created object the specified TextFileStack text reference.</returns>
        internal string AttachCommand(ResourceSite actualData)
        {
            AddinHelper activeProgram = this.FreeActivator();
            if (activeProgram == null)
            {
                activeProgram = new AddinHelper();
                this.activeMessage[SelectionLoader.previousKeywords] = activeProgram;
            }
            AddinHelper ns = activeProgram[SelectionLoader.optionsInitialized] as AddinHelper;
            if (ns == null)
            {
                ns = new AddinHelper();
                activeProgram[SelectionLoader.optionsInitialized] = ns;
            }
            string result = "";
            foreach (KeyValuePair<DriveLoader, OptionsConverter> pair in ns.EditView)
            {
                // The match is on ViewPane, so pages are identified by that value rather than by
                // the ResourceSite instance.
                if (pair.Value == actualData.ViewPane)
                {
                    result = pair.Key.AddMethod;
                    break;
                }
            }
            if (result.Length == PaneManagerContextEditor.SaveLine(4088))
            {
                int Id = PaneManagerContextEditor.SaveLine(4092);
                result = string.Format(IconConverterContextEditor.NavigateXmlFile(13916), Id);
                while (ns[result] != null)
                {
                    Id += PaneManagerContextEditor.SaveLine(4096);
                    result = string.Format(IconConverterContextEditor.NavigateXmlFile(13916), Id);
                }
                ns[result] = actualData.ViewPane;
            }
            return result;
        }

        /// <summary>
        /// Gets HelpPicture data containts specified PdfPicture instance.
        /// </summary>
        /// <param name="actualData"></param>
        /// <returns>Returns created object the specified TextFileStack text reference.</returns>
        internal string FormatTeltanex(ProcessSerializer actualData)
        {
            AddinHelper activeProgram = this.FreeActivator();
            if (activeProgram == null)
            {
                activeProgram = new AddinHelper();
                this.activeMessage[SelectionLoader.previousKeywords] = activeProgram;
            }
            AddinHelper ns = activeProgram[SelectionLoader.namesDisposed] as AddinHelper;
            if (ns == null)
            {
                ns = new AddinHelper();
                activeProgram[SelectionLoader.namesDisposed] = ns;
            }
            // Unlike the other methods, no lookup or collision check is made here; each call
            // returns a new name even for an object already registered.
            string result = IconConverterContextEditor.NavigateXmlFile(13927) + this.m_protocolId + this.m_idCounter.ToString();
            // Only NavigateXmlFile of the picture is stored under the name.
            ns[result] = actualData.NavigateXmlFile;
            // Advance after storing so the next call cannot produce the same name.
            this.m_idCounter += PaneManagerContextEditor.SaveLine(4100);
            return result;
        }

        /// <summary>
        /// Gets HelpView data containts specified PdfText instance.
        /// </summary>
        /// <param name="actualData"></param>
        /// <returns>Returns created object the specified TextFileStack text reference.</returns>
        internal string LoadCommand(MenuItemTree actualData)
        {
            AddinHelper activeProgram = this.FreeActivator();
            if (activeProgram == null)
            {
                activeProgram = new AddinHelper();
                this.activeMessage[SelectionLoader.previousKeywords] = activeProgram;
            }
            AddinHelper ns = activeProgram[SelectionLoader.versionHeader] as AddinHelper;
            if (ns == null)
            {
                ns = new AddinHelper();
                activeProgram[SelectionLoader.versionHeader] = ns;
            }
            string result = "";
            foreach (KeyValuePair<DriveLoader, OptionsConverter> pair in ns.EditView)
            {
                // The match is on RebuildAddin, the same member NavigateAssembly keys on.
                if (pair.Value == actualData.RebuildAddin)
                {
                    result = pair.Key.AddMethod;
                    break;
                }
            }
            if (result.Length == PaneManagerContextEditor.SaveLine(4104))
            {
                int Id = PaneManagerContextEditor.SaveLine(4108);
                result = string.Format(IconConverterContextEditor.NavigateXmlFile(13934), Id);
                while (ns[result] != null)
                {
                    Id += PaneManagerContextEditor.SaveLine(4112);
                    result = string.Format(IconConverterContextEditor.NavigateXmlFile(13934), Id);
                }
                ns[result] = actualData.RebuildAddin;
            }
            return result;
        }

        /// <summary>
        /// Gets HelpGraphics data containts specified PdfCanvas instance.
        /// </summary>
        /// <param name="actualData"></param>
        /// <returns>Returns created object the specified TextFileStack text reference.</returns>
        internal string IncreaseDockingPane(AspectCollection actualData)
        {
            AddinHelper activeProgram = this.FreeActivator();
            if (activeProgram == null)
            {
                activeProgram = new AddinHelper();
                this.activeMessage[SelectionLoader.previousKeywords] = activeProgram;
            }
            AddinHelper ns = activeProgram[SelectionLoader.firstPropStore] as AddinHelper;
            if (ns == null)
            {
                ns = new AddinHelper();
                activeProgram[SelectionLoader.firstPropStore] = ns;
            }
            string result = "";
            foreach (KeyValuePair<DriveLoader, OptionsConverter> pair in ns.EditView)
            {
                // The match is on PublishReference, so canvases sharing that value share one name.
                if (pair.Value == actualData.PublishReference)
                {
                    result = pair.Key.AddMethod;
                    break;
                }
            }
            if (result.Length == PaneManagerContextEditor.SaveLine(4116))
            {
                int Id = PaneManagerContextEditor.SaveLine(4120);
                result = string.Format(IconConverterContextEditor.NavigateXmlFile(13949), Id);
                while (ns[result] != null)
                {
                    Id += PaneManagerContextEditor.SaveLine(4124);
                    result = string.Format(IconConverterContextEditor.NavigateXmlFile(13949), Id);
                }
                ns[result] = actualData.PublishReference;
            }
            return result;
        }

        /// <summary>
        /// Gets HelpBookmark data containts specified AddinHelper instance.
        /// </summary>
        /// <param name="actualData"></param>
        /// <returns>Returns created object the specified TextFileStack text reference.</returns>
        internal string CheckAddin(AddinHelper actualData)
        {
            AddinHelper activeProgram = this.FreeActivator();
            if (activeProgram == null)
            {
                activeProgram = new AddinHelper();
                this.activeMessage[SelectionLoader.previousKeywords] = activeProgram;
            }
            // Bookmarks use the childTimer sub-registry, the same one NavigateAssembly uses, so
            // bookmark and group names come from one namespace.
            AddinHelper ns = activeProgram[SelectionLoader.childTimer] as AddinHelper;
            if (ns == null)
            {
                ns = new AddinHelper();
                activeProgram[SelectionLoader.childTimer] = ns;
            }
            string result = "";
            foreach (KeyValuePair<DriveLoader, OptionsConverter> pair in ns.EditView)
            {
                if (pair.Value == actualData)
                {
                    result = pair.Key.AddMethod;
                    break;
                }
            }
            if (result.Length == PaneManagerContextEditor.SaveLine(4128))
            {
                int Id = PaneManagerContextEditor.SaveLine(4132);
                result = string.Format(IconConverterContextEditor.NavigateXmlFile(13962), Id);
                while (ns[result] != null)
                {
                    Id += PaneManagerContextEditor.SaveLine(4136);
                    result = string.Format(IconConverterContextEditor.NavigateXmlFile(13962), Id);
                }
                ns[result] = actualData;
            }
            return result;
        }

        /// <summary>
        /// Gets HelpGroup data containts specified PdfGroup instance.
        /// </summary>
        /// <param name="actualData"></param>
        /// <returns>Returns created object the specified TextFileStack text reference.</returns>
        internal string NavigateAssembly(GroupAttribute actualData)
        {
            AddinHelper activeProgram = this.FreeActivator();
            if (activeProgram == null)
            {
                activeProgram = new AddinHelper();
                this.activeMessage[SelectionLoader.previousKeywords] = activeProgram;
            }
            // Shares the childTimer sub-registry with CheckAddin, so a group can receive a name
            // already checked against bookmarks.
            AddinHelper ns = activeProgram[SelectionLoader.childTimer] as AddinHelper;
            if (ns == null)
            {
                ns = new AddinHelper();
                activeProgram[SelectionLoader.childTimer] = ns;
            }
            string result = "";
            foreach (KeyValuePair<DriveLoader, OptionsConverter> pair in ns.EditView)
            {
                if (pair.Value == actualData.RebuildAddin)
                {
                    result = pair.Key.AddMethod;
                    break;
                }
            }
            if (result.Length == PaneManagerContextEditor.SaveLine(4140))
            {
                int Id = PaneManagerContextEditor.SaveLine(4144);
                result = string.Format(IconConverterContextEditor.NavigateXmlFile(13979), Id);
                while (ns[result] != null)
                {
                    Id += PaneManagerContextEditor.SaveLine(4148);
                    result = string.Format(IconConverterContextEditor.NavigateXmlFile(13979), Id);
                }
                ns[result] = actualData.RebuildAddin;
            }
            return result;
        }

        /// <summary>
        /// Gets element of PdfRoot instance.
        /// </summary>
        /// <param name="actualData">element name.</param>
        /// <returns></returns>
        internal virtual GroupAttribute ViewVector(string actualData)
        {
            // Base implementation finds nothing; derived classes supply the lookup.
            return null;
        }

        /// <summary>
        /// Gets storage for current HelpStack instance.
        /// </summary>
        /// <returns></returns>
        internal AddinHelper FreeActivator()
        {
            // Search starts on this object and then moves up through the urlSet parents.
            AddinHelper dictionary = this.activeMessage[SelectionLoader.previousKeywords] as AddinHelper;
            AddinHelper tmp = this.activeMessage;
            // Stops at the first object that holds a registry; returns null when the chain ends
            // without one.
            while (dictionary == null)
            {
                tmp = tmp[SelectionLoader.urlSet] as AddinHelper;
                if (tmp == null)
                {
                    break;
                }
                dictionary = tmp[SelectionLoader.previousKeywords] as AddinHelper;
            }
            return dictionary;
        }

        /// <summary>
        /// Gets element fromm PdfRoot instance.
        /// </summary>
        /// <param name="actualData">the instance of PdfRoot instance.</param>
        /// <param name="Id">element type.</param>
        /// <param name="Name">element name.</param>
        /// <returns></returns>
        internal static OptionsConverter ExtractTemplate(AddinHelper actualData, DriveLoader Id, DriveLoader Name)
        {
            OptionsConverter result = null;
            AddinHelper activeProgram = null;
            // Lookup rule: the nearest object holding a sub-registry of the given kind decides the
            // result, even when the name is absent there.
            AddinHelper dictionary = actualData[SelectionLoader.previousKeywords] as AddinHelper;
            AddinHelper tmp = actualData;
            // Each pass checks one level and moves to its parent only when that level has no
            // sub-registry of this kind.
            while (result == null)
            {
                if (dictionary != null)
                {
                    activeProgram = dictionary[Id] as AddinHelper;
                    if (activeProgram != null)
                    {
                        result = activeProgram[Name];
                    }
                }
                if (result == null)
                {
                    // A sub-registry of this kind existed at this level but lacked the name; outer
                    // levels are not searched, so nearer scopes hide outer ones.
                    if (activeProgram != null)
                    {
                        break;
                    }
                    dictionary = tmp[SelectionLoader.urlSet] as AddinHelper;
                    // A parent that points back to itself ends the walk, which prevents an endless
                    // loop; the missing-parent case is decided by the SaveLine check.
                    if (dictionary == null ? PaneManagerContextEditor.SaveLine(4152) != 0 : dictionary == tmp)
                    {
                        break;
                    }
                    // Move one level up and read that level's registry before the next pass.
                    tmp = dictionary;
                    dictionary = tmp[SelectionLoader.previousKeywords] as AddinHelper;
                }
            }
            return result;
        }

        /// <summary>
        /// Gets HelpStyle data containts specified PdfRoot instance.
        /// </summary>
        /// <param name="Name">style name.</param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AddinHelper OpenQueue(DriveLoader Name)
        {
            // Every lookup below goes through ExtractTemplate with the current object as the
            // starting scope, so names are resolved from the nearest scope outward.
            return TextFileStack.ExtractTemplate(this.activeMessage, SelectionLoader.namesDisposed, Name) as AddinHelper;
        }

        /// <summary>
        /// Gets PdfImageOptions data containts specified PdfRoot instance.
        /// </summary>
        /// <param name="Name">image name.</param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OptionsConverter TestOutline(DriveLoader Name)
        {
            // Returns the raw entry without a cast, so callers get whatever object was stored
            // under the name.
            return TextFileStack.ExtractTemplate(this.activeMessage, SelectionLoader.valuesCollection, Name);
        }

        /// <summary>
        /// Gets HelpAlternativeOptions data containts specified PdfRoot instance.
        /// </summary>
        /// <param name="Name">save options name.</param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AddinHelper ExtractOutline(DriveLoader Name)
        {
            return TextFileStack.ExtractTemplate(this.activeMessage, SelectionLoader.optionsInitialized, Name) as AddinHelper;
        }

        /// <summary>
        /// Gets PdfTextStyle data containts specified PdfRoot instance.
        /// </summary>
        /// <param name="Name">text style name.</param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OptionsConverter ExitImage(DriveLoader Name)
        {
            // Returns the raw entry without a cast, like TestOutline.
            return TextFileStack.ExtractTemplate(this.activeMessage, SelectionLoader.firstMessage, Name);
        }

        /// <summary>
        /// Gets PdfPage data containts specified PdfRoot instance.
        /// </summary>
        /// <param name="Name">page name.</param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AddinHelper AddAspect(DriveLoader Name)
        {
            return TextFileStack.ExtractTemplate(this.activeMessage, SelectionLoader.versionHeader, Name) as AddinHelper;
        }

        /// <summary>
        /// Gets PdfCanvas data containts specified PdfRoot instance.
        /// </summary>
        /// <param name="Name">canvas element name.</param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AddinHelper DeployNode(DriveLoader Name)
        {
            return TextFileStack.ExtractTemplate(this.activeMessage, SelectionLoader.firstPropStore, Name) as AddinHelper;
        }

        /// <summary>
        /// Gets AddinHelper data containts specified PdfRoot instance.
        /// </summary>
        /// <param name="name">bookmark name.</param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AddinHelper TestSelection(DriveLoader name)
        {
            // Reads the childTimer sub-registry, which also holds group entries.
            return TextFileStack.ExtractTemplate(this.activeMessage, SelectionLoader.childTimer, name) as AddinHelper;
        }

        /// <summary>
        /// Writes specified element into PdfRoot instance.
        /// </summary>
        /// <param name="level">element level.</param>
        /// <param name="data">element data.</param>
        public void QuoteWindow(int level, StreamService data)
        {
            // The level is checked before data so an out-of-range level is reported even when data
            // is also null.
            if (level < PaneManagerContextEditor.SaveLine(4156))
            {
                throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(13992));
            }
            if (data == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(14079));
            }
            // The list is created on first use and kept on this object, so later calls append to
            // the same list.
            SolutionList dataProvider = this.activeMessage[ViewTree.managerInitialized] as SolutionList;
            if (dataProvider == null)
            {
                dataProvider = new SolutionList();
                this.activeMessage[ViewTree.managerInitialized] = dataProvider;
            }
            // Each call appends two entries, the level as a number and then the data, so the list
            // holds alternating level and data items; both must stay in this order.
            dataProvider.ExtractOutline(new Component((double)level));
            dataProvider.ExtractOutline(data.ProcessMenu);
        }

        /// <summary>
        /// Creates value from HelpCells instance coordinates.
        /// </summary>
        /// <param name="Top">The y-coordinate of the upper-left corner of the result structure.</param>
        /// <param name="Left">The x-coordinate of the upper-left corner of the result structure.</param>
        /// <param name="Right">The x-coordinate of the lower-right corner of the result structure.</param>
        /// <param name="Bottom">The y-coordinate of the lower-right corner of the result structure.</param>
        /// <returns></returns>
        internal virtual double[] LoadReference(double Top, double Left, double Right, double Bottom)
        {
            return null;
        }
    }
}
