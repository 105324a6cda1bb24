namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Тип строки с данными.
    /// </summary>
    enum BuilderType
    {
        /// <summary>
        /// Тип строки "objnum".
        /// </summary>
        dataPosition,

        /// <summary>
        /// Тип строки "appearancetype".
        /// </summary>
        activeNode,

        /// <summary>
        /// Тип строки "datetime".
        /// </summary>
        previousVersion,
    }
}
