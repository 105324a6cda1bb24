/*
 * Parses TIFF image file directories from a stream. The first two bytes pick a reader for the
 * file's byte order, and the header value 42 is checked. The chain of directory offsets is then
 * followed, and each directory's fields are read into a ViewType keyed by tag. Rational values are
 * resolved by seeking to their data and back. After every directory is collected, ResolveSymbol
 * runs passes over the whole list in a fixed order, two of them switched by its flags; offsetBase
 * is shared so CheckLine can seek to rational data.
 */
using System.Collections.Generic;

using MivaFen.Imaging.Tiff;

namespace MivaFen.Uwp
{
    /// Read image file directory (IFD) data from stream
    internal class NetworkService
    {
        /// IFD list
        private List<ViewType> keywordsToken;

        /// Stream position that directory offsets are relative to
        private long offsetBase;

        /// Initializes new instance of the class
        internal NetworkService()
        {
            // Directories from every ResolveSymbol call build up in this list, since nothing here
            // clears it.
            keywordsToken = new List<ViewType>();
        }

        /// Gets image file direcotry entities from data in stream
        internal List<ViewType> Disable
        {
            get
            {
                return keywordsToken;
            }
        }

        /// Resolve image file directory data from stream
        internal void ResolveSymbol(System.IO.Stream keywordsToken)
        {
            // Offsets are taken relative to stream position 0, and both optional passes run.
            ResolveSymbol(keywordsToken, 0, true, true);
        }

        /// Resolve image file directory data from stream
        internal void ResolveSymbol(System.IO.Stream keywordsToken, long idInitialized, bool pathAvailable, bool handler)
        {
            FileQueue readUtility = null; // stream read utility abstraction
            // This is stored before any field is read because CheckLine adds it to rational value
            // offsets.
            offsetBase = idInitialized;
            
            // The byte pair 'II' selects FormDictionary and 'MM' selects ReferenceLoader; every
            // later multi-byte read goes through the chosen reader.
            var b1 = keywordsToken.ReadByte();
            var b2 = keywordsToken.ReadByte();
                        
            if(b1 == 0x49 && b2 == 0x49)
            {
                readUtility = new FormDictionary(keywordsToken);                
            }
            else if(b1 == 0x4D && b2 == 0x4D)
            {
                readUtility = new ReferenceLoader(keywordsToken);                
            }
            else
            {
                throw new TiffDecodeException("Invalid TIFF marker, unknown byte order");
            }

            var tiffMarker = readUtility.ResolveSymbol();

            if(tiffMarker != 42)
            {
                throw new TiffDecodeException($"Invalid TIFF marker, expected value 42, actual value: {tiffMarker}");
            }
            
            // This set stops a directory chain that points back to an earlier directory, which
            // would otherwise keep the while loop running forever.
            var visitedOffsets = new HashSet<long>(); // image file directory positions already read

            while(true) // loop through all image file directories
            {
                // On the first pass this reads the offset that follows the header; after a full
                // field loop, the stream sits at the next-directory offset.
                var offset = readUtility.ExitAssembly();

                if(offset <= 0)
                {
                    break;
                }

                // Offsets are relative to idInitialized, so base 100 and offset 8 give position
                // 108; a target at or past the end stops the chain instead of seeking outside the
                // data.
                if(idInitialized + offset >= keywordsToken.Length)
                {
                    break;
                }

                if(!visitedOffsets.Add(idInitialized + offset))
                {
                    break;
                }

                keywordsToken.Seek(idInitialized + offset, System.IO.SeekOrigin.Begin);

                var fieldCount = readUtility.ResolveSymbol(); // image file directory fields count

                if(fieldCount < 0)
                {
                    break;
                }

                // Here the parameter keywordsToken is the stream, while this.keywordsToken is the
                // directory list.
                var ifd = new ViewType(readUtility, !pathAvailable);
                this.keywordsToken.Add(ifd);

                for(; fieldCount > 0; fieldCount--) // loop through image file directory fields
                {
                    var field = this.CheckLine(readUtility); // read ifd field                

                    if(field == null)
                    {
                        break;
                    }
                    
                    // A repeated tag within one directory replaces the earlier field.
                    ifd.EditOptions[field.ExitAssembly] = field; // assign field to corresponding tiff tag
                }
            }

            // Each pass runs over all directories before the next pass starts, in the order
            // PublishPlugin, LoadActivity, then the optional JoinRegistry and EnableAspect.
            int i;

            for(i = 0; i < this.keywordsToken.Count; i++)
            {
                this.keywordsToken[i].PublishPlugin();
            }

            for(i = 0; i < this.keywordsToken.Count; i++)
            {
                this.keywordsToken[i].LoadActivity();
            }

            if(pathAvailable)
            {
                for(i = 0; i < this.keywordsToken.Count; i++)
                {
                    this.keywordsToken[i].JoinRegistry();
                }
            }

            if(handler)
            {
                for(i = 0; i < this.keywordsToken.Count; i++)
                {
                    this.keywordsToken[i].EnableAspect();
                }
            }
        }

        /// Read image file directory field
        private MethodType CheckLine(FileQueue keywordsToken)
        {
            // A tag of zero or less returns null, which ends the field loop in ResolveSymbol
            // early.
            var tag = (TreeNodeLayout) keywordsToken.CheckLine(); // tiff tag

            if(tag <= 0)
            {
                return null;
            }

            var type = (EditorList) keywordsToken.ResolveSymbol(); // data type            
            var count = keywordsToken.GenerateServer(); // values count

            uint valueOffset = 0; // value offset

            // For this type with a single value, the value is read in place into valueOffset, and
            // the following read moves the stream past the rest of the entry before the next
            // field.
            if(type == EditorList.idInitialized && count == 1)
            {
                valueOffset = keywordsToken.CheckLine();
                
                var defaultValue = keywordsToken.ResolveSymbol();                
            }
            else
            {
                valueOffset = keywordsToken.ExitAssembly();
            }

            var field = new MethodType();
            field.ExitAssembly = tag;
            field.PublishFile = type;
            field.ShowCommand = valueOffset;
            field.ViewSelection = count;

            if(type == EditorList.handler) // if type is rational, n/m
            {
                // The position is saved and restored so sequential entry reading resumes where it
                // was; the pair is read at offsetBase + valueOffset, so numerator 72 and
                // denominator 1 give 72.0.
                var position = keywordsToken.ShowCommand.Position;
                var current = keywordsToken.ShowCommand.Seek(offsetBase + valueOffset, System.IO.SeekOrigin.Begin);
                var numerator = keywordsToken.ExitAssembly();
                var denominator = keywordsToken.ExitAssembly();
                keywordsToken.ShowCommand.Position = position;

                // A zero denominator leaves PrintActivity at its default.
                if(denominator != 0)
                {
                    field.PrintActivity = ((double) numerator / (double) denominator);
                }
            }

            return field;
        }
    }
}
