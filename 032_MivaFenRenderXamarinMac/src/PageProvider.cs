/*
 * Holds the state for one page: a TextFileEditor, several flags, and arrays of doubles, bounding
 * boxes and ints, each behind a plain get/set property. AllocateReference is the factory that
 * loads the editor and sets one flag. AllocateResource hands back a transformed copy of the stored
 * double array.
 */
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class PageProvider
	{
	    /// <summary>
	    /// Stays null when loading in AllocateReference fails; ReferenceContext.DisposeXmlFile
	    /// tests it to decide whether to remap values.
	    /// </summary>
	    private TextFileEditor addressInstance;

	    private bool queryHeader;

	    private bool currentCategory;

	    private bool urlHandle;

	    private double[] lockHeader;

	    private bool parentManager;

	    private BoundingBox[] logHandle;

	    private int[] activeUrl;

	    public PageProvider()
	    {
	    }

	    internal TextFileEditor ProcessLine
	    {
	        get
	        {
	            return this.addressInstance;
	        }
	        set
	        {
	            this.addressInstance = value;
	        }
	    }

	    internal bool BuildActivity
	    {
	        get
	        {
	            return this.queryHeader;
	        }
	        set
	        {
	            this.queryHeader = value;
	        }
	    }

	    internal bool DisconnectCommand
	    {
	        get
	        {
	            return this.currentCategory;
	        }
	        set
	        {
	            this.currentCategory = value;
	        }
	    }

	    internal bool DisconnectPlugin
	    {
	        get
	        {
	            return this.urlHandle;
	        }
	        set
	        {
	            this.urlHandle = value;
	        }
	    }

	    internal double[] ListDatabase
	    {
	        get
	        {
	            return this.lockHeader;
	        }
	        set
	        {
	            this.lockHeader = value;
	        }
	    }

	    internal bool PrintActivity
	    {
	        get
	        {
	            return this.parentManager;
	        }
	        set
	        {
	            this.parentManager = value;
	        }
	    }

	    internal BoundingBox[] TestStub
	    {
	        get
	        {
	            return this.logHandle;
	        }
	        set
	        {
	            this.logHandle = value;
	        }
	    }

	    internal int[] ToggleForm
	    {
	        get
	        {
	            return this.activeUrl;
	        }
	        set
	        {
	            this.activeUrl = value;
	        }
	    }

	    /// <summary>
	    /// Clones lockHeader (exposed as ListDatabase) before calling TransformPoints on it, so the
	    /// caller gets the clone and the stored array is not passed in. The incoming third argument
	    /// is overwritten without being read. ListDatabase must be set first, because calling Clone
	    /// on a null array throws.
	    /// </summary>
	    internal double[] AllocateResource(int addressInstance, PdfMatrix queryHeader, double[] currentCategory)
	    {
	        currentCategory = (double[])this.lockHeader.Clone();
	        queryHeader.TransformPoints(currentCategory);
	        return currentCategory;
	    }

		internal static PageProvider AllocateReference(Stream addressInstance, string queryHeader, string currentCategory,
		                                               int urlHandle, bool lockHeader, bool parentManager, bool logHandle)
	    {
	        PageProvider pageProvider = new PageProvider();
	        // Any exception from TestConfig is swallowed and ProcessLine stays null, so a failed
	        // load still yields a usable PageProvider.
	        try
	        {
	            pageProvider.ProcessLine = TextFileEditor.TestConfig(addressInstance, queryHeader, currentCategory, urlHandle, parentManager, logHandle);
	        }
	        catch
	        {
	        }
	        // Set whether or not the editor loaded.
	        pageProvider.PrintActivity = lockHeader;
	        return pageProvider;
	    }
	}
}
