/*
 * Holds five independent values, a collection, a context, an unsigned integer, a double and an
 * integer, behind plain get/set properties. No property validates or derives anything. Each value
 * stays at its default (null or zero) until a caller assigns it, and the class does not check
 * whether one value agrees with another.
 */
namespace MivaFen.Mono {
    internal class PluginConverter {
        private AssistantCollection assistantCollection;
        private ReferenceContext referenceContext;
        private uint unsignedValue;
        private double doubleValue;
        private int integerValue;
        #region Constructors

        /// <summary>
        /// The constructor sets nothing, so every property starts as null or zero.
        /// </summary>
        internal PluginConverter() {
        }

        #endregion

        #region Properties

        internal AssistantCollection UncheckAssistant {
            get {
                return assistantCollection;
            }

            set {
                assistantCollection = value;
            }
        }

        internal ReferenceContext ViewImage {
            get {
                return referenceContext;
            }

            set {
                referenceContext = value;
            }
        }

        internal uint CloneDirectory {
            get {
                return unsignedValue;
            }

            set {
                unsignedValue = value;
            }
        }

        internal double ToggleGroup {
            get {
                return doubleValue;
            }

            set {
                doubleValue = value;
            }
        }

        internal int DisableAddin {
            get {
                return integerValue;
            }

            set {
                integerValue = value;
            }
        }
        #endregion
    }
}
