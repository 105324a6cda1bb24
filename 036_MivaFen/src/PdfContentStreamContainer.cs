/*
 * Keeps one content stream's resource dictionary and gives it names for fonts, color spaces,
 * XObjects, patterns, shadings, graphics states and marked-content properties. Each registering
 * method finds the Resources dictionary through SelectProcess, creating one on the container if
 * none is found up the Parent chain. It then finds or creates the category subdictionary and
 * returns the key under which the object is stored. The public Get*Resource methods go the other
 * way, resolving a name to its object through FormatCondition. That lookup follows the same
 * Parent-chain inheritance.
 */
namespace MivaFen
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Graphics.OptionalContent;
    using MivaFen.LogicalStructure;
    using MivaFen.Win;
    /// <summary>
    /// Represents container that consists of content stream and resource dictionary(CosDictionaryContainer).
    /// </summary>
    public class PdfContentStreamContainer
    {
        /// <summary>
        /// Set once in the constructor and joined with graphicsStateCounter, so graphics-state
        /// names built by this instance differ only by the counter.
        /// </summary>
        private string graphicsStateNamePrefix;
        /// <summary>
        /// Counts the graphics states ChangeMenu has registered through this instance. It starts at
        /// zero and is never reset.
        /// </summary>
        private int graphicsStateCounter;



        /// <summary>
        /// Protected member.
        /// </summary>
        protected PdfCosDictionaryContainer contentStreamContainer;
        /// <summary>
        /// Another container exposed through SelectToolbar. Nothing in this class reads it.
        /// </summary>
        private PdfContentStreamContainer parentContainer;

        /// <summary>
        /// Initializes a new instance of PdfContentStreamContainer.
        /// </summary>
        /// <param name="contentStreamContainer">Underlying CosDictionaryContainer object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfContentStreamContainer(PdfCosDictionaryContainer contentStreamContainer)
        {
            // Only stored here. Every resource method reads or writes through this dictionary, so
            // it must not be null by the time one of them runs.
            this.contentStreamContainer = contentStreamContainer;
            // The prefix is fixed when the container is created. Replacing ContentStreamContainer
            // later keeps the same prefix and counter.
            this.graphicsStateNamePrefix = PaneAttribute.FindComponent(5);
            this.graphicsStateCounter = 0;
        }

        /// <summary>
        /// Gets PdfCosDictionaryContainer that stores content stream and content stream resources.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfCosDictionaryContainer ContentStreamContainer
        {
            get
            {
                // Resource registration and lookup read this field on every call, so a new value
                // takes effect immediately.
                return this.contentStreamContainer;
            }
            set
            {
                contentStreamContainer = value;
            }
        }

        /// <summary>
        /// Plain access to parentContainer. It is not linked to the Parent entry that SelectProcess
        /// and FormatCondition follow in the dictionaries.
        /// </summary>
        internal PdfContentStreamContainer SelectToolbar
        {
            get
            {
                return parentContainer;
            }
            set
            {
                parentContainer = value;
            }
        }


        /// <summary>
        /// Reads the structure-parent index from the container dictionary, or -1 when neither key
        /// yields a value.
        /// </summary>
        internal int SortBookmark
        {
            get
            {
                int structParentId = -1;
                // -1 is treated as absent. Only when the StructParent lookup gives -1 is the
                // StructParents key tried, so a real StructParent value takes precedence.
                structParentId = contentStreamContainer.SplitCommand(PdfNames.StructParent, -1);
                if (structParentId == -1)
                {
                    structParentId = contentStreamContainer.SplitCommand(PdfNames.StructParents, -1);
                }

                return structParentId;
            }
        }

        /// <summary>
        /// The base class does nothing here, and overriding classes supply any behaviour.
        /// </summary>
        internal virtual void InsertComponent()
        {
        }

        internal virtual void AllocateAssistant()
        {
        }

        /// <summary>
        /// Returns the resource name of an XObject, reusing an existing entry or adding one.
        /// </summary>
        internal string DeployLine(PdfCosDictionary xObject)
        {
            // The dictionary found may belong to an ancestor reached through Parent. In that case
            // the new entry is written into that shared dictionary, not into this container.
            PdfCosDictionary resDict = SelectProcess();
            if (resDict == null)
            {
                resDict = new PdfCosDictionary();
                contentStreamContainer[PdfNames.Resources] = resDict;
            }

            PdfCosDictionary xObjectsDict = resDict[PdfNames.XObject] as PdfCosDictionary;
            if (xObjectsDict == null)
            {
                xObjectsDict = new PdfCosDictionary();
                resDict[PdfNames.XObject] = xObjectsDict;
            }

            string res = "";

            // Reuse: if the same XObject is already registered under any key (compared with ==),
            // that key is returned and nothing is added.
            foreach (KeyValuePair<PdfCosName, PdfCosObject> kvp in xObjectsDict.EnableDevice)
            {
                if (kvp.Value == xObject)
                {
                    res = kvp.Key.Value;
                    break;
                }
            }

            if (res.Length == 0)
            {
                int id = 0;
                // New names use one format with an increasing index. For example, if indexes 0 and
                // 1 are already taken, the loop tries 0, then 1, and stores the object under the
                // name formatted with 2.
                res = string.Format(ActivatorEditor.ConnectActivity(12421), 0);
                while (xObjectsDict[res] != null)
                {
                    id++;
                    res = string.Format(ActivatorEditor.ConnectActivity(12421), id);
                }

                // Reached only when no existing entry matched, so each object is stored once per
                // XObject subdictionary.
                xObjectsDict[res] = xObject;
            }

            return res;
        }

        /// <summary>
        /// Returns the name a content stream uses to select this color space, registering it in the
        /// ColorSpace subdictionary when needed.
        /// </summary>
        internal string DisableSelection(PdfColorSpace colorSpace)
        {
            // Device RGB, CMYK and gray spaces are returned by their own name from EditDatabase.
            // Resources are not touched for them, and no dictionaries are created.
            if (colorSpace.Type == PdfColorSpaceType.Rgb || colorSpace.Type == PdfColorSpaceType.Cmyk || colorSpace.Type == PdfColorSpaceType.Gray)
            {
                return colorSpace.EditDatabase;
            }

            PdfCosDictionary resDict = SelectProcess();

            if (resDict == null)
            {
                resDict = new PdfCosDictionary();
                contentStreamContainer[PdfNames.Resources] = resDict;
            }

            PdfCosDictionary colorSpaceDict = resDict[PdfNames.ColorSpace] as PdfCosDictionary;
            if (colorSpaceDict == null)
            {
                colorSpaceDict = new PdfCosDictionary();
                resDict[PdfNames.ColorSpace] = colorSpaceDict;
            }

            string res = "";

            // The match is against colorSpace.PrintToolbar, the same object stored below, so
            // calling twice with one color space returns the same key.
            foreach (KeyValuePair<PdfCosName, PdfCosObject> kvp in colorSpaceDict.EnableDevice)
            {
                if (kvp.Value == colorSpace.PrintToolbar)
                {
                    res = kvp.Key.Value;
                    break;
                }
            }

            if (res.Length == 0)
            {
                int id = 0;
                res = string.Format(ActivatorEditor.ConnectActivity(12434), 0);
                while (colorSpaceDict[res] != null)
                {
                    id++;
                    res = string.Format(ActivatorEditor.ConnectActivity(12434), id);
                }

                colorSpaceDict[res] = colorSpace.PrintToolbar;
            }

            return res;
        }

        /// <summary>
        /// Same find-or-add scheme as DeployLine, keyed on font.CosFont in the Font subdictionary.
        /// </summary>
        internal string PrintAddin(PdfFont font)
        {
            PdfCosDictionary resDict = SelectProcess();
            if (resDict == null)
            {
                resDict = new PdfCosDictionary();
                contentStreamContainer[PdfNames.Resources] = resDict;
            }

            PdfCosDictionary fontsDict = resDict[PdfNames.Font] as PdfCosDictionary;
            if (fontsDict == null)
            {
                fontsDict = new PdfCosDictionary();
                resDict[PdfNames.Font] = fontsDict;
            }

            string res = "";

            foreach (KeyValuePair<PdfCosName, PdfCosObject> kvp in fontsDict.EnableDevice)
            {
                if (kvp.Value == font.CosFont)
                {
                    res = kvp.Key.Value;
                    break;
                }
            }

            if (res.Length == 0)
            {
                int id = 0;
                // The first candidate uses index 0, which is id at this point, so the result
                // matches the other methods that pass 0 directly.
                res = string.Format(ActivatorEditor.ConnectActivity(12447), id);
                while (fontsDict[res] != null)
                {
                    id++;
                    res = string.Format(ActivatorEditor.ConnectActivity(12447), id);
                }

                fontsDict[res] = font.CosFont;
            }

            return res;
        }

        /// <summary>
        /// Unlike the other registering methods, this never looks for an existing entry. Each call
        /// adds a new ExtGState entry, even for the same graphic state.
        /// </summary>
        internal string ChangeMenu(PdfExtendedGraphicState graphicState)
        {
            PdfCosDictionary resDict = SelectProcess();

            if (resDict == null)
            {
                resDict = new PdfCosDictionary();
                contentStreamContainer[PdfNames.Resources] = resDict;
            }

            PdfCosDictionary gsDict = resDict[PdfNames.ExtGState] as PdfCosDictionary;

            if (gsDict == null)
            {
                gsDict = new PdfCosDictionary();
                resDict[PdfNames.ExtGState] = gsDict;
            }

            // The name joins a fixed part, the instance prefix and the current counter. Three
            // calls on one container therefore produce names ending in 0, 1 and 2.
            string res = ActivatorEditor.ConnectActivity(12458) + this.graphicsStateNamePrefix + graphicsStateCounter.ToString();

            // Assignment replaces any entry already stored under this name, because no collision
            // check is made as in the other methods.
            gsDict[res] = graphicState.ConnectActivity;
            // Incremented after storing so the next call builds a different name. Skipping it
            // would make each call overwrite the previous entry.
            graphicsStateCounter++;
            
            return res;
        }

        /// <summary>
        /// Same find-or-add scheme, matching and storing pattern.RegisterClient in the Pattern
        /// subdictionary.
        /// </summary>
        internal string QuoteDeployment(PdfPattern pattern)
        {
            PdfCosDictionary resDict = SelectProcess();
            if (resDict == null)
            {
                resDict = new PdfCosDictionary();
                contentStreamContainer[PdfNames.Resources] = resDict;
            }

            PdfCosDictionary patternsDict = resDict[PdfNames.Pattern] as PdfCosDictionary;
            if (patternsDict == null)
            {
                patternsDict = new PdfCosDictionary();
                resDict[PdfNames.Pattern] = patternsDict;
            }

            string res = "";

            foreach (KeyValuePair<PdfCosName, PdfCosObject> kvp in patternsDict.EnableDevice)
            {
                if (kvp.Value == pattern.RegisterClient)
                {
                    res = kvp.Key.Value;
                    break;
                }
            }

            if (res.Length == 0)
            {
                int id = 0;
                res = string.Format(ActivatorEditor.ConnectActivity(12465), 0);
                while (patternsDict[res] != null)
                {
                    id++;
                    res = string.Format(ActivatorEditor.ConnectActivity(12465), id);
                }

                patternsDict[res] = pattern.RegisterClient;
            }

            return res;
        }

        /// <summary>
        /// Same find-or-add scheme, matching and storing shading.GenerateToolbar in the Shading
        /// subdictionary.
        /// </summary>
        internal string UnregisterProcess(PdfShading shading)
        {
            PdfCosDictionary resDict = SelectProcess();

            if (resDict == null)
            {
                resDict = new PdfCosDictionary();
                contentStreamContainer[PdfNames.Resources] = resDict;
            }

            PdfCosDictionary shadingDict = resDict[PdfNames.Shading] as PdfCosDictionary;

            if (shadingDict == null)
            {
                shadingDict = new PdfCosDictionary();
                resDict[PdfNames.Shading] = shadingDict;
            }

            string res = "";

            foreach (KeyValuePair<PdfCosName, PdfCosObject> kvp in shadingDict.EnableDevice)
            {
                if (kvp.Value == shading.GenerateToolbar)
                {
                    res = kvp.Key.Value;
                    break;
                }
            }

            if (res.Length == 0)
            {
                int id = 0;
                res = string.Format(ActivatorEditor.ConnectActivity(12480), id);
                while (shadingDict[res] != null)
                {
                    id++;
                    res = string.Format(ActivatorEditor.ConnectActivity(12480), id);
                }

                shadingDict[res] = shading.GenerateToolbar;
            }

            return res;
        }

        /// <summary>
        /// Registers a raw dictionary in the Properties subdictionary and returns its key.
        /// </summary>
        internal string PrintDialog(PdfCosDictionary properties)
        {
            PdfCosDictionary resDict = SelectProcess();

            if (resDict == null)
            {
                resDict = new PdfCosDictionary();
                contentStreamContainer[PdfNames.Resources] = resDict;
            }

            PdfCosDictionary propertiesDict = resDict[PdfNames.Properties] as PdfCosDictionary;

            if (propertiesDict == null)
            {
                propertiesDict = new PdfCosDictionary();
                resDict[PdfNames.Properties] = propertiesDict;
            }

            string res = "";

            // The search covers every Properties entry, including ones added by AddReference. A
            // dictionary already registered there is returned under its existing key, whatever
            // format that key used.
            foreach (KeyValuePair<PdfCosName, PdfCosObject> kvp in propertiesDict.EnableDevice)
            {
                if (kvp.Value == properties)
                {
                    res = kvp.Key.Value;
                    break;
                }
            }

            if (res.Length == 0)
            {
                int id = 0;
                res = string.Format(ActivatorEditor.ConnectActivity(12493), id);
                while (propertiesDict[res] != null)
                {
                    id++;
                    res = string.Format(ActivatorEditor.ConnectActivity(12493), id);
                }

                propertiesDict[res] = properties;
            }

            return res;
        }

        /// <summary>
        /// Shares the Properties subdictionary with PrintDialog but builds new names from a
        /// different format. The collision loop checks all existing keys, so the two methods never
        /// overwrite each other's entries.
        /// </summary>
        internal string AddReference(PdfOptionalContentBase optionalContent)
        {
            PdfCosDictionary resDict = SelectProcess();

            if (resDict == null)
            {
                resDict = new PdfCosDictionary();
                contentStreamContainer[PdfNames.Resources] = resDict;
            }

            PdfCosDictionary propertiesDict = resDict[PdfNames.Properties] as PdfCosDictionary;

            if (propertiesDict == null)
            {
                propertiesDict = new PdfCosDictionary();
                resDict[PdfNames.Properties] = propertiesDict;
            }

            string res = "";

            foreach (KeyValuePair<PdfCosName, PdfCosObject> kvp in propertiesDict.EnableDevice)
            {
                if (kvp.Value == optionalContent.RegisterClient)
                {
                    res = kvp.Key.Value;
                    break;
                }
            }

            if (res.Length == 0)
            {
                int id = 0;
                res = string.Format(ActivatorEditor.ConnectActivity(12510), id);
                while (propertiesDict[res] != null)
                {
                    id++;
                    res = string.Format(ActivatorEditor.ConnectActivity(12510), id);
                }

                propertiesDict[res] = optionalContent.RegisterClient;
            }

            return res;
        }

        /// <summary>
        /// The base class returns null for any name, and overriding classes supply a real lookup.
        /// </summary>
        internal virtual PdfOptionalContentBase ToggleAssistant(string name)
        {
            return null;
        }

        /// <summary>
        /// Finds the nearest Resources dictionary by walking Parent links from the container, or
        /// returns null if none exists.
        /// </summary>
        internal PdfCosDictionary SelectProcess()
        {
            PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            PdfCosDictionary container = contentStreamContainer;

            // Loops only while nothing has been found. Each step moves one level up, so a
            // container with its own Resources returns at once.
            while (resources == null)
            {
                PdfCosDictionary parent = container[PdfNames.Parent] as PdfCosDictionary;
                // Stops at the top of the chain or at a dictionary that names itself as Parent.
                // Without the self check, that case would loop forever.
                if (parent == null || parent == container)
                {
                    break;
                }

                container = parent;

                resources = container[PdfNames.Resources] as PdfCosDictionary;
            }

            return resources;
        }

        /// <summary>
        /// Resolves a resource name inside one category, starting at the given dictionary and
        /// moving to parents only while no category subdictionary has been seen.
        /// </summary>
        internal static PdfCosObject FormatCondition(PdfCosDictionary dictionary, PdfCosName resourceCategory, PdfCosName resourceId)
        {
            PdfCosObject resource = null;
            PdfCosDictionary resCategoryDict = null;
            PdfCosDictionary resources = dictionary[PdfNames.Resources] as PdfCosDictionary;
            PdfCosDictionary container = dictionary;

            while (resource == null)
            {
                if (resources != null)
                {
                    resCategoryDict = resources[resourceCategory] as PdfCosDictionary;

                    if (resCategoryDict != null)
                    {
                        resource = resCategoryDict[resourceId];
                    }
                }

                // Getting here with a category subdictionary present means it lacks the id. The
                // search ends with null rather than trying ancestors, so a nearer category
                // dictionary hides the parent's entries of that category.
                if (resource == null)
                {
                    if (resCategoryDict != null)
                    {
                        break;
                    }

                    // Moves up only when this level has no Resources or no subdictionary for the
                    // category. Example: if a page has Resources but no Font entry and its parent
                    // has Font with the id, the parent's font is returned.
                    PdfCosDictionary parent = container[PdfNames.Parent] as PdfCosDictionary;
                    // The same end conditions as SelectProcess, including the self-parent guard,
                    // so every path through the loop either finds a value, breaks, or climbs one
                    // level.
                    if (parent == null || parent == container)
                    {
                        break;
                    }

                    container = parent;
                    resources = container[PdfNames.Resources] as PdfCosDictionary;
                }
            }

            return resource;
        }

        /// <summary>
        /// Gets graphics state resource with the specified ID.
        /// </summary>
        /// <param name="gsID">Graphics state resource ID.</param>
        /// <returns>Graphics state resource represented as PdfCosDictionary.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfCosDictionary GetGraphicsStateResource(PdfCosName gsID)
        {
            // Each public getter calls FormatCondition with its category name. Typed getters
            // return null both when nothing is found and when the found object is not a
            // dictionary.
            return FormatCondition(contentStreamContainer, PdfNames.ExtGState, gsID) as PdfCosDictionary;
        }

        /// <summary>
        /// Gets external object resource with the specified ID.
        /// </summary>
        /// <param name="xObjectID">External object resource  ID.</param>
        /// <returns>External object resource.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfCosObject GetXObjectResource(PdfCosName xObjectID)
        {
            // Returns the object untyped, so any kind of XObject entry comes back as stored.
            return FormatCondition(contentStreamContainer, PdfNames.XObject, xObjectID);
        }

        /// <summary>
        /// Gets font resource with the specified ID.
        /// </summary>
        /// <param name="fontID">Font resource ID.</param>
        /// <returns>Font resource represented as PdfCosDictionary.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfCosDictionary GetFontResource(PdfCosName fontID)
        {
            return FormatCondition(contentStreamContainer, PdfNames.Font, fontID) as PdfCosDictionary;
        }


        /// <summary>
        /// Gets color space resource with the specified ID.
        /// </summary>
        /// <param name="colorSpaceID">Color space resource ID.</param>
        /// <returns>Color space resource.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfCosObject GetColorSpaceResource(PdfCosName colorSpaceID)
        {
            // Untyped like the XObject getter, since a color space entry is not necessarily a
            // dictionary.
            return FormatCondition(contentStreamContainer, PdfNames.ColorSpace, colorSpaceID);
        }

        /// <summary>
        /// Gets pattern resource with the specified ID.
        /// </summary>
        /// <param name="patternID">Pattern resource ID.</param>
        /// <returns>Pattern resource represented as PdfCosDictionary.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfCosDictionary GetPatternResource(PdfCosName patternID)
        {
            return FormatCondition(contentStreamContainer, PdfNames.Pattern, patternID) as PdfCosDictionary;
        }

        /// <summary>
        /// Gets shading resource with the specified ID.
        /// </summary>
        /// <param name="shadingID">Shading resource ID.</param>
        /// <returns>Shading resource represented as PdfCosDictionary.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfCosDictionary GetShadingResource(PdfCosName shadingID)
        {
            return FormatCondition(contentStreamContainer, PdfNames.Shading, shadingID) as PdfCosDictionary;
        }

        /// <summary>
        /// Gets property resource with the specified ID.
        /// </summary>
        /// <param name="propertyID">Property resource ID.</param>
        /// <returns>Property resource.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfCosDictionary GetPropertyResource(PdfCosName propertyID)
        {
            // Reads the same Properties subdictionary that PrintDialog and AddReference write to.
            return FormatCondition(contentStreamContainer, PdfNames.Properties, propertyID) as PdfCosDictionary;
        }


        /// <summary>
        /// Maps marked content identifier to structure element.
        /// </summary>
        /// <param name="markedContentIdentifier">MCID value.</param>
        /// <param name="structureElement">Associated structure element.</param>
        public void MapMarkedContentIdentifierToStructureElement(int markedContentIdentifier, PdfStructureElement structureElement)
        {
            // Negative identifiers are rejected before anything is written, so a failed call
            // leaves the dictionary unchanged.
            if (markedContentIdentifier < 0)
            {
                throw new System.ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(12523));
            }

            if (structureElement == null)
            {
                throw new System.ArgumentNullException(ActivatorEditor.ConnectActivity(12610));
            }

            // The array holds flat pairs: an identifier number followed by the structure element's
            // dictionary. It is created on first use and stored back under the same key.
            PdfCosArray mcArrayForReading = contentStreamContainer[PdfCustomNames.lastFont] as PdfCosArray;
            if (mcArrayForReading == null)
            {
                mcArrayForReading = new PdfCosArray();
                contentStreamContainer[PdfCustomNames.lastFont] = mcArrayForReading;
            }

            // Entries are appended without checking for an existing identifier, so mapping one
            // identifier twice leaves two pairs in the array.
            mcArrayForReading.Add(new PdfCosNumber(markedContentIdentifier));
            mcArrayForReading.Add(structureElement.CosDictionary);
        }

        /// <summary>
        /// The base class returns null for any coordinates, and overriding classes supply a result.
        /// </summary>
        internal virtual double[] OrderTemplate(double x1, double y1, double x2, double y2)
        {
            return null;
        }
    }
}
