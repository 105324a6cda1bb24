namespace MivaFen.Mono
{
    /// <summary>
    /// Specifies a base shading function.
    /// </summary>
    internal enum FunctionHelper
    {
        /// <summary>
        /// Being zero, this is the value of any unset FunctionHelper field.
        /// </summary>
        First = 0,

        Second = 1,
    }
}
