/*
 * Grid whose cell values are ResourceEditor[][]. The accessors fetch a cell's effective value
 * through OrderFile and return its first array, its second array, or the DetachQueue of the first
 * array's first element.
 */
namespace MivaFen.Xamarin.iOS {
    internal class NetworkToken : ImageContext {
        internal NetworkToken(int sessionCount, int activePath, byte filterInitialized) : base(sessionCount, activePath, filterInitialized) {
        }
        
        internal virtual int JoinDirectory(int sessionCount, int activePath) {
            return ((ResourceEditor[][])OrderFile(sessionCount, activePath))[0][0].DetachQueue;
        }
        
        internal virtual ResourceEditor[] ChangeTemplate(int sessionCount, int activePath) {
            return ((ResourceEditor[][])OrderFile(sessionCount, activePath))[0];
        }
        
        internal virtual ResourceEditor[] HideClient(int sessionCount, int activePath) {
            return ((ResourceEditor[][])OrderFile(sessionCount, activePath))[1];
        }
        
        /// <summary>
        /// True only when every index of the first array has CheckActivator set in both arrays. An
        /// empty first array yields true, and the second array is indexed as if it were at least as
        /// long.
        /// </summary>
        internal virtual bool CleanConfig(int sessionCount, int activePath) {
            ResourceEditor[] first = ChangeTemplate(sessionCount, activePath);
            
            ResourceEditor[] second = HideClient(sessionCount, activePath);
            for(int i = first.Length - 1; i >= 0; i--) {
                
                if(first[i].CheckActivator) {
                    
                    if(second[i].CheckActivator) {
                        continue;
                    }
                }
                return false;
            }
            return true;
        }
    }
}
