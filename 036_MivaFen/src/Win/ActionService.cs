/*
 * Reads a parsed XML document into a default value, a flattened parameter list and the raw child
 * nodes of one section. LoadParameters finds each section under the root by a path from
 * TreeNodeStream.RebuildEmulator. LoadFirstLevelParameters then builds a tree of ClientCollection
 * objects, and LoadChildParameters with GetAllParameters flattens that tree into one entry per
 * leaf. The properties are null until LoadParameters runs, and they stay null for any section the
 * document lacks.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core.Xml;

namespace MivaFen.Win
{
    internal class ActionService
    {
        private XmlDocument _doc;
        private AssemblyLayout _parameters;
        private List<XmlNode> _childNodes;
        private string _default_value;

        internal ActionService(XmlDocument doc)
        {
            _doc = doc;
        }

        internal AssemblyLayout Parameters
        {
            get { return _parameters; }
        }

        internal List<XmlNode> ChildNodes
        {
            get { return _childNodes; }
        }

        internal string DefaultValue
        {
            get { return _default_value; }
        }

        internal void LoadParameters()
        {
            XmlNode pgmNode = _doc.Root;

            XmlNode defaultNode = pgmNode.SelectSingleNode(new string[] {TreeNodeStream.RebuildEmulator(14903)});

            XmlName defaultValueName = new XmlName(TreeNodeStream.RebuildEmulator(170105));
            if (defaultNode != null)
            {
                if (defaultNode.Attributes[defaultValueName] != null)
                {
                    _default_value = defaultNode.Attributes[defaultValueName].Trim();
                }
            }
            XmlNode parametersNode = pgmNode.SelectSingleNode(new string[] {TreeNodeStream.RebuildEmulator(169851)});
            if (parametersNode != null)
            {
                _parameters = LoadParameters(parametersNode.ChildNodes);
            }

            XmlNode childrenNode = pgmNode.SelectSingleNode(new string[] {TreeNodeStream.RebuildEmulator(170155)});
            if (childrenNode != null)
            {
                _childNodes = childrenNode.ChildNodes;
            }
        }

        /// <summary>
        /// Returns only the flattened leaves, not the nested tree.
        /// </summary>
        private AssemblyLayout LoadParameters(List<XmlNode> parameterNodes)
        {
            AssemblyLayout parameters = LoadFirstLevelParameters(parameterNodes);
            parameters = LoadChildParameters(parameters);
            return parameters;
        }

        /// <summary>
        /// Recursive over child parameter nodes, so the nesting follows the XML. Nodes with a
        /// missing or blank trimmed name are skipped together with their children, and the default
        /// value given to each ClientCollection is always empty here.
        /// </summary>
        private AssemblyLayout LoadFirstLevelParameters(List<XmlNode> parameterNodes)
        {
            AssemblyLayout parameters = new AssemblyLayout(null);

            XmlName nameName = new XmlName(TreeNodeStream.RebuildEmulator(26608));
            for (int i = 0; i < parameterNodes.Count; i++)
            {
                string name = string.Empty;
                string defaultValue = string.Empty;

                XmlNode node = parameterNodes[i];
                if (node.Attributes[nameName] != null)
                {
                    name = node.Attributes[nameName].Trim();
                }
                if (name.Length > 0)
                {
                    ClientCollection p = new ClientCollection(name, defaultValue, null);
                    parameters.Add(p);

                    //load child parameters
                    List<XmlNode> childParameterNodes = node.SelectNodes(new string[] {TreeNodeStream.RebuildEmulator(170168)});
                    // Child parameters take precedence: a node that has them gets a nested list in
                    // RemoveContext, and its value nodes are never read.
                    if (childParameterNodes.Count > 0)
                    {
                        p.RemoveContext = LoadFirstLevelParameters(childParameterNodes);
                    }
                    else
                    {
                        List<XmlNode> valueNodes = node.SelectNodes(new string[] {TreeNodeStream.RebuildEmulator(13416)});
                        if (valueNodes.Count > 0)
                        {
                            // Two or more value contents go into RebuildXmlFile in document order,
                            // while exactly one goes into UnregisterPartition.
                            if (valueNodes.Count > 1)
                            {
                                string[] values = new string[valueNodes.Count];
                                for (int ii = 0; ii < valueNodes.Count; ii++)
                                {
                                    values[ii] = valueNodes[ii].Content;
                                }
                                p.RebuildXmlFile = values;
                            }
                            else
                            {
                                p.UnregisterPartition = valueNodes[0].Content;
                            }
                        }
                    }
                }
            }

            return parameters;
        }

        /// <summary>
        /// Each top-level parameter starts the walk with its FormatReference as the name prefix,
        /// and the input tree is left as it is.
        /// </summary>
        private AssemblyLayout LoadChildParameters(AssemblyLayout parameters)
        {
            AssemblyLayout allParameters = new AssemblyLayout(null);

            for (int i = 0; i < parameters.Count; i++)
            {
                GetAllParameters(allParameters, parameters[i].FormatReference, parameters[i]);
            }

            return allParameters;
        }

        /// <summary>
        /// Depth-first walk in which a parameter is a leaf when RemoveContext is null or empty.
        /// Otherwise each child is visited with the name extended by the RebuildEmulator(25428)
        /// separator and the child's FormatReference. For example, a parameter with FormatReference
        /// a and children b and c, where c has child d, gives a+sep+b and a+sep+c+sep+d, while a
        /// and c get no entry.
        /// </summary>
        private void GetAllParameters(AssemblyLayout allParameters, string name, ClientCollection parameter)
        {
            if (parameter.RemoveContext != null)
            {
                if (parameter.RemoveContext.Count > 0)
                {
                    for (int i = 0; i < parameter.RemoveContext.Count; i++)
                    {
                        GetAllParameters(allParameters, name + TreeNodeStream.RebuildEmulator(25428) + parameter.RemoveContext[i].FormatReference, parameter.RemoveContext[i]);
                    }
                    // Stops a parameter with children from also being added as a leaf.
                    return;
                }

            }

            ClientCollection param = new ClientCollection(name, parameter.UnregisterPartition, parameter.RebuildXmlFile);
            allParameters.Add(param);
        }
    }
}
