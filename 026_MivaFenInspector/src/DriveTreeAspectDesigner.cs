/*
 * Feeds a Stream to the base class in chunks of up to 4096 bytes, each passed to firstContainer
 * with its byte count. The constructor seeks the stream to a start position and makes a first call
 * with a null buffer. CleanEditor only raises a flag. The next UncheckEmulator call that reaches
 * end of stream reports it to the source and clears the flag afterwards.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal class DriveTreeAspectDesigner : ProjectProviderAspectDesigner
    {
        public DriveTreeAspectDesigner(ActivitySerializerAspectDesigner source, Stream baseStream)
        {
            this.source = source;
            buffer = new byte[BufferSize];
            this.baseStream = baseStream;

            // The offset and origin both come from HideSolution, so the start position is fixed at
            // construction.
            long offset = this.baseStream.Seek(PaneScopeAspectDesigner.HideSolution(2962903), (SeekOrigin)PaneScopeAspectDesigner.HideSolution(2962907));
            firstContainer(null, PaneScopeAspectDesigner.HideSolution(2962911));
        }

        public override void CleanEditor()
        {
            resetRequested = true;
        }

        public override bool UncheckEmulator()
        {
            int count = baseStream.Read(buffer, PaneScopeAspectDesigner.HideSolution(2962851), BufferSize);
            // Zero or fewer bytes means end of stream. The source is told, and two fixed bytes
            // with a fixed count are passed on in place of data.
            if (count <= 0)
            {
                // addressMap is called only if CleanEditor ran since the last read.
                // previousContainer is called at every end of stream.
                if (resetRequested) source.addressMap(DirectoryHelperAspectDesigner.abs);
                source.previousContainer(DirectoryHelperAspectDesigner.abt);
                buffer[PaneScopeAspectDesigner.HideSolution(2962871)] = (byte)PaneScopeAspectDesigner.HideSolution(2962875);
                buffer[PaneScopeAspectDesigner.HideSolution(2962879)] = (byte)PaneScopeAspectDesigner.HideSolution(2962883);
                count = PaneScopeAspectDesigner.HideSolution(2962887);
            }
            firstContainer(buffer, count);
            // The flag is cleared on every call, not only at end of stream.
            resetRequested = false;
            return true;
        }

        private const int BufferSize = 4096;
        private readonly ActivitySerializerAspectDesigner source;
        private readonly Stream baseStream;
        private readonly byte[] buffer;

        private bool resetRequested;
    }
}
