/*
 * Reads a header holding a format, three offsets and two signed values. It then reads a
 * rectangular grid of lookupCount by subTableCount FormTable entries from the current position,
 * passing the two signed values into each one. After the grid it seeks to each nonzero offset: one
 * leads to a MemorySerializer and two to BitmapContext tables. A zero offset leaves the matching
 * member null.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono 
{
    internal class ResourceAttribute : ProcessSite
    {
        #region Members...
        
        private BitmapContext parentColor;
        private BitmapContext variableID;
        private FormTable[][] firstQuery;
        #endregion
        
        #region Constructors...
        
        internal ResourceAttribute()
        {
        }
        #endregion
        
        #region Properties...
        
        internal BitmapContext ChangeTemplate
        {
            get { return parentColor; }
        }
    
        internal BitmapContext DeleteEditor
        {
            get { return variableID; }
        }
    
        internal FormTable[][] ListTreeNode
        {
            get { return firstQuery; }
        }
        #endregion
        
        #region Methods...

        internal static ResourceAttribute CopyPartition(Stream parentUserData)
        {
            long ver = parentUserData.Position;
            ResourceAttribute output = new ResourceAttribute();
            output.versionToken = AllocateServer(parentUserData, ref output.isValid);
            ushort scriptListOffset = AllocateServer(parentUserData, ref output.isValid);
            // nextLine and optionsLength are kept on the object and passed into every FormTable
            // parse below.
            output.nextLine = UnregisterPage(parentUserData, ref output.isValid);
            output.optionsLength = UnregisterPage(parentUserData, ref output.isValid);
            ushort featureListOffset = AllocateServer(parentUserData, ref output.isValid);
            ushort lookupListOffset = AllocateServer(parentUserData, ref output.isValid);
            ushort lookupCount = AllocateServer(parentUserData, ref output.isValid);
            ushort subTableCount = AllocateServer(parentUserData, ref output.isValid);
            output.firstQuery = new FormTable[lookupCount][];
            for (int i = 0; i < lookupCount; i++)
            {
                // Every row has the same subTableCount entries, and a lookupCount of 0 gives an
                // empty outer array.
                output.firstQuery[i] = new FormTable[subTableCount];
                for(int j = 0; j < subTableCount; j++){
                    // Entries are read back to back, so each FormTable parse must leave the stream
                    // at the start of the next entry.
                    output.firstQuery[i][j] = FormTable.FormatMenuItem(parentUserData, false, output.nextLine, output.optionsLength);
                }
            }
            // The offsets are followed only after the grid, because the grid is read from the
            // current position and an earlier seek would move the stream.
            if (scriptListOffset > 0)
            {
                parentUserData.Seek(ver + scriptListOffset, SeekOrigin.Begin);
                output.childFont = MemorySerializer.FormatMenuItem(parentUserData);
            }
            if (featureListOffset > 0)
            {
                parentUserData.Seek(ver + featureListOffset, SeekOrigin.Begin);
                // The same factory parses both offsets, so either table can come back null for an
                // unknown format.
                output.parentColor = BitmapContext.FormatMenuItem(parentUserData);
            }
            if (lookupListOffset > 0)
            {
                parentUserData.Seek(ver +lookupListOffset, SeekOrigin.Begin);
                output.variableID = BitmapContext.FormatMenuItem(parentUserData);
            }
            return output;
        }
        
        public override string ToString()
        {
            return SymbolSerializer.PrintGroup(131740);
        }
        #endregion
    }
}
