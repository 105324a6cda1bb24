/*
 * A box takes its data as a length plus a stream, then exposes XML or XMP views.
 */
using System.IO;

namespace BitMiracle.Jpeg2k
{
    interface IBox
    {
        void SetData(int length, Stream stream);
        IJp2XmlBox GetJp2XmlBox();
        IXmpBox GetXmpBox();
    }
}
