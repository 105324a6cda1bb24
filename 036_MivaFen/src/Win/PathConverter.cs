using System;
using System.Collections.Generic;
using MivaFen.DigitalSignatures.Asn1;

#if !PORTABLE && !Windows_Store && !Windows_Phone
namespace MivaFen.Win
#else
namespace MivaFen
#endif
{
    internal class PathConverter
    {
        internal static List<PageManager> AttachEditor(byte[] encoded, int maxDepth)
        {
            List<PageManager> output = new List<PageManager>();

            AttachEditor(encoded, output, 0, maxDepth);

            return output;
        }

        static void AttachEditor(byte[] encoded, List<PageManager> nodes, int depth, int maxDepth)
        {
            if (depth >= maxDepth)
            {
                return;
            }

            int startPosition = 0; 
            int contentPosition = 0;

            while (startPosition < encoded.Length)
            {
                bool tagIsConstructed = ((encoded[startPosition] & 0x20) != 0);
              
                if ((encoded[startPosition] & 0x1F) == 0x1F)
                {
                    //this is long form tag.
                    do
                    {
                        startPosition++;
                    } while ((startPosition < encoded.Length) && (encoded[startPosition] & 0x80) != 0);
                }

               startPosition++;

                if (startPosition >= encoded.Length)
                {
                    //truncated data.
                    return;
                }

                //convert tag.
                int tag = JoinLine(encoded, contentPosition, startPosition - contentPosition);

                if (tag == 0)
                {
                    //wrong tag.
                    return;
                }

                //get length.
                bool lengthIsLongForm = (encoded[startPosition] & 0x80) != 0;

                int lengthByteCount = encoded[startPosition] & 0x1F;

                if (lengthIsLongForm && (lengthByteCount > 4 || lengthByteCount >= encoded.Length - startPosition))
                {
                    //wrong length.
                    return;
                }

                int length = lengthIsLongForm ? JoinLine(encoded, startPosition + 1, (encoded[startPosition] & 0x1F)) : (int)encoded[startPosition];

                startPosition = lengthIsLongForm ? startPosition + (encoded[startPosition] & 0x1F) + 1 : startPosition + 1;

                if (length < 0 || length > encoded.Length - startPosition)
                {
                    //wrong length.
                    return;
                }

                //calculate position of next object
                startPosition += length;

                //get encoded data
                byte[] encodedData = new byte[startPosition - contentPosition];
               
                System.Array.Copy(encoded, contentPosition, encodedData, 0, (startPosition - contentPosition));

                //create Asn1NodeObject
                PageManager node = new PageManager(tag, length, startPosition - length - contentPosition, encodedData);
                
               
                nodes.Add(node);

                //if node is structure then decode subnode
                if (tagIsConstructed)
                {
                    AttachEditor(node.ProcessResource, node.DetachPane, depth + 1, maxDepth);
                }

                contentPosition = startPosition;
            }
        }

        static int JoinLine(byte[] buffer, int offset, int count)
        {
            int output = 0;
            
            for (int i = 0; i < count; i++)
            {
                output = (output << 8) | buffer[offset + i];
            }

            return output;
        }

        internal static List<Asn1Object> SortTeltanex(byte[] encoded)
        {
            List<Asn1Object> output = new List<Asn1Object>();

            SortTeltanex(encoded, 0, encoded.Length, output);

            return output;
        }

        internal static void SortTeltanex(byte[] encoded, int offset, int count, List<Asn1Object> objects)
        {
           int startPosition = offset; int contentPosition = offset;

            int endPosition = Math.Min(offset + count, encoded.Length);

            while (startPosition < endPosition)
            {
                bool isConstructed = ((encoded[startPosition] & 0x20) != 0);

                if ((encoded[startPosition] & 0x1F) == 0x1F)
                {
                    //this is long form tag.
                    do
                    {
                        startPosition++;
                    } while ((startPosition < endPosition) && (encoded[startPosition] & 0x80) != 0);

                }

                startPosition++;

                if (startPosition >= endPosition)
                {
                    //truncated data.
                    return;
                }

                //convert tag.
                Asn1Tag tag = (Asn1Tag)JoinLine(encoded, contentPosition, startPosition - contentPosition);

                if (isConstructed)
                {
                    tag &= ~Asn1Tag.Constructed;
                }

                //get length.
                bool lengthIsLongForm = (encoded[startPosition] & 0x80) != 0;

                int lengthByteCount = encoded[startPosition] & 0x1F;

                if (lengthIsLongForm && (lengthByteCount > 4 || lengthByteCount >= endPosition - startPosition))
                {
                    //wrong length.
                    return;
                }

                int length = lengthIsLongForm ? JoinLine(encoded, startPosition + 1, (encoded[startPosition] & 0x1F)) : (int)encoded[startPosition];

                startPosition = lengthIsLongForm ? startPosition + (encoded[startPosition] & 0x1F) + 1 : startPosition + 1;

                if (length < 0 || length > endPosition - startPosition)
                {
                    //wrong length.
                    return;
                }

                int subPositionStart = startPosition;

                //calculate position of next object
                startPosition += length;

                //if node is structure then decode subnode
                switch (tag)
                {
                    case Asn1Tag.Sequence:

                        Asn1Sequence sequence = new Asn1Sequence();

                        objects.Add(sequence);

                        if (isConstructed)
                        {
                            SortTeltanex(encoded, subPositionStart, length, sequence.PublishDatabase);
                        }

                        break;

                    case Asn1Tag.Set:

                        Asn1Set set = new Asn1Set();

                        objects.Add(set);

                        if (isConstructed)
                        {
                            SortTeltanex(encoded, subPositionStart, length, set.PublishDatabase);
                        }

                        break;

                    default:

                        if (isConstructed && (tag & Asn1Tag.ContextSpecific) == Asn1Tag.ContextSpecific)
                        {
                            Asn1ContextSpecificSequence subNode = new Asn1ContextSpecificSequence((int)tag & 0xF, true);

                            objects.Add(subNode);

                            SortTeltanex(encoded, subPositionStart, length, subNode.PublishDatabase);
                        }
                        else
                        {
                            byte[] encodedData = new byte[startPosition - contentPosition];

                            System.Array.Copy(encoded, contentPosition, encodedData, 0, (startPosition - contentPosition));

                            Asn1EncodedData node = new Asn1EncodedData(encodedData);


                            objects.Add(node);

                        }

                        break;
                }

                contentPosition = startPosition;
            }
        }

        internal static void CloneStore(List<PageManager> nodes, IList<Asn1Object> objects)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                PageManager node = nodes[i];

                int tag = node.InsertOutline;

                bool isContructed = (tag & 0x20) != 0;

                Asn1Tag type = (Asn1Tag)(tag & 0x1F);

                if (isContructed)
                {
                    switch (type)
                    {
                        case Asn1Tag.Sequence:

                            Asn1Sequence seq = new Asn1Sequence();

                            objects.Add(seq);

                            CloneStore(node.DetachPane, seq);

                            break;

                        case Asn1Tag.Set:

                            Asn1Set set = new Asn1Set();

                            objects.Add(set);

                            CloneStore(node.DetachPane, set);

                            break;

                        default:
                            Asn1ContextSpecificSequence acss = new Asn1ContextSpecificSequence(tag, false);

                            objects.Add(acss);

                            CloneStore(node.DetachPane, acss);
                            break;
                    }

                    continue;
                }


                switch (type)
                {
                    case Asn1Tag.Null:

                        Asn1Null anl = new Asn1Null();

                        objects.Add(anl);
                        break;

                    case Asn1Tag.ObjectIdentifier:

                        Asn1ObjectIdentifier oidNode = new Asn1ObjectIdentifier(node.ProcessResource);

                        objects.Add(oidNode);
                        break;

                    case Asn1Tag.Integer:

                        Asn1Integer intNode = new Asn1Integer(node.ProcessResource);

                        objects.Add(intNode);

                        break;

                    case Asn1Tag.Utf8String:

                        Asn1Utf8String utfN = new Asn1Utf8String(node.ProcessResource);

                        objects.Add(utfN);

                        break;

                    case Asn1Tag.IA5String:

                        CommandHelper IA5N = new CommandHelper(node.ProcessResource);

                        objects.Add(IA5N);

                        break;

                    case Asn1Tag.PrintableString:

                        Asn1PrintableString prString = new Asn1PrintableString(node.ProcessResource);

                        objects.Add(prString);

                        break;

                    case Asn1Tag.Boolean:

                        FormInfo aBool = new FormInfo(node.ProcessResource);

                        objects.Add(aBool);

                        break;

                    case Asn1Tag.UtcTime:

                        Asn1UtcTime aUTCT = new Asn1UtcTime(node.ProcessResource);

                        objects.Add(aUTCT);

                        break;

                    case Asn1Tag.OctetString:
                        Asn1OctetString aOString = new Asn1OctetString(node.ProcessResource);

                        objects.Add(aOString);
                        break;

                    case Asn1Tag.BitString:

                        Asn1BitString aBitString = new Asn1BitString(node.ProcessResource);

                        objects.Add(aBitString);

                        break;


                    default:

                        Asn1EncodedData nodeEncoded = new Asn1EncodedData(node.IncreaseStream);

                        objects.Add(nodeEncoded);

                        break;

                }

            }
        }

        internal static Asn1Tag SearchQueue(byte[] encoded, int offset, int count, out int nextOffset, out bool isConstructed)
        {
            Asn1Tag output = Asn1Tag.EndOfContent;

            int startPosition = nextOffset = offset;

            isConstructed = ((encoded[offset] & 0x20) != 0);

            if ((encoded[offset] & 0x1F) == 0x1F)
            {
                do
                {
                    offset++;
                } while ((offset < (startPosition + count)) && ((encoded[offset] & 0x80) != 0));

                if (offset < (startPosition + count))
                {
                    output = Asn1Tag.LongFormTag;
                }
            }
            else
            {
                output = (Asn1Tag)(encoded[offset] & 0x1F);
            }

            nextOffset = offset = offset + 1;

            return output;
        }

        internal static uint InsertOutline(byte[] encoded, int offset, int count, out int nextOffset)
        {
            bool isLongForm = ((encoded[offset] & 0x80) != 0);

            int lengthFirstByte = encoded[offset] & 0x1F;

            nextOffset = offset;

            uint output = 0;

            if (isLongForm)
            {
                if (lengthFirstByte > 4)
                {
                    throw new ArgumentOutOfRangeException(ProcessAttribute.JoinLine(482593));
                }

                if (lengthFirstByte >= count)
                {
                    throw new ArgumentOutOfRangeException(ProcessAttribute.JoinLine(482644));
                }

                for (int i = 1; i <= lengthFirstByte; i++)
                {
                    output = (output << 8) | encoded[offset + i];
                }

                nextOffset += lengthFirstByte;
            }
            else
            {
                output = (uint)encoded[offset];
            }

            nextOffset += 1;

            return output;
        }
}

}
