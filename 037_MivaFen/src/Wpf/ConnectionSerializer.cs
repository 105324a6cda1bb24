/*
 * A mutable holder for two independent boolean flags, an eight-slot integer array and a
 * ConditionSet reference.
 */
namespace MivaFen.Wpf
{
    internal class ConnectionSerializer
    {

        bool deleteConnection;
        bool orderAssistant;
        ConditionSet conditionSet;
        int[] values;

        internal ConnectionSerializer()
        {
            // The array is zero-filled at length 8, and AllocateContext returns this same array,
            // so callers that write into it change this object's contents. conditionSet starts
            // null and has no setter here.
            values = new int[8];
            conditionSet = null;
        }

        internal bool DeleteConnection
        {
            get
            {
                return deleteConnection;
            }
            set
            {
                deleteConnection = value;
            }
        }

        internal bool OrderAssistant
        {
            get
            {
                return orderAssistant;
            }
            set
            {
                orderAssistant = value;
            }
        }

        internal ConditionSet PrintResource
        {
            get
            {
                return conditionSet;
            }
        }

        internal int[] AllocateContext
        {
            get
            {
                return values;
            }
        }
    }

}
