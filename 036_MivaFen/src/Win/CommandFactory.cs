/*
 * Implements the security handler as an identity transform: the byte-array and stream overloads
 * return their input instance unchanged, and ShowDockingPane copies one stream into another while
 * ignoring its integer arguments.
 */
namespace MivaFen.Win
{
    using System.IO;

    using MivaFen.Core.Security;

    internal class CommandFactory : PdfSecurityHandler
    {
        #region Constructors

        public CommandFactory()
        {
        }
        #endregion Constructors

        #region Internal Methods

        internal override byte[] DisablePartition(byte[] userDataCollection, int urlDisposed, int valuesAvailable)
        {
            // The caller gets back the same array, not a copy, so later writes to the result also
            // change the input.
            return userDataCollection;
        }
        internal override byte[] InsertClient(byte[] userDataCollection, int urlDisposed, int valuesAvailable)
        {
            return userDataCollection;
        }
        internal override void ShowDockingPane(Stream userDataCollection, Stream urlDisposed, int valuesAvailable, int captionSet)
        {
            byte[] buffer = new byte[65536];
            // Reads up to 64 KB at a time and writes only the count actually read. A read of 0
            // ends the loop, and neither stream is flushed or closed here.
            int lenght = userDataCollection.Read(buffer, 0, buffer.Length);

            while (lenght > 0)
            {
                urlDisposed.Write(buffer, 0, lenght);
                lenght = userDataCollection.Read(buffer, 0, buffer.Length);
            }
        }
        internal override Stream DisablePartition(Stream userDataCollection, int urlDisposed, int valuesAvailable)
        {
            return userDataCollection;
        }
        internal override Stream InsertClient(Stream userDataCollection, int urlDisposed, int valuesAvailable)
        {
            return userDataCollection;
        }

        #endregion Internal Methods
    }
}
