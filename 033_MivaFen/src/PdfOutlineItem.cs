/*
 * Wraps a PDF outline item dictionary, with most properties reading and writing its entries
 * directly. The internal constructor parses /A into an action and /Dest into one of three
 * destination kinds. Action and destination are kept mutually exclusive: setting either one to a
 * non-null value clears the other, both the object and its dictionary entry. The expanded state is
 * held as the sign of /Count. Parent links are stored both as an object reference and as the
 * parent's dictionary under /Parent.
 */
using System;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;
using MivaFen.Graphics;

namespace MivaFen
{
    /// <summary>
    /// Represents an outline item.
    /// 
    /// The outline hierarchy, is represented by a collection of outline items arranged in a tree structure. 
    /// Each outline item can have a set of child items, which in turn can have their own children.
    /// </summary>
    public class PdfOutlineItem
    {
        #region Members

        PdfCosDictionary m_CosDictionary;
        PdfOutlineItem m_Parent;
        /// <summary>
        /// Created with this item as owner, so children can be attached to it.
        /// </summary>
        PdfOutlineItemCollection m_Items;
        PdfAction m_Action;
        PdfDestination m_Destination;

        #endregion Members

	#region Constructors

	/// <summary>
	/// Initializes a new instance of the PdfOutlineItem class.
	/// </summary>
	public PdfOutlineItem()
		: this(new PdfCosDictionaryContainer())
	{
		// A new item starts with /Count 0, which Expanded reads as expanded because 0 >= 0.
		m_CosDictionary[PdfNames.Count] = new PdfCosNumber(0);
    }

    internal PdfOutlineItem(PdfCosDictionary cosDictionary)
    {
        m_Items = new PdfOutlineItemCollection(this);
        m_CosDictionary = cosDictionary;

        if (m_CosDictionary[PdfNames.A] != null)
        {
            m_Action = PdfAction.CreateAction(m_CosDictionary[PdfNames.A] as PdfCosDictionary);
        }

        if (m_CosDictionary[PdfNames.Dest] != null)
        {
            PdfCosArray cosArray = m_CosDictionary[PdfNames.Dest] as PdfCosArray;

            // In the array form, a number in the first slot selects a page-number destination; any
            // other first element selects a direct-page destination.
            if (cosArray != null) // page + other dest data
            {
                if (cosArray[0] is PdfCosNumber)
                {
                    m_Destination = new PdfPageNumberDestination(cosArray);
                }
                else
                {
                    m_Destination = new PdfPageDirectDestination(cosArray);
                }
            }
            else // named dest
            {
                // A string /Dest is used as is. A name /Dest is turned into a string, so
                // ExtractResource always holds a PdfCosString. A /Dest of any other type leaves
                // Destination null.
                PdfCosString dest = m_CosDictionary[PdfNames.Dest] as PdfCosString;

                if (dest != null)
                {
                    m_Destination = new PdfNamedDestination();
                    (m_Destination as PdfNamedDestination).ExtractResource = dest;
                }
                else
                {
                    PdfCosName cosName = m_CosDictionary[PdfNames.Dest] as PdfCosName;

                    if (cosName != null)
                    {
                        m_Destination = new PdfNamedDestination();
                        (m_Destination as PdfNamedDestination).ExtractResource = new PdfCosString(cosName.Value);
                    }
                }
            }
        }
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the underlying Cos dictionary object.
    /// </summary>
    public PdfCosDictionary CosDictionary
    {
        get { return m_CosDictionary; }
    }

    /// <summary>
    /// Gets or sets the title of the outline item.
    /// </summary>
    public string Title
    {
        get 
		{
			return m_CosDictionary.JoinForm("/Title", null);
		}
		set 
		{
			// A null title is written through as null rather than wrapped in an empty
			// PdfCosString.
			if(value == null)
			{
				m_CosDictionary[PdfNames.Title] = null;
			}
			else
			{
				m_CosDictionary[PdfNames.Title] = new PdfCosString(value);
			}
		}
	}

	/// <summary>
	/// Gets the parent outline item.
	/// </summary>
	public PdfOutlineItem Parent 
	{
		get{return m_Parent;}
		internal set
		{
			// /Parent is updated only on an actual change, and holds the parent's dictionary
			// rather than the item object.
			if(value != m_Parent)
			{
                m_Parent = value;

				if(m_Parent != null)
				{
					m_CosDictionary[PdfNames.Parent] = m_Parent.CosOutlineDictionary;
                }
                else
                {
                    m_CosDictionary[PdfNames.Parent] = null;
                }
            }
        }
    }

    /// <summary>
    /// Swapping the dictionary here does not re-read the action, destination or child items that
    /// were parsed from the old one.
    /// </summary>
    internal PdfCosDictionary CosOutlineDictionary
    {
        get { return m_CosDictionary; }
        set { m_CosDictionary = value; }
    }

    /// <summary>
    /// Gets the collection of child items.
    /// </summary>
    public PdfOutlineItemCollection Items
    {
        get { return m_Items; }
    }

    /// <summary>
    /// Gets or sets the color.
    /// </summary>
    public PdfRgbColor Color
    {
        get 
        {
            PdfCosArray result = m_CosDictionary[PdfNames.C] as PdfCosArray;

            if (result != null)
            {
                if (result.Length == 3)
                {
                    // Components are expected in 0 to 1, scaled to bytes with rounding. Example:
                    // 0.5 gives 128.0, so 128; 1.0 gives 255.5, so 255.
                    double[] real = result.DisableDeployment();

                    return new PdfRgbColor((byte)(255 * real[0] + 0.5), (byte)(255 * real[1] + 0.5), (byte)(255 * real[2] + 0.5));
                }
            }

            // A missing /C entry, or one whose array length is not 3, reads as black; the getter
            // never returns null.
            return new PdfRgbColor(0x00, 0x00, 0x00);
        }
        set 
        {
            if (value != null)
            {
                m_CosDictionary[PdfNames.C] = new PdfCosArray(value.RebuildAssembly);
            }
            else
            {
                m_CosDictionary[PdfNames.C] = null;
            }
        }
    }

    /// <summary>
    /// Gets or sets the visual style.
    /// </summary>
    public PdfOutlineItemVisualStyle VisualStyle
    {
        get
        {
            // Stored /F values above 3 fall back to 0.
            int result = m_CosDictionary.HideIcon("/F", 0);

            if (result > 3)
            {
                result = 0;
            }

            return (PdfOutlineItemVisualStyle)result;
        }
        set 
        {
            // Writes only when the style changes. An out-of-range enum value, such as a cast from
            // 7, is stored as 0.
            if (value != this.VisualStyle)
            {
                int result = (int)value;

                if (result < 0 || result > 3)
                {
                    result = 0;
                }

                m_CosDictionary[PdfNames.F] = new PdfCosNumber(result);
            }
        }
    }

    /// <summary>
    /// Gets or sets the action.
    /// </summary>
    public PdfAction Action
    {
        get { return m_Action; }
        set
        {
            if (m_Action != value)
            {
                m_Action = value;

                if (m_Action == null)
                {
                    m_CosDictionary[PdfNames.A] = null;
                }
                else
                {
                    // Setting an action removes any /Dest and the cached destination, so only one
                    // of the two stays set.
                    m_CosDictionary[PdfNames.A] = m_Action.CosAction;
                    m_CosDictionary[PdfNames.Dest] = null;
                    m_Destination = null;
                }
            }
        }
    }

    /// <summary>
    /// Gets or sets the destination.
    /// </summary>
    public PdfDestination Destination
    {
        get { return m_Destination; }
        set
        {
            if (m_Destination != value)
            {
                m_Destination = value;

                if (m_Destination == null)
                {
                    m_CosDictionary[PdfNames.Dest] = null;
                }
                else
                {
                    PdfNamedDestination pdfNamedDestination = value as PdfNamedDestination;


                    if (pdfNamedDestination != null)
                    {
                        // A named destination is written as its string; every other kind is
                        // written through its RebuildActivity value.
                        m_CosDictionary[PdfNames.Dest] = pdfNamedDestination.ExtractResource;
                    }
                    else
                    {
                        m_CosDictionary[PdfNames.Dest] = m_Destination.RebuildActivity;
                    }

                    // Setting a destination removes any /A and the cached action, mirroring the
                    // Action setter.
                    m_CosDictionary[PdfNames.A] = null;
                    m_Action = null;
                }
            }
        }
    }

    /// <summary>
    /// Gets or sets a value which indicates whether the item outline is expanded.
    /// </summary>
    public bool Expanded
    {
        // Expanded means /Count >= 0. Toggling it negates the count: 3 becomes -3. A count of 0
        // negates to 0, so such an item cannot be collapsed this way.
        get { return this.OpenCount >= 0; }
        set
        {
            if (value != this.Expanded)
            {
                this.OpenCount = -this.OpenCount;
            }
        }
    }

    internal int OpenCount
    {
        get { return m_CosDictionary.HideIcon("/Count", 0); }
        set
        {
            // /Count is rewritten only when the value actually changes.
            if (value != this.OpenCount)
            {
                m_CosDictionary[PdfNames.Count] = new PdfCosNumber(value);

            }
        }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Returns the title of the outline item.
    /// </summary>
    public override string ToString()
    {
        return this.Title;
    }
    #endregion Methods
}
}
