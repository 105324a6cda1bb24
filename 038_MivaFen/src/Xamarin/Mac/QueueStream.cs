/*
 * Reads the variant that ProjectQueue.ClearSymbol dispatches for value 1. The header holds a
 * signed leading value, an offset to a BitmapManager and a signed flag word. A DeploymentHelper
 * record follows directly, and the flag word picks which of its fields are present. The optional
 * BitmapManager is then read from its offset, and ProcessResource exposes the record.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class QueueStream:ProjectQueue
    {
        #region Private fields
        
        private DeploymentHelper currentFilter;
 
        #endregion
  
        #region Constructors

        internal QueueStream(){}
 
        #endregion        

        #region Internal properties

        internal DeploymentHelper ProcessResource
        {
            get { return currentFilter; }
        }

        #endregion        
        
        #region Internal static methods

        /// <summary>
        /// The DeploymentHelper record must be read before the seek, because it sits right after
        /// the header. Example: a flag word of 0x0003 reads two signed values there. The offset is
        /// then added to m_HeaderStart; a zero offset leaves optionsAvailable null.
        /// </summary>
        internal static QueueStream SortPath(Stream activeOptions)
        {
            long m_HeaderStart = activeOptions.Position;
            QueueStream item = new QueueStream();            
            item.currentNames = OtfTable.DisconnectMethod(activeOptions, ref item.isValid);            
            ushort serviceQueue = OtfTable.ShowControl(activeOptions, ref item.isValid);
            item.userDataInstance = OtfTable.DisconnectMethod(activeOptions, ref item.isValid);
            item.currentFilter = DeploymentHelper.ReduceDeployment(activeOptions, item.userDataInstance);

			if (serviceQueue > 0)
            {
                long v = activeOptions.Seek(m_HeaderStart + serviceQueue, SeekOrigin.Begin);
                item.optionsAvailable = BitmapManager.ClearSymbol(activeOptions);
            }
            return item;
        }

        #endregion

        #region Public methods

        public override string ToString()
        {
            return TreeNodeService.ClearVector(0x203BB);
        }

        #endregion

    }
}
