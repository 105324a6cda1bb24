namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Тип данных для добавления данных в журнал аннотаций. 
    /// </summary>
    enum ProjectType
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
        firstUserData,

        /// <summary>
        /// Тип строки "border". 
        /// </summary>
        syncObjectHeader,

        /// <summary>
        /// Тип строки "bordercolor".
        /// </summary>
        parentLock,

        /// <summary>
        /// Тип строки "backcolor".
        /// </summary>
        queryCache,

        /// <summary>
        /// Тип строки "color".
        /// </summary>
        currentReason,

        /// <summary>
        /// Тип строки "line".
        /// </summary>
        pathSet,

        /// <summary>
        /// Тип строки "inkpath". 
        /// </summary>
        reasonHandle,
        
        /// <summary>
        /// Тип строки "vertices".
        /// </summary>
        syncObjectList
    }
}
