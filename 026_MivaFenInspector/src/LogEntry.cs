/*
 * Records diagnostic entries and writes them as text blocks, and lays out a list of pages in a
 * grid. LogEntry stamps each entry with a new GUID, the UTC time and the creating thread's ID,
 * then writes itself in three overridable steps. ObjectLogEntry extends the field step with an
 * object ID. LogEntryQueue collects entries in a concurrent queue and writes them between an
 * opening line and a closing line; its methods carry Conditional("LOGGER"), so calls to them are
 * dropped from builds that do not define that symbol. TemplateResolver groups pages into rows of a
 * fixed column count, sizes each column and row by its largest page, positions every page and
 * returns the total size.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace MivaFen.Inspector
{
    internal class LogEntry
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Guid id;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DialogInvoker entryType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime timestamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int threadId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string message;

        /// <summary>
        /// Fills the identity fields once, at creation. The GUID is new for each instance, the time
        /// is UTC rather than local, and the thread ID belongs to the thread running the
        /// constructor, not to the thread that later writes the entry.
        /// </summary>
        public LogEntry()
        {
            ID        = Guid.NewGuid();
            Timestamp = DateTime.UtcNow;
            ThreadID  = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so entries built this way also get their
        /// ID, timestamp and thread ID before the type and message are set.
        /// </summary>
        public LogEntry(DialogInvoker lineAvailable, string managerInitialized) : this()
        {
            EntryType = lineAvailable;
            Message   = managerInitialized;
        }

        internal Guid ID
        {
            get => id;
            set => id = value;
        }

        internal DialogInvoker EntryType
        {
            get => entryType;
            set => entryType = value;
        }

        internal DateTime Timestamp
        {
            get => timestamp;
            set => timestamp = value;
        }

        internal int ThreadID
        {
            get => threadId;
            set => threadId = value;
        }

        internal string Message
        {
            get => message;
            set => message = value;
        }

        /// <summary>
        /// Writes one entry as start, fields and end, in that order. A subclass overrides a single
        /// step, as ObjectLogEntry does with WriteFields, and the other steps stay shared.
        /// </summary>
        internal virtual void Write(StreamWriter lineAvailable)
        {
            WriteStart(lineAvailable);
            WriteFields(lineAvailable);
            WriteEnd(lineAvailable);
        }

        internal virtual void WriteStart(StreamWriter lineAvailable)
        {
            lineAvailable.WriteLine(IconConverterContextEditor.NavigateXmlFile(21211));
        }

        internal virtual void WriteFields(StreamWriter lineAvailable)
        {
            lineAvailable.WriteLine(IconConverterContextEditor.NavigateXmlFile(21218) + ID + IconConverterContextEditor.NavigateXmlFile(21241));
            lineAvailable.WriteLine(IconConverterContextEditor.NavigateXmlFile(21246) + EntryType + IconConverterContextEditor.NavigateXmlFile(21241));
            // The timestamp is formatted with a looked-up format string and holds the UTC value
            // taken in the constructor.
            lineAvailable.WriteLine(IconConverterContextEditor.NavigateXmlFile(21283) + Timestamp.ToString(IconConverterContextEditor.NavigateXmlFile(21320)) + IconConverterContextEditor.NavigateXmlFile(21241));
            lineAvailable.WriteLine(IconConverterContextEditor.NavigateXmlFile(21323) + ThreadID + IconConverterContextEditor.NavigateXmlFile(21356));
            // The message is the only field written with Write rather than WriteLine, so its line
            // stays open until WriteEnd's leading newline or a subclass's extra line ends it.
            // Message must not be null, since Replace is called on it.
            lineAvailable.Write(IconConverterContextEditor.NavigateXmlFile(21359) + Message.Replace(IconConverterContextEditor.NavigateXmlFile(21392), IconConverterContextEditor.NavigateXmlFile(21395)) + IconConverterContextEditor.NavigateXmlFile(21392));
        }

        internal virtual void WriteEnd(StreamWriter lineAvailable)
        {
            // Starts with Environment.NewLine to close the last field's open line, then writes the
            // closing text with no newline of its own. Whatever the caller writes next, the
            // separator or the queue's closing text, continues on that line.
            lineAvailable.Write(Environment.NewLine + IconConverterContextEditor.NavigateXmlFile(21400));
        }
    }

    internal class LogEntryQueue
    {
        /// <summary>
        /// A ConcurrentQueue lets several threads enqueue at once without a lock.
        /// </summary>
        private System.Collections.Concurrent.ConcurrentQueue<LogEntry> entries;

        internal LogEntryQueue()
        {
            entries = new System.Collections.Concurrent.ConcurrentQueue<LogEntry>();
        }

        /// <summary>
        /// Replaces the queue rather than draining it, so a WriteTo already enumerating the old
        /// queue keeps reading that instance. As with every method here, Conditional removes the
        /// call, including evaluation of its arguments, wherever LOGGER is not defined at the call
        /// site.
        /// </summary>
        [Conditional("LOGGER")]
        internal void Clear()
        {
            entries = new System.Collections.Concurrent.ConcurrentQueue<LogEntry>();
        }

        [Conditional("LOGGER")]
        internal void Add(LogEntry lineAvailable)
        {
            this.entries.Enqueue(lineAvailable);
        }

        /// <summary>
        /// Builds an ObjectLogEntry, so the object ID is written after the base fields.
        /// </summary>
        [Conditional("LOGGER")]
        internal void AddObjectEntry(int lineAvailable, DialogInvoker managerInitialized, string activeMessage)
        {
            ObjectLogEntry logEntry = new ObjectLogEntry(lineAvailable, managerInitialized, activeMessage);
            this.entries.Enqueue(logEntry);
        }

        [Conditional("LOGGER")]
        internal void WriteTo(StreamWriter lineAvailable)
        {
            lineAvailable.WriteLine(IconConverterContextEditor.NavigateXmlFile(21407));
            // The first flag writes the separator only between entries. Three entries get it
            // twice, and an empty queue produces only the opening and closing lines.
            bool first = true;
            // Enumerating a ConcurrentQueue walks a moment-in-time snapshot, so entries added
            // during the loop are not written in this pass and do not throw.
            foreach (LogEntry managerInitialized in this.entries)
            {
                if (!first)
                {
                    lineAvailable.WriteLine(IconConverterContextEditor.NavigateXmlFile(21356));
                }

                managerInitialized.Write(lineAvailable);
                first = false;
            }

            lineAvailable.WriteLine(IconConverterContextEditor.NavigateXmlFile(21410));
        }

        [Conditional("LOGGER")]
        internal void CreateFile(string lineAvailable)
        {
            // StreamWriter on a path creates the file or truncates an existing one, so flushing
            // and disposing at once leaves an empty file.
            using (StreamWriter streamWriter = new StreamWriter(lineAvailable))
            {
                streamWriter.Flush();
            }
        }
    }

    internal class ObjectLogEntry : LogEntry
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int messageCollection;

        internal ObjectLogEntry()
        {
        }

        /// <summary>
        /// The base constructor sets the message and stamps the ID, time and thread before the
        /// object ID is stored.
        /// </summary>
        internal ObjectLogEntry(int lineAvailable, DialogInvoker managerInitialized, string activeMessage) : base(managerInitialized, activeMessage)
        {
            ObjectID = lineAvailable;
        }

        internal int ObjectID
        {
            get => messageCollection;
            set => messageCollection = value;
        }

        internal override void WriteFields(StreamWriter lineAvailable)
        {
            base.WriteFields(lineAvailable);
            // The base fields end on the message's open line; this WriteLine ends that line with a
            // looked-up string. The object ID is then left open for WriteEnd's newline.
            lineAvailable.WriteLine(IconConverterContextEditor.NavigateXmlFile(21356));
            lineAvailable.Write(IconConverterContextEditor.NavigateXmlFile(21413) + ObjectID);
        }
    }

    public class TemplateResolver : StubSettings
    {
        /// <summary>
        /// Number of pages per row. The constructor replaces values below a looked-up minimum, and
        /// both layout methods clamp it to the page count.
        /// </summary>
        private int lineAvailable;

        /// <summary>
        /// Widest page per column. Each ToggleDatabase call rebuilds it and then reads it.
        /// </summary>
        private int[] managerInitialized;

        /// <summary>
        /// Tallest page per row, rebuilt together with the column array.
        /// </summary>
        private int[] activeMessage;

        public TemplateResolver() : this(PaneManagerContextEditor.SaveLine(16101))
        {
        }

        public TemplateResolver(int lineAvailable)
        {
            if (lineAvailable < PaneManagerContextEditor.SaveLine(16105))
            {
                lineAvailable = PaneManagerContextEditor.SaveLine(16109);
            }

            this.lineAvailable = lineAvailable;
        }

        internal override int AttachDrive(System.Collections.Generic.List<ViewerPage> lineAvailable, int managerInitialized, int activeMessage, double lastPropStore)
        {
            // num is the spacing read from the requested page's view. num7 starts with it and
            // grows by it plus a looked-up amount for each page in the row.
            int num  = lineAvailable[managerInitialized].View.ToggleEditor;
            int num2 = Math.Min(this.lineAvailable, lineAvailable.Count);
            // Finds the row that holds the requested index, and that row's half-open index range.
            // With 3 columns and 7 pages, index 4 gives row 1 and range 3 to 6. Index 6 gives row
            // 2 and range 6 to 7, with the end clamped by the page count.
            int num3 = managerInitialized / num2;
            int num4 = num3 * num2;
            int num5 = Math.Min(lineAvailable.Count, num4 + num2);
            double num6     = 0;
            int num7        = num;
            for (int i = num4; i < num5; i += PaneManagerContextEditor.SaveLine(16001))
            {
                PaneInvoker renderer = lineAvailable[i].DocumentPage.RemoveProcess;
                // Each page's renderer size is scaled by lastPropStore and passed to EditSymbol.
                // The difference of two elements of the returned array is that page's scaled
                // width, summed in num6.
                int[]  array         = SelectionCollection.EditSymbol(renderer.QuoteToolbox, renderer.CleanComponent, renderer.SaveMemory * lastPropStore, renderer.SaveMemory * lastPropStore);
                num6 += array[PaneManagerContextEditor.SaveLine(15989)] - array[PaneManagerContextEditor.SaveLine(15993)];
                num7 += num + PaneManagerContextEditor.SaveLine(15997);
            }

            // The available width minus the fixed spacing, divided by the total scaled width of
            // the row.
            return (int)(PaneManagerContextEditor.SaveLine(16005) * (activeMessage - num7) / num6);
        }

        internal override System.Drawing.Size ToggleDatabase(System.Collections.Generic.List<ViewerPage> lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
        {
            // Columns are clamped to the page count, so 2 pages with 4 columns give only 2 column
            // slots.
            int num           = Math.Min(this.lineAvailable, lineAvailable.Count);
            // num2 sizes the row array; every row index i / num computed below must fall inside
            // it.
            int num2          = (lineAvailable.Count + num - PaneManagerContextEditor.SaveLine(16009)) / num;
            this.managerInitialized = new int[num];
            this.activeMessage      = new int[num2];
            for (int i = PaneManagerContextEditor.SaveLine(16013); i < lineAvailable.Count; i += PaneManagerContextEditor.SaveLine(16017))
            {
                // Index i sits in row i / num and column i % num; with 2 columns, page 3 is row 1,
                // column 1.
                int num3 = i / num;
                int num4 = i % num;
                if (this.managerInitialized[num4] < lineAvailable[i].ExitImage)
                {
                    this.managerInitialized[num4] = lineAvailable[i].ExitImage;
                }

                if (this.activeMessage[num3] < lineAvailable[i].AddAspect)
                {
                    this.activeMessage[num3] = lineAvailable[i].AddAspect;
                }
            }

            // num5 tracks the current row, num6 the x offset within that row and num7 the row's y
            // offset. All three start from looked-up values.
            int num5         = PaneManagerContextEditor.SaveLine(16021);
            int num6         = PaneManagerContextEditor.SaveLine(16025);
            int num7         = PaneManagerContextEditor.SaveLine(16029);
            for (int i = PaneManagerContextEditor.SaveLine(16033);  i < lineAvailable.Count; i += PaneManagerContextEditor.SaveLine(16061))
            {
                int num3 = i / num;
                int num4 = i % num;
                // When this test fires on a row change, the previous row's tallest height is added
                // to the y offset and the x offset restarts.
                if ((num5 == num3 ? 1 : 0) == PaneManagerContextEditor.SaveLine(16037))
                {
                    num7 += this.activeMessage[num5];
                    num5 = num3;
                    num6 = PaneManagerContextEditor.SaveLine(16041);
                }
                
                // x adds the spacing once per column plus one more, the widths of earlier columns
                // in this row and a looked-up amount. It also adds a share of how much narrower
                // this page is than its column's widest page. y is built the same way from rows.
                lineAvailable[i].TestOutline    = activeMessage + num6 + num4 * activeMessage + PaneManagerContextEditor.SaveLine(16045) + (this.managerInitialized[num4] - lineAvailable[i].ExitImage) / PaneManagerContextEditor.SaveLine(16049);
                lineAvailable[i].ExtractOutline = lastPropStore + num7 + num3 * lastPropStore + PaneManagerContextEditor.SaveLine(16053) + (this.activeMessage[num3] - lineAvailable[i].AddAspect) / PaneManagerContextEditor.SaveLine(16057);
                num6    += this.managerInitialized[num4];
            }
            
            // Total width is the sum of all column widths plus a number of spacings equal to the
            // columns plus a looked-up count. Height is built the same way from rows.
            int num8         = PaneManagerContextEditor.SaveLine(16065);
            for (int i = PaneManagerContextEditor.SaveLine(16069);  i < this.managerInitialized.Length; i += PaneManagerContextEditor.SaveLine(16073))
            {
                num8 += this.managerInitialized[i];
            }

            num8 += (num + PaneManagerContextEditor.SaveLine(16077)) * activeMessage;
            int num9         = PaneManagerContextEditor.SaveLine(16081);
            for (int i = PaneManagerContextEditor.SaveLine(16085);  i < this.activeMessage.Length; i += PaneManagerContextEditor.SaveLine(16089))
            {
                num9 += this.activeMessage[i];
            }

            num9 += (num2 + PaneManagerContextEditor.SaveLine(16093)) * lastPropStore;
            return new System.Drawing.Size(num8, num9);
        }

        public override string ToString()
        {
            // Returns one of two looked-up texts, chosen by whether the column count equals a
            // looked-up value.
            if (lineAvailable == PaneManagerContextEditor.SaveLine(16097))
            {
                return IconConverterContextEditor.NavigateXmlFile(21446);
            }

            return IconConverterContextEditor.NavigateXmlFile(21473);
        }
    }
}
