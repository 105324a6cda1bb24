/*
 * Extracts form data from a parsed XML document. FindContext selects three nodes under the root by
 * query: a trimmed attribute of the first becomes the file reference, the children of the second
 * become field entries, and the children of the third are kept as annotation nodes. Field entries
 * are built in two passes: ParseFields mirrors the nested field structure, then FlattenFields
 * replaces it with a flat list of leaf fields whose names join every level.
 */
using System.Collections.Generic;
using MivaFen.Core.Xml;

namespace MivaFen.Mono
{
    internal class SolutionScope
    {
        #region Fields

        private readonly XmlDocument document;

        private ActionContext fields;

        private List<XmlNode> annotationNodes;

        private string fileReference;

        #endregion Fields

        #region Constructors and Destructors

        internal SolutionScope(XmlDocument document)
        {
            this.document = document;
        }

        #endregion Constructors and Destructors

        #region Properties

        internal ActionContext FormatActivity
        {
            get
            {
                return this.fields;
            }
        }

        internal List<XmlNode> SearchTemplate
        {
            get
            {
                return this.annotationNodes;
            }
        }

        internal string ClearBitmap
        {
            get
            {
                return this.fileReference;
            }
        }

        #endregion Properties

        #region Methods

        internal void FindContext()
        {
            // Each result stays null when its node or attribute is missing, and FindContext must
            // run before the properties are read.
            XmlNode rootNode = this.document.Root;

            XmlNode fieldsNode = rootNode.SelectSingleNode(EmulatorEventArgs.EditComponent(14761));

            XmlName space = new XmlName(EmulatorEventArgs.EditComponent(137297));

            if (fieldsNode != null)
            {
                if (fieldsNode.Attributes[space] != null)
                {
                    this.fileReference = fieldsNode.Attributes[space].Trim();
                }
            }

            XmlNode fieldUpdatesNode = rootNode.SelectSingleNode(EmulatorEventArgs.EditComponent(137043));

            if (fieldUpdatesNode != null)
            {
                // The fields are parsed and flattened in one step, so the stored list never
                // contains nested fields.
                this.fields = this.ReadFields(fieldUpdatesNode.ChildNodes);
            }

            XmlNode annotsNode = rootNode.SelectSingleNode(EmulatorEventArgs.EditComponent(137347));

            if (annotsNode != null)
            {
                this.annotationNodes = annotsNode.ChildNodes;
            }
        }

        private ActionContext ReadFields(List<XmlNode> nodes)
        {
            ActionContext annotations = this.ParseFields(nodes);

            annotations = this.FlattenFields(annotations);

            return annotations;
        }

        private ActionContext ParseFields(List<XmlNode> nodes)
        {
            // ActionContext ignores its owner argument, so null is allowed.
            ActionContext fieldsData = new ActionContext(null);

            XmlName nameAttribute = new XmlName(EmulatorEventArgs.EditComponent(14855));

            for (int i = 0; i < nodes.Count; i++)
            {
                string fieldName = "";
                string fieldValue = "";

                XmlNode fieldNode = nodes[i];

                if (fieldNode.Attributes[nameAttribute] != null)
                {
                    fieldName = fieldNode.Attributes[nameAttribute].Trim();
                }

                // Nodes without a non-empty name attribute are dropped together with everything
                // under them.
                if (fieldName.Length > 0)
                {
                    WindowLoader wrapper = new WindowLoader(fieldName, fieldValue, null);

                    fieldsData.Add(wrapper);

                    List<XmlNode> subFieldsList = fieldNode.SelectNodes(EmulatorEventArgs.EditComponent(137360));

                    // A field with child field nodes has its children parsed recursively, and its
                    // own value nodes are not read.
                    if (subFieldsList.Count > 0)
                    {
                        wrapper.FindContext = this.ParseFields(subFieldsList);
                    }
                    else
                    {
                        List<XmlNode> valueNodes = fieldNode.SelectNodes(EmulatorEventArgs.EditComponent(12867));

                        if (valueNodes.Count > 0)
                        {
                            // Several value nodes are stored as an array, and a single one as a
                            // string.
                            if (valueNodes.Count > 1)
                            {
                                string[] valuesArray = new string[valueNodes.Count];

                                for (int v = 0; v < valueNodes.Count; v++)
                                {
                                    valuesArray[v] = valueNodes[v].Content;
                                }

                                wrapper.ClearBitmap = valuesArray;
                            }
                            else
                            {
                                wrapper.SearchTemplate = valueNodes[0].Content;
                            }
                        }
                    }
                }
            }

            return fieldsData;
        }

        private ActionContext FlattenFields(ActionContext fieldsData)
        {
            ActionContext result = new ActionContext(null);

            for (int i = 0; i < fieldsData.Count; i++)
            {
                // Each top-level field starts its full name from its own name.
                this.FlattenField(result, fieldsData[i].FormatActivity, fieldsData[i]);
            }

            return result;
        }

        private void FlattenField(ActionContext result, string fullName, WindowLoader field)
        {
            // A field whose child list exists but is empty, because every child lacked a name, is
            // treated as a leaf and carries no value, since ParseFields never read its values.
            if (field.FindContext != null)
            {
                if (field.FindContext.Count > 0)
                {
                    for (int f = 0; f < field.FindContext.Count; f++)
                    {
                        // A child c of field b under a receives the name a, separator, b,
                        // separator, c.
                        this.FlattenField(result, fullName + EmulatorEventArgs.EditComponent(24475) + field.FindContext[f].FormatActivity, field.FindContext[f]);
                    }

                    return;
                }
            }

            // Only leaves reach the result, as new entries holding the full name and the original
            // value or values.
            WindowLoader wrapper = new WindowLoader(fullName, field.SearchTemplate, field.ClearBitmap);

            result.Add(wrapper);
        }
        #endregion Methods
    }
}
