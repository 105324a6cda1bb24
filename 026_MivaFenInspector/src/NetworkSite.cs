/*
 * Decodes one frame of a palette-indexed image whose pixel data is a dictionary-coded bit stream,
 * stored as length-prefixed blocks, and describes the frame as a WindowType. AttachNetwork reads
 * the frame header, an optional local palette that replaces the constructor's one, the initial
 * code-width byte and the data blocks, which go into rootUri. ReduceDialog must come after it: it
 * calls JoinEmulator, which expands the codes into one byte per pixel and reorders rows when the
 * header flag asks for it. ReduceDialog then pairs the result with the palette as the image's
 * color space.
 */
using System.IO;


namespace MivaFen.Inspector {
   
   
   
   
internal class NetworkSite 
{
	private int lineAvailable;

	
	
	
	
	private int managerInitialized;

	/// <summary>
	/// Row width in pixels; exposed by ExitAssistant and used by JoinEmulator as the row length
	/// when moving rows.
	/// </summary>
	private int activeMessage;
	/// <summary>
	/// Row count; exposed by EditSymbol and used with the width to size the pixel output.
	/// </summary>
	private int lastPropStore;
	private int childVariable;
	/// <summary>
	/// Palette bytes. They start as the constructor's array and are replaced when the frame carries
	/// its own palette.
	/// </summary>
	private byte [] messageCollection;
	/// <summary>
	/// Taken from the header flags; when set, JoinEmulator reorders the decoded rows.
	/// </summary>
	private bool activeManager;
	/// <summary>
	/// Code-width byte read after the palette; JoinEmulator derives the clear code and the starting
	/// code width from it.
	/// </summary>
	private int addressAvailable;
	/// <summary>
	/// Taken from the constructor's second argument; when it passes the comparison in ReduceDialog,
	/// a keyed list holding this value is added to the image.
	/// </summary>
	private int lockMap;
	/// <summary>
	/// Concatenated data-block bytes; AttachNetwork rewinds it so JoinEmulator can read from the
	/// start.
	/// </summary>
	private DirectoryContext rootUri;
	
	/// <summary>
	/// activeMessage becomes the default palette, used unless AttachNetwork reads a local one.
	/// </summary>
	internal NetworkSite( int lineAvailable, int managerInitialized, byte[] activeMessage )
	{
		childVariable = lineAvailable;
		lockMap = managerInitialized;
		messageCollection = activeMessage;
		rootUri = new DirectoryContext();
	}
	
	
	
	
	
	
	internal int ExitAssistant
	{
		get
		{
			return this.activeMessage;
		}
	}
	
	
	
	
	
	
	internal int EditSymbol
	{
		get
		{
			return this.lastPropStore;
		}
	}
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// Reads four header values and a flags byte through PartitionTree, then the optional palette,
	/// the code-width byte and the data blocks. Each early return gives a SaveLine value tested for
	/// non-zero. The final return is reached only after every block has been copied and rootUri
	/// rewound.
	/// </summary>
	internal bool AttachNetwork( Stream lineAvailable )
	{
		PartitionTree reader = new PartitionTree( lineAvailable );
		this.lineAvailable = reader.RebuildAddin();
		this.managerInitialized = reader.RebuildAddin();
		this.activeMessage = reader.RebuildAddin();
		this.lastPropStore = reader.RebuildAddin();
		byte flags = (byte)reader.ToggleDatabase();
		// The flags drive three things: whether a local palette follows, its entry count (a
		// SaveLine value shifted by the masked size bits), and the row-reorder flag.
		bool hasLocalTable = ( ( flags & PaneManagerContextEditor.SaveLine(1235220) ) == PaneManagerContextEditor.SaveLine(1235224) );
		int tableSize = PaneManagerContextEditor.SaveLine(1235228) << ( ( flags & PaneManagerContextEditor.SaveLine(1235232) ) + PaneManagerContextEditor.SaveLine(1235236) & PaneManagerContextEditor.SaveLine(1235240) );
		if( hasLocalTable )
			messageCollection = new byte[ PaneManagerContextEditor.SaveLine(1235244) * tableSize ];
		activeManager = ( flags & PaneManagerContextEditor.SaveLine(1235248) ) == PaneManagerContextEditor.SaveLine(1235252);
		if( hasLocalTable )
		{
			// A short palette read ends parsing before the code-width byte and data blocks are
			// read.
			int bytesRead = lineAvailable.Read( messageCollection, PaneManagerContextEditor.SaveLine(1235256), messageCollection.Length );
			if( ( bytesRead == messageCollection.Length ? 1 : 0 ) == PaneManagerContextEditor.SaveLine(1235260) )
				return PaneManagerContextEditor.SaveLine(1235264) != 0;
		}
		// The code-width byte comes straight from ReadByte; a value equal to the SaveLine value
		// ends parsing here.
		addressAvailable = lineAvailable.ReadByte();
		if( addressAvailable == PaneManagerContextEditor.SaveLine(1235268) )
			return PaneManagerContextEditor.SaveLine(1235272) != 0;
		// Data arrives as blocks, each preceded by a one-byte length. block is reused for every
		// block, so its SaveLine size must cover the largest length ReadByte can return, 255.
		int blockRead = PaneManagerContextEditor.SaveLine(1235276);
		int blockSize = lineAvailable.ReadByte();
		byte[] block = new byte[ PaneManagerContextEditor.SaveLine(1235280) ];
		while( blockSize > PaneManagerContextEditor.SaveLine(1235296) )
		{
			// A block shorter than its declared length ends parsing, so rootUri keeps only the
			// complete blocks read before it.
			blockRead = lineAvailable.Read( block, PaneManagerContextEditor.SaveLine(1235284), blockSize );
			if( blockRead == blockSize )
				rootUri.Write( block, PaneManagerContextEditor.SaveLine(1235288), blockSize );
			else
				return PaneManagerContextEditor.SaveLine(1235292) != 0;
			blockSize = lineAvailable.ReadByte();
		}
		rootUri.Position = (long)PaneManagerContextEditor.SaveLine(1235300);
		return PaneManagerContextEditor.SaveLine(1235304) != 0;
	}
	
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// Runs JoinEmulator on every call, so AttachNetwork must already have filled rootUri, the
	/// dimensions and the code width. The palette in messageCollection must not be null by then.
	/// </summary>
	internal WindowType ReduceDialog( bool lineAvailable )
	{
		WindowType image = new WindowType();
		image[ SelectionLoader.queryHandle ] = SelectionLoader.activeOutput;
		image[ SelectionLoader.messageID ] = SelectionLoader.fontMap;
		// Stores the dimensions under the same keys DockingPaneInvoker uses for its own.
		image[ SelectionLoader.lockList ] = new Component( this.ExitAssistant );
		image[ SelectionLoader.handlerDisposed ] = new Component( this.EditSymbol );
		image[ SelectionLoader.pathInstance ] = new Component( PaneManagerContextEditor.AttachDrive( 1235308 ) );
		image.RemoveImage = StubService.DisposeMethod( this.JoinEmulator() );
		// When lockMap passes the SaveLine comparison, a two-element list holding lockMap twice is
		// stored under keywordsID.
		if( ( lockMap == PaneManagerContextEditor.SaveLine(1235316) ? 1 : 0 ) == PaneManagerContextEditor.SaveLine(1235320) )
		{
			SolutionList mask = new SolutionList();
			mask.ExtractOutline( new Component( lockMap ) );
			mask.ExtractOutline( new Component( lockMap ) );
			image[ SelectionLoader.keywordsID ] = mask;
		}
		WindowType lookup = new WindowType();
		lookup[ SelectionLoader.queryHandle ] = SelectionLoader.activeOutput;
		// The palette array is wrapped directly; a MemoryStream built on a byte array uses that
		// array rather than a copy.
		lookup.RemoveImage = StubService.DisposeMethod( new MemoryStream( messageCollection ) );
		SolutionList colorSpace = new SolutionList();
		colorSpace.ExtractOutline( SelectionLoader.nodeMap );
		colorSpace.ExtractOutline( SelectionLoader.categoryPosition );
		// The count element is the palette's byte length divided by a per-entry size, minus a
		// SaveLine value.
		colorSpace.ExtractOutline( new Component( messageCollection.Length / PaneManagerContextEditor.SaveLine(1235324) - PaneManagerContextEditor.SaveLine(1235328) ) );
		colorSpace.ExtractOutline( lookup );
		image[ SelectionLoader.firstMessage ] = colorSpace;
		return image;
	}
	
	
	
	
	
	
	
	/// <summary>
	/// Expands the codes in rootUri into at most width times height bytes, one per pixel. It uses a
	/// table of prefix and suffix chains that grows as codes arrive. Output stops early at end of
	/// data, at the end code or when the table is full, and target is then shorter than the pixel
	/// count.
	/// </summary>
	private TeltanexManager JoinEmulator()
	{
		EditorHelper target = new EditorHelper( activeMessage * lastPropStore );
		
		int pixelCount = activeMessage * lastPropStore;
		
		// The code width starts a SaveLine step above the code-width byte, and the clear code is a
		// SaveLine value shifted by that byte. The end code and the first free table entry lie
		// just above the clear code.
		int codeSize = addressAvailable + PaneManagerContextEditor.SaveLine(1235332);
		int clearCode = PaneManagerContextEditor.SaveLine(1235336) << ( addressAvailable & PaneManagerContextEditor.SaveLine(1235340) );
		
		int endCode = clearCode + PaneManagerContextEditor.SaveLine(1235344);
		int available = endCode + PaneManagerContextEditor.SaveLine(1235348);
		int code = PaneManagerContextEditor.SaveLine(1235352);
		int oldCode = PaneManagerContextEditor.SaveLine(1235356);
		
		// Mask that selects exactly codeSize low bits from the bit buffer; it is recomputed
		// whenever codeSize changes.
		int codeMask = ( PaneManagerContextEditor.SaveLine(1235360) << ( codeSize & PaneManagerContextEditor.SaveLine(1235364) ) ) - PaneManagerContextEditor.SaveLine(1235368);
		
		int bits = PaneManagerContextEditor.SaveLine(1235372);
		int[] prefix = new int[ PaneManagerContextEditor.SaveLine(1235376) ];
		int[] suffix = new int[ PaneManagerContextEditor.SaveLine(1235380) ];
		
		int[] pixelStack = new int[ PaneManagerContextEditor.SaveLine(1235384) ];
		
		int top = PaneManagerContextEditor.SaveLine(1235388);
		int pixelIndex = PaneManagerContextEditor.SaveLine(1235392);
		int datum = PaneManagerContextEditor.SaveLine(1235396);
		int first = PaneManagerContextEditor.SaveLine(1235400);
		int inCode = PaneManagerContextEditor.SaveLine(1235404);
		
		code = PaneManagerContextEditor.SaveLine(1235408);
		// Seeds every code below the clear code as a single-byte entry whose suffix is the code
		// itself.
		while( code < clearCode )
		{
			prefix[ code ] = PaneManagerContextEditor.SaveLine(1235412);
			suffix[ code ] = (byte)code;
			code += PaneManagerContextEditor.SaveLine(1235416);
		}
		
		
		while( pixelIndex < pixelCount )
		{
			// A new code is fetched only when the pending-output stack is empty; otherwise the
			// loop just pops one byte.
			if( top == PaneManagerContextEditor.SaveLine(1235420) )
			{
				if( bits < codeSize )
				{
					// Bits are gathered low bits first: each new byte is shifted above the bits
					// already held, and the loop repeats until a whole code is available.
					int nextByte = rootUri.ReadByte();
					if( nextByte < 0 )
						break;
					datum += nextByte << ( bits & PaneManagerContextEditor.SaveLine(1235424) );
					bits += PaneManagerContextEditor.SaveLine(1235428);
					continue;
				}
				code = datum & codeMask;
				datum >>= codeSize & PaneManagerContextEditor.SaveLine(1235432);
				bits -= codeSize;
				// The end code stops decoding; for a code above the next free entry, the SaveLine
				// value in the first arm decides.
				if( ( code > available ? PaneManagerContextEditor.SaveLine(1235436) : ( code == endCode ? 1 : 0 ) ) != 0 )
					break;
				
				// The clear code resets the width, the mask and the next free entry, and forgets
				// the previous code, so the next code is emitted directly.
				if( code == clearCode )
				{
					codeSize = addressAvailable + PaneManagerContextEditor.SaveLine(1235440);
					codeMask = ( PaneManagerContextEditor.SaveLine(1235444) << ( codeSize & PaneManagerContextEditor.SaveLine(1235448) ) ) - PaneManagerContextEditor.SaveLine(1235452);
					available = clearCode + PaneManagerContextEditor.SaveLine(1235456);
					oldCode = PaneManagerContextEditor.SaveLine(1235460);
					continue;
				}
				// The first code after a reset has no predecessor to extend: its single byte is
				// pushed and it becomes both oldCode and first.
				if( oldCode == PaneManagerContextEditor.SaveLine(1235464) )
				{
					pixelStack[ top ] = suffix[ code ];
					top += PaneManagerContextEditor.SaveLine(1235468);
					oldCode = code;
					first = code;
					continue;
				}
				
				inCode = code;
				// A code equal to the next free entry is not in the table yet. Its expansion is
				// the previous code's expansion followed by that expansion's first byte, so first
				// is pushed and the walk starts from oldCode.
				if( code == available )
				{
					pixelStack[ top ] = (byte)first;
					top += PaneManagerContextEditor.SaveLine(1235472);
					code = oldCode;
				}
				// Walks the prefix chain pushing suffixes, so the bytes land on the stack in
				// reverse and pop out in forward order.
				while( code > clearCode )
				{
					pixelStack[ top ] = suffix[ code ];
					top += PaneManagerContextEditor.SaveLine(1235476);
					code = prefix[ code ];
				}
				
				first = suffix[ code ];
				// Stops once the next free entry passes the SaveLine limit, before prefix and
				// suffix are written at that index.
				if( available > PaneManagerContextEditor.SaveLine(1235480) )
					break;
				pixelStack[ top ] = suffix[ code ];
				top += PaneManagerContextEditor.SaveLine(1235484);
				
				// The new entry is the previous code's expansion extended by the first byte of the
				// current expansion.
				prefix[ available ] = oldCode;
				
				suffix[ available ] = first;
				
				available += PaneManagerContextEditor.SaveLine(1235488);
				
				// Widens the code by a SaveLine step when the free entries reach the current
				// mask's range, subject to the SaveLine upper limit.
				if( ( available != codeMask + PaneManagerContextEditor.SaveLine(1235492) ? PaneManagerContextEditor.SaveLine(1235500) : ( available < PaneManagerContextEditor.SaveLine(1235496) ? 1 : 0 ) ) != 0 )
				{
					codeSize += PaneManagerContextEditor.SaveLine(1235504);
					codeMask = ( PaneManagerContextEditor.SaveLine(1235508) << ( codeSize & PaneManagerContextEditor.SaveLine(1235512) ) ) - PaneManagerContextEditor.SaveLine(1235516);
				}
				
				oldCode = inCode;
			}
			// Emits one byte from the stack per outer iteration, so pixelIndex counts exactly the
			// bytes written.
			top -= PaneManagerContextEditor.SaveLine(1235520);
			target.WriteByte( (byte)pixelStack[ top ] );
			pixelIndex += 1;
		}
		if( activeManager )
		{
			byte[] pixels = target.ResolveNetwork;
			byte[] ordered = new byte[ pixelCount ];
			int[] passTable = new int[ PaneManagerContextEditor.SaveLine(1235524) ];
			// passTable is filled by PaneManagerContextEditor.ToggleDatabase. Each pass reads a
			// starting row at one index and a row step at the index after it.
			PaneManagerContextEditor.ToggleDatabase( passTable, 1235528 );
			int[] passes = passTable;
			int rowsInPass = PaneManagerContextEditor.SaveLine(1235561);
			// sourceRow is never reset between passes, so the decoded rows are consumed in order:
			// the first pass takes the first group of rows and later passes take the following
			// ones.
			int sourceRow = PaneManagerContextEditor.SaveLine(1235565);
			for( int pass = PaneManagerContextEditor.SaveLine(1235569); pass < PaneManagerContextEditor.SaveLine(1235625); pass += PaneManagerContextEditor.SaveLine(1235621) )
			{
				// Number of target rows in this pass, computed from the rows between the pass
				// start and the height, divided by the step.
				rowsInPass = ( lastPropStore - passes[ PaneManagerContextEditor.SaveLine(1235573) * pass ] + passes[ PaneManagerContextEditor.SaveLine(1235577) * pass + PaneManagerContextEditor.SaveLine(1235581) ] - PaneManagerContextEditor.SaveLine(1235585) ) / passes[ PaneManagerContextEditor.SaveLine(1235589) * pass + PaneManagerContextEditor.SaveLine(1235593) ];
				pixelIndex = PaneManagerContextEditor.SaveLine(1235597);
				while( pixelIndex < rowsInPass )
				{
					// Copies one decoded row of activeMessage bytes to target row start plus step
					// times the in-pass index.
					System.Buffer.BlockCopy( pixels, sourceRow * activeMessage, ordered, ( passes[ PaneManagerContextEditor.SaveLine(1235601) * pass ] + passes[ PaneManagerContextEditor.SaveLine(1235605) * pass + PaneManagerContextEditor.SaveLine(1235609) ] * pixelIndex ) * activeMessage, activeMessage );
					sourceRow += PaneManagerContextEditor.SaveLine(1235613);
					pixelIndex += PaneManagerContextEditor.SaveLine(1235617);
				}
			}
			// The reordered rows are copied back over the array obtained from ResolveNetwork.
			System.Buffer.BlockCopy( ordered, PaneManagerContextEditor.SaveLine(1235629), pixels, PaneManagerContextEditor.SaveLine(1235633), pixelCount );
		}
		// Rewinds the output so the caller of ReduceDialog reads the pixels from the start.
		target.Position = (long)PaneManagerContextEditor.SaveLine(1235637);
		return target;
	}
}
}
