/*
 * Reads a bitmap-style raster from a stream and turns it into a WindowType image description.
 * ToggleDatabase parses the header and checks the dimensions. It then builds a row order, reads an
 * optional palette, and copies or converts every row into messageCollection; one pixel depth also
 * fills a separate byte plane in childVariable. EditConfig must run after ToggleDatabase: it reads
 * the fields that call left behind, rewinds messageCollection and wraps it, and adds a nested mask
 * image when the extra plane exists. RemoveProcess is a static check on leading header bytes and
 * needs no instance.
 */
using System;
using System.IO;


namespace MivaFen.Inspector {
   
   
   
   
internal class DockingPaneInvoker 
{
	/// <summary>
	/// Pixels per row as read from the header. It is the byte count per row in the one-byte branch
	/// and the multiplier for row and pixel sizes in the multi-byte branches.
	/// </summary>
	private int lineAvailable;
	
	
	
	
	/// <summary>
	/// Row count from the header. When the header stores it negative, ToggleDatabase makes it
	/// positive, so EditConfig always sees a positive value.
	/// </summary>
	private int managerInitialized;

	/// <summary>
	/// Pixel depth from the header; it selects the palette read, the row conversion branch and the
	/// color space chosen in EditConfig.
	/// </summary>
	private int activeMessage;
	/// <summary>
	/// Palette bytes, a fixed number per entry; assigned only for the depths that pass the palette
	/// test in ToggleDatabase.
	/// </summary>
	private byte [] lastPropStore;
	/// <summary>
	/// Separate plane built from one byte of each pixel. Only one branch of ToggleDatabase assigns
	/// it, and EditConfig adds the mask image only when it is non-null.
	/// </summary>
	private DirectoryContext childVariable;
	/// <summary>
	/// Receives the rows in output order; EditConfig rewinds it before wrapping it.
	/// </summary>
	private DirectoryContext messageCollection;
	
	/// <summary>
	/// messageCollection is created only here and never cleared, so a second ToggleDatabase call on
	/// the same instance appends to the earlier rows; use one instance per stream.
	/// </summary>
	internal DockingPaneInvoker()
	{
		messageCollection = new DirectoryContext();
	}
	
	
	
	
	
	
	
	/// <summary>
	/// Parses the whole stream in one pass and fills every field. PageType is thrown for a rejected
	/// signature or impossible dimensions, and a depth matching no branch leaves messageCollection
	/// without pixel data. The stream must support Seek, because the pixel data and each row are
	/// reached by seeking. The parameter shadows the field of the same name, which is why the field
	/// is written as this.lineAvailable.
	/// </summary>
	internal void ToggleDatabase( Stream lineAvailable )
	{
		BinaryReader reader = new BinaryReader( lineAvailable );
		int signature = reader.ReadInt16();
		// The stream is rejected with PageType according to how the leading 16-bit signature
		// compares with the SaveLine value.
		if( ( signature == PaneManagerContextEditor.SaveLine(1235641) ? 1 : 0 ) == PaneManagerContextEditor.SaveLine(1235645) )
			throw new PageType( IconConverterContextEditor.NavigateXmlFile(0xC900) );
		
		byte[] fileHeader = reader.ReadBytes( PaneManagerContextEditor.SaveLine(1235649) );
		// Position of the first row's bytes; every row seek below adds a row offset to it.
		int dataOffset = reader.ReadInt32();
		int headerSize = reader.ReadInt32();
		this.lineAvailable = reader.ReadInt32();
		managerInitialized = reader.ReadInt32();
		// Bounds the dimensions by the stream length before anything is allocated. For a
		// 1,000-byte stream, the width may be at most 8,000 and the height magnitude at most
		// 1,000. int.MinValue is excluded because Math.Abs throws OverflowException on it.
		if( this.lineAvailable < 0 || managerInitialized == int.MinValue ||
				this.lineAvailable > lineAvailable.Length * 8L ||
				Math.Abs( managerInitialized ) > lineAvailable.Length )
			throw new PageType( "Invalid bitmap dimensions." );
		// Maps each output position to the index of the stored row that is read for it.
		int[] rowOrder = new int [ Math.Abs( managerInitialized ) ];
		// A negative height means the stored rows are already in output order: the map is the
		// identity, and the field is negated so it holds the positive count.
		if( managerInitialized < PaneManagerContextEditor.SaveLine(1235653) )
		{
			managerInitialized = -managerInitialized;
			for( int row = PaneManagerContextEditor.SaveLine(1235657); row < managerInitialized; row += PaneManagerContextEditor.SaveLine(1235661) )
				rowOrder[ row ] = row;
		}
		else
			for( int i = PaneManagerContextEditor.SaveLine(1235665); i < managerInitialized; i += PaneManagerContextEditor.SaveLine(1235673) )
				rowOrder[ i ] = managerInitialized - i - PaneManagerContextEditor.SaveLine(1235669);
		int planes = reader.ReadInt16();
		activeMessage = reader.ReadInt16();
		byte[] infoHeader = reader.ReadBytes( PaneManagerContextEditor.SaveLine(1235677) );
		// A palette is read only for the depths this test accepts. Its entry count is the
		// AttachDrive value raised to the depth, so it grows exponentially with the depth.
		if( ( ( activeMessage == PaneManagerContextEditor.SaveLine(1235681) || activeMessage == PaneManagerContextEditor.SaveLine(1235685) ) ? PaneManagerContextEditor.SaveLine(1235693) : ( activeMessage == PaneManagerContextEditor.SaveLine(1235689) ? 1 : 0 ) ) != 0 )
		{
			int paletteSize = ( int )Math.Pow( PaneManagerContextEditor.AttachDrive(1235697) , activeMessage );
			lastPropStore = new byte [ PaneManagerContextEditor.SaveLine(1235705) * paletteSize ];
			// Each entry takes four stream bytes and the fourth is discarded. The third byte read
			// lands at the entry's base slot and the first two go to SaveLine offsets, so the
			// channel order in lastPropStore differs from the stream order.
			for( int entry = PaneManagerContextEditor.SaveLine(1235709); entry < paletteSize; entry += PaneManagerContextEditor.SaveLine(1235733) )
			{
				lastPropStore[ PaneManagerContextEditor.SaveLine(1235713) * entry + PaneManagerContextEditor.SaveLine(1235717) ] = reader.ReadByte();
				lastPropStore[ PaneManagerContextEditor.SaveLine(1235721) * entry + PaneManagerContextEditor.SaveLine(1235725) ] = reader.ReadByte();
				lastPropStore[ PaneManagerContextEditor.SaveLine(1235729) * entry ] = reader.ReadByte();
				reader.ReadByte();
			}
		}
		// Moves to the pixel data at dataOffset, using the seek origin given by SaveLine; header
		// bytes not read above are passed over.
		lineAvailable.Seek( dataOffset, (SeekOrigin)PaneManagerContextEditor.SaveLine(1235737) );
		int bitsPerPixel = activeMessage;
		int rowSize;
		byte[] rowBuffer;
		byte[] pixels;
		// In this branch rowSize is the packed byte count, rounded up by the padding rule, while
		// byteCount keeps the unpadded count. Only meaningful bytes reach messageCollection, and
		// they are passed on without unpacking.
		if( bitsPerPixel == PaneManagerContextEditor.SaveLine(1235745) )
		{
			rowSize = ( this.lineAvailable + PaneManagerContextEditor.SaveLine(1236121) ) / PaneManagerContextEditor.SaveLine(1236125);
			int byteCount = rowSize;
			// When the remainder exceeds the threshold, rowSize is rounded up to the next multiple
			// of the SaveLine modulus. The same rule recurs in every padded branch and affects
			// only where each row is sought.
			if( (uint)( rowSize % PaneManagerContextEditor.SaveLine(1236129) ) > (uint)PaneManagerContextEditor.SaveLine(1236133) )
				rowSize += ( PaneManagerContextEditor.SaveLine(1236137) - rowSize % PaneManagerContextEditor.SaveLine(1236141) );
			rowBuffer = new byte[ rowSize ];
			// Rows are fetched in rowOrder sequence, each by seeking to dataOffset plus its stored
			// index times the padded size, so the output order comes only from rowOrder.
			for( int i = PaneManagerContextEditor.SaveLine(1236145); i < rowOrder.Length; i += PaneManagerContextEditor.SaveLine(1236161) )
			{
				int row = rowOrder[ i ];
				lineAvailable.Seek( dataOffset + row * rowSize, (SeekOrigin)PaneManagerContextEditor.SaveLine(1236149) );
				lineAvailable.Read( rowBuffer, PaneManagerContextEditor.SaveLine(1236153), rowSize );
				messageCollection.Write( rowBuffer, PaneManagerContextEditor.SaveLine(1236157), byteCount );
			}
		}
		else if( bitsPerPixel == PaneManagerContextEditor.SaveLine(1235749) )
		{
			// Same structure as the branch above with a different packing divisor; byteCount is
			// computed separately so the padding added to rowSize is never written.
			rowSize = ( this.lineAvailable + PaneManagerContextEditor.SaveLine(1236069) ) / PaneManagerContextEditor.SaveLine(1236073);
			if( (uint)( rowSize % PaneManagerContextEditor.SaveLine(1236077) ) > (uint)PaneManagerContextEditor.SaveLine(1236081) )
				rowSize += ( PaneManagerContextEditor.SaveLine(1236085) - rowSize % PaneManagerContextEditor.SaveLine(1236089) );
			rowBuffer = new byte[ rowSize ];
			int byteCount = ( this.lineAvailable + PaneManagerContextEditor.SaveLine(1236093) ) / PaneManagerContextEditor.SaveLine(1236097);
			for( int i = PaneManagerContextEditor.SaveLine(1236101); i < rowOrder.Length; i += PaneManagerContextEditor.SaveLine(1236117) )
			{
				int row = rowOrder[ i ];
				lineAvailable.Seek( dataOffset + row * rowSize, (SeekOrigin)PaneManagerContextEditor.SaveLine(1236105) );
				lineAvailable.Read( rowBuffer, PaneManagerContextEditor.SaveLine(1236109), rowSize );
				messageCollection.Write( rowBuffer, PaneManagerContextEditor.SaveLine(1236113), byteCount );
			}
		}
		else if( bitsPerPixel == PaneManagerContextEditor.SaveLine(1235753) )
		{
			// One byte per pixel: the width itself is the unpadded row length, and the padded
			// rowSize is used only for seeking and reading.
			rowSize = this.lineAvailable;
			if( (uint)( rowSize % PaneManagerContextEditor.SaveLine(1236033) ) > (uint)PaneManagerContextEditor.SaveLine(1236037) )
				rowSize += ( PaneManagerContextEditor.SaveLine(1236041) - rowSize % PaneManagerContextEditor.SaveLine(1236045) );
			rowBuffer = new byte[ rowSize ];
			for( int i = PaneManagerContextEditor.SaveLine(1236049); i < rowOrder.Length; i += PaneManagerContextEditor.SaveLine(1236065) )
			{
				int row = rowOrder[ i ];
				lineAvailable.Seek( dataOffset + row * rowSize, (SeekOrigin)PaneManagerContextEditor.SaveLine(1236053) );
				lineAvailable.Read( rowBuffer, PaneManagerContextEditor.SaveLine(1236057), rowSize );
				messageCollection.Write( rowBuffer, PaneManagerContextEditor.SaveLine(1236061), this.lineAvailable );
			}
		}
		else if( bitsPerPixel == PaneManagerContextEditor.SaveLine(1235757) )
		{
			// Each pixel is built from two stored bytes and expanded to several output bytes.
			// rowSize is padded for seeking, while pixels holds exactly one converted row and is
			// reused for every row.
			rowSize = PaneManagerContextEditor.SaveLine(1235913) * this.lineAvailable;
			if( (uint)( rowSize % PaneManagerContextEditor.SaveLine(1235917) ) > (uint)PaneManagerContextEditor.SaveLine(1235921) )
				rowSize += ( PaneManagerContextEditor.SaveLine(1235925) - rowSize % PaneManagerContextEditor.SaveLine(1235929) );
			rowBuffer = new byte[ rowSize ];
			pixels = new byte[ PaneManagerContextEditor.SaveLine(1235933) * this.lineAvailable ];
			for( int i = PaneManagerContextEditor.SaveLine(1235937); i < rowOrder.Length; i += PaneManagerContextEditor.SaveLine(1236029) )
			{
				int row = rowOrder[ i ];
				lineAvailable.Seek( dataOffset + row * rowSize, (SeekOrigin)PaneManagerContextEditor.SaveLine(1235941) );
				lineAvailable.Read( rowBuffer, PaneManagerContextEditor.SaveLine(1235945), rowSize );
				int column = PaneManagerContextEditor.SaveLine(1235949);
				while( column < this.lineAvailable )
				{
					int source = PaneManagerContextEditor.SaveLine(1235953) * column;
					int destination = PaneManagerContextEditor.SaveLine(1235957) * column;
					// Combines the pixel's two bytes into one integer, with the second byte
					// weighted by a SaveLine factor; each channel below is masked and shifted out
					// of it.
					int value = rowBuffer[ source ] + rowBuffer[ source + PaneManagerContextEditor.SaveLine(1235961) ] * PaneManagerContextEditor.SaveLine(1235965);
					// Each channel is rescaled by dividing by one ReplaceComponent value and
					// multiplying by another, and the cast to byte truncates the result.
					pixels[ destination ] = ( byte )(
							( ( value & PaneManagerContextEditor.SaveLine(1235969) ) >> PaneManagerContextEditor.SaveLine(1235973) )
							/ PaneManagerContextEditor.ReplaceComponent(1235977)
							* PaneManagerContextEditor.ReplaceComponent(1235981) );
					pixels[ destination + PaneManagerContextEditor.SaveLine(1235985) ] = ( byte )(
							( ( value & PaneManagerContextEditor.SaveLine(1235989) ) >> PaneManagerContextEditor.SaveLine(1235993) )
							/ PaneManagerContextEditor.ReplaceComponent(1235997)
							* PaneManagerContextEditor.ReplaceComponent(1236001) );
					pixels[ destination + PaneManagerContextEditor.SaveLine(1236005) ] = ( byte )(
							( value & PaneManagerContextEditor.SaveLine(1236009) ) / PaneManagerContextEditor.ReplaceComponent(1236013)
							* PaneManagerContextEditor.ReplaceComponent(1236017) );
					column += PaneManagerContextEditor.SaveLine(1236021);
				}
				// All of pixels is written because every slot is filled: it is sized to exactly
				// one row of converted pixels.
				messageCollection.Write( pixels, PaneManagerContextEditor.SaveLine(1236025), pixels.Length );
			}
		}
		else if( bitsPerPixel == PaneManagerContextEditor.SaveLine(1235761) )
		{
			// Copies several channel bytes per pixel; the source row is padded and the output row
			// is not.
			rowSize = PaneManagerContextEditor.SaveLine(1235837) * this.lineAvailable;
			if( (uint)( rowSize % PaneManagerContextEditor.SaveLine(1235841) ) > (uint)PaneManagerContextEditor.SaveLine(1235845) )
				rowSize += ( PaneManagerContextEditor.SaveLine(1235849) - rowSize % PaneManagerContextEditor.SaveLine(1235853) );
			rowBuffer = new byte[ rowSize ];
			pixels = new byte [ PaneManagerContextEditor.SaveLine(1235857) * this.lineAvailable ];
			for( int i = PaneManagerContextEditor.SaveLine(1235861); i < rowOrder.Length; i += PaneManagerContextEditor.SaveLine(1235909) )
			{
				int row = rowOrder[ i ];
				lineAvailable.Seek( dataOffset + row * rowSize, (SeekOrigin)PaneManagerContextEditor.SaveLine(1235865) );
				lineAvailable.Read( rowBuffer, PaneManagerContextEditor.SaveLine(1235869), rowSize );
				int column = PaneManagerContextEditor.SaveLine(1235873);
				while( column < this.lineAvailable )
				{
					int source = PaneManagerContextEditor.SaveLine(1235877) * column;
					int destination = PaneManagerContextEditor.SaveLine(1235881) * column;
					// The byte at the pixel's own offset goes to the last destination slot listed,
					// so the channel order is rearranged rather than copied straight.
					pixels[ destination ] = rowBuffer[ source + PaneManagerContextEditor.SaveLine(1235885) ];
					pixels[ destination + PaneManagerContextEditor.SaveLine(1235889) ] = rowBuffer[ source + PaneManagerContextEditor.SaveLine(1235893) ];
					pixels[ destination + PaneManagerContextEditor.SaveLine(1235897) ] = rowBuffer[ source ];
					column += PaneManagerContextEditor.SaveLine(1235901);
				}
				messageCollection.Write( pixels, PaneManagerContextEditor.SaveLine(1235905), pixels.Length );
			}
		}
		else if( bitsPerPixel == PaneManagerContextEditor.SaveLine(1235765) )
		{
			// Only this branch creates childVariable. Unlike the other multi-byte branches,
			// rowSize gets no padding adjustment here.
			childVariable = new DirectoryContext();
			rowSize = PaneManagerContextEditor.SaveLine(1235769) * this.lineAvailable;
			rowBuffer = new byte[ rowSize ];
			pixels = new byte[ PaneManagerContextEditor.SaveLine(1235773) * this.lineAvailable ];
			byte[] alpha = new byte[ this.lineAvailable ];
			for( int i = PaneManagerContextEditor.SaveLine(1235777); i < rowOrder.Length; i += PaneManagerContextEditor.SaveLine(1235833) )
			{
				int row = rowOrder[ i ];
				lineAvailable.Seek( dataOffset + row * rowSize, (SeekOrigin)PaneManagerContextEditor.SaveLine(1235781) );
				lineAvailable.Read( rowBuffer, PaneManagerContextEditor.SaveLine(1235785), rowSize );
				int column = PaneManagerContextEditor.SaveLine(1235789);
				while( column < this.lineAvailable )
				{
					int source = PaneManagerContextEditor.SaveLine(1235793) * column;
					int destination = PaneManagerContextEditor.SaveLine(1235797) * column;
					pixels[ destination ] = rowBuffer[ source + PaneManagerContextEditor.SaveLine(1235801) ];
					pixels[ destination + PaneManagerContextEditor.SaveLine(1235805) ] = rowBuffer[ source + PaneManagerContextEditor.SaveLine(1235809) ];
					pixels[ destination + PaneManagerContextEditor.SaveLine(1235813) ] = rowBuffer[ source ];
					// The remaining byte of each pixel goes to the alpha array instead of the main
					// output, one byte per column.
					alpha[ column ] = rowBuffer[ source + PaneManagerContextEditor.SaveLine(1235817) ];
					column += PaneManagerContextEditor.SaveLine(1235821);
				}
				messageCollection.Write( pixels, PaneManagerContextEditor.SaveLine(1235825), pixels.Length );
				// Each alpha row is appended to childVariable in the same row order as the main
				// output, so the two planes stay aligned.
				childVariable.Write( alpha, PaneManagerContextEditor.SaveLine(1235829), alpha.Length );
			}
		}
	}
	
	
	
	
	
	
	
	/// <summary>
	/// Builds the description from the state ToggleDatabase left, so the dimensions, depth and data
	/// are only meaningful after that call. The color-space entry is chosen by depth, and a depth
	/// outside all three tests gets no firstMessage entry.
	/// </summary>
	internal WindowType EditConfig()
	{
		WindowType image = new WindowType();
		image[ SelectionLoader.messageID ] = SelectionLoader.fontMap;
		image[ SelectionLoader.lockList ] = new Component( lineAvailable );
		image[ SelectionLoader.handlerDisposed ] = new Component( managerInitialized );
		// Depths up to one SaveLine value are recorded as they are; larger depths are replaced by
		// another SaveLine value.
		image[ SelectionLoader.pathInstance ] = new Component( activeMessage <= PaneManagerContextEditor.SaveLine(1236165) ? activeMessage : PaneManagerContextEditor.SaveLine(1236169) );
		// Rewinds the collected rows so DisposeMethod receives them from the start.
		messageCollection.Position = ( long )PaneManagerContextEditor.SaveLine(1236173);
		int bitsPerPixel = activeMessage;
		if( bitsPerPixel == PaneManagerContextEditor.SaveLine(1236181) )
		{
			// For this depth the color space is a four-part list whose last element wraps the
			// palette bytes.
			SolutionList colorSpace = new SolutionList();
			colorSpace.ExtractOutline( SelectionLoader.nodeMap );
			colorSpace.ExtractOutline( SelectionLoader.categoryPosition );
			colorSpace.ExtractOutline( new Component( PaneManagerContextEditor.AttachDrive( 1236213 ) ) );
			colorSpace.ExtractOutline( new FileSettings( lastPropStore ) );
			image[ SelectionLoader.firstMessage ] = colorSpace;
		}
		else if( bitsPerPixel == PaneManagerContextEditor.SaveLine(1236185) || bitsPerPixel == PaneManagerContextEditor.SaveLine(1236189) )
		{
			// These depths hand the palette to ControlAttribute, with CheckAddin set to a SaveLine
			// value shifted by the masked depth; its DetachRegistry result becomes the color
			// space.
			ControlAttribute indexedSpace = new ControlAttribute();
			indexedSpace.IncreaseDockingPane = new PartitionLayout();
			indexedSpace.CheckAddin = PaneManagerContextEditor.SaveLine(1236205) << ( activeMessage & PaneManagerContextEditor.SaveLine(1236209) );
			indexedSpace.NavigateAssembly = lastPropStore;
			image[ SelectionLoader.firstMessage ] = indexedSpace.DetachRegistry;
		}
		else if( bitsPerPixel == PaneManagerContextEditor.SaveLine(1236193) || bitsPerPixel == PaneManagerContextEditor.SaveLine(1236197) || bitsPerPixel == PaneManagerContextEditor.SaveLine(1236201) )
		{
			// These depths need no palette and share a single color-space value.
			image[ SelectionLoader.firstMessage ] = SelectionLoader.categoryPosition;
		}
		image[ SelectionLoader.queryHandle ] = SelectionLoader.activeOutput;
		image.RemoveImage = StubService.DisposeMethod( messageCollection );
		// The mask image is attached only when ToggleDatabase took the branch that creates
		// childVariable. It reuses the same dimensions, records its own depth, and wraps the
		// separate plane after rewinding it.
		if( childVariable != null )
		{
			WindowType mask = new WindowType();
			mask[ SelectionLoader.lockList ] = new Component( lineAvailable );
			mask[ SelectionLoader.handlerDisposed ] = new Component( managerInitialized );
			mask[ SelectionLoader.pathInstance ] = new Component( PaneManagerContextEditor.AttachDrive(1236221) );
			mask[ SelectionLoader.messageID ] = SelectionLoader.fontMap;
			mask[ SelectionLoader.firstMessage ] = SelectionLoader.childFont;
			mask[ SelectionLoader.queryHandle ] = SelectionLoader.activeOutput;
			mask.RemoveImage = StubService.DisposeMethod( childVariable );
			image[ SelectionLoader.childOptions ] = mask;
		}
		return image;
	}
	
	
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// Static probe that reads a fixed-size header and returns the combined result of the byte
	/// comparisons below. The stream's position moves past the bytes read. If the stream holds
	/// fewer bytes than requested, the unread slots of the new array stay zero and are compared as
	/// zeros.
	/// </summary>
	internal static bool RemoveProcess( Stream lineAvailable )
	{
		byte[] header = new byte[ PaneManagerContextEditor.SaveLine(1236229) ];
		int bytesRead = lineAvailable.Read( header, PaneManagerContextEditor.SaveLine(1236233), PaneManagerContextEditor.SaveLine(1236237) );
		// If any of the six grouped checks fails, the result is the SaveLine(1236305) value tested
		// for non-zero; if all pass, a final byte comparison decides.
		bool matches = ( !( header[ PaneManagerContextEditor.SaveLine(1236241) ] == PaneManagerContextEditor.SaveLine(1236245) &&
				( header[ PaneManagerContextEditor.SaveLine(1236249) ] == PaneManagerContextEditor.SaveLine(1236253) && 
				header[ PaneManagerContextEditor.SaveLine(1236257) ] == PaneManagerContextEditor.SaveLine(1236261) && 
				header[ PaneManagerContextEditor.SaveLine(1236265) ] == PaneManagerContextEditor.SaveLine(1236269) && 
				header[ PaneManagerContextEditor.SaveLine(1236273) ] == PaneManagerContextEditor.SaveLine(1236277) && 
				header[ PaneManagerContextEditor.SaveLine(1236281) ] == PaneManagerContextEditor.SaveLine(1236285) && 
				header[ PaneManagerContextEditor.SaveLine(1236289) ] == PaneManagerContextEditor.SaveLine(1236293) ) )
				? PaneManagerContextEditor.SaveLine(1236305)
				: ( header[ PaneManagerContextEditor.SaveLine(1236297) ] == PaneManagerContextEditor.SaveLine(1236301) ? 1 : 0 ) ) != 0;
		return matches;
	}
}
}
