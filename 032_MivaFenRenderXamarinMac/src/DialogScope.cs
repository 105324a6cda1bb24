/*
 * Mutable holder for two long values and a long array, each exposed through a matching get/set
 * property with no validation.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class DialogScope
    {
        private long _xMin;
        private long _yMin;
        private long[] _loca;

        public DialogScope()
        {
            
        }

        internal long IncreaseDevice
        {
            get { return _xMin; }
            set { _xMin = value; }
        }

        internal long CheckNode
        {
            get { return _yMin; }
            set { _yMin = value; }
        }

        internal long[] OrderMenuItem
        {
            get { return _loca; }
            set { _loca = value; }
        }
    }
}
