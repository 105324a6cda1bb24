/*
 * Collects a path of points in nveg and drops points that coincide with their predecessor, as
 * judged by ToolboxFactory.BuildPage, which also stores each segment length.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    class ConnectionTable
    {
        internal List<ToolboxFactory> nveg;

        internal ConnectionTable()
        {
            nveg = new List<ToolboxFactory>();
        }

        internal void NavigateProcess(ToolboxFactory nv)
        {
            int n = nveg.Count;
            if (n > 1)
            {
                // Only the previously added point is checked; the new one waits for the next call
                // or for ResolveServer.
                if (!nveg[n - 2].BuildPage(nveg[n - 1]))
                    nveg.RemoveAt(n - 1);
            }

            nveg.Add(nv);
        }

        internal void DisconnectForm(ToolboxFactory nv)
        {
            if (nveg.Count > 0)
                nveg[nveg.Count - 1] = nv;
            else
                nveg.Add(nv);
        }

        internal void ResolveServer(bool isCW)
        {
            int n = nveg.Count;
            // For example, [A, B, B'] with B' on B becomes [A, B'], because the later point
            // replaces the earlier one.
            while (n > 1)
            {
                if (nveg[n - 2].BuildPage(nveg[n - 1]))
                    break;

                ToolboxFactory v = nveg[n - 1];
                nveg.RemoveAt(n - 1);
                n = nveg.Count;
                nveg[n - 1] = v;
            }

            if (isCW)
            {
                // For a closed path, trailing points that equal the first point are dropped.
                for (; n > 1; n = nveg.Count)
                {
                    if (nveg[n - 1].BuildPage(nveg[0]))
                        break;

                    nveg.RemoveAt(n - 1);
                }
            }
        }
    }
}
