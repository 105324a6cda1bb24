/*
 * Supplies glyph outlines from a PathStack-backed font. ActionResolver loads the PathStack in
 * DisposeSelection and forwards encoding, name and code lookups to it. On each CheckAddin call it
 * creates a DeploymentEventArgs, which turns the stored outline bytes for a code into path calls
 * and scales the result by the reciprocal of the stack's TestImage value. DisposeSelection must
 * run before any other member, because pathStack starts null and every forwarding member
 * dereferences it.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Builds one glyph's outline from byte data held in a shared PathStack and keeps no state of
	/// its own beyond that reference.
	/// </summary>
	internal class DeploymentEventArgs
	{
		private	PathStack 				pathStack						= null;
		
		internal DeploymentEventArgs (
			PathStack pathStack)
		{
			this.pathStack 			= pathStack;
		}

		/// <summary>
		/// Always returns a non-null GlyphDefinition. Its DetachQueue gets one entry only when the
		/// code is below 0x0100 and the stack returns non-empty outline data, so a code of 256 or
		/// more, or one with null or empty data, gives an empty definition.
		/// </summary>
		internal GlyphDefinition DetachQueue (
			int												glyphCode,
			ExtensibleGraphicPath	 					 	path)
		{
			byte[] 												outlineData							= null;
			
			GlyphDefinition glyphDef = new GlyphDefinition ();
			
			if (glyphCode < 0x0100) {
				outlineData = this.pathStack.Show (glyphCode);
				
				if (outlineData != null && outlineData.Length > 0)
				{
					// PrintActivity runs before any outline command and ToggleForm after all of
					// them, bracketing this glyph's commands on the path.
					path.PrintActivity ();
					
					this.BuildOutline (outlineData, path);
					
					path.ToggleForm ();
	
					// Scales both axes by 1 / TestImage with no shear or offset. For example, a
					// TestImage of 1000 maps an outline x of 500 to 0.5. DisposeSelection also
					// copies this value into lineSet.
					PdfMatrix matrix					= new PdfMatrix (1.0 / this.pathStack.TestImage, 0.0f, 0.0f, 1.0 / this.pathStack.TestImage, 0.0f, 0.0f);						
					
					path.ProcessLine (matrix);

					// ProcessLine gets the matrix before OpenStream is called, and the OpenStream
					// result is what the definition keeps.
					glyphDef.DetachQueue.Add (path.OpenStream ());
				}
			}
			
			return glyphDef;

		}
		
		/// <summary>
		/// Walks the buffer one command byte at a time, each byte followed by its operands as
		/// big-endian 16-bit values cast to short, so bytes 0xFF 0xFE give -2. Bytes 109 and 108
		/// take one point each (5 bytes in all), 99 takes three points (13 bytes), and 104 takes
		/// none (1 byte).
		/// </summary>
		private void BuildOutline (byte[] data, ExtensibleGraphicPath path)
		{
			double 												x									= 0.0f;
			double 												y									= 0.0f;
			double 												x1									= 0.0f;
			double 												y1									= 0.0f;
			double 												x2									= 0.0f;
			double 												y2									= 0.0f;
			int 												index								= 0;
			
			while (index < data.Length)
			{
				switch (data[index])
				{
					case 109:
					{
						x										= (short) (data[index + 1] * 0x0100 + data[index + 2]);
						y										= (short) (data[index + 3] * 0x0100 + data[index + 4]);
						
						path.EnableMemory (x, y);
						
						index									+= 5;
						
						break;
					}
					case 108:
					{
						x										= (short) (data[index + 1] * 0x0100 + data[index + 2]);
						y										= (short) (data[index + 3] * 0x0100 + data[index + 4]);
						
						path.CloseResource (x, y);
						
						index									+= 5;
						
						break;
					}
					case 99:
					{
						// Operands are read as x,y then x1,y1 then x2,y2 and passed to
						// BuildConnection in that order.
						x										= (short) (data[index + 1] * 0x0100 + data[index + 2]);
						y										= (short) (data[index + 3] * 0x0100 + data[index + 4]);
						x1										= (short) (data[index + 5] * 0x0100 + data[index + 6]);
						y1										= (short) (data[index + 7] * 0x0100 + data[index + 8]);
						x2										= (short) (data[index + 9] * 0x0100 + data[index + 10]);
						y2										= (short) (data[index + 11] * 0x0100 + data[index + 12]);
						
						path.BuildConnection (x, y, x1, y1, x2, y2);
						
						index									+= 13;
						
						break;
					}
					case 104:
					{
						path.PrintServer ();
						
						index++;
						
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// TextFileEditor whose lookups all delegate to a PathStack, which stays null until
	/// DisposeSelection runs.
	/// </summary>
	internal class ActionResolver : TextFileEditor
	{
		private PathStack 											pathStack 												= null;
		
		public ActionResolver () : base ()
		{
		}

internal override OtfEncodingRecordTable[] TestFunction
{
get
{
return this.pathStack.TestFunction;
}
}

internal override string[] ConnectAssistant
{
get
{
return this.pathStack.ConnectAssistant;
}

set
{
this.pathStack.ConnectAssistant				= value;
}
}

/// <summary>
/// Creates a fresh PathStack on every call, so any earlier stack is dropped. One particular name is
/// loaded under a name taken from Assistant.DetachQueue, and every other name is passed through
/// unchanged. Afterwards it sets a 256-entry ConnectAssistant array and copies lineSet and rootFont
/// from the stack.
/// </summary>
internal void DisposeSelection (
string fontName)
{
this.pathStack						= new PathStack ();
if (fontName == Assistant.DetachQueue (44615))
{
this.pathStack.DisposeSelection (Assistant.DetachQueue (44646));
}
else
{
this.pathStack.DisposeSelection (fontName);
}
// 256 entries, the same single-byte code range that DeploymentEventArgs accepts.
this.pathStack.ConnectAssistant					= new string[0x0100];

lineSet			= this.pathStack.TestImage;
rootFont			= this.pathStack.SaveDevice;
}

/// <summary>
/// Always returns null.
/// </summary>
internal IconInfo EnablePlugin ()
{
return null;
}

internal ClientSet UnregisterAspect
		{
			get { return ClientSet.queryHeader; }
		}

internal override int CheckActivator (string glyphName)
{
return this.pathStack.CheckActivator (glyphName);
}

internal override int PublishDrive (int code)
{
return this.pathStack.PublishDrive (code);
}
		
/// <summary>
/// Makes a new builder per glyph. size is not used, and the caller's path is the one the outline is
/// written into.
/// </summary>
protected override GlyphDefinition CheckAddin (int							glyphCode, double										size, ExtensibleGraphicPath			path)
{
DeploymentEventArgs builder		= new DeploymentEventArgs (this.pathStack);
return builder.DetachQueue (glyphCode, path);
}
		
	}
}
