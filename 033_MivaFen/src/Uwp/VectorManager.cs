/*
 * Holds an integer, an EmulatorDictionary reference and a flag, each read and written through its
 * own property with no checks or links between them.
 */
using MivaFen.GraphicsModel.Forms;

namespace MivaFen.Uwp
{
    internal class VectorManager
    {
        public VectorManager() { }

        internal int CleanSymbol
        {
            get { return this.nameMap; }
            set { this.nameMap = value; }
        }

        int nameMap;

        internal EmulatorDictionary CheckNode
        {
            get { return this.currentHandler; }
            set { this.currentHandler = value; }
        }

        /// <summary>
        /// Null until CheckNode is assigned, and returned as is.
        /// </summary>
        EmulatorDictionary currentHandler;

        internal bool JoinComponent
        {
            get { return this.containerInstance; }
            set { this.containerInstance = value; }
        }

        bool containerInstance;
    }
}
