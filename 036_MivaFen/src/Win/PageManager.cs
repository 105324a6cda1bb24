using System.Collections.Generic;

#if !PORTABLE && !Windows_Store && !Windows_Phone
namespace MivaFen.Win
#else
namespace MivaFen
#endif
{
    /// <summary>
    /// Represents a decoded ASN.1 node.
    /// </summary>
    internal class PageManager
    {
        int contentLength;

        int contentOffset;

        int tag;

        byte[] encodedData;

        List<PageManager> children;

        internal PageManager(int tag, int length, int offset, byte[] encodedData)
        {
            this.tag = tag;
            this.contentLength = length;
            this.contentOffset = offset;
            this.encodedData = encodedData;  

            this.children = new List<PageManager>();
         }

        internal int InsertOutline
        {
            get
            {
                return tag;
            }
        }

        internal byte[] IncreaseStream
        {
            get
            {
                return this.encodedData;
            }
        }

        internal byte[] ProcessResource
        {
            get
            {
                byte[] output = new byte[contentLength];
                
                System.Array.Copy(encodedData, contentOffset, output, 0, contentLength);              
 
               return output;
            }
        }

        internal List<PageManager> DetachPane
        {
            get
            {
                return children;
            }
        }
    }
}
