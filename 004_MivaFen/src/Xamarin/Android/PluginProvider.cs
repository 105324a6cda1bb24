/*
 * Keeps an array of Unicode code points beside a PageResolver and returns both unchanged;
 * JoinAction decodes the code points and splits the text into words.
 */
#region Using Directives

using System;
using System.Text;
using MivaFen;
#endregion

namespace MivaFen.Xamarin.Android
{
    #region Class PluginProvider
    internal class PluginProvider
    {
        #region Fields

        private int[] m_nodes;
        private PageResolver m_nextReason;

        #endregion

        #region .Ctors

        internal PluginProvider(int[] dimension, PageResolver connection)
        {
            m_nodes = dimension;
            m_nextReason = connection;
        }

        #endregion

        #region Members

        internal int[] ClearMenu
        {
            get
            {
                return m_nodes;
            }
        }

        internal PageResolver PublishWindow
        {
            get
            {
                return m_nextReason;
            }
        }

        #endregion

        #region Methods

        internal string[] JoinAction()
        {
            StringBuilder node = new StringBuilder();
            for (int stateMenu = 0; stateMenu < m_nodes.Length; stateMenu++)
            {
                // ConvertFromUtf32 throws ArgumentOutOfRangeException on surrogates or values
                // above 0x10FFFF, so each element must be a valid code point.
                node.Append(Char.ConvertFromUtf32(m_nodes[stateMenu]));
            }
            // For example {72,105,32,10,79} gives "Hi \nO", then {"Hi","O"}; runs of separators
            // yield no empty words.
            return node.ToString().Split(new char[] {' ', '\n'}, StringSplitOptions.RemoveEmptyEntries);
        }
        #endregion
    }
    #endregion
}
