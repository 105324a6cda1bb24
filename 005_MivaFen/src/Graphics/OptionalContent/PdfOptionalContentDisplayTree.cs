namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represents a collection of hierarchically structured OCGs to control visibility of optional content.
    /// </summary>
    public class PdfOptionalContentDisplayTree
    {
        private PdfOptionalContentDisplayTreeNodeCollection nodeCollection;

        /// <summary>
        /// Initializes a new instance of the PdfOptionalContentDisplayTree class.
        /// </summary>
        public PdfOptionalContentDisplayTree()
        {
            nodeCollection = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        /// <summary>
        /// Builds the top level from a flat array in which an entry can be a group dictionary, a
        /// label string or a nested array; a nested array belongs to the node created just before
        /// it.
        /// </summary>
        internal PdfOptionalContentDisplayTree(Core.Cos.PdfCosArray cosNodesArray, PdfOptionalContentGroupList namedOptionalContentGroups)
            : this()
        {
            PdfOptionalContentDisplayTreeNode cosNode = null;
            // Duplicate checks stay off while reading, so a group listed twice in the array gives
            // two nodes.
            nodeCollection.NavigateProcess = true;
            for (var i = 0; i < cosNodesArray.Length; i++)
            {
                var cosDictionaryObj = cosNodesArray[i] as Core.Cos.PdfCosDictionaryContainer;
                if (cosDictionaryObj != null)
                {
                    // Dictionaries that are not among the named groups are skipped, and the node
                    // made before them stays current.
                    var ocGroup = namedOptionalContentGroups.GetOptionalContentGroupForCosObject(cosDictionaryObj);
                    if (ocGroup != null)
                    {
                        cosNode = new PdfOptionalContentDisplayTreeNode(ocGroup);
                        nodeCollection.Add(cosNode);
                    }
                }

                var cosStrObject = cosNodesArray[i] as Core.Cos.PdfCosString;
                if (cosStrObject != null)
                {
                    cosNode = new PdfOptionalContentDisplayTreeNode(cosStrObject.Value);
                    nodeCollection.Add(cosNode);
                }

                var cosArray = cosNodesArray[i] as Core.Cos.PdfCosArray;
                if (cosArray != null)
                {
                    // The nested array replaces the children of the last node read, even when
                    // other entries came between them.
                    if (cosNode != null)
                    {
                        cosNode.Nodes = new PdfOptionalContentDisplayTreeNodeCollection(cosArray, namedOptionalContentGroups);
                    }
                    else
                    {
                        // A nested array with no node before it adds all of its nodes at this level.
                        var tempCollection = new PdfOptionalContentDisplayTreeNodeCollection(cosArray, namedOptionalContentGroups);
                        for (var j = 0; j < tempCollection.Count; j++)
                        {
                            nodeCollection.Add(tempCollection[j]);
                        }
                    }
                }
            }
            // Turned back off so later public Add calls again reject a node that is already in the
            // collection.
            nodeCollection.NavigateProcess = false;
        }

        /// <summary>
        /// Gets a collection of hierarchically structured OCGs to control visibility of optional content.
        /// </summary>
        public PdfOptionalContentDisplayTreeNodeCollection Nodes
        {
            get { return nodeCollection; }
        }

        internal Core.Cos.PdfCosArray NavigateProcess()
        {
            // Writes the nodes back out as one flat array in the same layout that the constructor
            // reads.
            return nodeCollection.DisconnectForm();
        }
    }
}
