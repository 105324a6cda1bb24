/*
 * Strongly typed resource accessor: ResourceManager is built over this assembly on first use and
 * then cached, and Culture holds an optional culture override that is null unless a caller sets
 * it.
 */
namespace MivaFen.View.Wpf
{
    //Internal
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    class SymbolSettings {
        
        private static global::System.Resources.ResourceManager _resourceMan;
        
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SymbolSettings() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((_resourceMan == null)) {
                    // The base name comes from ConditionQueue.RebuildConfig(5906). The null check
                    // takes no lock, so concurrent first calls may each build a manager, and the
                    // last assignment is kept.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(ConditionQueue.RebuildConfig(5906), typeof(SymbolSettings).Assembly);
                    _resourceMan = temp;
                }
                return _resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }
    }
}
