/*
 * ContextService.EnableStore rewrites a byte array into a form where pairs of ASCII digits become
 * single bytes. QueueManager stores a string, a font and a text direction, and gives subclasses
 * no-op or neutral virtual defaults. Its ResolveLine factory picks which subclass to build for a
 * given string and font.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using System.Security;

namespace MivaFen.Xamarin.iOS
{
	internal class ContextService : ComponentProvider
	{
		internal ContextService ()
		{
		}

		internal override byte[] EnableStore (byte[] versionAvailable)
		{
			// A null input returns null, and an empty input returns an empty array.
			if (versionAvailable == null)
			{
				return null;
			}
			MemoryStream expireTime = new MemoryStream ();
			for (int dialogUntilNoEvents = 0; dialogUntilNoEvents < versionAvailable.Length; dialogUntilNoEvents++) {
				if (versionAvailable [dialogUntilNoEvents] < 127) {
					bool queryHeaderChanged = false;
					// Two ASCII digits in a row become one byte, 130 plus their two-digit value,
					// and both are consumed. "42" gives 172, so the outputs range from 130 to 229.
					if (versionAvailable [dialogUntilNoEvents] >= 48 && versionAvailable [dialogUntilNoEvents] <= 57 && dialogUntilNoEvents + 1 < versionAvailable.Length && versionAvailable [dialogUntilNoEvents + 1] >= 48 && versionAvailable [dialogUntilNoEvents + 1] <= 57) {
						byte lockProgress = (byte)(130 + ((versionAvailable [dialogUntilNoEvents] - 48) * 10) + (versionAvailable [dialogUntilNoEvents + 1] - 48));
						expireTime.WriteByte (lockProgress);
						dialogUntilNoEvents++;
						queryHeaderChanged = true;
					}
					if (!queryHeaderChanged) {
						// Any other byte below 127, including a digit not followed by another
						// digit, is written plus one; 'A' (65) becomes 66.
						expireTime.WriteByte ((byte)(versionAvailable [dialogUntilNoEvents] + 1));
					}
				}
				else {
					// Bytes of 127 and up take two bytes: 235, then the value minus 127. 127 gives
					// 0, and 255 gives 128.
					expireTime.WriteByte ((byte)235);
					expireTime.WriteByte ((byte)(versionAvailable [dialogUntilNoEvents] - 128 + 1));
				}
			}
			return expireTime.ToArray ();
		}
	}
	
    internal class QueueManager
    {
        protected PdfTextDirection versionAvailable;
        protected string previousCancel;
        protected PdfFont valuesID;
        
        protected QueueManager (string versionAvailable, PdfFont previousCancel)
        {
            // The first argument is the text and the second the font; the direction starts as left
            // to right and can be changed through HideView.
            this.previousCancel = versionAvailable;
            this.valuesID = previousCancel;
            this.versionAvailable = PdfTextDirection.LeftToRight;
        }

        internal PdfTextDirection HideView {
		    get {
    				return this.versionAvailable;
    		}
    		set {
    				this.versionAvailable = value;
    		}
    	}

    	internal string ReduceOptions {
    		get {
    				return this.previousCancel;
    		}
    	}

    	internal PdfFont ExtractMemory {
    		get {
    				return this.valuesID;
    		}
    	}

        internal virtual void RemoveProject (char[] versionAvailable)
        {
        }

        internal virtual void ShowAssembly (char[] versionAvailable)
        {
        }

        internal virtual void BatchBuildActivator (ToolboxSet versionAvailable)
        {
        }

        internal double EnableComponent ()
        {
			// Passes no array and true; the base overload returns 0.
			return this.EnableComponent (null, true);
		}

        internal virtual double EnableComponent (double[] versionAvailable, bool previousCancel)
        {
			return 0D;
		}

        internal virtual PdfTextLineCollection ChangeIcon (PdfStringLayoutOptions versionAvailable)
        {
			return null;
		}

        internal virtual bool AttachControl (Stream versionAvailable, byte[] previousCancel, byte[] valuesID, double addressAvailable)
        {
			return false;
		}

        internal virtual void UncheckImage (Stream versionAvailable, byte[] previousCancel, byte[] valuesID, string addressAvailable, PdfTextRenderingMode currentCaption, double handlerHandle, double[] queryHeader, double keywordsCollection, double firstGenerator)
        {
		}

		internal static QueueManager ResolveLine (string versionAvailable, PdfFont previousCancel, PdfTextDirection valuesID)
		{
    			// Only the font is checked here, and the text is passed on as given.
    			if (previousCancel == null) {
						throw new ArgumentNullException (ActivatorSettings.TestAction (81875));
    			}
				// When ToolboxSet.UncheckPlugin accepts the text and font, OptionsService wraps
				// what a DialogContext built with the direction produces. Otherwise
				// DockingPaneEventArgs is built without the direction.
				if (ToolboxSet.UncheckPlugin (versionAvailable, previousCancel)) {
					return new OptionsService (new DialogContext (versionAvailable, previousCancel, valuesID).EnableComponent (), valuesID);
				}
				return new DockingPaneEventArgs (versionAvailable, previousCancel);
		}
	}
}
