/*
 * Holds static helpers for transforms. Two of them repeat the square-root-of-determinant measure
 * and the axis-aligned test on ActionEventArgs. SaveLine builds a transform from six consecutive
 * values of a SolutionList. RebuildAddin replaces a [x1, y1, x2, y2] box, in place, with the box
 * it covers after a transform.
 */
using System;
using System.Linq;

namespace MivaFen.Inspector
{
    internal class MethodTree
    {
        public MethodTree()
        {
        }
        internal static double OrderPartition(ActionEventArgs action)
        {
            return Math.Sqrt(Math.Abs(action.ToggleDatabase * action.DisposeMethod - action.EditConfig * action.RemoveProcess));
        }

        internal static bool NavigateXmlFile(ActionEventArgs action)
        {
            return (Math.Abs(action.EditConfig) < 0.01f && Math.Abs(action.RemoveProcess) < 0.01f) ? true : (Math.Abs(action.ToggleDatabase) < 0.01f ? Math.Abs(action.DisposeMethod) < 0.01f : false);
        }

        internal static ActionEventArgs SaveLine(SolutionList graph)
        {
            // The coefficients are read from indices 4 to 9 in a, b, c, d, e, f order, matching
            // the six-value constructor.
            double a = graph.BatchBuildNetwork(4);
            double b = graph.BatchBuildNetwork(5);
            double c = graph.BatchBuildNetwork(6);
            double d = graph.BatchBuildNetwork(7);
            double e = graph.BatchBuildNetwork(8);
            double f = graph.BatchBuildNetwork(9);
            return new ActionEventArgs(a, b, c, d, e, f);
        }

        /// <summary>
        /// Needs action1 to hold at least four values. The box it ends with bounds the transformed
        /// original box.
        /// </summary>
        internal static void RebuildAddin(ActionEventArgs action, double[] action1)
        {
            // Axis-aligned case: only the two opposite corners need mapping. A negative x or y
            // scale swaps the matching pair first, so the smaller value still lands in the first
            // slot after mapping.
            if (Math.Abs(action.EditConfig) < 0.01f && Math.Abs(action.RemoveProcess) < 0.01f)
            {
                if (action.ToggleDatabase < 0)
                {
                    double here = action1[0];
                    action1[0] = action1[2];
                    action1[2] = here;
                }

                if (action.DisposeMethod < 0)
                {
                    double here = action1[1];
                    action1[1] = action1[3];
                    action1[3] = here;
                }

                action.CopyMethod(action1[0], action1[1], out action1[0], out action1[1]);
                action.CopyMethod(action1[2], action1[3], out action1[2], out action1[3]);
            }

            else
            {
                // Otherwise all four corners are mapped and the min and max of their components
                // form the new box.
                ActionList[] grid = new ActionList[] {
                new ActionList(action1[0], action1[1]),
                new ActionList(action1[0], action1[3]),
                new ActionList(action1[2], action1[3]),
                new ActionList(action1[2], action1[1])
            };

                action.DisableAssistant(grid);
                action1[0] = Math.Min(Math.Min(grid[0].SaveLine, grid[1].SaveLine), Math.Min(grid[2].SaveLine, grid[3].SaveLine));
                action1[1] = Math.Min(Math.Min(grid[0].RebuildAddin, grid[1].RebuildAddin), Math.Min(grid[2].RebuildAddin, grid[3].RebuildAddin));
                action1[2] = Math.Max(Math.Max(grid[0].SaveLine, grid[1].SaveLine), Math.Max(grid[2].SaveLine, grid[3].SaveLine));
                action1[3] = Math.Max(Math.Max(grid[0].RebuildAddin, grid[1].RebuildAddin), Math.Max(grid[2].RebuildAddin, grid[3].RebuildAddin));
            }
        }
    }
}
