/*
 * Dispatches on a format value, following the same pattern as ClientEventArgs. ClearSymbol reads
 * the first ushort, seeks back two bytes, and calls QueueStream.SortPath for 1 or
 * EditorLayout.ClearReference for 2. It returns null for any other value or a failed read. The
 * subclass readers fill the protected fields, and PublishQueue asks the optional BitmapManager.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class ProjectQueue : OptionsSerializer
    {
        #region Private fields

        /// <summary>
        /// Stored as signed: QueueStream reads it with DisconnectMethod, while the dispatch reads
        /// it as unsigned. The values 1 and 2 are the same either way.
        /// </summary>
        protected short currentNames;  
        /// <summary>
        /// In QueueStream this is the flag word passed to DeploymentHelper.ReduceDeployment, which
        /// chooses which fields its record contains.
        /// </summary>
        protected short userDataInstance;
        protected BitmapManager optionsAvailable;
        
        #endregion

        #region Constructors

        public ProjectQueue(){}
		
        #endregion

        #region Internal properties

        internal short LoadDatabase
        {
            get { return currentNames; }
            set { currentNames = value; }
        }

        internal short ViewIcon
        {
            get { return userDataInstance; }
        }

        internal BitmapManager ViewNetwork
        {
            get { return optionsAvailable; }
        }

        #endregion        
        
        #region Internal static methods

        /// <summary>
        /// Seeking back two bytes puts the stream on the format value again, so the chosen reader
        /// sees its header from the start.
        /// </summary>
        internal static ProjectQueue ClearSymbol(Stream activeOptions)
        {
            long m_HeaderStart = activeOptions.Position;
            ProjectQueue item = null;
            bool valuesValid = true;            
            ushort dataToken = OtfTable.ShowControl(activeOptions, ref valuesValid);

            if (valuesValid == true)
            {
                long p = activeOptions.Seek(-2, SeekOrigin.Current);

                switch (dataToken)
                {                    
                    case 1:
                        item = QueueStream.SortPath(activeOptions);
                        break;

                    case 2:
                        item = EditorLayout.ClearReference(activeOptions);
                        break;
                }
            }

            return item;
        }

        /// <summary>
        /// Delegates to optionsAvailable, which the subclass reader sets only when its offset field
        /// is nonzero.
        /// </summary>
        internal override bool PublishQueue(int activeOptions)
        {
            return optionsAvailable.PublishQueue(activeOptions);
        }

        #endregion
    }
}
