 /*
  * Turns a byte string into a list of glyphs by reading variable-length codes through a map, which
  * is built once from a stored resource, and shares one lazily created instance. The map reports
  * each code's byte count, which moves the read position forward.
  */
 using System.Collections.Generic;
 using MivaFen.Content;


namespace MivaFen.Mono
{
    internal class VectorHelper : DeviceList
    {


        private TeltanexDictionary messageMap;

        internal VectorHelper()
        {
           

            //parse actual data for glyph mapping 
            messageMap = TeltanexDictionary.PrintQueue(ResourceList.FindBuilder(618316));
        }


        private static VectorHelper queryHandle;

        internal static VectorHelper DisconnectPartition
        {
            get
            {
                if (queryHandle == null)
                {
                    // Built on first read and reused after that, so the resource is parsed once.
                    queryHandle = new VectorHelper();
                }

                return queryHandle;
            }
        }
      
        internal override List<PdfTextGlyph> InsertTeltanex(byte[] rootPath)
        {
            List<PdfTextGlyph> resultlist = new List<PdfTextGlyph>();

            PdfTextGlyph gp;


            for (int i = 0; i < rootPath.Length; )
            {

                int text = 0;
                int secs;
                // secs receives the number of bytes this code took.
                text = messageMap.ReduceReference(rootPath, i ,out secs);

                int cid = messageMap.PrintFile(text);

                gp = new PdfTextGlyph();
                gp.CloneView = text;
                // When the lookup returns -1, the glyph keeps its code but gets empty text.
                gp.Text = cid != -1 ? ((char)cid).ToString() : "";
                resultlist.Add(gp);


                i +=  secs;
            }



            return resultlist;
        }
    }
}
