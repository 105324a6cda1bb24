/*
 * Node of a singly linked list that carries one ConditionAttribute per node; Following links to
 * the next node, and both references start as null until assigned.
 */
namespace MivaFen.Win
{
    internal class ControlDictionary
    {
        private ControlDictionary _layer;
        private ConditionAttribute _data;

        internal ControlDictionary()
        {
            _layer = null;
            _data = null;
        }

        internal ControlDictionary Following
        {
            get
            {
                return _layer;
            }
            set
            {
                _layer = value;
            }
        }

        internal ConditionAttribute LeavesData
        {
            get
            {
                return (_data);
            }
            set
            {
                _data = value;
            }
        }
    }
}
