/*
 * Wraps PDF dictionaries that describe 3D content: scene nodes, projections, render modes and the
 * 3D stream itself. Each class holds one PdfCosDictionary and reads or writes its entries through
 * properties, so every change goes straight into the document object and is not cached.
 * Pdf3DNodeCollection keeps its wrapper list in step with a COS array of node dictionaries.
 * Pdf3DStream ties the others together by building a view collection over its VA array and keeping
 * the DV, AN and OnInstantiate entries pointing at the dictionaries of the objects assigned to it.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Annotations
{
    public class Pdf3DNode
    {
        /// <summary>
        /// Setting Opacity through the property clamps 100.0 to 1, so a new node stores 1 under O.
        /// </summary>
        public Pdf3DNode()
        {
            dictionary = new PdfCosDictionaryContainer();
            Opacity = 100.0;
        }

        /// <summary>
        /// Wraps an existing node dictionary without copying it, so edits through this node change
        /// that dictionary in place.
        /// </summary>
        internal Pdf3DNode(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        /// <summary>
        /// Exposes the backing dictionary so Pdf3DNodeCollection can add, find and remove the
        /// node's entry in its COS array. The setter rebinds this wrapper to another dictionary.
        /// </summary>
        internal PdfCosDictionary ConnectActivity
        {
            get
            {
                return dictionary;
            }
            set
            {
                dictionary = value;
            }
        }

        public string Name
        {
            get
            {
                return dictionary.ClearEditor(ActivatorEditor.ConnectActivity(15867), null);
            }
            set
            {
                // Null and empty strings are both rejected, so a name set here is never blank.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(ActivatorEditor.ConnectActivity(1155), ActivatorEditor.ConnectActivity(24987));
                }
                dictionary[PdfNames.N] = new PdfCosString(value);
            }
        }

        public double Opacity
        {
            get
            {
                return dictionary.ToggleStream(ActivatorEditor.ConnectActivity(13336), 1);
            }
            set
            {
                // Out-of-range values are clamped rather than rejected: -0.3 stores 0 and 2.5
                // stores 1.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 1)
                {
                    value = 1;
                }
                dictionary[PdfNames.O] = new PdfCosNumber(value);
            }
        }

        public bool Visible
        {
            get
            {
                return dictionary.ListCondition(ActivatorEditor.ConnectActivity(25046), true);
            }
            set
            {
                dictionary[PdfNames.V] = new PdfCosBoolean(value);
            }
        }

        public double[] Matrix
        {
            get
            {
                // Returns null when no array is present or the entry holds some other object type.
                double[] matrix = null;
                PdfCosArray array = dictionary[PdfNames.M] as PdfCosArray;
                if (array != null)
                {
                    matrix = array.ExtractCommand();
                }
                return matrix;
            }
            set
            {
                if (value != null)
                {
                    // The matrix must have exactly 12 entries; 9 or 16 values throw instead of
                    // being truncated or padded.
                    if (value.Length != 12)
                    {
                        throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(35206), ActivatorEditor.ConnectActivity(646430));
                    }
                    PdfCosArray array = new PdfCosArray(value);
                    dictionary[PdfNames.M] = array;
                    return;
                }
                // Assigning null removes the matrix entry.
                dictionary[PdfNames.M] = null;
            }
        }

        private PdfCosDictionary dictionary;
    }

    /// <summary>
    /// Keeps a Collection of node wrappers and a COS array of their dictionaries in the same order,
    /// so index i in one refers to index i in the other.
    /// </summary>
    public class Pdf3DNodeCollection : System.Collections.ObjectModel.Collection<Pdf3DNode>
    {
        internal Pdf3DNodeCollection(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            // Entries in the array that are not dictionaries are skipped, and each dictionary
            // found is wrapped in place rather than copied.
            PdfCosArray nodes = dictionary.OpenStore(ActivatorEditor.ConnectActivity(489358), null);
            if (nodes != null)
            {
                int i = 0;
                while (i < nodes.Length)
                {
                    PdfCosDictionary nodeDictionary = nodes[i] as PdfCosDictionary;
                    if (nodeDictionary != null)
                    {
                        Pdf3DNode node = new Pdf3DNode(nodeDictionary);
                        Items.Add(node);
                    }
                    i++;
                }
            }
        }

        protected override void InsertItem(int index, Pdf3DNode newItem)
        {
            // The array is created and stored under NA on the first insert, so an empty collection
            // can exist with no array written.
            PdfCosArray nodes = dictionary.OpenStore(ActivatorEditor.ConnectActivity(489358), null);
            if (nodes == null)
            {
                nodes = new PdfCosArray();
                dictionary[PdfNames.NA] = nodes;
            }
            // A node whose dictionary is already in the array is ignored without an exception, and
            // then neither list changes. Otherwise the wrapper and its dictionary are inserted at
            // the same index so the order stays aligned.
            if (nodes.IndexOf(newItem.ConnectActivity) == -1)
            {
                base.InsertItem(index, newItem);
                nodes.Insert(index, newItem.ConnectActivity);
            }
        }

        protected override void SetItem(int index, Pdf3DNode newItem)
        {
            PdfCosArray nodes = dictionary.OpenStore(ActivatorEditor.ConnectActivity(489358), null);
            if (nodes == null)
            {
                nodes = new PdfCosArray();
                dictionary[PdfNames.NA] = nodes;
            }
            // Replaces the wrapper and the dictionary at the same position. No duplicate check is
            // made here, unlike InsertItem.
            base.SetItem(index, newItem);
            nodes[index] = newItem.ConnectActivity;
        }

        protected override void RemoveItem(int index)
        {
            // The node is read before base.RemoveItem, because after that call the index refers to
            // the next item.
            Pdf3DNode removedNode = base[index];
            base.RemoveItem(index);
            PdfCosArray nodes = dictionary.OpenStore(ActivatorEditor.ConnectActivity(489358), null);
            if (nodes != null)
            {
                // Removal from the array is by dictionary reference, not by index.
                nodes.Remove(removedNode.ConnectActivity);
                if (nodes.Length == 0)
                {
                    // When the last node goes, the NA entry is dropped instead of leaving an empty
                    // array.
                    dictionary[PdfNames.NA] = null;
                }
            }
        }

        protected override void ClearItems()
        {
            // Clearing drops the whole NA entry rather than emptying the array.
            base.ClearItems();
            dictionary[PdfNames.NA] = null;
        }

        private PdfCosDictionary dictionary;
    }

    public class Pdf3DProjection
    {
        /// <summary>
        /// A new projection starts with a Subtype name, a CS name and a 90-degree field of view,
        /// all written directly to the dictionary.
        /// </summary>
        public Pdf3DProjection()
        {
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Subtype] = new PdfCosName(ActivatorEditor.ConnectActivity(1546));
            dictionary[PdfNames.CS] = new PdfCosName(ActivatorEditor.ConnectActivity(646501));
            dictionary[PdfNames.FOV] = new PdfCosNumber(90d);
        }

        internal Pdf3DProjection(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal PdfCosDictionary ConnectActivity
        {
            get
            {
                return dictionary;
            }
        }

        public Pdf3DProjectionType Type
        {
            get
            {
                // The lookup default equals the name being compared, so a missing entry reads as
                // Orthographic, and any other name reads as Perspective.
                return (dictionary.ClearEditor(ActivatorEditor.ConnectActivity(1103), ActivatorEditor.ConnectActivity(13336)) == ActivatorEditor.ConnectActivity(13336)) ? Pdf3DProjectionType.Orthographic : Pdf3DProjectionType.Perspective;
            }
            set
            {
                string subtype = (value == Pdf3DProjectionType.Orthographic) ? ActivatorEditor.ConnectActivity(13336) : ActivatorEditor.ConnectActivity(1546);
                dictionary[PdfNames.Subtype] = new PdfCosName(subtype);
            }
        }

        public Pdf3DProjectionClippingStyle ClippingStyle
        {
            get
            {
                // A missing entry reads as AutomaticNearFar because the default is the compared
                // name; any other name gives ExplicitNearFar.
                return (dictionary.ClearEditor(ActivatorEditor.ConnectActivity(486984), ActivatorEditor.ConnectActivity(646501)) == ActivatorEditor.ConnectActivity(646501)) ? Pdf3DProjectionClippingStyle.AutomaticNearFar : Pdf3DProjectionClippingStyle.ExplicitNearFar;
            }
            set
            {
                string style = (value == Pdf3DProjectionClippingStyle.AutomaticNearFar) ? ActivatorEditor.ConnectActivity(646501) : ActivatorEditor.ConnectActivity(646510);
                dictionary[PdfNames.CS] = new PdfCosName(style);
            }
        }

        public double FarClippingDistance
        {
            get
            {
                // Reads 0 when no far distance is stored.
                return dictionary.ToggleStream(ActivatorEditor.ConnectActivity(648), 0);
            }
            set
            {
                dictionary[PdfNames.F] = new PdfCosNumber(value);
            }
        }

        public double NearClippingDistance
        {
            get
            {
                return dictionary.ToggleStream(ActivatorEditor.ConnectActivity(15867), 0);
            }
            set
            {
                dictionary[PdfNames.N] = new PdfCosNumber(value);
            }
        }

        public double FieldOfView
        {
            get
            {
                return dictionary.ToggleStream(ActivatorEditor.ConnectActivity(488215), 0);
            }
            set
            {
                // Clamped to the range 0 through 180: 200 stores 180 and -10 stores 0.
                if (value > 180)
                {
                    value = 180;
                }
                if (value < 0)
                {
                    value = 0;
                }
                dictionary[PdfNames.FOV] = new PdfCosNumber(value);
            }
        }

        public double Scaling
        {
            get
            {
                double scaling;
                // The key read depends on the current Type, so the same projection can report
                // different scaling values after Type changes.
                if (Type == Pdf3DProjectionType.Orthographic)
                {
                    scaling = dictionary.ToggleStream(ActivatorEditor.ConnectActivity(485214), 0);
                }
                else
                {
                    scaling = dictionary.ToggleStream(ActivatorEditor.ConnectActivity(18308), 0);
                }
                return scaling;
            }
            set
            {
                // Negative values become 0.
                if (value < 0)
                {
                    value = 0;
                }
                // Type decides which key is written, so set Type before Scaling. A value written
                // under one key stays there after Type changes and is then no longer reported.
                if (Type == Pdf3DProjectionType.Orthographic)
                {
                    dictionary[PdfNames.OS] = new PdfCosNumber(value);
                }
                else
                {
                    dictionary[PdfNames.PS] = new PdfCosNumber(value);
                }
            }
        }

        public Pdf3DProjectionOrthoScaleStrategy OrthoScaleStrategy
        {
            get
            {
                Pdf3DProjectionOrthoScaleStrategy strategy = Pdf3DProjectionOrthoScaleStrategy.Absolute;
                // The empty default matches none of the names below, so a missing or unknown entry
                // reads as Absolute.
                string name = dictionary.ClearEditor(ActivatorEditor.ConnectActivity(485221), "");
                if (name == ActivatorEditor.ConnectActivity(13692))
                {
                    strategy = Pdf3DProjectionOrthoScaleStrategy.Width;
                }
                else if (name == ActivatorEditor.ConnectActivity(24788))
                {
                    strategy = Pdf3DProjectionOrthoScaleStrategy.Height;
                }
                else if (name == ActivatorEditor.ConnectActivity(489290))
                {
                    strategy = Pdf3DProjectionOrthoScaleStrategy.Min;
                }
                else if (name == ActivatorEditor.ConnectActivity(489214))
                {
                    strategy = Pdf3DProjectionOrthoScaleStrategy.Max;
                }
                return strategy;
            }
            set
            {
                // Absolute, and any enum value not listed in the switch, writes this initial name.
                string name = ActivatorEditor.ConnectActivity(646519);
                switch (value)
                {
                    case Pdf3DProjectionOrthoScaleStrategy.Width:
                        name = ActivatorEditor.ConnectActivity(13692);
                        break;
                    case Pdf3DProjectionOrthoScaleStrategy.Height:
                        name = ActivatorEditor.ConnectActivity(24788);
                        break;
                    case Pdf3DProjectionOrthoScaleStrategy.Min:
                        name = ActivatorEditor.ConnectActivity(489290);
                        break;
                    case Pdf3DProjectionOrthoScaleStrategy.Max:
                        name = ActivatorEditor.ConnectActivity(489214);
                        break;
                }
                dictionary[PdfNames.OB] = PdfNames.GetMatchingName(name);
            }
        }

        private PdfCosDictionary dictionary;
    }

    public class Pdf3DRendering
    {
        /// <summary>
        /// A new render mode starts with the Type name, a Subtype name, opacity 0.5 and crease
        /// value 45.
        /// </summary>
        public Pdf3DRendering()
        {
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Type] = PdfNames._3DRenderMode;
            dictionary[PdfNames.Subtype] = PdfNames.GetMatchingName(ActivatorEditor.ConnectActivity(646538));
            dictionary[PdfNames.O] = new PdfCosNumber(0.5);
            dictionary[PdfNames.CV] = new PdfCosNumber(45);
        }

        internal Pdf3DRendering(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        /// <summary>
        /// Exposes the backing dictionary for owners that embed it; the setter rebinds the wrapper.
        /// </summary>
        internal PdfCosDictionary ConnectActivity
        {
            get
            {
                return dictionary;
            }
            set
            {
                dictionary = value;
            }
        }

        public MivaFen.Graphics.PdfRgbColor AuxiliaryColor
        {
            get
            {
                // Null is returned when there is no array or when the array does not have exactly
                // 4 elements.
                MivaFen.Graphics.PdfRgbColor color = null;
                PdfCosArray array = dictionary[PdfNames.AC] as PdfCosArray;
                if (array != null)
                {
                    if (array.Length == 4)
                    {
                        // Element 0 holds the color space, and elements 1 to 3 are components from
                        // 0 to 1. Adding 0.5 before the byte cast rounds to the nearest value: 0.5
                        // gives 127.5 + 0.5 = 128.
                        byte red = (byte)(array.GetElementAsNumber(1) * 255d + 0.5);
                        byte green = (byte)(array.GetElementAsNumber(2) * 255d + 0.5);
                        byte blue = (byte)(array.GetElementAsNumber(3) * 255d + 0.5);
                        color = new MivaFen.Graphics.PdfRgbColor(red, green, blue);
                    }
                }
                return color;
            }
            set
            {
                // Writes the DeviceRGB name followed by each channel divided by 255, so R = 255
                // stores 1.0 and R = 51 stores 0.2.
                if (value != null)
                {
                    PdfCosArray array = new PdfCosArray();
                    array.Add(PdfNames.DeviceRGB);
                    array.Add(new PdfCosNumber(value.R / 255.0));
                    array.Add(new PdfCosNumber(value.G / 255.0));
                    array.Add(new PdfCosNumber(value.B / 255.0));
                    dictionary[PdfNames.AC] = array;
                    return;
                }
                // Assigning null removes the entry.
                dictionary[PdfNames.AC] = null;
            }
        }

        public MivaFen.Graphics.PdfRgbColor FaceColor
        {
            get
            {
                // Same layout and rounding as AuxiliaryColor, read from FC: a 4-element array with
                // the color space first, otherwise null.
                MivaFen.Graphics.PdfRgbColor color = null;
                PdfCosArray array = dictionary[PdfNames.FC] as PdfCosArray;
                if (array != null)
                {
                    if (array.Length == 4)
                    {
                        byte red = (byte)(array.GetElementAsNumber(1) * 255d + 0.5);
                        byte green = (byte)(array.GetElementAsNumber(2) * 255d + 0.5);
                        byte blue = (byte)(array.GetElementAsNumber(3) * 255d + 0.5);
                        color = new MivaFen.Graphics.PdfRgbColor(red, green, blue);
                    }
                }
                return color;
            }
            set
            {
                // Writes the same four-element DeviceRGB array as AuxiliaryColor, under FC.
                if (value != null)
                {
                    PdfCosArray array = new PdfCosArray();
                    array.Add(PdfNames.DeviceRGB);
                    array.Add(new PdfCosNumber(value.R / 255.0));
                    array.Add(new PdfCosNumber(value.G / 255.0));
                    array.Add(new PdfCosNumber(value.B / 255.0));
                    dictionary[PdfNames.FC] = array;
                    return;
                }
                dictionary[PdfNames.FC] = null;
            }
        }

        public Pdf3DRenderingMode Mode
        {
            get
            {
                // A missing Subtype reads as Solid through the default name, and any unmatched
                // name also falls back to Solid.
                Pdf3DRenderingMode mode = Pdf3DRenderingMode.Solid;
                string subtype = dictionary.ClearEditor(ActivatorEditor.ConnectActivity(1103), ActivatorEditor.ConnectActivity(646538));
                if (subtype == ActivatorEditor.ConnectActivity(646538))
                {
                    mode = Pdf3DRenderingMode.Solid;
                }
                else if (subtype == ActivatorEditor.ConnectActivity(646551))
                {
                    mode = Pdf3DRenderingMode.SolidWireframe;
                }
                else if (subtype == ActivatorEditor.ConnectActivity(491760))
                {
                    mode = Pdf3DRenderingMode.Transparent;
                }
                else if (subtype == ActivatorEditor.ConnectActivity(646582))
                {
                    mode = Pdf3DRenderingMode.TransparentWireframe;
                }
                else if (subtype == ActivatorEditor.ConnectActivity(646625))
                {
                    mode = Pdf3DRenderingMode.BoundingBox;
                }
                else if (subtype == ActivatorEditor.ConnectActivity(646650))
                {
                    mode = Pdf3DRenderingMode.TransparentBoundingBox;
                }
                else if (subtype == ActivatorEditor.ConnectActivity(646697))
                {
                    mode = Pdf3DRenderingMode.TransparentBoundingBoxOutline;
                }
                else if (subtype == ActivatorEditor.ConnectActivity(646758))
                {
                    mode = Pdf3DRenderingMode.Wireframe;
                }
                else if (subtype == ActivatorEditor.ConnectActivity(646779))
                {
                    mode = Pdf3DRenderingMode.ShadedWireframe;
                }
                else if (subtype == ActivatorEditor.ConnectActivity(646812))
                {
                    mode = Pdf3DRenderingMode.HiddenWireframe;
                }
                else if (subtype == ActivatorEditor.ConnectActivity(491965))
                {
                    mode = Pdf3DRenderingMode.Vertices;
                }
                else if (subtype == ActivatorEditor.ConnectActivity(646845))
                {
                    mode = Pdf3DRenderingMode.ShadedVertices;
                }
                else if (subtype == ActivatorEditor.ConnectActivity(646876))
                {
                    mode = Pdf3DRenderingMode.Illustration;
                }
                else if (subtype == ActivatorEditor.ConnectActivity(646903))
                {
                    mode = Pdf3DRenderingMode.SolidOutline;
                }
                else if (subtype == ActivatorEditor.ConnectActivity(646930))
                {
                    mode = Pdf3DRenderingMode.ShadedIllustration;
                }
                return mode;
            }
            set
            {
                // The written name is a fixed prefix plus the enum member's ToString text, so
                // renaming a Pdf3DRenderingMode member changes the name written to the file.
                dictionary[PdfNames.Subtype] = PdfNames.GetMatchingName(ActivatorEditor.ConnectActivity(525) + value.ToString());
            }
        }

        public double Opacity
        {
            get
            {
                // Reads 0.5 when no O entry is stored, which matches the constructor default.
                return dictionary.ToggleStream(ActivatorEditor.ConnectActivity(13336), 0.5);
            }
            set
            {
                // Clamped to the range 0 through 1, as in Pdf3DNode.Opacity.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 1)
                {
                    value = 1;
                }
                dictionary[PdfNames.O] = new PdfCosNumber(value);
            }
        }

        public double CreaseValue
        {
            get
            {
                // Reads 45 when no entry is stored, which matches the constructor default.
                return dictionary.ToggleStream(ActivatorEditor.ConnectActivity(485244), 45);
            }
            set
            {
                // Clamped to the range 0 through 360: 400 stores 360.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 360)
                {
                    value = 360;
                }
                dictionary[PdfNames.CV] = new PdfCosNumber(value);
            }
        }

        private PdfCosDictionary dictionary;
    }

    public class Pdf3DStream
    {
        /// <summary>
        /// A new stream is typed as U3D and gets an empty views array, and the view collection is
        /// bound to that same array so added views land in the dictionary.
        /// </summary>
        public Pdf3DStream()
        {
            dictionary = new PdfCosStream();
            dictionary[PdfNames.Type] = PdfNames._3D;
            dictionary[PdfNames.Subtype] = PdfNames.U3D;
            PdfCosArray viewsArray = new PdfCosArray();
            dictionary[PdfNames.VA] = viewsArray;
            views = new Pdf3DViewCollection(viewsArray);
        }

        internal Pdf3DStream(PdfCosDictionary dictionary)
        {
            // Loading guarantees a VA array, creating and storing one if it is absent or is not an
            // array, so Views is never null.
            this.dictionary = dictionary;
            PdfCosArray viewsArray = dictionary[PdfNames.VA] as PdfCosArray;
            if (viewsArray == null)
            {
                viewsArray = new PdfCosArray();
                dictionary[PdfNames.VA] = viewsArray;
            }
            views = new Pdf3DViewCollection(viewsArray);
            PdfCosDictionary animationDictionary = dictionary[PdfNames.AN] as PdfCosDictionary;
            // The animation wrapper exists only when AN holds a dictionary; otherwise Animation
            // returns null. OnInstantiate and DefaultView are not read here, so for a loaded
            // stream their getters return only values later set through this instance.
            if (animationDictionary != null)
            {
                animation = new Pdf3DAnimation(animationDictionary);
            }
        }

        /// <summary>
        /// Exposes the backing dictionary, which is a PdfCosStream when built by the public
        /// constructor; the setter rebinds the wrapper.
        /// </summary>
        internal PdfCosDictionary DisconnectMemory
        {
            get
            {
                return dictionary;
            }
            set
            {
                dictionary = value;
            }
        }

        public Pdf3DStreamFormat Format
        {
            get
            {
                // Any subtype other than the two recognised names, including a missing one, reads
                // as Unknown.
                Pdf3DStreamFormat format = Pdf3DStreamFormat.Unknown;
                string subtype = dictionary.GetKeyValueAsString(PdfNames.Subtype, "");
                if (subtype == ActivatorEditor.ConnectActivity(491802))
                {
                    format = Pdf3DStreamFormat.U3D;
                }
                else if (subtype == ActivatorEditor.ConnectActivity(646969))
                {
                    format = Pdf3DStreamFormat.PRC;
                }
                return format;
            }
            set
            {
                if (value == Pdf3DStreamFormat.U3D)
                {
                    dictionary[PdfNames.Subtype] = new PdfCosName(ActivatorEditor.ConnectActivity(491802));
                }
                else if (value == Pdf3DStreamFormat.PRC)
                {
                    dictionary[PdfNames.Subtype] = new PdfCosName(ActivatorEditor.ConnectActivity(646969));
                }
                else
                {
                    // Unknown or any other value throws, so Subtype is only ever set to one of the
                    // two known names.
                    throw new ArgumentException(ActivatorEditor.ConnectActivity(646978));
                }
            }
        }

        public byte[] Content
        {
            get
            {
                // The casts require the backing dictionary to be a PdfCosStream whose decoded
                // stream is a PdfBlockStream; the bytes returned are decoded.
                return ((PdfBlockStream)((PdfCosStream)dictionary).DecodedStream).ToArray();
            }
            set
            {
                // Null is rejected; an empty array is accepted.
                if (value == null)
                {
                    throw new ArgumentNullException(ActivatorEditor.ConnectActivity(647027), ActivatorEditor.ConnectActivity(647042));
                }
                ((PdfCosStream)dictionary).InternalStream = MivaFen.Core.Filters.Filter.FindComponent(new System.IO.MemoryStream(value));
                // The Filter entry is set to FlateDecode so readers decode the stored data with
                // that filter.
                dictionary[PdfNames.Filter] = PdfNames.FlateDecode;
            }
        }

        public PdfJavaScriptBlock OnInstantiate
        {
            get
            {
                return onInstantiate;
            }
            set
            {
                // The wrapper is kept even when its JS entry is not a dictionary; in that case the
                // as cast yields null and the OnInstantiate entry is cleared.
                onInstantiate = value;
                if (onInstantiate != null)
                {
                    PdfCosDictionary script = onInstantiate.RegisterClient[PdfNames.JS] as PdfCosDictionary;
                    dictionary[PdfNames.OnInstantiate] = script;
                    return;
                }
                dictionary[PdfNames.OnInstantiate] = null;
            }
        }

        public Pdf3DViewCollection Views
        {
            get
            {
                return views;
            }
        }

        public Pdf3DView DefaultView
        {
            get
            {
                return defaultView;
            }
            set
            {
                // DefaultView, DefaultViewIndex and DefaultViewName all write DV, so the last one
                // set wins. Setting the index or name later does not clear this field, so
                // DefaultView can still return a view that DV no longer refers to.
                defaultView = value;
                if (defaultView != null)
                {
                    dictionary[PdfNames.DV] = defaultView.FindTemplate;
                    return;
                }
                dictionary[PdfNames.DV] = null;
            }
        }

        public int DefaultViewIndex
        {
            get
            {
                // Reads -1 when no integer default view is stored.
                return dictionary.SplitCommand(ActivatorEditor.ConnectActivity(167646), -1);
            }
            set
            {
                // Negative values are written as given; the setter does not check them against the
                // number of views.
                dictionary[PdfNames.DV] = new PdfCosNumber(value);
            }
        }

        public string DefaultViewName
        {
            get
            {
                return dictionary.ClearEditor(ActivatorEditor.ConnectActivity(167646), null);
            }
            set
            {
                // Null removes DV, and any string, including an empty one, is stored as given.
                if (value != null)
                {
                    dictionary[PdfNames.DV] = new PdfCosString(value);
                    return;
                }
                dictionary[PdfNames.DV] = null;
            }
        }

        public Pdf3DAnimation Animation
        {
            get
            {
                return animation;
            }
            set
            {
                // The wrapper is kept and AN points at its dictionary; null clears both.
                animation = value;
                if (animation != null)
                {
                    dictionary[PdfNames.AN] = animation.ConnectActivity;
                    return;
                }
                dictionary[PdfNames.AN] = null;
            }
        }

        /// <summary>
        /// Backing stream dictionary; every property reads or writes it directly.
        /// </summary>
        private PdfCosDictionary dictionary;

        private PdfJavaScriptBlock onInstantiate;

        /// <summary>
        /// Bound to the VA array in both constructors and never replaced.
        /// </summary>
        private Pdf3DViewCollection views;

        private Pdf3DView defaultView;

        private Pdf3DAnimation animation;
    }
}
