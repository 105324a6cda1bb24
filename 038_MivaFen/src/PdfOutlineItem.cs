/*
 * Wraps one outline (bookmark) dictionary and exposes its entries as typed properties, reading
 * from and writing to the dictionary directly so it stays the single store for title, color,
 * style, count and parent link. Action and destination are parsed once in the constructor and
 * cached in fields; their setters keep the two mutually exclusive by clearing the other in both
 * the cache and the dictionary. Child items live in a PdfOutlineItemCollection created with this
 * item as its parent, and that collection sets Parent and rewrites Count when children are added
 * or removed. The expanded state is not stored separately but read from the sign of Count.
 */
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;

namespace MivaFen
{
    /// <summary>
    /// PDF document outline item
    /// </summary>
    public class PdfOutlineItem
    {
        /// <summary>
        /// underlying PdfCosDictionary object.
        /// </summary>
        private PdfCosDictionary _cosDictionary;

        /// <summary>
        /// outline parent outline item.
        /// </summary>
        private PdfOutlineItem _parent;

        /// <summary>
        /// outline item collection of child outline item.
        /// </summary>
        private PdfOutlineItemCollection _items;

        /// <summary>
        /// outline item action
        /// </summary>
        private PdfAction _action;

        /// <summary>
        /// outline item destination
        /// </summary>
        private PdfDestination _destination;

        /// <summary>
        /// create new instance of PdfOutlineItem
        /// </summary>
        public PdfOutlineItem()
            : this(new PdfCosDictionaryContainer())
        {
            // A new item starts with an explicit child count of 0, which the Expanded getter
            // treats as expanded.
            _cosDictionary[PdfNames.Count] = new PdfCosNumber(0);
        }

        /// <summary>
        /// create new instance of outline item using existing PdfCosDictionary.
        /// </summary>
        internal PdfOutlineItem(PdfCosDictionary cosDictionary)
        {
            // The child collection is created before anything else so Items is never null, even
            // for an item built from an existing dictionary.
            _items = new PdfOutlineItemCollection(this);

            _cosDictionary = cosDictionary;
            if (cosDictionary[PdfNames.A] != null)
            {
                _action = PdfAction.CreateAction(cosDictionary[PdfNames.A] as PdfCosDictionary);
            }

            if (cosDictionary[PdfNames.Dest] != null)
            {
                var pdfCosArray = cosDictionary[PdfNames.Dest] as PdfCosArray;
                if (pdfCosArray != null)
                {
                    // A destination array whose first element is a number is taken as a
                    // page-number destination; any other first element, such as a page reference,
                    // yields a direct-page destination.
                    if (pdfCosArray[0] is PdfCosNumber)
                    {
                        _destination = new PdfPageNumberDestination(pdfCosArray);
                    }
                    else
                    {
                        _destination = new PdfPageDirectDestination(pdfCosArray);
                    }
                }
                else
                {
                    var pdfCosString = cosDictionary[PdfNames.Dest] as PdfCosString;
                    if (pdfCosString != null)
                    {
                        // A string Dest names a destination to be looked up elsewhere, so only the
                        // string is kept.
                        _destination = new PdfNamedDestination();
                        (_destination as PdfNamedDestination).ConnectActivity = pdfCosString;
                    }
                    else
                    {
                        var pdfCosName = cosDictionary[PdfNames.Dest] as PdfCosName;
                        if (pdfCosName != null)
                        {
                            // A name Dest is converted to a string so both forms end up as the
                            // same kind of named destination.
                            _destination = new PdfNamedDestination();
                            (_destination as PdfNamedDestination).ConnectActivity = new PdfCosString(pdfCosName.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// get or set underlying PdfCosDictionary object.
        /// </summary>
        internal PdfCosDictionary ChangeNode
        {
            get
            {
                return _cosDictionary;
            }
            set
            {
                _cosDictionary = value;
            }
        }

        /// <summary>
        /// get underlying PdfCosDictionary.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return _cosDictionary;
            }
        }

        /// <summary>
        /// get or set outline item title.
        /// </summary>
        public string Title
        {
            get
            {
                // The key passed to AddDomain comes from FileCollection.DetachQueue rather than
                // PdfNames, and null is passed as the fallback argument.
                return _cosDictionary.AddDomain(FileCollection.DetachQueue(150), null);
            }
            set
            {
                // Assigning null to the entry removes the title rather than storing an empty
                // string.
                if (value == null)
                {
                    _cosDictionary[PdfNames.Title] = null;
                }
                else
                {
                    _cosDictionary[PdfNames.Title] = new PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// get outline item parent.
        /// </summary>
        public PdfOutlineItem Parent
        {
            get
            {
                return _parent;
            }
            internal set
            {
                // The dictionary's Parent entry is written only when the parent object actually
                // changes, and it points at the parent's dictionary, not at the wrapper.
                if (value != _parent)
                {
                    _parent = value;
                    if (_parent != null)
                    {
                        _cosDictionary[PdfNames.Parent] = _parent.ChangeNode;
                    }
                    else
                    {
                        _cosDictionary[PdfNames.Parent] = null;
                    }
                }
            }
        }

        /// <summary>
        /// get outline item collecion of child outline items.
        /// </summary>
        public PdfOutlineItemCollection Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// get or set outline item text color.
        /// </summary>
        public PdfRgbColor Color
        {
            get
            {
                var pdfCosArray = _cosDictionary[PdfNames.C] as PdfCosArray;
                if (pdfCosArray != null)
                {
                    // Only a three-component array counts as a color; other lengths fall through
                    // to black. Each component is scaled to 0..255 and rounded by adding 0.5, so
                    // 0.5 gives 127.5 + 0.5 = 128.
                    if (pdfCosArray.Length == 3)
                    {
                        double[] rgb = pdfCosArray.SelectDialog();
                        return new PdfRgbColor((byte)((255 * rgb[0]) + .5), (byte)((255 * rgb[1]) + .5), (byte)((255 * rgb[2]) + .5));
                    }
                }
                return new PdfRgbColor(0, 0, 0);
            }
            set
            {
                if (value != null)
                {
                    _cosDictionary[PdfNames.C] = new PdfCosArray(value.ProcessMenu);
                }
                else
                {
                    _cosDictionary[PdfNames.C] = null;
                }
            }
        }

        /// <summary>
        /// get or set outline item visual style.
        /// </summary>
        public PdfOutlineItemVisualStyle VisualStyle
        {
            get
            {
                // Stored values above 3 are read back as 0.
                int visualStyle = _cosDictionary.OrderStub(FileCollection.DetachQueue(463), 0);
                if (visualStyle > 3)
                {
                    visualStyle = 0;
                }
                return (PdfOutlineItemVisualStyle)visualStyle;
            }
            set
            {
                if (value != this.VisualStyle)
                {
                    int visualStyle = (int)value;
                    // Out-of-range values are written as 0, and nothing is written when the
                    // requested style equals the current one.
                    if (visualStyle < 0 || visualStyle > 3)
                    {
                        visualStyle = 0;
                    }
                    _cosDictionary[PdfNames.F] = new PdfCosNumber(visualStyle);
                }
            }
        }

        /// <summary>
        /// get or set outline item action.
        /// </summary>
        public PdfAction Action
        {
            get
            {
                return _action;
            }
            set
            {
                if (_action != value)
                {
                    _action = value;
                    if (_action == null)
                    {
                        _cosDictionary[PdfNames.A] = null;
                    }
                    else
                    {
                        // Setting an action removes any destination, in both the dictionary and
                        // the cached field, so the item never carries both; setting the action to
                        // null leaves the destination as it is.
                        _cosDictionary[PdfNames.A] = _action.CosAction;
                        _cosDictionary[PdfNames.Dest] = null;
                        _destination = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the destination associated with this outline item.
        /// </summary>
        /// <value>
        /// The destination associated with this outline item.
        /// </value>
        public PdfDestination Destination
        {
            get
            {
                return _destination;
            }
            set
            {
                if (_destination != value)
                {
                    _destination = value;
                    if (_destination == null)
                    {
                        _cosDictionary[PdfNames.Dest] = null;
                    }
                    else
                    {
                        var pdfNamedDestination = value as PdfNamedDestination;

                        if (pdfNamedDestination != null)
                        {
                            // A named destination is written as its name string; any other
                            // destination is written as its own dictionary or array through
                            // ChangeNode.
                            _cosDictionary[PdfNames.Dest] = pdfNamedDestination.ConnectActivity;
                        }
                        else
                        {
                            _cosDictionary[PdfNames.Dest] = _destination.ChangeNode;
                        }

                        _cosDictionary[PdfNames.A] = null;
                        _action = null;
                    }
                }
            }
        }

        /// <summary>
        /// get or set whether outline item whether expanded.
        /// </summary>
        public bool Expanded
        {
            get
            {
                // A non-negative count means expanded, so a count of 0 reads as expanded.
                return this.PrintServer >= 0;
            }
            set
            {
                if (value != this.Expanded)
                {
                    // Flips the sign of Count; with a count of 0 the negation still gives 0, so
                    // such an item keeps reporting expanded.
                    PrintServer = -PrintServer;
                }
            }
        }

        /// <summary>
        /// get or set outline item count.
        /// </summary>
        internal int PrintServer
        {
            get
            {
                // Count is signed: for example 3 means three visible descendants with the item
                // open, and -3 the same with it closed.
                return _cosDictionary.OrderStub(FileCollection.DetachQueue(14248), 0);
            }
            set
            {
                if (value != PrintServer)
                {
                    _cosDictionary[PdfNames.Count] = new PdfCosNumber(value);
                }
            }
        }

        /// <summary>
        /// Returns a string that represents the bookmark.
        /// </summary>
        /// <returns>
        /// A string that represents the bookmark.
        /// </returns>
        public override string ToString()
        {
            // Title can be null, so ToString can return null.
            return this.Title;
        }
    }
}
