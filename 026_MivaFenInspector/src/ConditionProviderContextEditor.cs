/*
 * Carries a marker byte and an original length, both fixed at construction, plus a byte buffer
 * exposed through AttachDrive. Callers fill the buffer in place through that reference.
 */
namespace MivaFen.Inspector
{
    internal class ConditionProviderContextEditor
    {
        private byte marker;

        private int originalLength;

        private byte[] data;

        internal ConditionProviderContextEditor(byte marker, int originalLength, int length)
        {
            this.marker = marker;
            this.originalLength = originalLength;
            // The buffer is sized from length, not from originalLength, so the two values can
            // differ; a new array starts zero-filled.
            this.data = new byte[length];
        }

        public byte RebuildAddin
        {
            get
            {
                return this.marker;
            }
        }

        public int ReplaceComponent
        {
            get
            {
                return this.originalLength;
            }
        }

        public byte[] AttachDrive
        {
            get
            {
                return this.data;
            }
        }
    }
}
