/*
 * Base type whose virtual members all do nothing. The void methods return at once, and ReduceMenu
 * returns 0 and leaves x and y unchanged, so overriding types must supply any behaviour.
 */
using System.Windows;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace SeldaZo
{
    internal class WindowTree
    {
        public WindowTree()
        {

        }

        internal virtual void JoinPackage(double _startX, double _startY, int count)
        {
            return;
        }

        internal virtual void DeployWindow(int color)
        {
            return;
        }

        internal virtual int ReduceMenu (ref double x, ref double y)
        {
            return 0;
        }

        internal virtual void CloneDrive()
        {
            return;
        }
    }

}
