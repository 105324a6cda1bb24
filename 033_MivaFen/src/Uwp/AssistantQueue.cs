/*
 * Declares twenty-four named values numbered consecutively from 0 to 23 with no gaps or repeats,
 * so each value's number equals its position in the list.
 */
namespace MivaFen.Uwp
{
    internal enum AssistantQueue
    {
        lockInstance = 0, 
        firstCancel = 1, 
        childSession = 2,
        versionList = 3, 
        parentColor = 4, 
        childFilter = 5,                  
        windowInstance = 6, 
        activeName = 7, 
        currentQuery = 8, 
        childName = 9, 
        urlMap = 10, 
        currentFilter = 11, 
        parentName = 12, 
        categoryCollection = 13, 
        activeNames = 14, 
        currentOptions = 15, 
        sessionSet = 16, 
        currentSyncObject = 17, 
        namesAvailable = 18, 
        wrapperLength = 19, 
        lockInitialized = 20, 
        fontCollection = 21,   
          
       
         
        /// <summary>
        /// nextPath and nextFont continue the sequence after fontCollection at 21.
        /// </summary>
        nextPath = 22,
        
        nextFont = 23
    }
}
