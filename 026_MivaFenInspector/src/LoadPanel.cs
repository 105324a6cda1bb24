/*
 * These types keep a string list mirrored into an OptionsConverter list, hold replaceable settings
 * objects, walk content-stream operators and format padded numbered labels. ImageProvider mirrors
 * each edit to its strings into the SolutionList it wraps. DirectoryList runs in one of two modes
 * chosen by RegisterProcess: it gathers optional content group names (descending into form objects
 * through child instances), or it copies stream bytes to its DirectoryContext while leaving out
 * each optional content group's marked-content span. MenuQueue builds zero-padded labels from a
 * start offset, a width and a prefix and suffix.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MivaFen.Graphics.Operators;
using MivaFen.Inspector.Properties;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Keeps the base string collection and the wrapped SolutionList index-aligned: each insert,
    /// set, remove or clear is applied to both.
    /// </summary>
    public class ImageProvider : System.Collections.ObjectModel.Collection<string>
    {
        private SolutionList items;

        public ImageProvider()
        {
            items = new SolutionList();
        }

        /// <summary>
        /// Seeds the strings from an existing SolutionList. A BuilderResolver entry contributes its
        /// AddMethod, and any other entry becomes null. base.InsertItem is called directly because
        /// the override would add a second converter to the list being read.
        /// </summary>
        internal ImageProvider(SolutionList lineAvailable)
        {
            items = lineAvailable;
            for (int index = 0; index < lineAvailable.OpenQueue; index += 1)
            {
                BuilderResolver resolver = lineAvailable[index] as BuilderResolver;
                if (resolver != null)
                {
                    base.InsertItem(index, resolver.AddMethod);
                }
                else
                {
                    base.InsertItem(index, null);
                }
            }
        }

        internal OptionsConverter NavigateXmlFile
        {
            get
            {
                return items;
            }
        }

        protected override void InsertItem(int index, string newItem)
        {
            base.InsertItem(index, newItem);
            // A null string maps to the shared WindowTree.PublishNode, and any other string is
            // wrapped in a new BuilderResolver at the same index.
            OptionsConverter value = (newItem == null) ? WindowTree.PublishNode : new BuilderResolver(newItem);
            items.AddAspect(index, value);
        }

        protected override void SetItem(int index, string newItem)
        {
            base.SetItem(index, newItem);
            OptionsConverter value = (newItem == null) ? WindowTree.PublishNode : new BuilderResolver(newItem);
            items[index] = value;
        }

        protected override void RemoveItem(int index)
        {
            // Base removal runs first, so an index the base collection rejects leaves the
            // SolutionList untouched.
            base.RemoveItem(index);
            items.TestSelection(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            items.DeployNode();
        }
    }

    /// <summary>
    /// Holds five replaceable collaborators. The first three are created by the constructor and
    /// their setters reject null with ArgumentNullException. RemoveProcess and DisposeMethod start
    /// as null and accept null.
    /// </summary>
    public class ResourceConverter
    {
        private ResourceSite resourceSite;
        private FormFactory formFactory;
        private ActionList actionList;
        private QueueEditor queueEditor;
        private ActivityContext activityContext;

        public ResourceConverter()
        {
            resourceSite = new TeltanexConverter(ConfigDesigner.Disposing, true);
            formFactory = new FormFactory(new PackageSerializer());
            actionList = new ActionList(false, false);
        }

        public ResourceSite AttachDrive
        {
            get
            {
                return resourceSite;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(Strings.FontPathCannotBeNull);
                }
                resourceSite = value;
            }
        }

        public FormFactory ToggleDatabase
        {
            get
            {
                return formFactory;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(Strings.AllowUntrustedFontsCannotBeNull);
                }
                formFactory = value;
            }
        }

        public ActionList EditConfig
        {
            get
            {
                return actionList;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(Strings.StandardFontResourceProviderCannotBeNull);
                }
                actionList = value;
            }
        }

        public QueueEditor RemoveProcess
        {
            get
            {
                return queueEditor;
            }
            set
            {
                queueEditor = value;
            }
        }

        public ActivityContext DisposeMethod
        {
            get
            {
                return activityContext;
            }
            set
            {
                activityContext = value;
            }
        }
    }

    /// <summary>
    /// Content-stream handler whose behaviour depends on copyMode. When it is off, it fills names.
    /// When it is on, it copies source bytes to output and drops optional content groups.
    /// </summary>
    internal class DirectoryList : MemoryLoader
    {
        private bool copyMode;
        /// <summary>
        /// Reused 64 KiB scratch buffer, so copying large ranges needs no per-call allocation.
        /// </summary>
        private byte[] buffer;
        private DirectoryContext output;
        /// <summary>
        /// Depth of marked-content sequences counted from the start of a dropped group. Zero means
        /// no group is being dropped.
        /// </summary>
        private int nestingLevel;
        /// <summary>
        /// -1 means no group has been opened. Otherwise it holds the stream position where the
        /// current group began.
        /// </summary>
        private long groupStart;
        /// <summary>
        /// Names are appended in the order they are met and are not de-duplicated. Child results
        /// for nested forms are included.
        /// </summary>
        private List<string> names;

        internal DirectoryList(TextFileStack lineAvailable, byte[] managerInitialized) : base(lineAvailable, managerInitialized)
        {
            names = new List<string>();
            output = new DirectoryContext();
            buffer = new byte[65536];
            nestingLevel = 0;
            groupStart = -1;
        }

        internal bool RegisterProcess
        {
            get
            {
                return copyMode;
            }
            set
            {
                copyMode = value;
            }
        }

        internal DirectoryContext DisableToolbar
        {
            get
            {
                return output;
            }
            set
            {
                output = value;
            }
        }

        internal List<string> ShowServer
        {
            get
            {
                return names;
            }
        }

        public override void FindPartition(PdfContentStreamOperatorType lineAvailable, double[] managerInitialized, List<OptionsConverter> activeMessage)
        {
            if (copyMode)
            {
                RebuildConnection(lineAvailable, managerInitialized, activeMessage);
            }
            else
            {
                EditStream(lineAvailable, managerInitialized, activeMessage);
            }
        }

        internal void EditStream(global::MivaFen.Graphics.Operators.PdfContentStreamOperatorType lineAvailable, double[] managerInitialized, List<OptionsConverter> activeMessage)
        {
            if (lineAvailable == global::MivaFen.Graphics.Operators.PdfContentStreamOperatorType.XFormObjectInvoking)
            {
                DriveLoader key = activeMessage[0] as DriveLoader;
                // Looks up the first operand as a resource key. Only a WindowType whose Type
                // equals Strings.Form is descended into.
                WindowType form = TextFileStack.ExtractTemplate(currentPropStore as AddinHelper, SelectionLoader.valuesCollection, key) as WindowType;
                if (form != null)
                {
                    string type = form.CleanPackage(Strings.Type, "");
                    if (type == Strings.Form)
                    {
                        // The child shares this instance's constructor inputs and copyMode. The
                        // form's urlSet entry points at the current property store only while the
                        // child processes the form's content, and is cleared afterwards.
                        DirectoryList child = new DirectoryList(lastQuery, pathDisposed);
                        form[SelectionLoader.urlSet] = currentPropStore as AddinHelper;
                        child.SaveMenu = form;
                        child.RegisterProcess = copyMode;
                        child.AllocateBookmark(form.SaveMenu, true, false);
                        form[SelectionLoader.urlSet] = null;
                        for (int i = 0; i < child.ShowServer.Count; i++)
                        {
                            names.Add(child.ShowServer[i]);
                        }
                    }
                }
            }
            else if (lineAvailable == global::MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContentSequenceWithPropertyList)
            {
                // Repositions nextMessage before the raw bytes that follow are scanned.
                nextMessage.EditConfig(pathDisposed, 24, 0);
                int current = nextMessage.RebuildAddin.ReadByte();
                // A leading 47 immediately followed by 40 makes the scan start one byte later.
                if (current == 47)
                {
                    if (nextMessage.RebuildAddin.Peek() == 40)
                    {
                        current = nextMessage.RebuildAddin.ReadByte();
                    }
                }
                // Starts as 32, so that value counts as the byte before the stream's first byte.
                int previous = 32;
                // Consumes bytes until end of stream or a stop point. A stop point is a 41
                // followed by 47, where the byte after the 47 passes VectorAttribute.RebuildAddin
                // and the byte before the 41 passes it or is 45 or 32. Nothing is stored, so the
                // loop only advances the stream.
                while (current != -1)
                {
                    if (current == 41)
                    {
                        current = nextMessage.RebuildAddin.ReadByte();
                        if (current == 47 && VectorAttribute.RebuildAddin(nextMessage.RebuildAddin.Peek()) && (VectorAttribute.RebuildAddin(previous) || previous == 45 || previous == 32))
                        {
                            break;
                        }
                    }
                    previous = current;
                    current = nextMessage.RebuildAddin.ReadByte();
                }
            }
            else if (lineAvailable == global::MivaFen.Graphics.Operators.PdfContentStreamOperatorType.MarkedContentPointWithPropertyList)
            {
                // Only the first operand is inspected. A non-dictionary operand makes properties
                // null here, and such an operand is skipped.
                if (activeMessage.Count > 0)
                {
                    // Only a first operand whose Type is Strings.OptionalContentGroup and that has
                    // a non-empty Name adds to names.
                    AddinHelper properties = activeMessage[0] as AddinHelper;
                    string type = (properties != null) ? properties.CleanPackage(Strings.Type, "") : "";
                    if (type == Strings.OptionalContentGroup)
                    {
                        string name = properties.CleanPackage(Strings.Name, "");
                        if (name != "")
                        {
                            names.Add(name);
                        }
                    }
                }
            }
        }

        internal void RebuildConnection(global::MivaFen.Graphics.Operators.PdfContentStreamOperatorType lineAvailable, double[] managerInitialized, List<OptionsConverter> activeMessage)
        {
            // Captured before the base call, so the byte count uses the field values at entry.
            long remaining = versionInitialized - namesLength;
            if (lineAvailable == global::MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContentSequenceWithPropertyList)
            {
                // Example: an optional content group begin moves depth 0→1 and records groupStart,
                // a nested plain begin moves 1→2, and two ends return it to 0. Every operator in
                // that span, including both ends, is left uncopied.
                if (nestingLevel > 0)
                {
                    nestingLevel += 1;
                }
                else if (activeMessage.Count > 0)
                {
                    AddinHelper properties = activeMessage[0] as AddinHelper;
                    if (properties != null)
                    {
                        string type = properties.CleanPackage(Strings.Type, "");
                        if (type == Strings.OptionalContentGroup)
                        {
                            nestingLevel += 1;
                            groupStart = namesLength;
                        }
                    }
                }
            }
            else if (lineAvailable == global::MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContentSequence)
            {
                if (nestingLevel > 0)
                {
                    nestingLevel += 1;
                }
            }
            else if (lineAvailable == global::MivaFen.Graphics.Operators.PdfContentStreamOperatorType.EndMarkedContentSequence && nestingLevel > 0)
            {
                nestingLevel -= 1;
            }
            if (nestingLevel == 0)
            {
                // Skips only the end that closes a dropped group. At depth zero, every other
                // operator is handed to the base handler and then has its source bytes copied.
                if (lineAvailable != global::MivaFen.Graphics.Operators.PdfContentStreamOperatorType.EndMarkedContentSequence || groupStart < 0)
                {
                    base.FindPartition(lineAvailable, managerInitialized, activeMessage);
                    // Rewinds to namesLength and copies `remaining` bytes in chunks of at most
                    // 65536. Each chunk uses the count Read actually returned.
                    nextMessage.RebuildAddin.Position = namesLength;
                    while (remaining > 0)
                    {
                        int count = (int)Math.Min(remaining, buffer.Length);
                        count = nextMessage.RebuildAddin.Read(buffer, 0, count);
                        output.Write(buffer, 0, count);
                        remaining -= count;
                    }
                }
                if (lineAvailable == global::MivaFen.Graphics.Operators.PdfContentStreamOperatorType.EndMarkedContentSequence && groupStart >= 0)
                {
                    // Resets the marker after the closing end, so the next group starts fresh.
                    groupStart = -1;
                }
            }
        }
    }

    /// <summary>
    /// Defaults are start 0, width 22 and empty prefix and suffix. Null prefix or suffix values are
    /// stored as empty strings.
    /// </summary>
    public class MenuQueue
    {
        private int start;
        private int width;
        private string prefix;
        private string suffix;

        public MenuQueue()
        {
            start = 0;
            width = 22;
            prefix = "";
            suffix = "";
        }

        public int AttachDrive
        {
            get
            {
                return start;
            }
            set
            {
                start = value;
            }
        }

        public int ToggleDatabase
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        public string EditConfig
        {
            get
            {
                return prefix;
            }
            set
            {
                prefix = value ?? "";
            }
        }

        public string RemoveProcess
        {
            get
            {
                return suffix;
            }
            set
            {
                suffix = value ?? "";
            }
        }

        internal string DisposeMethod()
        {
            // Renders the four settings through Strings.PdfPaddingFormat with the invariant
            // culture, so the output does not depend on the current locale.
            string result = string.Format(CultureInfo.InvariantCulture, Strings.PdfPaddingFormat, start, width, prefix, suffix);
            return result;
        }

        public virtual string ReplaceComponent(int lineAvailable)
        {
            // Offsets the index by start, formats it with the invariant culture and left-pads it
            // with '0' to width. Example: start 0, width 22, index 5, with a format that yields
            // "5", gives 21 zeros followed by "5". Longer results are not truncated, and a
            // negative width makes PadLeft throw ArgumentOutOfRangeException.
            string number = string.Format(CultureInfo.InvariantCulture, Strings.ArrayIndexFormat, start + lineAvailable).PadLeft(width, '0');
            string result = prefix + number + suffix;
            return result;
        }
    }
}
