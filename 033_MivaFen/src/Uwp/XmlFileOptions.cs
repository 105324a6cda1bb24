/*
 * Reads three ushort values from the stream in order and exposes them through read-only
 * properties.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    class XmlFileOptions : OtfTable
    {
        private ushort reasonLength;
        private ushort messageCollection;
        private ushort timerID;

        /// <summary>
        /// Unlike the table classes beside it, this constructor leaves tag unset.
        /// </summary>
        internal XmlFileOptions()
        {
        }

        internal ushort ResolvePartition { get { return reasonLength; } }
        internal ushort ExtractSelection { get { return messageCollection; } }
        internal ushort NavigateDomain { get { return timerID; } }

        internal static XmlFileOptions FreeDrive(Stream keywordsSet, uint handlerInstance)
        {
            XmlFileOptions feature = new XmlFileOptions();

            // With a non-zero length, IsValid becomes whether that length fits in what remains of
            // the stream. The three reads still run and carry isValid through.
            if (handlerInstance > 0)
            { feature.IsValid = keywordsSet.Position + handlerInstance <= keywordsSet.Length; }

            feature.reasonLength = TestTextFile(keywordsSet, ref feature.isValid);
            feature.messageCollection = TestTextFile(keywordsSet, ref feature.isValid);
            feature.timerID = TestTextFile(keywordsSet, ref feature.isValid);

            return feature;
        }
    }
}
