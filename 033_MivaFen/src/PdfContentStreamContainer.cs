using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.OptionalContent;
using MivaFen.LogicalStructure;
using MivaFen.Uwp;
using System;
using System.Collections.Generic;

namespace MivaFen
{
    /// <summary>
    /// Serves as base class for objects which have content stream.
    /// </summary>
    public class PdfContentStreamContainer
    {
        /// <summary>
        /// Random per-instance prefix placed in every /GS name this instance creates, so
        /// graphics-state names from different containers that share one /ExtGState dictionary are
        /// unlikely to collide even though the index restarts at zero for each instance.
        /// </summary>
        private string resourcePrefix;
        private int graphicsStateIndex;
        protected PdfCosDictionaryContainer contentStreamContainer;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfContentStreamContainer"/> class.
        /// </summary>
        /// <param name="contentStreamContainer"></param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfContentStreamContainer(PdfCosDictionaryContainer contentStreamContainer)
        {
            this.contentStreamContainer = contentStreamContainer;

            // Five characters are requested for the prefix used in graphics-state names; the index
            // restarts at zero for every new instance.
            resourcePrefix = TeltanexQueue.Allocate(5);
            graphicsStateIndex = 0;
        }

        /// <summary>
        /// Gets the low-level dictionary container of the content stream.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfCosDictionaryContainer ContentStreamContainer
        {
            get
            {
                return this.contentStreamContainer;
            }
            set
            {
                this.contentStreamContainer = value;
            }
        }

        internal PdfContentStreamContainer EditView
        {
            get;
            set;
        }

        /// <summary>
        /// Returns structure parents of content stream.
        /// </summary>
        internal int CheckEditor
        {
            get
            {
                // Returns the /StructParent value when present, otherwise /StructParents, and -1
                // when neither key exists. -1 is also the fallback value passed to each lookup.
                int structParents = -1;

                structParents = this.contentStreamContainer.HideIcon(PdfNames.StructParent, -1);
                // A stored value of -1 cannot be told apart from a missing /StructParent, so in
                // that case /StructParents is read as well.
                if (structParents == -1)
                {
                    structParents = this.contentStreamContainer.HideIcon(PdfNames.StructParents, -1);
                }

                return structParents;
            }
        }

        internal virtual void ConnectDrive()
        {
        }

        /// <summary>
        /// When overridden in a derived class, initializes content stream for drawing.
        /// </summary>
        internal virtual void BatchBuildDatabase()
        {
        }

        /// <summary>
        /// Returns name of stream in /XObject resource dictionary.
        /// </summary>
        /// <param name="xObjectStream"></param>
        /// <returns></returns>
        internal string ViewDialog(PdfCosDictionary xObjectStream)
        {
            // When no /Resources exists anywhere up the chain, an empty one is created on this
            // container itself, not on a parent. The same create-if-missing step for /Resources
            // and for the category dictionary is repeated in each registration method below.
            PdfCosDictionary resources = this.NavigateNode();

            if (resources == null)
            {
                resources = new PdfCosDictionary();
                this.contentStreamContainer[PdfNames.Resources] = resources;
            }

            PdfCosDictionary xObject = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xObject == null)
            {
                xObject = new PdfCosDictionary();
                resources[PdfNames.XObject] = xObject;
            }

            string xObjectName = "";
            // Reuse works by object identity: if this exact stream is already listed, its existing
            // name is returned, so the same object registered twice gets one entry. An equal but
            // distinct object gets a new name.
            foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in xObject.JoinResource)
            {
                if (pair.Value == xObjectStream)
                {
                    xObjectName = pair.Key.Value;
                    break;
                }
            }

            // The empty string marks "not found". The loop tries "/XO0", "/XO1", ... and takes the
            // first name not already present, filling gaps; if "/XO0" and "/XO2" exist, the new
            // entry becomes "/XO1".
            if (xObjectName.Length == 0)
            {
                int num = 0;

                xObjectName = string.Format("/XO{0}", num);

                while (xObject[xObjectName] != null)
                {
                    num += 1;

                    xObjectName = string.Format("/XO{0}", num);
                }

                xObject[xObjectName] = xObjectStream;
            }

            return xObjectName;
        }

        /// <summary>
        /// Returns name of colour space in /ColorSpace resource dictionary.
        /// </summary>
        /// <param name="pdfColorSpace"></param>
        /// <returns></returns>
        internal string RemoveDomain(PdfColorSpace pdfColorSpace)
        {
            // Device RGB, CMYK and Gray colour spaces are used by their own name and need no
            // resource entry, so nothing is added to /ColorSpace for them.
            if (pdfColorSpace.Type == PdfColorSpaceType.Rgb || pdfColorSpace.Type == PdfColorSpaceType.Cmyk || pdfColorSpace.Type == PdfColorSpaceType.Gray)
            {
                return pdfColorSpace.ShowPlugin;
            }

            PdfCosDictionary resources = this.NavigateNode();

            if (resources == null)
            {
                resources = new PdfCosDictionary();
                this.contentStreamContainer[PdfNames.Resources] = resources;
            }

            PdfCosDictionary colorSpace = resources[PdfNames.ColorSpace] as PdfCosDictionary;
            if (colorSpace == null)
            {
                colorSpace = new PdfCosDictionary();
                resources[PdfNames.ColorSpace] = colorSpace;
            }

            string colorSpaceName = "";
            foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in colorSpace.JoinResource)
            {
                if (pair.Value == pdfColorSpace.DisconnectBookmark)
                {
                    colorSpaceName = pair.Key.Value;
                    break;
                }
            }

            // Same first-free-number scheme, here with the "/CS" prefix; entries are matched by
            // object identity, so a colour space is reused only when it has the same underlying
            // object.
            if (colorSpaceName.Length == 0)
            {
                int num = 0;

                colorSpaceName = string.Format("/CS{0}", num);

                while (colorSpace[colorSpaceName] != null)
                {
                    num += 1;

                    colorSpaceName = string.Format("/CS{0}", num);
                }

                colorSpace[colorSpaceName] = pdfColorSpace.DisconnectBookmark;
            }

            return colorSpaceName;
        }

        /// <summary>
        /// Returns name of font in /Font resource dictionary.
        /// </summary>
        /// <param name="pdfFont"></param>
        /// <returns></returns>
        internal string PublishActivity(PdfFont pdfFont)
        {
            PdfCosDictionary resources = this.NavigateNode();

            if (resources == null)
            {
                resources = new PdfCosDictionary();
                this.contentStreamContainer[PdfNames.Resources] = resources;
            }

            PdfCosDictionary font = resources[PdfNames.Font] as PdfCosDictionary;
            if (font == null)
            {
                font = new PdfCosDictionary();
                resources[PdfNames.Font] = font;
            }

            string fontName = "";
            foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in font.JoinResource)
            {
                if (pair.Value == pdfFont.CosFont)
                {
                    fontName = pair.Key.Value;
                    break;
                }
            }

            // A font already listed under any key, including one not in the "/F" form, keeps that
            // key. Otherwise the first unused "/F<n>" starting at 0 is chosen.
            if (fontName.Length == 0)
            {
                int num = 0;

                fontName = string.Format("/F{0}", num);

                while (font[fontName] != null)
                {
                    num += 1;

                    fontName = string.Format("/F{0}", num);
                }

                font[fontName] = pdfFont.CosFont;
            }

            return fontName;
        }

        /// <summary>
        /// Returns name of graphics state in /ExtGState resource dictionary.
        /// </summary>
        /// <param name="graphicState"></param>
        /// <returns></returns>
        internal string RebuildAction(PdfExtendedGraphicState graphicState)
        {
            PdfCosDictionary resources = this.NavigateNode();

            if (resources == null)
            {
                resources = new PdfCosDictionary();
                this.contentStreamContainer[PdfNames.Resources] = resources;
            }

            PdfCosDictionary extendedGraphicsState = resources[PdfNames.ExtGState] as PdfCosDictionary;
            if (extendedGraphicsState == null)
            {
                extendedGraphicsState = new PdfCosDictionary();
                resources[PdfNames.ExtGState] = extendedGraphicsState;
            }

            // Unlike the other resource methods, this never looks for an existing entry and never
            // probes for a free name; every call adds a new entry. For example, with prefix
            // "ab12c" and index 3 the name is "/GSab12c3". The name stays unique only while the
            // prefix and index together are not already keys in the dictionary; an existing entry
            // with the same name is overwritten.
            string extendedGraphicsStateName = "/GS" + this.resourcePrefix + this.graphicsStateIndex.ToString();

            extendedGraphicsState[extendedGraphicsStateName] = graphicState.UnregisterClient;

            // Incremented after the entry is stored, so the next call on this instance gets the
            // following number. Two identical graphics states registered twice get two different
            // names.
            ++this.graphicsStateIndex;

            return extendedGraphicsStateName;
        }

        /// <summary>
        /// Returns name of pattern in /Pattern resource dictionary.
        /// </summary>
        /// <param name="pdfPattern"></param>
        /// <returns></returns>
        internal string IncreaseAssistant(PdfPattern pdfPattern)
        {
            PdfCosDictionary resources = this.NavigateNode();

            if (resources == null)
            {
                resources = new PdfCosDictionary();
                this.contentStreamContainer[PdfNames.Resources] = resources;
            }

            PdfCosDictionary pattern = resources[PdfNames.Pattern] as PdfCosDictionary;
            if (pattern == null)
            {
                pattern = new PdfCosDictionary();
                resources[PdfNames.Pattern] = pattern;
            }

            string patternName = "";
            foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in pattern.JoinResource)
            {
                if (pair.Value == pdfPattern.EnableClient)
                {
                    patternName = pair.Key.Value;
                    break;
                }
            }

            // The pattern name is the first free "/PAT<n>"; an existing entry holding the same
            // pattern object is returned unchanged instead.
            if (patternName.Length == 0)
            {
                int num = 0;

                patternName = string.Format("/PAT{0}", num);

                while (pattern[patternName] != null)
                {
                    num += 1;

                    patternName = string.Format("/PAT{0}", num);
                }

                pattern[patternName] = pdfPattern.EnableClient;
            }

            return patternName;
        }

        /// <summary>
        /// Returns name of shading in /Shading resource dictionary.
        /// </summary>
        /// <param name="pdfShading"></param>
        /// <returns></returns>
        internal string ResolveTemplate(PdfShading pdfShading)
        {
            PdfCosDictionary resources = this.NavigateNode();

            if (resources == null)
            {
                resources = new PdfCosDictionary();
                this.contentStreamContainer[PdfNames.Resources] = resources;
            }

            PdfCosDictionary shading = resources[PdfNames.Shading] as PdfCosDictionary;
            if (shading == null)
            {
                shading = new PdfCosDictionary();
                resources[PdfNames.Shading] = shading;
            }

            string shadingName = "";
            foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in shading.JoinResource)
            {
                if (pair.Value == pdfShading.RegisterView)
                {
                    shadingName = pair.Key.Value;
                    break;
                }
            }

            // The shading name is the first free "/SH<n>", or the existing key when this shading
            // object is already listed.
            if (shadingName.Length == 0)
            {
                int num = 0;

                shadingName = string.Format("/SH{0}", num);

                while (shading[shadingName] != null)
                {
                    num += 1;

                    shadingName = string.Format("/SH{0}", num);
                }

                shading[shadingName] = pdfShading.RegisterView;
            }

            return shadingName;
        }

        /// <summary>
        /// Returns name of property in /Properties resource dictionary.
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        internal string QuoteMenuItem(PdfCosDictionary property)
        {
            PdfCosDictionary resources = this.NavigateNode();

            if (resources == null)
            {
                resources = new PdfCosDictionary();
                this.contentStreamContainer[PdfNames.Resources] = resources;
            }

            PdfCosDictionary properties = resources[PdfNames.Properties] as PdfCosDictionary;
            if (properties == null)
            {
                properties = new PdfCosDictionary();
                resources[PdfNames.Properties] = properties;
            }

            string propName = "";
            foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in properties.JoinResource)
            {
                if (pair.Value == property)
                {
                    propName = pair.Key.Value;
                    break;
                }
            }

            // Shares the /Properties dictionary with optional content registered by BuildStore.
            // Identity lookup means a dictionary already stored under an "/OC" name is returned
            // with that name, not given a "/Prop" name.
            if (propName.Length == 0)
            {
                int num = 0;

                propName = string.Format("/Prop{0}", num);

                while (properties[propName] != null)
                {
                    num += 1;

                    propName = string.Format("/Prop{0}", num);
                }

                properties[propName] = property;
            }

            return propName;
        }

        /// <summary>
        /// Returns name of optional content in /Properties resource dictionary.
        /// </summary>
        /// <param name="optionalContent"></param>
        /// <returns></returns>
        internal string BuildStore(PdfOptionalContentBase optionalContent)
        {
            PdfCosDictionary resources = this.NavigateNode();

            if (resources == null)
            {
                resources = new PdfCosDictionary();
                this.contentStreamContainer[PdfNames.Resources] = resources;
            }

            PdfCosDictionary properties = resources[PdfNames.Properties] as PdfCosDictionary;
            if (properties == null)
            {
                properties = new PdfCosDictionary();
                resources[PdfNames.Properties] = properties;
            }

            string propName = "";
            foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in properties.JoinResource)
            {
                if (pair.Value == optionalContent.EnableClient)
                {
                    propName = pair.Key.Value;
                    break;
                }
            }

            // Optional content goes into the same /Properties dictionary as other properties, but
            // new entries take the "/OC<n>" prefix; free-name probing keeps them from overwriting
            // "/Prop" entries.
            if (propName.Length == 0)
            {
                int num = 0;

                propName = string.Format("/OC{0}", num);

                while (properties[propName] != null)
                {
                    num += 1;

                    propName = string.Format("/OC{0}", num);
                }

                properties[propName] = optionalContent.EnableClient;
            }

            return propName;
        }

        /// <summary>
        /// When overridden in a derived class, gets the optional content based on specified name in properties resource.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        internal virtual PdfOptionalContentBase DisablePane(string name)
        {
            return null;
        }

        #region Private methods.

        /// <summary>
        /// Returns content container or parent object that has resources. Returns null if resources can't be found.
        /// </summary>
        /// <returns></returns>
        internal PdfCosDictionary NavigateNode()
        {
            // Resources are inherited: if this container has no /Resources, the nearest ancestor
            // found through /Parent that has one is returned. The registration methods therefore
            // add new entries to that shared ancestor dictionary rather than to this container.
            PdfCosDictionary resources = this.contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

            PdfCosDictionary parentContainer = this.contentStreamContainer;

            // Stops when an ancestor has no /Parent, so null means no level of the chain has a
            // /Resources dictionary. A cycle in /Parent links with no /Resources along it would
            // keep this loop running.
            while (resources == null)
            {
                parentContainer = parentContainer[PdfNames.Parent] as PdfCosDictionary;

                if (parentContainer == null)
                {
                    break;
                }

                resources = parentContainer[PdfNames.Resources] as PdfCosDictionary;
            }

            return resources;
        }

        /// <summary>
        /// Starts with specified content container position it and looks for resource with specified name in resource dictionary with specified category. Returns null if resource can't be found. Method will go up the hierarchy up to the document level.
        /// </summary>
        /// <param name="startContainer">The position of container where to begin search, applies to content stream and annotations.</param>
        /// <param name="categoryName"></param>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        internal static PdfCosObject UncheckOptions(PdfCosDictionary startContainer, PdfCosName categoryName, PdfCosName resourceName)
        {
            // Walks from the start container up the /Parent chain and stops at the first level
            // that defines the requested category. If that category lacks the name, the result is
            // null and higher levels are not searched, so a closer category dictionary hides any
            // ancestor entry with the same name.
            PdfCosObject resource = null;

            PdfCosDictionary category = null;

            PdfCosDictionary resources = startContainer[PdfNames.Resources] as PdfCosDictionary;

            PdfCosDictionary parent = startContainer;

            while (resource == null)
            {
                if (resources != null)
                {
                    category = resources[categoryName] as PdfCosDictionary;
                    if (category != null)
                    {
                        resource = category[resourceName];
                    }
                }

                // If resource is not contained within category or category ins null method will do the search in parent container.
                if (resource == null)
                {
                    // If at least category is specified but resource cannot be found in container then don't go up the hierarchy and return null.
                    if (category != null)
                    {
                        break;
                    }

                    //If parent is null there are nothing to do and exit method, return null.
                    PdfCosDictionary parent2 = parent[PdfNames.Parent] as PdfCosDictionary;
                    // The check that the parent is not the container itself stops a dictionary
                    // whose /Parent points to itself from looping forever. Longer cycles in the
                    // chain are not detected here.
                    if (parent2 == null || parent2 == parent)
                    {
                        break;
                    }

                    // Continue searching in parent container or document level if resources wasn't found on first level searching.
                    parent = parent2;
                    resources = parent[PdfNames.Resources] as PdfCosDictionary;
                }
            }

            return resource;
        }

        #endregion Private methods.

        #region Container extensions methods.

        /// <summary>
        /// Returns the /ExtGState resource based on specified name.        
        /// </summary>
        /// <param name="gsID">The name of extended graphics state resource.</param>
        /// <returns></returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfCosDictionary GetGraphicsStateResource(PdfCosName gsID)
        {
            // These lookups start at this container and follow the same inheritance rules as
            // UncheckOptions. Where the result is cast to a dictionary, a resource of another type
            // also comes back as null.
            return PdfContentStreamContainer.UncheckOptions(this.contentStreamContainer, PdfNames.ExtGState, gsID) as PdfCosDictionary;
        }

        /// <summary>
        /// Returns the /XObject resource based on specified name.        
        /// </summary>
        /// <param name="xObjectID">The name of external graphics object resource.</param>
        /// <returns></returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfCosObject GetXObjectResource(PdfCosName xObjectID)
        {
            // Returned without a cast, because an XObject entry may be any COS object.
            return PdfContentStreamContainer.UncheckOptions(this.contentStreamContainer, PdfNames.XObject, xObjectID);
        }

        /// <summary>
        /// Returns the /Font resource based on specified name.        
        /// </summary>
        /// <param name="fontID">The name of font resource.</param>
        /// <returns></returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfCosDictionary GetFontResource(PdfCosName fontID)
        {
            return PdfContentStreamContainer.UncheckOptions(this.contentStreamContainer, PdfNames.Font, fontID) as PdfCosDictionary;
        }

        /// <summary>
        /// Returns the /ColorSpace resource based on specified name.        
        /// </summary>
        /// <param name="colorSpaceID">The name of color space resource.</param>
        /// <returns></returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfCosObject GetColorSpaceResource(PdfCosName colorSpaceID)
        {
            // Returned uncast, because a colour space entry may be a name or an array as well as a
            // dictionary.
            return PdfContentStreamContainer.UncheckOptions(this.contentStreamContainer, PdfNames.ColorSpace, colorSpaceID);
        }

        /// <summary>
        /// Returns the /Pattern resource based on specified name.        
        /// </summary>
        /// <param name="patternID">The name of pattern resource.</param>
        /// <returns></returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfCosDictionary GetPatternResource(PdfCosName patternID)
        {
            return PdfContentStreamContainer.UncheckOptions(this.contentStreamContainer, PdfNames.Pattern, patternID) as PdfCosDictionary;
        }

        /// <summary>
        /// Returns the /Shading resource based on specified name.        
        /// </summary>
        /// <param name="shadingID">The name of shading resource.</param>
        /// <returns></returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfCosDictionary GetShadingResource(PdfCosName shadingID)
        {
            return PdfContentStreamContainer.UncheckOptions(this.contentStreamContainer, PdfNames.Shading, shadingID) as PdfCosDictionary;
        }

        /// <summary>
        /// Returns the /Properties resource based on specified name.        
        /// </summary>
        /// <param name="propertyID">The name of property resource.</param>
        /// <returns></returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfCosDictionary GetPropertyResource(PdfCosName propertyID)
        {
            return PdfContentStreamContainer.UncheckOptions(this.contentStreamContainer, PdfNames.Properties, propertyID) as PdfCosDictionary;
        }

        /// <summary>
        /// Maps marked content identifier to structure element, which uses this marked content.
        /// </summary>
        /// <param name="markedContentIdentifier"></param>
        /// <param name="structureElement"></param>
        public void MapMarkedContentIdentifierToStructureElement(int markedContentIdentifier, PdfStructureElement structureElement)
        {
            // Negative identifiers are rejected before anything is written, so a failed call
            // leaves the array unchanged.
            if (markedContentIdentifier < 0)
            {
                throw new System.ArgumentOutOfRangeException("markedContentIdentifier cannot be negative.");
            }

            if (structureElement == null)
            {
                throw new System.ArgumentNullException("structureElement");
            }

            // The array is created on first use and stored on this container. Each call appends
            // two items, the identifier followed by the element's dictionary, so its length is
            // always even. Repeating an identifier adds a second pair; earlier pairs are not
            // replaced.
            PdfCosArray structParentArray = this.contentStreamContainer[PdfCustomNames.versionID] as PdfCosArray;

            if (structParentArray == null)
            {
                structParentArray = new PdfCosArray();
                this.contentStreamContainer[PdfCustomNames.versionID] = structParentArray;
            }

            structParentArray.Add(new PdfCosNumber(markedContentIdentifier));
            structParentArray.Add(structureElement.CosDictionary);
        }

        #endregion Container extensions methods.

        #region Overrides

        /// <summary>
        /// When overridden in a derived class, gets the rectangle in pixels that bounds the image.    
        /// </summary>
        /// <returns></returns>
        internal virtual double[] SelectView(double x, double y, double width, double height)
        {
            return null;
        }

        #endregion Overrides.
    }
}
