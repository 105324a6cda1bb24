/*
 * Builds one sub-matcher for each entry of the context's ConnectAssistant array, choosing the
 * concrete type from that entry's TestDisk kind, and then answers queries by trying those
 * sub-matchers in order and stopping at the first that succeeds. SelectConnection hands a
 * FunctionInvoker to each sub-matcher's FormatGroup. FormatGroup here rejects a ConditionResolver
 * with a zero EnableEmulator, or whose first SearchContext value fails JoinIcon, before trying
 * each sub-matcher's ViewForm. JoinIcon defers to the context stored in the inherited nextUri
 * field.
 */
using System;

namespace MivaFen.Win {
    internal class ActionDesigner : AddinType {
        ControlScope[] namesList;

        /// <summary>
        /// The context is kept in the inherited nextUri field, so JoinIcon and the base ViewForm
        /// property both read it.
        /// </summary>
        public ActionDesigner(ClientContext namesList) {
            nextUri = namesList;

            this.namesList = new ControlScope[namesList.ConnectAssistant.Length];
            for (int i = 0; i < this.namesList.Length; i++) {

                switch (namesList.ConnectAssistant[i].TestDisk) {
                    case DimensionExtension.ToolboxType:
                        this.namesList[i] = new ViewDictionary((AssemblyTable)namesList.ConnectAssistant[i]);
                        break;

                    case DimensionExtension.RulerType:
                        this.namesList[i] = new RegistrySite((ProcessInvoker)namesList.ConnectAssistant[i]);
                        break;

                    case DimensionExtension.ViewerType:
                        this.namesList[i] = new ToolboxAttribute((Resource)namesList.ConnectAssistant[i]);
                        break;

                    case DimensionExtension.SelectionType:
                        this.namesList[i] = new DeploymentLayout((NetworkSettings)namesList.ConnectAssistant[i]);
                        break;

                    case DimensionExtension.PageType:
                        this.namesList[i] = new TemplateResolver((ConnectionFactory)namesList.ConnectAssistant[i]);
                        break;

                    case DimensionExtension.AssemblyType:
                        // AssemblyType entries are obtained through DeviceLayout.SaveNode instead
                        // of a constructor.
                        this.namesList[i] = DeviceLayout.SaveNode((ActionContext)namesList.ConnectAssistant[i]);
                        break;

                    // Undefined and PageSetup kinds abort construction with NotSupportedException.
                    case DimensionExtension.UndefinedType:
                        throw new NotSupportedException();

                    case DimensionExtension.PageSetupType:
                        throw new NotSupportedException();
                }
            }

        }

        internal override bool SelectConnection(FunctionInvoker namesList) {
            // Stays false when there are no sub-matchers, so an empty list matches nothing.
            bool extLanguage = false;
            for (int i = 0; i < this.namesList.Length; i++) {
                extLanguage = this.namesList[i].FormatGroup(namesList);
                if (extLanguage) {
                    break;
                }
            }

            return extLanguage;
        }

        internal override bool FormatGroup(ConditionResolver namesList) {
            bool defective = false;
            // A zero EnableEmulator is rejected before SearchContext[0] is read.
            if (namesList.EnableEmulator == 0) {
                return false;
            }

            if (!this.JoinIcon(namesList.SearchContext[0])) {
                return false;
            }

            for (int i = 0; i < this.namesList.Length; i++) {
                defective = this.namesList[i].ViewForm(namesList);
                if (defective) {
                    break;
                }
            }

            return defective;
        }

        internal override bool JoinIcon(int namesList) {
            return nextUri.RegisterServer(namesList);
        }
    }
}
