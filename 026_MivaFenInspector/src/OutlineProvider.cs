/*
 * Provides a pass-through variant of QueueDictionary. The array and stream methods ignore their
 * integer arguments and return their input as it is, and the stream copy moves bytes across
 * unchanged. DetachVector is not overridden, so the base version writes chunks through untouched.
 */
namespace MivaFen.Inspector
{
    using System.IO;

    internal class OutlineProvider : QueueDictionary
    {
        public OutlineProvider()
        { }

        internal override byte[] RemoveGroup(byte[] lineAvailable, int managerInitialized, int activeMessage)
        {
            // Returns the same array instance rather than a copy, so later changes to it are
            // visible to the caller.
            return lineAvailable;
        }

        internal override byte[] ShowConnection(byte[] lineAvailable, int managerInitialized, int activeMessage)
        {
            return lineAvailable;
        }

        internal override void CloneMenuItem(Stream lineAvailable, Stream managerInitialized, int activeMessage, int lastPropStore)
        {
            // Copies in 4096-byte blocks until Read returns 0; e.g. 10000 bytes take writes of
            // 4096, 4096 and 1808.
            byte[] display = new byte[4096];
            int catch7 = lineAvailable.Read(display, 0, display.Length);
            while (catch7 > 0)
            {
                managerInitialized.Write(display, 0, catch7);
                catch7 = lineAvailable.Read(display, 0, display.Length);
            }
        }

        internal override Stream RemoveGroup(Stream lineAvailable, int managerInitialized, int activeMessage)
        {
            return lineAvailable;
        }

        internal override Stream ShowConnection(Stream lineAvailable, int managerInitialized, int activeMessage)
        {
            return lineAvailable;
        }
    }
}
