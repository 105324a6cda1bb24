/*
 * An immutable red, green and blue byte triple, used for colour table entries; ExtractIcon,
 * AddDatabase and ChangeGroup return red, green and blue in that order.
 */
namespace MivaFen.View.Wpf
{
    internal struct VectorStream
    {
        internal VectorStream(byte red, byte green, byte blue)
        {
            this.m_red = red;
            this.m_green = green;
            this.m_blue = blue;
        }

        public byte ExtractIcon
        {
            get { return this.m_red; }
        }
        public byte AddDatabase
        {
            get { return this.m_green; }
        }
        public byte ChangeGroup
        {
            get { return this.m_blue; }
        }

        public override string ToString()
        {
            // The text comes from a resource format string applied to the components in red,
            // green, blue order.
            return string.Format(ReferenceList.ViewDomain(8351), this.m_red, this.m_green, this.m_blue);
        }

        private readonly byte m_red;
        private readonly byte m_green;
        private readonly byte m_blue;
    }
}
