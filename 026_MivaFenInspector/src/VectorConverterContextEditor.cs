/*
 * Base class for a byte writer. It fills a buffer supplied through lineAvailable, and when no free
 * bytes remain it calls the subclass's DisposeMethod. lineAvailable must run before EditSymbol,
 * which otherwise writes into a null buffer.
 */
namespace MivaFen.Inspector
{
    internal abstract class VectorConverterContextEditor
    {
        private byte[] buffer;

        private int position;

        private int freeBytes;

        public abstract void RemoveProcess();

        public abstract bool DisposeMethod();

        public abstract void ExitAssistant();

        protected VectorConverterContextEditor()
        {
        }

        public virtual bool EditSymbol(int value)
        {
            // Only the low eight bits of value are stored; for example, 0x1FF is written as 0xFF.
            buffer[position] = (byte)value;
            position += PaneManagerContextEditor.SaveLine(2930060);
            freeBytes -= PaneManagerContextEditor.SaveLine(2930064);
            // DisposeMethod is called only when the free count is exactly zero after this write. A
            // false result selects the first return value, and every other path returns the
            // second.
            if (freeBytes == 0 && !DisposeMethod())
            {
                return PaneManagerContextEditor.SaveLine(2930068) != 0;
            }

            return PaneManagerContextEditor.SaveLine(2930072) != 0;
        }

        protected void lineAvailable(byte[] data, int offset)
        {
            buffer = data;
            // Free space counts from offset to the end of the array; for example, a 16-byte array
            // with offset 4 leaves 12 free bytes.
            freeBytes = data.Length - offset;
            position = offset;
        }

        protected int ap_
        {
            get
            {
                return this.freeBytes;
            }
        }
    }
}
