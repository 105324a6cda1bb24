/*
 * Declares three phases, valued 0 to 2; Start is zero, so an unset RenderPhase equals Start.
 */
namespace MivaFen.Render.Win
{
    internal enum RenderPhase
    {
        Start,
        Running,
        Completed
    }
}
