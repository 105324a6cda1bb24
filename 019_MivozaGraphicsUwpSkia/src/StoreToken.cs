/*
 * Declares a class that holds three version-style string constants, one private and two internal,
 * and has no behavior.
 */
namespace Mivoza.Graphics.Uwp.Skia {
    
    internal class StoreToken {
        private const string productVersion = "15.3.2";


        internal const string handlerInstance = "15.3.2.0";


        internal const string wrapperCollection = "15.3.2";
        
        public StoreToken() {
        }
    }
}
