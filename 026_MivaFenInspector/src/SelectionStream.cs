/*
 * Reads a versioned table of TemplateInvoker records from a stream, and returns null when the
 * version is not the expected one.
 */
using System.IO;
namespace MivaFen.Inspector
{
    internal class SelectionStream : XmlFileQueue
    {
        private TemplateInvoker[] previousPropStore;

        internal SelectionStream()
        {
        }

        internal TemplateInvoker[] AttachMemory
        {
            get => previousPropStore;
            set => previousPropStore = value;
        }

        internal static SelectionStream ExitTeltanex(Stream reasonMap)
        {
            long startPos = reasonMap.Position;
            SelectionStream destination = null;
            // The version is read into a separate header instance, so the returned object's
            // outputSet only sees the reads that follow.
            SelectionStream header = new SelectionStream();
            ushort version = XmlFileQueue.NavigateToolbar(reasonMap, ref header.outputSet);
            if (version == AssemblyTypePageScope.ToggleSolution(1400411))
            {
                destination = new SelectionStream();
                ushort classCount = XmlFileQueue.NavigateToolbar(reasonMap, ref destination.outputSet);
                // Offsets are relative to startPos, so each record is read after seeking to
                // startPos plus its offset, whatever the stream's current position is.
                uint[] offsets = new uint[classCount];
                XmlFileQueue.SelectIcon(reasonMap, offsets, ref destination.outputSet);
                destination.previousPropStore = new TemplateInvoker[classCount];
                for (int classNum = AssemblyTypePageScope.ToggleSolution(1400415); classNum < classCount; classNum += AssemblyTypePageScope.ToggleSolution(1400423))
                {
                    long action = reasonMap.Seek(startPos + offsets[classNum], SeekOrigin.Begin);
                    destination.previousPropStore[classNum] = TemplateInvoker.ExitTeltanex(reasonMap);
                }
            }

            return destination;
        }
    }
}
