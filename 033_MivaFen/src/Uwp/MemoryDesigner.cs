/*
 * Reads an avar table and exposes its values through settable properties. The table is four ushort
 * header values followed by BuilderOptions records, as many as the fourth value says.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    class MemoryDesigner : OtfTable
    {
        private ushort keywordsSet;
        private ushort handlerInstance;
        private ushort wrapperCollection;
        private ushort pathInitialized;
        private BuilderOptions[] sessionLength;

        internal MemoryDesigner()
        {
            tag = 0x61766172; // 'avar'
        }

        internal ushort CloneClient { get { return keywordsSet; } set { keywordsSet = value; } }

        internal ushort RemoveSolution { get { return handlerInstance; } set { handlerInstance = value; } }

        internal ushort LoadMenu { get { return wrapperCollection; } set { wrapperCollection = value; } }

        internal ushort PublishMemory { get { return pathInitialized; } set { pathInitialized = value; } }

        internal BuilderOptions[] ProcessTemplate { get { return sessionLength; } set { sessionLength = value; } }

        internal static MemoryDesigner FreeDrive(Stream keywordsSet, uint handlerInstance)
        {
            MemoryDesigner desigher = new MemoryDesigner();

            // With a non-zero length, IsValid records whether the table fits in the rest of the
            // stream. The reads below still run and pass isValid along.
            if (handlerInstance > 0)
            { desigher.IsValid = keywordsSet.Position + handlerInstance <= keywordsSet.Length; }

            desigher.keywordsSet = TestTextFile(keywordsSet, ref desigher.isValid);
            desigher.handlerInstance = TestTextFile(keywordsSet, ref desigher.isValid);
            desigher.wrapperCollection = TestTextFile(keywordsSet, ref desigher.isValid);
            desigher.pathInitialized = TestTextFile(keywordsSet, ref desigher.isValid);

            // The record count is the last header value, so the four reads must stay in this
            // order. A zero count gives an empty array.
            desigher.sessionLength = new BuilderOptions[desigher.pathInitialized];

            for (int i = 0; i < desigher.pathInitialized; i++)
            {
                desigher.sessionLength[i] = BuilderOptions.FreeDrive(keywordsSet, 0);
            }

            return desigher;
        }
    }
}
