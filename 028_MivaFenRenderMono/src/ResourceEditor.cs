/*
 * Keeps doubles in a growable array that acts as a stack at its top end and as a queue at its
 * front end, with the count derived from the top index and the front index. Values are added at
 * the top, read or removed from the top, or removed from the front. Emptying it by either kind of
 * removal resets both indexes, so slots freed at the front are reused only after that reset.
 */
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Mono
{
    internal class ResourceEditor
    {
        private bool wrapper;
        private double[] pathEnabled;
        private int sessionSet;
        private int managerHeader;

        internal ResourceEditor() : this(128)
        { }
        internal ResourceEditor(int wrapper) : this(wrapper, false)
        { }

        /// <summary>
        /// The array starts at the given capacity; a top index of -1 with front 0 gives a count of
        /// 0.
        /// </summary>
        internal ResourceEditor(int wrapper, bool pathEnabled)
        {
            this.pathEnabled = new double[wrapper];
            this.sessionSet = -1;
            this.managerHeader = 0;
            this.wrapper = pathEnabled;
        }

        internal int DisposeSelection
        {
            get { return this.sessionSet - this.managerHeader + 1; }
        }

        internal void PublishBitmap(double wrapper)
        {
            // Grows by 128 slots only when the next top slot would fall past the end.
            if (this.sessionSet + 1 >= pathEnabled.Length)
            {
                double[] newitems = new double[pathEnabled.Length + 128];
                Array.Copy(pathEnabled, 0, newitems, 0, pathEnabled.Length);
                pathEnabled = newitems;
            }
            this.sessionSet++;
            pathEnabled[this.sessionSet] = wrapper;
        }

        internal double SearchToolbox()
        {
            // An empty buffer yields 0 rather than throwing, so 0 cannot be told apart from a
            // stored 0.
            if (DisposeSelection == 0)
            {
                return 0;
            }
            return pathEnabled[sessionSet];
        }

        internal double ListActivity()
        {
            if (DisposeSelection == 0)
            {
                return 0;
            }

            double returnitem = pathEnabled[sessionSet];
            sessionSet--;

            // Resetting here lets the next push start again at slot 0.
            if (DisposeSelection == 0)
            {
                FindConnection();
            }

            return returnitem;
        }

        internal double SelectToolbox()
        {
            if (DisposeSelection == 0)
            {
                return 0;
            }

            double returnitem = pathEnabled[managerHeader];
            managerHeader++;

            if (DisposeSelection == 0)
            {
                FindConnection();
            }

            return returnitem;
        }

        internal void FindConnection()
        {
            sessionSet = -1;
            managerHeader = 0;
        }

        [IndexerName("SplitIcon")]
        internal double this[int wrapper]
        {
            // Offsets are relative to the front, so 0 is the oldest value not yet taken from the
            // front; nothing checks the offset against the count.
            get { return pathEnabled[wrapper + this.managerHeader]; }
        }

        /// <summary>
        /// Rotates the top wrapper values by pathEnabled places and assumes at least wrapper values
        /// are held. With top values a,b,c, a shift of 1 gives c,a,b and a shift of -1 gives b,c,a.
        /// </summary>
        internal void ResolveAction(int wrapper, int pathEnabled)
        {
            if (wrapper == 0 || pathEnabled == 0 || pathEnabled % wrapper == 0)
            {
                return;
            }

            // C# keeps the sign of the dividend here, so a negative shift stays negative and takes
            // the second branch.
            pathEnabled = pathEnabled % wrapper;

            double[] newitems = new double[wrapper];
            if (pathEnabled > 0)
            {
                int index = pathEnabled;
                for (int i = 0; i < wrapper; i++)
                {
                    newitems[index] = this.pathEnabled[this.sessionSet - wrapper + 1 + i];
                    index++;
                    if (index >= newitems.Length)
                    {
                        index = 0;
                    }
                }
            }
            else
            {
                int index = newitems.Length + pathEnabled - 1;
                for (int i = wrapper - 1; i >= 0; i--)
                {
                    newitems[index] = this.pathEnabled[this.sessionSet - (wrapper - 1 - i)];
                    index--;
                    if (index < 0)
                    {
                        index = newitems.Length - 1;
                    }
                }
            }

            Array.Copy(newitems, 0, this.pathEnabled, this.sessionSet - newitems.Length + 1, newitems.Length);
        }
    }
}
