/*
 * Wraps a PDF's optional content properties dictionary, along with lists that mirror its group
 * array and its default-view ON, OFF and Locked arrays, and a display tree. The public constructor
 * builds a new dictionary from the arrays of freshly made lists. The internal constructor adopts
 * an existing dictionary, adds any missing default-view entries to it in place, and sets each
 * group's default state and lock from those arrays. It then builds the display tree from the Order
 * array.
 */
namespace MivaFen.Graphics.OptionalContent;

using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

/// <summary>
/// Represents the optional content properties dictionary in a PDF document.
/// </summary> 
public class PdfOptionalContentProperties
{
    private PdfCosDictionary cosOptionalContentProperties;
    private PdfOptionalContentGroupList optionalContentGroups;
    private PdfOptionalContentGroupList defaultOnGroups;
    private PdfOptionalContentGroupList defaultOffGroups;
    private PdfOptionalContentGroupList lockedGroups;
    private PdfOptionalContentDisplayTree displayTree;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfOptionalContentProperties"/> class.
    /// </summary>
    public PdfOptionalContentProperties()
    {
        // The new dictionary gets the group list's array under OCGs and a default-view dictionary
        // D with a fixed Name and the ON, OFF and Locked arrays; no Order entry is created, and
        // the display tree starts empty.
        cosOptionalContentProperties = new PdfCosDictionaryContainer();
        optionalContentGroups = new PdfOptionalContentGroupList();
        cosOptionalContentProperties[PdfNames.OCGs] = optionalContentGroups.CosOCGArray;
        PdfCosDictionary cosD = new PdfCosDictionary();
        cosD[PdfNames.Name] = new PdfCosString("MIVOZA.PDF:OptionalContent");
        defaultOnGroups = new PdfOptionalContentGroupList();
        cosD[PdfNames.ON] = defaultOnGroups.CosOCGArray;
        defaultOffGroups = new PdfOptionalContentGroupList();
        cosD[PdfNames.OFF] = defaultOffGroups.CosOCGArray;
        lockedGroups = new PdfOptionalContentGroupList();
        cosD[PdfNames.Locked] = lockedGroups.CosOCGArray;
        cosOptionalContentProperties[PdfNames.D] = cosD;
        displayTree = new PdfOptionalContentDisplayTree();
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal PdfOptionalContentProperties(PdfCosDictionary cosContentProperties)
    {
        // The caller's dictionary is kept and modified: any missing D, ON, OFF, Locked and Order
        // entries are added to it, not to a copy.
        cosOptionalContentProperties = cosContentProperties;

        // Read all optional content groups.

        optionalContentGroups = new PdfOptionalContentGroupList(cosContentProperties);

        // Read default view dictionary.

        PdfCosDictionary optionalD = cosContentProperties[PdfNames.D] as PdfCosDictionary;

        if (optionalD == null)
        {
            optionalD = new PdfCosDictionary();
            cosContentProperties[PdfNames.D] = optionalD;
        }

        // An absent BaseState gives an empty string, which matches neither /ON nor /OFF and so
        // leaves the DefaultState of unmatched groups unchanged.
        string baseState = optionalD.GetKeyValueAsString(PdfNames.BaseState, "");
        bool createdOnArray = false;

        PdfCosArray cosArrayOn = optionalD[PdfNames.ON] as PdfCosArray;

        if (cosArrayOn == null)
        {
            cosArrayOn = new PdfCosArray();
            optionalD[PdfNames.ON] = cosArrayOn;
            // A missing ON array means every group not listed in OFF is treated as on, whatever
            // BaseState says.
            createdOnArray = true;
        }

        defaultOnGroups = new PdfOptionalContentGroupList();
        // IsInitialization stays true while the ON and OFF lists are filled from the arrays and is
        // cleared after the loop; the Locked list is filled without it.
        defaultOnGroups.IsInitialization = true;
        defaultOnGroups.CosOCGArray = cosArrayOn;

        PdfCosArray cosArrayOff = optionalD[PdfNames.OFF] as PdfCosArray;

        if (cosArrayOff == null)
        {
            cosArrayOff = new PdfCosArray();
            optionalD[PdfNames.OFF] = cosArrayOff;
        }

        defaultOffGroups = new PdfOptionalContentGroupList();
        defaultOffGroups.IsInitialization = true;
        defaultOffGroups.CosOCGArray = cosArrayOff;

        PdfCosArray cosArrayLocked = optionalD[PdfNames.Locked] as PdfCosArray;

        if (cosArrayLocked == null)
        {
            cosArrayLocked = new PdfCosArray();
            optionalD[PdfNames.Locked] = cosArrayLocked;
        }

        lockedGroups = new PdfOptionalContentGroupList();
        lockedGroups.CosOCGArray = cosArrayLocked;

        bool onByDefault;

        for (int i = 0; i < optionalContentGroups.Count; i++)
        {
            onByDefault = false;

            // /OFF
            if (cosArrayOff.IndexOf(optionalContentGroups[i].EnableClient) != -1)
            {
                // OFF is checked first, so a group listed in both OFF and ON ends up off and
                // appears only in the off list.
                optionalContentGroups[i].DefaultState = PdfOptionalContentGroupDefaultState.Off;
                defaultOffGroups.Add(optionalContentGroups[i]);
                onByDefault = true;
            }
            else if (createdOnArray || cosArrayOn.IndexOf(optionalContentGroups[i].EnableClient) != -1)
            {
                optionalContentGroups[i].DefaultState = PdfOptionalContentGroupDefaultState.On;
                defaultOnGroups.Add(optionalContentGroups[i]);
                onByDefault = true;
            }

            // /Locked
            if (cosArrayLocked.IndexOf(optionalContentGroups[i].EnableClient) != -1)
            {
                // Locking does not depend on the on/off result, so a group can be both off and
                // locked.
                optionalContentGroups[i].Locked = true;
                lockedGroups.Add(optionalContentGroups[i]);
            }

            // Reached only when the group is in neither array and the ON array came from the
            // dictionary. Example: groups A, B, C with ON [A], OFF [B] and BaseState /OFF give A
            // on, B off and C off; with no ON array, C would be on instead.
            if (onByDefault == false)
            {
                if (baseState == "/ON")
                {
                    optionalContentGroups[i].DefaultState = PdfOptionalContentGroupDefaultState.On;
                }
                else if (baseState == "/OFF")
                {
                    optionalContentGroups[i].DefaultState = PdfOptionalContentGroupDefaultState.Off;
                }
            }
        }

        defaultOnGroups.IsInitialization = false;
        defaultOffGroups.IsInitialization = false;

        PdfCosArray cosArrayOrder = optionalD[PdfNames.Order] as PdfCosArray;

        // Order is created when absent so the display tree always gets an array, along with the
        // full group list.
        if (cosArrayOrder == null)
        {
            cosArrayOrder = new PdfCosArray();
            optionalD[PdfNames.Order] = cosArrayOrder;
        }

        displayTree = new PdfOptionalContentDisplayTree(cosArrayOrder, optionalContentGroups);
    }

    /// <summary>
    /// Gets the dictionary containing optional content groups.
    /// </summary>
    public PdfCosDictionary CosOptionalContentCProperties
    {
        get
        {
            return cosOptionalContentProperties;
        }
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal PdfOptionalContentGroupList RegisterView
    {
        get
        {
            // Returns the full group list; the next three properties return the default-on,
            // default-off and locked lists, in that order.
            return optionalContentGroups;
        }
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal PdfOptionalContentGroupList ExtractResource
    {
        get
        {
            return defaultOnGroups;
        }
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal PdfOptionalContentGroupList Allocate
    {
        get
        {
            return defaultOffGroups;
        }
    }

    internal PdfOptionalContentGroupList RemoveProject
    {
        get
        {
            return lockedGroups;
        }
    }

    /// <summary>
    /// Gets the optional content display tree instance.
    /// </summary>
    public PdfOptionalContentDisplayTree DisplayTree
    {
        get
        {
            return displayTree;
        }
    }
}
