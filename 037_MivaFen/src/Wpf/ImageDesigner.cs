/*
 * Stores eight byte values supplied once at construction and exposes them through read-only
 * properties, seven of which return a single stored field. ReplaceFile is the only computed value:
 * it is derived from three of the fields and recalculated on every read.
 */
namespace MivaFen.Wpf
{
    internal class ImageDesigner {
        /// <summary>
        /// These fields are written only by the constructor and nothing else in the class changes
        /// them, so every property returns the same value for the life of the instance.
        /// </summary>
        private byte handlerHeader;
        private byte timerID;
        private byte uriMap;
        private byte reasonHeader;
        private byte messageToken;
        private byte firstVersion;
        private byte outputInstance;
        private byte variableInstance;

        /// <summary>
        /// Arguments are stored without any validation, so any byte from 0 to 255 is accepted.
        /// </summary>
        public ImageDesigner(byte handlerHeader, byte timerID, byte uriMap, byte reasonHeader, byte messageToken, byte firstVersion, byte outputInstance, byte variableInstance) {
            this.handlerHeader = timerID;
            this.timerID = handlerHeader;
            this.uriMap = uriMap;
            this.reasonHeader = reasonHeader;
            this.messageToken = messageToken;
            this.firstVersion = firstVersion;
            this.outputInstance = outputInstance;
            this.variableInstance = variableInstance;
        }
        
        public byte CloseConnection {
            get {
                return this.handlerHeader;
            }
        }
        
        public byte SelectAssistant {
            get {
                return this.timerID;
            }
        }
        
        /// <summary>
        /// The product and subtraction are done in int, and the cast keeps only the low 8 bits in
        /// the default unchecked context. For example, 20 * 13 - 4 = 256 becomes 0, and 3 * 2 - 7 =
        /// -1 becomes 255. Because multiplication is commutative, the two multiplied fields can be
        /// exchanged without changing the result.
        /// </summary>
        public byte ReplaceFile {
            get {
                return ((byte)((this.handlerHeader * this.timerID) 
                            - this.uriMap));
            }
        }
        
        public byte ShowDockingPane {
            get {
                return this.uriMap;
            }
        }
        
        public byte GenerateMenuItem {
            get {
                return this.reasonHeader;
            }
        }
        
        public byte EditToolbar {
            get {
                return this.messageToken;
            }
        }
        
        public byte DeletePath {
            get {
                return this.firstVersion;
            }
        }
        
        public byte OpenDevice {
            get {
                return this.outputInstance;
            }
        }
        
        /// <summary>
        /// Like the other single-field getters, this reads only its own field and has no side
        /// effects.
        /// </summary>
        public byte OpenToolbar {
            get {
                return this.variableInstance;
            }
        }
    }
}
