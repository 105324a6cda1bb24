namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Тип строки с данными. 
    /// </summary>
    enum ConfigCollection
    {
        /// <summary>
        /// Тип строки "shape".
        /// </summary>
        dataPosition,

        /// <summary>
        /// Тип строки "fill".
        /// </summary>
        activeNode,

        /// <summary>
        /// Тип строки "outline". 
        /// </summary>
        previousVersion,

        /// <summary>
        /// Тип строки "border".
        /// </summary>
        firstUserData,

        /// <summary>
        /// Тип строки "font".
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
        /// Тип строки "imagestream".
        /// </summary>
        reasonHandle,

        /// <summary>
        /// Тип строки "dash".
        /// </summary>
        syncObjectList,

        /// <summary>
        /// Тип строки "linedir".
        /// </summary>
        sessionToken,

        /// <summary>
        /// Тип строки "sides".
        /// </summary>
        reasonPosition,
       
        /// <summary>
        /// Тип строки "points". 
        /// </summary>
        firstName
    }
}
