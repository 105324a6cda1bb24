/*
 * Virtual defaults that do nothing: RemoveTreeNode returns 0 and GenerateRegistry ignores its
 * argument.
 */
using System.Windows;

namespace SeldaZo
{
    internal class TeltanexContext
    {
        public TeltanexContext()
        {
        }

        internal virtual int RemoveTreeNode(ref double cx, ref double cy)
        {
            return 0;
        }

        internal virtual void GenerateRegistry(int c)
        {
        }
    }
}
