/*
 * Reads a record of three unsigned 32-bit fields, then parses a FunctionConverter found at an
 * offset given by the third field. QuoteTextFile optionally checks that the stream holds enough
 * bytes, reads the fields in order, then seeks and delegates. The stream is left wherever
 * FunctionConverter.QuoteTextFile stops.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class CommandManager : OtfTable
    {
        private uint firstPropStore;
        private uint parentNames;
        private uint colorInitialized;
        private FunctionConverter currentUri;
        internal CommandManager()
        {
        }
        internal uint AddResource
        {
            get
            {
                return(this.firstPropStore);
            }
            set
            {
                this.firstPropStore = value;
            }
        }
        internal uint DeletePage
        {
            get
            {
                return(this.parentNames);
            }
            set
            {
                this.parentNames = value;
            }
        }
        internal uint SortSymbol
        {
            get
            {
                return(this.colorInitialized);
            }
            set
            {
                this.colorInitialized = value;
            }
        }
        internal FunctionConverter NavigateDirectory
        {
            get
            {
                return(this.currentUri);
            }
            set
            {
                this.currentUri = value;
            }
        }

        internal static CommandManager QuoteTextFile(Stream previousFilter, int firstValues, long lockHandle)
        {
            var result = new CommandManager();

            // A positive firstValues is the byte length the record needs, and the result is marked
            // invalid when fewer bytes remain from the current position; zero skips the check.
            if (firstValues > 0)
            {
                result.IsValid = previousFilter.Position + firstValues <= previousFilter.Length;
            }

            result.firstPropStore = OtfTable.RegisterOptions(previousFilter, ref result.isValid);
            result.parentNames = OtfTable.RegisterOptions(previousFilter, ref result.isValid);
            result.colorInitialized = OtfTable.RegisterOptions(previousFilter, ref result.isValid);

            // The offset is taken from lockHandle, not from where this record began; example:
            // lockHandle 100 and a stored 40 seek to byte 140.
            long position = previousFilter.Seek(lockHandle + result.colorInitialized, SeekOrigin.Begin);
            result.currentUri = FunctionConverter.QuoteTextFile(previousFilter, 0);

            return(result);
        }
    }
}
