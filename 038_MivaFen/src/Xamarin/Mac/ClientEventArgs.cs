/*
 * Reads a subtable whose layout depends on its first ushort. The static ClearSymbol reads that
 * value, then hands the stream to ServerDictionary.SortPath for 1 or
 * EmulatorFactory.ClearReference for 2, and returns the result as this base type. The protected
 * fields are filled by those subclass readers. The optional BitmapManager in optionsAvailable then
 * answers PublishQueue and ExtractDeployment.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class ClientEventArgs : OptionsSerializer
    {
        #region Protected fields
        
        /// <summary>
        /// Holds the leading ushort of the subtable (the 1 or 2 used for dispatch), which the
        /// subclass reader stores again and LoadDatabase exposes.
        /// </summary>
        protected ushort currentNames;        
        /// <summary>
        /// Signed header values filled by the subclass reader; EmulatorFactory passes both to
        /// PackageSettings.ClearSymbol for every record it reads.
        /// </summary>
        protected short keywordsEnabled;
        protected short valuesToken;
        protected BitmapManager optionsAvailable;

        #endregion

        #region Constructors

        public ClientEventArgs() { }

        #endregion

        #region Internal properties

        internal ushort LoadDatabase
        {
            get { return currentNames; }
            set { currentNames = value; }
        }

        #endregion

        #region Internal static methods

        /// <summary>
        /// Returns null when the first read fails or when the value is neither 1 nor 2. Seeking
        /// back two bytes leaves the stream on that value, so each subclass reader starts at the
        /// subtable's start and reads its whole header, including this field.
        /// </summary>
        internal static ClientEventArgs ClearSymbol(Stream activeOptions)
        {
            long m_HeaderStart = activeOptions.Position;
            ClientEventArgs item = null;
            bool valuesValid = true;
            ushort dataToken = OtfTable.ShowControl(activeOptions, ref valuesValid);

            if (valuesValid == true)
            {
                long p = activeOptions.Seek(-2, SeekOrigin.Current);

                switch (dataToken)
                {
                    case 1:
                        item = ServerDictionary.SortPath(activeOptions);
                        break;

                    case 2:
                        item = EmulatorFactory.ClearReference(activeOptions);
                        break;
                }
            }

            return item;
        }

        /// <summary>
        /// Delegates to optionsAvailable, which a subclass reader sets only when its offset field
        /// is nonzero.
        /// </summary>
        internal override bool PublishQueue(int activeOptions)
        {
            return optionsAvailable.PublishQueue(activeOptions);
        }

        /// <summary>
        /// Same precondition as PublishQueue: optionsAvailable must have been read.
        /// </summary>
        internal int ExtractDeployment(int activeOptions)
        {
            return optionsAvailable.IncreaseDrive(activeOptions);
        }

        #endregion
    }
}
