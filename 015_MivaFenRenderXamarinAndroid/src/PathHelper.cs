/*
 * Holds two long values and one long array as plain settable properties, with no validation or
 * logic between a property and its backing field.
 */
namespace MivaFen.Render.Xamarin.Android
{
internal class PathHelper
{
    private long nextName;
    private long firstOutput;
    private long[] optionsHandle;
    public PathHelper()
    {
    }
    
    internal long CheckAddin
    {
        get
        {
            return nextName;
        }
        set
        {
            nextName = value;
        }
    }
    
    internal long UncheckOptions
    {
        get
        {
            return firstOutput;
        }
        set
        {
            firstOutput = value;
        }
    }
    
    /// <summary>
    /// The getter and setter pass the array reference itself, so caller and helper share one array.
    /// </summary>
    internal long[] UpdatePlugin
    {
        get
        {
            return optionsHandle;
        }
        set
        {
            optionsHandle = value;
        }
    }
}
}
