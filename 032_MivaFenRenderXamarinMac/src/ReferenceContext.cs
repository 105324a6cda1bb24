/*
 * Maps an int value to a record of numbers using lookup tables, and also stores numeric settings,
 * a PageProvider and three PageResolvers. Each table is a flat int array of fixed-width records,
 * and the first two entries of a record are an inclusive range. ViewMemory binary-searches a table
 * and copies either the matching record or a default record into a caller's double array.
 * EnablePartition and QuoteNode are the two lookups built on it. DisposeXmlFile remaps a value
 * through listSelection, the provider's editor and the toggleXmlFile table.
 */
using System;
using System.Runtime.CompilerServices;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ReferenceContext
	{

	    private int batchBuildTemplate;

	    private double navigateConnection;

	    private double closeResource;

	    private double processMenu;

	    private double buildConnection;

	    private double reduceMenu;

	    private double replaceMenuItem;

	    private PageProvider loadImage;

	    private bool checkDatabase;

	    private bool openStream;

	    private PageResolver checkAssistant;

	    private PageResolver quoteImage;

	    private PageResolver listSelection;

	    private ushort[] toggleXmlFile;

	    private ushort[] registerCondition;

	    private int[] copyToolbar;

	    private int[] openView;

	    private int[] unregisterXmlFile;

	    private int[] rebuildIcon;

	    internal ReferenceContext()
	    {
	        // The default records are three and five entries wide. openView and rebuildIcon start
	        // null, so every lookup falls back to these defaults until tables are assigned.
	        this.copyToolbar = new int[] 
	        {
				0,
	            65535,
	            1000
	        };
	        this.unregisterXmlFile = new int[] 
	        {
				0,
	            65535,
	            -1000,
	            500,
	            880
	        };
	        this.registerCondition = new ushort[0];
	        this.openStream = true;
	    }

	    internal int BatchBuildTemplate
	    {
	        get
	        {
	            return this.batchBuildTemplate;
	        }
	        set
	        {
	            this.batchBuildTemplate = value;
	        }
	    }

	    internal double NavigateConnection
	    {
	        get
	        {
	            return this.navigateConnection;
	        }
	        set
	        {
	            this.navigateConnection = value;
	        }
	    }

	    internal double CloseResource
	    {
	        get
	        {
	            return this.closeResource;
	        }
	        set
	        {
	            this.closeResource = value;
	        }
	    }

	    internal double ProcessMenu
	    {
	        get
	        {
	            return this.processMenu;
	        }
	        set
	        {
	            this.processMenu = value;
	        }
	    }

	    internal double BuildConnection
	    {
	        get
	        {
	            return this.buildConnection;
	        }
	        set
	        {
	            this.buildConnection = value;
	        }
	    }

	    internal double ReduceMenu
	    {
	        get
	        {
	            return this.reduceMenu;
	        }
	        set
	        {
	            this.reduceMenu = value;
	        }
	    }

	    internal double ReplaceMenuItem
	    {
	        get
	        {
	            return this.replaceMenuItem;
	        }
	        set
	        {
	            this.replaceMenuItem = value;
	        }
	    }

	    internal PageProvider LoadImage
	    {
	        get
	        {
	            return this.loadImage;
	        }
	        set
	        {
	            this.loadImage = value;
	        }
	    }

	    internal bool CheckDatabase
	    {
	        get
	        {
	            return this.checkDatabase;
	        }
	        set
	        {
	            this.checkDatabase = value;
	        }
	    }

	    internal bool OpenStream
	    {
	        get
	        {
	            return this.openStream;
	        }
	        set
	        {
	            this.openStream = value;
	        }
	    }

	    internal PageResolver CheckAssistant
	    {
	        get
	        {
	            return this.checkAssistant;
	        }
	        set
	        {
	            this.checkAssistant = value;
	        }
	    }

	    internal PageResolver QuoteImage
	    {
	        get
	        {
	            return this.quoteImage;
	        }
	        set
	        {
	            this.quoteImage = value;
	        }
	    }

	    internal PageResolver ListSelection
	    {
	        get
	        {
	            return this.listSelection;
	        }
	        set
	        {
	            this.listSelection = value;
	        }
	    }

	    internal ushort[] ToggleXmlFile
	    {
	        get
	        {
	            return this.toggleXmlFile;
	        }
	        set
	        {
	            this.toggleXmlFile = value;
	        }
	    }

	    internal ushort[] RegisterCondition
	    {
	        get
	        {
	            return this.registerCondition;
	        }
	        set
	        {
	            this.registerCondition = value;
	        }
	    }

	    internal int[] CopyToolbar
	    {
	        get
	        {
	            return this.copyToolbar;
	        }
	        set
	        {
	            this.copyToolbar = value;
	        }
	    }

	    internal int[] OpenView
	    {
	        get
	        {
	            return this.openView;
	        }
	        set
	        {
	            this.openView = value;
	        }
	    }

	    internal int[] UnregisterXmlFile
	    {
	        get
	        {
	            return this.unregisterXmlFile;
	        }
	        set
	        {
	            this.unregisterXmlFile = value;
	        }
	    }

	    internal int[] RebuildIcon
	    {
	        get
	        {
	            return this.rebuildIcon;
	        }
	        set
	        {
	            this.rebuildIcon = value;
	        }
	    }

	    /// <summary>
	    /// Three-wide lookup in openView, with copyToolbar as the default; queryHeader needs at
	    /// least three elements. Returns true only when a record matched.
	    /// </summary>
	    internal bool EnablePartition(int addressInstance, double[] queryHeader)
	    {
	        return this.ViewMemory(addressInstance, queryHeader, this.openView, this.copyToolbar);
	    }

	    internal void QuoteNode(int addressInstance, double[] queryHeader)
	    {
	        // Five-wide lookup in rebuildIcon, so queryHeader needs at least five elements. On a
	        // miss the default has already been copied in, and index 3 is then replaced by half
	        // the third value of the three-wide lookup. Example: with openView null, temp becomes
	        // {0,65535,1000}, so queryHeader[3] is 500.
	        if (!this.ViewMemory(addressInstance, queryHeader, this.rebuildIcon, this.unregisterXmlFile))
	        {
	            var temp = new double[3];
	            var result = this.ViewMemory(addressInstance, temp, this.openView, this.copyToolbar);
	            queryHeader[3] = temp[2] / 2;
	        }
	    }

	    /// <summary>
	    /// A record is num = urlHandle.Length ints wide: an inclusive start, an inclusive end, then
	    /// data. currentCategory must be sorted by start with non-overlapping ranges for the search
	    /// to find a match. Ints are widened into the double array. Returns true only on a match;
	    /// otherwise the default record is copied.
	    /// </summary>
	    internal bool ViewMemory(int addressInstance, double[] queryHeader, int[] currentCategory, int[] urlHandle)
	    {
	        var num = urlHandle.Length;
	        var flag = false;
	        if (currentCategory == null)
	        {
	            Array.Copy(urlHandle, queryHeader, num);
	        }
	        else
	        {
	            var num2 = 0;
	            // Index of the last whole record; a trailing partial record is dropped by the
	            // integer division.
	            var num3 = currentCategory.Length / num - 1;
	            while (num2 <= num3)
	            {
	                // The addition binds before the shift, so this is (num2 + num3) / 2 for these
	                // non-negative indices.
	                var num4 = num2 + num3 >> 1;
	                if (addressInstance < currentCategory[num * num4])
	                {
	                    num3 = num4 - 1;
	                }
	                else
	                {
						// Example: for the table {0,10,500, 20,30,600} with width 3, the value 25
						// fails at mid 0 because 25 > 10, so num2 becomes 1. Mid 1 has 20 <= 25 <=
						// 30 and copies {20,30,600}. For the value 15, mid 1 sets num3 to 0 and
						// the loop ends with no match.
						if (addressInstance <= currentCategory[num * num4 + 1])
						{
							Array.Copy(currentCategory, num * num4, queryHeader, 0, num);
							flag = true;
							break;
						}

	                    num2 = num4 + 1;
	                }
	            }
	            if (!flag)
	            {
	                Array.Copy(urlHandle, queryHeader, num);
	            }
	        }
	        return flag;
	    }

	    /// <summary>
	    /// Returns the input unchanged when loadImage holds no editor. loadImage itself must be
	    /// set, or reading ProcessLine throws.
	    /// </summary>
	    internal int DisposeXmlFile(int addressInstance)
	    {
	        if (this.loadImage.ProcessLine != null)
	        {
	            if (this.listSelection != null)
	            {
	                // Both remaps run only when listSelection exists, and the resolver's result
	                // feeds the editor's mapping.
	                addressInstance = this.listSelection.AllocateReference(addressInstance);
	                addressInstance = this.loadImage.ProcessLine.AllocatePlugin(addressInstance);
	            }
	            // The value is then used as an index into toggleXmlFile. A missing table, a
	            // negative value or an index past the end returns the value itself.
	            if (null != this.toggleXmlFile && addressInstance < this.toggleXmlFile.Length && addressInstance >= 0)
	            {
	                return (int)this.toggleXmlFile[addressInstance];
	            }
	            return addressInstance;
	        }
	        return addressInstance;
	    }

	}

}
