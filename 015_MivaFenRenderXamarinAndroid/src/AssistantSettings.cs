namespace MivaFen.Render.Xamarin.Android {
    internal class AssistantSettings {
        public AssistantSettings() {
        }

        /// <summary>
        /// Writes value into buffer[offset] through buffer[offset+count-1]; a count of zero or less
        /// changes nothing.
        /// </summary>
        internal static void AllocateProcess(byte[] buffer, int offset, byte value, int count) {
            for (int i = 0; i < count; i++) {
                // An out-of-range index throws midway and leaves the earlier bytes written.
                buffer[offset + i] = value;
            }
        }
    }
}
