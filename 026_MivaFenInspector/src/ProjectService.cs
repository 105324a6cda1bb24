/*
 * Holds three ToolboxList.DeviceSite values, each paired with an object; all six are set by the
 * constructor and only read afterwards.
 */
namespace MivaFen.Inspector
{
    internal class ProjectService
    {
        private ToolboxList.DeviceSite processState;
        private object statistic;
        private ToolboxList.DeviceSite statistics;
        private object focus;
        private ToolboxList.DeviceSite entry;
        private object collapse;
        internal ProjectService(ToolboxList.DeviceSite processState, object statistic, ToolboxList.DeviceSite statistics, object focus, ToolboxList.DeviceSite entry, object collapse)
        {
            this.processState = processState;
            this.statistic = statistic;
            this.statistics = statistics;
            this.focus = focus;
            this.entry = entry;
            this.collapse = collapse;
        }
        /// <summary>
        /// The pairs are ToggleDatabase with EditConfig, RemoveProcess with DisposeMethod, and
        /// ExitAssistant with EditSymbol, in constructor argument order; null arguments come back
        /// as stored.
        /// </summary>
        internal ToolboxList.DeviceSite ToggleDatabase { get { return processState; } }
        internal object EditConfig { get { return statistic; } }
        internal ToolboxList.DeviceSite RemoveProcess { get { return statistics; } }
        internal object DisposeMethod { get { return focus; } }
        internal ToolboxList.DeviceSite ExitAssistant { get { return entry; } }
        internal object EditSymbol { get { return collapse; } }
    }
}
