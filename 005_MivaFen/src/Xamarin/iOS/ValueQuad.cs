/*
 * Holds four mutable integers with no checks attached. The copy constructor and CopyFrom both copy
 * all four fields, so two instances can be made equal without sharing one object.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ValueQuad
    {
        private int first;
        private int second;
        private int third;
        private int fourth;

        /// <summary>
        /// All four values start at zero.
        /// </summary>
        internal ValueQuad()
        {
        }
        /// <summary>
        /// A null source throws NullReferenceException on the first field read.
        /// </summary>
        internal ValueQuad(ValueQuad source)
        {
            first = source.first;
            second = source.second;
            third = source.third;
            fourth = source.fourth;
        }

        internal int First
        {
            get
            {
                return first;
            }
            set
            {
                first = value;
            }
        }

        internal int Second
        {
            get
            {
                return second;
            }
            set
            {
                second = value;
            }
        }

        internal int Third
        {
            get
            {
                return third;
            }
            set
            {
                third = value;
            }
        }

        internal int Fourth
        {
            get
            {
                return fourth;
            }
            set
            {
                fourth = value;
            }
        }

        /// <summary>
        /// Overwrites every field; copying from the same instance leaves the values unchanged.
        /// </summary>
        internal void CopyFrom(ValueQuad source)
        {
            first = source.first;
            second = source.second;
            third = source.third;
            fourth = source.fourth;
        }
    }
}
