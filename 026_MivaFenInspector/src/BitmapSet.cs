/*
 * Extends ServerDictionary with one char value, exposed through ExitToolbar; AddAssembly returns a
 * copy whose DetachVector is cut to a substring.
 */
namespace MivaFen.Inspector
{
    internal class BitmapSet : ServerDictionary
    {
        internal BitmapSet () : base("")
        {
        }

        internal BitmapSet (string bookmark)
            : base(bookmark)
        {
        }

        internal BitmapSet (string bookmark, ResourceSite password)
            : base(bookmark, password)
        {
        }

        internal BitmapSet(BitmapSet other)
            : base(other)
        {
            // The base copy constructor cannot see this subclass field, so AddAssembly's copies
            // keep the char only because of this line.
            m_page = other.m_page;
        }

        internal override ServerDictionary AddAssembly (int leftPosition, int docID)
        {
            BitmapSet result = new BitmapSet(this);
            // docID is the substring length: (2, 3) on "abcdef" gives "cde".
            result.DetachVector = DetachVector.Substring(leftPosition, docID);
            return result;
        }

        private char m_page;

        internal char ExitToolbar
        {
            get
            {
                return m_page;
            }
            set
            {
                m_page = value;
            }
        }
    }
}
