namespace MivaFen.Uwp
{
    /// <summary>
    /// Delegate type for methods taking a Stream, a ControlTree and a long, returning nothing.
    /// </summary>
    delegate void MethodSettings(System.IO.Stream sourceStream, ControlTree saveContext, long objectNumber);
}
