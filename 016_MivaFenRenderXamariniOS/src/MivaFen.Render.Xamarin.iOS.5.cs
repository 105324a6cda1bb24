/*
 * Supplies small rendering helpers: a clamped read from a row-major buffer, a reusable chain of
 * coordinate nodes, a point list that prunes points failing a SearchClient check, no-op virtual
 * hooks, and a bounded code lookup. SolutionStream hands out the nodes that follow a cursor, and
 * AttachNode rewinds that cursor so later ShowVector calls overwrite nodes instead of allocating
 * new ones. MemoryProvider treats its last point as provisional until ProcessAction settles the
 * list.
 */
using System.Collections.Generic;
using MivaFen;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class QueueSerializer : DatabaseContext
    {
        internal QueueSerializer(PdfVisualImage image, ActivatorInfo activator, ClientService service, byte flags)
          : base(image, activator, service, image.Palette, flags)
        {
            this.uriHeader = 1;
        }

        /// <summary>
        /// Clamps each coordinate to the grid so out-of-range reads return edge values, then
        /// indexes row by row with nameToken.Width as the stride. With logPosition 10 and
        /// firstPropStore 4, (-3, 5) becomes (0, 3) and reads index 3 * Width.
        /// </summary>
        internal override int RegisterToolbar(int x, int y)
        {
            if (x < 0)
            {
                x = 0;
            }
            if (x >= this.logPosition)
            {
                x = this.logPosition - 1;
            }

            if (y < 0)
            {
                y = 0;
            }
            if (y >= this.firstPropStore)
            {
                y = this.firstPropStore - 1;
            }

            return outputLength[y * this.nameToken.Width + x];
        }
    }

    internal class SolutionStream
    {
        private FileQueue previousMessage;
        /// <summary>
        /// Cursor; the next ShowVector call fills the node after it.
        /// </summary>
        private FileQueue firstColor;

        internal SolutionStream()
        {
            this.ProcessAction();
        }

        internal FileQueue ShowVector(double x, double y, int n)
        {
            // Reusing the following node lets a rewound chain be refilled without allocating;
            // nodes past the last one reused stay linked.
            FileQueue lastNode = this.firstColor.managerCollection;
            if (lastNode == null)
            {
                lastNode = new FileQueue(x, y, n);
                this.firstColor.managerCollection = lastNode;
            }
            else
            {
                lastNode.firstColor = x;
                lastNode.generatorList = y;
                lastNode.nextCategory = n;
            }
            this.firstColor = this.firstColor.managerCollection;
            return lastNode;
        }

        internal void AttachNode()
        {
            // Nodes are not unlinked, so ones left from a longer earlier pass stay reachable.
            this.firstColor = this.previousMessage;
        }

        internal void ProcessAction()
        {
            // Both fields share a fresh head, so the first ShowVector links onto it and the old
            // chain is no longer reached from here.
            this.previousMessage = this.firstColor = new FileQueue(0, 0, 0);
        }
    }

    internal class FileQueue : StoreAttribute
    {
        internal int nextCategory;
        internal FileQueue managerCollection;

        internal FileQueue(double x, double y, int n)
          : base(x, y)
        {
            this.nextCategory = n;
        }
    }

    internal class MemoryProvider
    {
        internal List<StoreAttribute> previousMessage;

        internal MemoryProvider()
        {
            this.previousMessage = new List<StoreAttribute>();
        }

        internal void ShowVector(StoreAttribute point)
        {
            // If the last point fails SearchClient against its predecessor, it is dropped before
            // the new point is appended.
            int tracer = this.previousMessage.Count;
            if (tracer > 1)
            {
                if (!this.previousMessage[tracer - 2].SearchClient(this.previousMessage[tracer - 1]))
                {
                    this.previousMessage.RemoveAt(tracer - 1);
                }
            }
            this.previousMessage.Add(point);
        }

        internal void AttachNode(StoreAttribute point)
        {
            if (this.previousMessage.Count > 0)
            {
                this.previousMessage[this.previousMessage.Count - 1] = point;
            }
            else
            {
                this.previousMessage.Add(point);
            }
        }

        internal void ProcessAction(bool closed)
        {
            // While the last two points fail the check, the second-to-last is removed and the last
            // keeps its value. [A, B, C] with B.SearchClient(C) false becomes [A, C], and A is
            // then tested against C.
            int tracer = this.previousMessage.Count;
            while (tracer > 1)
            {
                if (!this.previousMessage[tracer - 2].SearchClient(this.previousMessage[tracer - 1]))
                {
                    StoreAttribute curr = this.previousMessage[tracer - 1];
                    this.previousMessage.RemoveAt(tracer - 1);
                    tracer = this.previousMessage.Count;
                    this.previousMessage[tracer - 1] = curr;
                }
                else
                {
                    break;
                }
            }
            // A closed path also drops trailing points until the last one passes SearchClient
            // against the first, or only one point remains.
            if (closed)
            {
                while (tracer > 1)
                {
                    if (this.previousMessage[tracer - 1].SearchClient(this.previousMessage[0]))
                    {
                        break;
                    }

                    this.previousMessage.RemoveAt(tracer - 1);
                    tracer = this.previousMessage.Count;
                }
            }
        }
    }

    internal class ProjectDictionary
    {
        public ProjectDictionary()
        {
        }

        /// <summary>
        /// Default hooks: both ref values stay unchanged and 0 is returned; UncheckPlugin does
        /// nothing.
        /// </summary>
        internal virtual int AddDatabase(ref double p0, ref double p1)
        {
            return 0;
        }
        internal virtual void UncheckPlugin(int index)
        {
        }
    }

    internal class ProcessTable
    {
        internal uint previousMessage;
        internal ushort[] firstColor;
        internal ushort[] generatorList;
        internal uint queryInstance;

        public ProcessTable()
        {
        }

        /// <summary>
        /// queryInstance is an inclusive bound. With queryInstance 5, code 6 returns 0 without
        /// touching the array.
        /// </summary>
        internal ushort AttachNode(ushort code)
        {
            ushort key = 0;
            if (code <= queryInstance)
            {
                key = generatorList[code];
            }

            return key;
        }
    }
}
