/*
 * Holds a range given by a start and a length, together with a collection reference and an index;
 * ProcessAssistant gives the position just past the range.
 */
namespace MivaFen.Wpf
{
    internal class LineCollection
    {
        internal LineCollection()
        {
        }

        internal LineCollection(ushort start, ushort length, XmlFileCollection collection, ushort index)
        {
            ProcessSelection = start;
            ShowCondition = length;
            PublishComponent = collection;
            BatchBuildPage = index;
        }

        internal ushort ProcessSelection { get; set; }

        internal ushort ShowCondition { get; set; }

        /// <summary>
        /// The sum is computed as int and cast back, so an end above 65535 wraps: 65000 + 1000
        /// gives 464.
        /// </summary>
        internal ushort ProcessAssistant => (ushort)(ProcessSelection + ShowCondition);

        internal XmlFileCollection PublishComponent { get; set; }

        internal ushort BatchBuildPage { get; set; }

        /// <summary>
        /// Orders by start, returning a negative, zero or positive value; ushort starts subtract as
        /// int without overflow.
        /// </summary>
        internal static int SelectControl(LineCollection first, LineCollection second)
        {
            return first.ProcessSelection - second.ProcessSelection;
        }
    }
}
