/*
 * Base for steps applied at a buffer position; the name string given to the constructor is kept
 * and returned by ToString.
 */
namespace MivaFen.Win;
internal abstract class ToolbarManager : IconProvider
{
    protected string lastPath;
    internal ToolbarManager(string name)
    {
        lastPath = name;
    }

    public abstract bool SelectSolution(ResourceResolver context);

    public override string ToString()
    {
        return lastPath;
    }
}
