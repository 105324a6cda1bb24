/*
 * Plain holder of three integers and a PluginFactory array, with no behaviour of its own.
 */
namespace MivaFen.Mono {
	using System.Resources;
	using MivaFen.Mono;
	
    internal class ClientAttribute {
        
        internal int parentOptions;
        
        internal PluginFactory[] valuesPosition;
        
        internal int addressCollection;
        
        internal int fontMap;
        
        public ClientAttribute() {
        }
    }
}
