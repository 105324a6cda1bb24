namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Тип строки с данными для добавления в поток. 
    /// </summary>
    enum EditorSettings
    {
        /// <summary>
        /// Тип строки "type". 
        /// </summary>
        dataPosition,

        /// <summary>
        /// Тип строки "name".
        /// </summary>
        activeNode,

        /// <summary>
        /// Тип строки "value".
        /// </summary>
        previousVersion,

        /// <summary>
        /// Тип строки "font". 
        /// </summary>
        firstUserData
    }
}
