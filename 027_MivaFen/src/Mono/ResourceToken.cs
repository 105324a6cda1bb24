/*
 * Reads a wrapper header: a format value, a type number passed out through categoryHeader, and a
 * 32-bit offset. It then seeks to the table start plus that offset and hands the stream to one of
 * eight subtable parsers chosen by the type. Types outside 1 to 8 return null.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono 
{
    internal class ResourceToken : FileQueue
    {
        #region Constructors...
        
        public ResourceToken()
        {
        }
        #endregion

        #region Methods...

        internal static FileQueue FormatMenuItem(Stream parentUserData,
            ResourceDictionary urlEnabled, out ushort categoryHeader)
        {
            long ver = parentUserData.Position;
            bool correct = true;
            ushort headerVersion = AllocateServer(parentUserData, ref correct);
            // The caller receives the type even when the result is null.
            categoryHeader = AllocateServer(parentUserData, ref correct);
            uint lookupSubTableOffset = DisableFile(parentUserData, ref correct);
            // The offset is relative to the position at entry, and its 32-bit width reaches beyond
            // the range of the 16-bit offsets used elsewhere.
            parentUserData.Seek(ver + lookupSubTableOffset, SeekOrigin.Begin);
            switch (categoryHeader)
            {
                case 1:
                    return BuilderScope.FormatMenuItem(parentUserData);
                
                case 2:
                    return ProcessSite.FormatMenuItem(parentUserData);
                
                case 3:
                    return DatabaseManager.FormatMenuItem(parentUserData);
                
                case 4:
                    return ServerProvider.FormatMenuItem(parentUserData);
                
                case 5:
                    return TeltanexInfo.FormatMenuItem(parentUserData);
                
                case 6:
                    return QueueToken.FormatMenuItem(parentUserData);
                
                case 7:
                    // Types 7 and 8 pass null as the second argument to their parsers.
                    return PackageConverter.FormatMenuItem(parentUserData, null);
                
                case 8:
                    return StoreToken.FormatMenuItem(parentUserData, null);
            }
            return null;
        }
        
        public override string ToString()
        {
            return SymbolSerializer.PrintGroup(131359);
        }
        #endregion
    }
}
