namespace MivaFen.Uwp
{
    /// <summary>
    /// Delegate type for any method that takes a ContextEditor and returns an int.
    /// </summary>
    delegate int EmulatorStream(ContextEditor context);
}
