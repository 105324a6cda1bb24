namespace MivaFen.Mono
{
    /// <summary>
    /// Specifies form options.
    /// </summary>
    internal enum FormOptions
    {
        /// <summary>
        /// Being zero, this is the value of any unset FormOptions field.
        /// </summary>
        First = 0,

        Second = 1,
    }
}
