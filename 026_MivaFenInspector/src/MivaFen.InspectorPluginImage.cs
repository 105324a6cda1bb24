/*
 * Holds six values (a TemplateToken, a flag, an int, a DeploymentLayout, a ContextCollection and a
 * GroupStream) as a read-only record, plus a shared table of instances built once by the static
 * constructor. The fields are private and assigned only in the instance constructor, so an entry
 * never changes after the table is built. Callers read the values through six properties whose
 * names differ from the fields they return.
 */
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using MivaFen;
using MivaFen.Inspector;

namespace MivaFen.Inspector {
    internal class PluginInvoker {

        private TemplateToken lineAvailable;
        private bool managerInitialized;
        private int activeMessage;
        private DeploymentLayout lastPropStore;
        private ContextCollection childVariable;
        private GroupStream messageCollection;
        /// <summary>
        /// Shared table that the static constructor fills with ten entries at SaveLine-given
        /// indices. Its length also comes from SaveLine, and any slot left unassigned stays null.
        /// </summary>
        internal static PluginInvoker [] activeManager;

        /// <summary>
        /// Stores each argument exactly as given, with no null or range checks.
        /// </summary>
        internal PluginInvoker (TemplateToken lineAvailable, bool managerInitialized, int activeMessage, DeploymentLayout lastPropStore, ContextCollection childVariable, GroupStream messageCollection) {
            this.lineAvailable = lineAvailable;
            this.managerInitialized = managerInitialized;
            this.activeMessage = activeMessage;
            this.lastPropStore = lastPropStore;
            this.childVariable = childVariable;
            this.messageCollection = messageCollection;
        }

        /// <summary>
        /// Every constructor argument of every entry comes from a SaveLine value, and the flag is
        /// true when its value is nonzero. The array reaches activeManager only after all ten
        /// entries are in place.
        /// </summary>
        static PluginInvoker () {
            var invokers = new PluginInvoker [PaneManagerContextEditor.SaveLine(1477928)];
            invokers [PaneManagerContextEditor.SaveLine(1477932)] = new PluginInvoker((TemplateToken)PaneManagerContextEditor.SaveLine(1477936), PaneManagerContextEditor.SaveLine(1477940) != 0, PaneManagerContextEditor.SaveLine(1477944), (DeploymentLayout)PaneManagerContextEditor.SaveLine(1477948), (ContextCollection)PaneManagerContextEditor.SaveLine(1477952), (GroupStream)PaneManagerContextEditor.SaveLine(1477956));
            invokers [PaneManagerContextEditor.SaveLine(1477960)] = new PluginInvoker((TemplateToken)PaneManagerContextEditor.SaveLine(1477964), PaneManagerContextEditor.SaveLine(1477968) != 0, PaneManagerContextEditor.SaveLine(1477972), (DeploymentLayout)PaneManagerContextEditor.SaveLine(1477976), (ContextCollection)PaneManagerContextEditor.SaveLine(1477980), (GroupStream)PaneManagerContextEditor.SaveLine(1477984));
            invokers [PaneManagerContextEditor.SaveLine(1477988)] = new PluginInvoker((TemplateToken)PaneManagerContextEditor.SaveLine(1477992), PaneManagerContextEditor.SaveLine(1477996) != 0, PaneManagerContextEditor.SaveLine(1478000), (DeploymentLayout)PaneManagerContextEditor.SaveLine(1478004), (ContextCollection)PaneManagerContextEditor.SaveLine(1478008), (GroupStream)PaneManagerContextEditor.SaveLine(1478012));
            invokers [PaneManagerContextEditor.SaveLine(1478016)] = new PluginInvoker((TemplateToken)PaneManagerContextEditor.SaveLine(1478020), PaneManagerContextEditor.SaveLine(1478024) != 0, PaneManagerContextEditor.SaveLine(1478028), (DeploymentLayout)PaneManagerContextEditor.SaveLine(1478032), (ContextCollection)PaneManagerContextEditor.SaveLine(1478036), (GroupStream)PaneManagerContextEditor.SaveLine(1478040));
            invokers [PaneManagerContextEditor.SaveLine(1478044)] = new PluginInvoker((TemplateToken)PaneManagerContextEditor.SaveLine(1478048), PaneManagerContextEditor.SaveLine(1478052) != 0, PaneManagerContextEditor.SaveLine(1478056), (DeploymentLayout)PaneManagerContextEditor.SaveLine(1478060), (ContextCollection)PaneManagerContextEditor.SaveLine(1478064), (GroupStream)PaneManagerContextEditor.SaveLine(1478068));
            invokers [PaneManagerContextEditor.SaveLine(1478072)] = new PluginInvoker((TemplateToken)PaneManagerContextEditor.SaveLine(1478076), PaneManagerContextEditor.SaveLine(1478080) != 0, PaneManagerContextEditor.SaveLine(1478084), (DeploymentLayout)PaneManagerContextEditor.SaveLine(1478088), (ContextCollection)PaneManagerContextEditor.SaveLine(1478092), (GroupStream)PaneManagerContextEditor.SaveLine(1478096));
            invokers [PaneManagerContextEditor.SaveLine(1478100)] = new PluginInvoker((TemplateToken)PaneManagerContextEditor.SaveLine(1478104), PaneManagerContextEditor.SaveLine(1478108) != 0, PaneManagerContextEditor.SaveLine(1478112), (DeploymentLayout)PaneManagerContextEditor.SaveLine(1478116), (ContextCollection)PaneManagerContextEditor.SaveLine(1478120), (GroupStream)PaneManagerContextEditor.SaveLine(1478124));
            invokers [PaneManagerContextEditor.SaveLine(1478128)] = new PluginInvoker((TemplateToken)PaneManagerContextEditor.SaveLine(1478132), PaneManagerContextEditor.SaveLine(1478136) != 0, PaneManagerContextEditor.SaveLine(1478140), (DeploymentLayout)PaneManagerContextEditor.SaveLine(1478144), (ContextCollection)PaneManagerContextEditor.SaveLine(1478148), (GroupStream)PaneManagerContextEditor.SaveLine(1478152));
            invokers [PaneManagerContextEditor.SaveLine(1478156)] = new PluginInvoker((TemplateToken)PaneManagerContextEditor.SaveLine(1478160), PaneManagerContextEditor.SaveLine(1478164) != 0, PaneManagerContextEditor.SaveLine(1478168), (DeploymentLayout)PaneManagerContextEditor.SaveLine(1478172), (ContextCollection)PaneManagerContextEditor.SaveLine(1478176), (GroupStream)PaneManagerContextEditor.SaveLine(1478180));
            invokers [PaneManagerContextEditor.SaveLine(1478184)] = new PluginInvoker((TemplateToken)PaneManagerContextEditor.SaveLine(1478188), PaneManagerContextEditor.SaveLine(1478192) != 0, PaneManagerContextEditor.SaveLine(1478196), (DeploymentLayout)PaneManagerContextEditor.SaveLine(1478200), (ContextCollection)PaneManagerContextEditor.SaveLine(1478204), (GroupStream)PaneManagerContextEditor.SaveLine(1478208));
            PluginInvoker.activeManager = invokers;
        }


        /// <summary>
        /// Returns the TemplateToken kept in the lineAvailable field.
        /// </summary>
        internal TemplateToken EditConfig {
            get { 
                return this.lineAvailable;
            }
        }


        /// <summary>
        /// Returns the flag kept in managerInitialized.
        /// </summary>
        internal bool RemoveProcess {
            get { 
                return this.managerInitialized;
            }
        }


        /// <summary>
        /// Returns the int kept in activeMessage.
        /// </summary>
        internal int DisposeMethod {
            get { 
                return this.activeMessage;
            }
        }


        /// <summary>
        /// Returns the DeploymentLayout kept in lastPropStore.
        /// </summary>
        internal DeploymentLayout ExitAssistant {
            get { 
                return this.lastPropStore;
            }
        }


        /// <summary>
        /// Returns the ContextCollection kept in childVariable.
        /// </summary>
        internal ContextCollection EditSymbol {
            get { 
                return this.childVariable;
            }
        }


        /// <summary>
        /// Returns the GroupStream kept in messageCollection.
        /// </summary>
        internal GroupStream AttachNetwork {
            get { 
                return this.messageCollection;
            }
        }
    }
}
