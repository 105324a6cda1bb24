/*
 * Decodes BER-style tag-length-value bytes in two ways. ExtractActivator splits the bytes into a
 * ConnectionConverter tree limited by depth, and ExitTreeNode then turns that tree into typed
 * Asn1Object instances. ReplaceVector instead builds Asn1Object containers directly and keeps
 * unrecognised elements as their raw encodings. Both parsers use Read and ReadLength, which
 * advance one index through the buffer and reject lengths that run past the current element's end.
 * ProcessVector and RemoveVector each decode a single identifier or length at a given offset and
 * report the following offset through an out parameter.
 */
using System.Collections.Generic;
using MivaFen.DigitalSignatures.Asn1;
using System;
namespace MivaFen.Xamarin.Android
{
	internal class OptionsProvider
	{
	    /// <summary>
	    /// Returns the top-level elements in order and parses the children of constructed elements
	    /// into each node's OpenImage, nesting at most maxDepth levels. A maxDepth of 1 yields only
	    /// top-level nodes, and 0 or less yields an empty list.
	    /// </summary>
	    internal static List<ConnectionConverter> ExtractActivator(byte[] data, int maxDepth) 
		{
			List<ConnectionConverter> nodes = new List<ConnectionConverter>(); 
            ExtractActivator(data, nodes, 0, maxDepth);
            return nodes;
		}
		
        private static void ExtractActivator(byte[] data, List<ConnectionConverter> result, int depth, int maxDepth) 
		{
            // Past the depth limit the call returns without adding anything to result.
            if(depth >= maxDepth) return;
			int start = 0;
			int index = 0;
			
			while(index < data.Length) 
			{
			    // Bit 0x20 marks a constructed encoding. Low five bits all set mean the tag number
			    // continues in the following bytes, each with bit 0x80 set except the last.
			    bool constructed = ((data[index] & 0x20) != 0);
			    bool longFormTag = (data[index++] & 0x1F) == 0x1F;
				if(longFormTag)
				{
                    while ((data[index++] & 0x80) != 0) ;
				}
				
				// The tag is all identifier bytes read big-endian, so it keeps the class and
				// constructed bits: 0x30 gives 0x30, and 9F 21 gives 0x9F21.
				int tag = Read(data, start, index - start);
				
				// A zero identifier ends parsing at this level, and any bytes after it are
				// ignored.
				if(tag == 0) return;
				
				int length      = ReadLength(data, ref index, data.Length);
				// Index is now past the value, so index - start is the whole element and index -
				// length - start is its header size. For example, 30 03 02 01 05 gives length 3, a
				// header of 2 and five encoded bytes.
				index      += length;
				
				byte[] encoded = new byte[index - start];
				Array.Copy(data, start, encoded, 0, index - start);
				
				ConnectionConverter node = new ConnectionConverter(tag, length, index - length - start, encoded);
				
				result.Add(node);
				
				if(constructed)
				{
				    // Recursion parses node.SearchImage, not the outer data, into the node's own
				    // OpenImage list, one level deeper.
				    ExtractActivator(node.SearchImage, node.OpenImage, depth + 1, maxDepth);
				}
				// Start marks where the next element's identifier begins.
				start = index;
			}
		}

        /// <summary>
        /// Accumulates count bytes big-endian into an int. Four bytes with the top bit set give a
        /// negative result, and a count of 0 returns 0.
        /// </summary>
        private static int Read(byte[] data, int offset, int count) 
		{
			int value = 0;
			
			for(int i = 0; i < count; ++i)
			{
				value = (value << 8) | data[offset + i];
			}
			
			return value;
		}

        /// <summary>
        /// Reads a definite length at index and moves index past it. In short form, a byte below
        /// 0x80 is the length itself. In long form, the low five bits count the length bytes that
        /// follow: 82 01 00 gives 256 and advances index by 3. A lone 0x80 has count 0 and so
        /// yields length 0.
        /// </summary>
        private static int ReadLength(byte[] data, ref int index, int end)
		{
			if(index >= end || end > data.Length) throw new System.ArgumentOutOfRangeException("data");
			
			int length = data[index];
			
			if((length & 0x80) != 0)
			{
				int count = length & 0x1F;
				
				if(count > 4 || count >= end - index) throw new System.ArgumentOutOfRangeException("data");
				
				length = Read(data, index + 1, count);
				index += count;
			}
			
			index += 1;
			
			// The value must fit between the new index and end, which for nested calls is the end
			// of the parent's value. A negative result from a four-byte length also fails here.
			if(length < 0 || length > end - index) throw new System.ArgumentOutOfRangeException("data");
			
			return length;
		}

        internal static List<Asn1Object> ReplaceVector(byte[] data) 
		{
			List<Asn1Object> objects = new List<Asn1Object>();
            ReplaceVector(data, 0, data.Length, objects);
            return objects;
		}

		/// <summary>
		/// Parses the elements in data[offset..offset+length) into result. Constructed values are
		/// parsed recursively within their own bounds, so inner lengths cannot reach past the
		/// enclosing element.
		/// </summary>
		internal static void ReplaceVector(byte[] data, int offset, int length, List<Asn1Object> result) 
		{
			int index  = offset;
			int start = offset;
			while(index < offset + length)
			{
			    bool constructed = ((data[index] & 0x20) != 0);

			    bool longFormTag = (data[index++] & 0x1F) == 0x1F;
				if(longFormTag)
				{
                    while ((data[index++] & 0x80) != 0) ;
				}
				
				Asn1Tag tag = (Asn1Tag)Read(data, start, index - start);
				
				// Clearing the constructed bit makes constructed and primitive encodings of the
				// same tag compare equal in the switch below.
				if(constructed) tag = tag & ~Asn1Tag.Constructed;
				
				int valueLength      = ReadLength(data, ref index, offset + length);
				
				int valueStart  = index;
				
				index      += valueLength;
				
				switch(tag)
				{
					case Asn1Tag.Sequence:
						Asn1Sequence asn1Sequence = new Asn1Sequence();
						
						result.Add(asn1Sequence);
						
						// A primitive Sequence or Set is added with no children.
						if(constructed)
						{
							ReplaceVector(data, valueStart, valueLength, asn1Sequence.DisposeStub);
						}
						
					    break;
					
					case Asn1Tag.Set:
						Asn1Set asn1Set = new Asn1Set();
						
						result.Add(asn1Set);
						
						if(constructed)
						{
							ReplaceVector(data, valueStart, valueLength, asn1Set.DisposeStub);
						}
						
					    break;
					
					default:
						// Constructed context-specific elements become sequences numbered by the
						// low four bits of the tag, so A3 gives 3.
						if(constructed && (tag & Asn1Tag.ContextSpecific) == Asn1Tag.ContextSpecific)
						{
                            int contextNum = ((int)tag) & 0x0F;
							
							Asn1ContextSpecificSequence aSequence = new Asn1ContextSpecificSequence(contextNum, true);
							
							result.Add(aSequence);
							
							ReplaceVector(data, valueStart, valueLength, aSequence.DisposeStub);
						}
						else
						{
							// Any other element keeps its complete encoding, identifier and length
							// included, copied from start to the value's end.
							byte[] valueData = new byte[index - start];
							
							Array.Copy(data, start, valueData, 0, index - start);
							
							Asn1EncodedData aValue = new Asn1EncodedData(valueData);

						    result.Add(aValue);
						}
					break;
				}
				
				start = index;
			}
		}
		
		/// <summary>
		/// Converts a node tree from ExtractActivator into Asn1Object instances in the same order,
		/// recursing through OpenImage so that result mirrors the node nesting.
		/// </summary>
		internal static void ExitTreeNode(List<ConnectionConverter> nodes, IList<Asn1Object> result) 
		{
		    int i = 0;
		    while (i < nodes.Count)
		    {
		        int tagByte = nodes[i].RemoveVector;
		        bool constructed = ((tagByte & ((int) Asn1Tag.Constructed)) != 0);
		        Asn1Tag tagNumber = (Asn1Tag)(tagByte & ((int)Asn1Tag.TagNumberMask));
		        if (constructed)
		        {
                    switch (tagNumber)
                    {
                        case Asn1Tag.Sequence:
                            Asn1Sequence asn1Sequence = new Asn1Sequence();
                            result.Add(asn1Sequence);
                            ExitTreeNode(nodes[i].OpenImage, asn1Sequence);
                            break;

                        case Asn1Tag.Set:
                            Asn1Set asn1Set = new Asn1Set();
                            result.Add(asn1Set);
                            ExitTreeNode(nodes[i].OpenImage, asn1Set);
                            break;

                        default:
                            // Unlike ReplaceVector, this case passes the full tag byte and false
                            // for other constructed tags.
                            Asn1ContextSpecificSequence asn1ContextSequence = new Asn1ContextSpecificSequence(tagByte, false);

                            result.Add(asn1ContextSequence);

                            ExitTreeNode(nodes[i].OpenImage, asn1ContextSequence);

                            break;
                    }
		        }
		        else
		        {
		            // Only universal-class primitives, with the top two bits clear, are matched by
		            // tag number. Others are switched on EndOfContent, which has no case here, so
		            // they take the default.
		            switch ((tagByte & 0xC0) == 0 ? tagNumber : Asn1Tag.EndOfContent)
		            {
                        case Asn1Tag.Null:
                            Asn1Null asn1Null = new Asn1Null();
                            result.Add(asn1Null);
                            break;

                        case Asn1Tag.ObjectIdentifier:
                            Asn1ObjectIdentifier asn1ObjectId = new Asn1ObjectIdentifier(nodes[i].SearchImage);
                            result.Add(asn1ObjectId);
                            break;
                            
                        case Asn1Tag.Integer:
                            Asn1Integer asn1Int = new Asn1Integer(nodes[i].SearchImage);						
                            result.Add(asn1Int);
                            break;
                            
                        case Asn1Tag.Utf8String:
                            Asn1Utf8String asn1Utf8 = new Asn1Utf8String(nodes[i].SearchImage);
                            result.Add(asn1Utf8);
                            break;

                        case Asn1Tag.IA5String:
                            TreeNodeManager asn1IA5 = new TreeNodeManager(nodes[i].SearchImage);
                            result.Add(asn1IA5);
                            break;
                            
                        case Asn1Tag.PrintableString:
                            Asn1PrintableString asn1Printable = new Asn1PrintableString(nodes[i].SearchImage);
                            result.Add(asn1Printable);
                            break;
                            
                        case Asn1Tag.Boolean:
                            ContextOptions asn1Bool = new ContextOptions(nodes[i].SearchImage);
                            result.Add(asn1Bool);
                            break;

                        case Asn1Tag.UtcTime:
                            Asn1UtcTime asn1Utc = new Asn1UtcTime(nodes[i].SearchImage);
                            result.Add(asn1Utc);
                            break;
                            
                        case Asn1Tag.OctetString:
                            Asn1OctetString asn1Octet = new Asn1OctetString(nodes[i].SearchImage);
                            result.Add(asn1Octet);
                            break;
                            
                        case Asn1Tag.BitString:
                            Asn1BitString asn1Bit = new Asn1BitString(nodes[i].SearchImage);
                            result.Add(asn1Bit);
                            break;
                            
                        default:
                            // Unmatched primitives are wrapped from ViewServer, while the typed
                            // cases above are built from SearchImage.
                            Asn1EncodedData asn1encodedData = new Asn1EncodedData(nodes[i].ViewServer);
                            result.Add(asn1encodedData);
                            break;
		            }
		        }
		        i++;
		    }
		}

	    /// <summary>
	    /// Reads one identifier at offset. A low-form tag returns its low five bits. A long-form
	    /// tag returns LongFormTag if its last byte lies within length bytes, and otherwise
	    /// EndOfContent. NextOffset is one past the last byte examined: for 9F 21 it is offset + 2.
	    /// </summary>
	    internal static Asn1Tag ProcessVector(byte[] data, int offset, int length, out int nextOffset, out bool constructed) 
		{
		    Asn1Tag tag = Asn1Tag.EndOfContent;
			int start = offset;
			constructed   = (data[offset] & 0x20) != 0;
			
			bool longFormTag = (data[offset] & 0x1F) == 0x1F;
				
			if(longFormTag)
			{
                while (++offset < start + length && ((data[offset] & 0x80) != 0)) ;
					
				if(offset < start + length)
				{
					tag = Asn1Tag.LongFormTag;
				}
			}
			else
			{
				tag = (Asn1Tag)(data[offset] & 0x1F);
			} 
			
			nextOffset = offset = offset + 1;
			
			return tag;
		}

	    /// <summary>
	    /// Decodes one length field at offset without checking it against the bytes that remain.
	    /// Short form returns the byte itself. Long form reads a low-five-bit count of bytes
	    /// big-endian: 81 C8 returns 200 with nextOffset at offset + 2. A count above 4, or one not
	    /// less than length, throws.
	    /// </summary>
	    internal static uint RemoveVector(byte[] data, int offset, int length, out int nextOffset) 
		{
			bool longForm = (data[offset] & 0x80) != 0;
			int lengthByteCount = data[offset] & 0x1F;
			
			nextOffset               = offset;
			uint value      = 0;
			
			if(longForm)
			{
				if(lengthByteCount > 4) throw new System.ArgumentOutOfRangeException(QueueTree.EditDockingPane(142048));
				
				if(lengthByteCount >= length) throw new System.ArgumentOutOfRangeException(QueueTree.EditDockingPane(142099));
				
				for(int i = 1; i <= lengthByteCount; i++)
				{
					value = (value << 8) | data[offset + i];
				}
				nextOffset += lengthByteCount;
			}
			else
			{
				value = data[offset];
			}
			
			// This steps over the first length byte; in long form the count bytes were already
			// added.
			nextOffset += 1;
			return value;
		}
	}
}
