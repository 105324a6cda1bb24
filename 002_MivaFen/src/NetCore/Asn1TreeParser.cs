/*
 * Decodes BER/DER tag-length-value bytes in two ways. ParseNodes builds a tree of Asn1TreeNode
 * values down to a chosen depth, keeping each element's raw bytes, and CreateObjects then turns
 * such a tree into typed Asn1Object instances. ParseObjects instead goes straight from bytes to
 * Asn1Object values. It builds sequences, sets and constructed context-specific containers, and
 * keeps every other element as raw encoded data. All members are static and share no state. They
 * rely on CheckRange, CheckLengthBytes and ReadBigEndian, which throw FormatException when an
 * element runs past its bounds.
 */
using System;
using System.Collections.Generic;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.NetCore
{
  internal class Asn1TreeParser
  {
    public Asn1TreeParser()
    {
    }

    #region Methods

    /// <summary>
    /// Returns the top-level elements of data in order, with their children filled in to maxDepth
    /// levels; a maxDepth of 1 gives top-level nodes without children.
    /// </summary>
    internal static List<Asn1TreeNode> ParseNodes(byte[] data, int maxDepth)
    {
      var result = new List<Asn1TreeNode>();

      ParseNodes(data, result, 0, maxDepth);

      return result;
    }

    private static void ParseNodes(byte[] data, List<Asn1TreeNode> nodes, int depth, int maxDepth)
    {
      // The depth argument is the current nesting depth and maxDepth is the maximum depth, so
      // elements deeper than maxDepth are never decoded, and a maxDepth of zero or less yields an
      // empty list.
      if (depth >= maxDepth) return;
      
      // start marks the first identifier byte of the current element, while index moves through
      // its identifier, length and content bytes.
      int index = 0, start = 0;

      while (index < data.Length)
      {
        var constructed = (data[index] & 0x20) != 0;

        // Low five bits all set mean the high tag number form: further identifier bytes follow
        // while bit 0x80 is set, and the tag is read across all of them.
        if ((data[index] & 0x1F) == 0x1F)
        {
          do
          {
            index++;
            CheckRange(index, 1, data.Length);
          }
          while ((data[index] & 0x80) != 0);
        }

        index++;

        int tag = ReadBigEndian(data, start, index - start);

        // A zero tag ends this level, so trailing zero bytes such as end-of-contents octets stop
        // parsing without an error.
        if (tag == 0) return;
        
        CheckRange(index, 1, data.Length);

        // In the long form, the low bits of this byte count the length bytes that follow; for 82
        // 01 2C the length is 0x012C = 300 and index moves past three bytes.
        var longForm = (data[index] & 0x80) != 0;

        if (longForm)
          CheckLengthBytes(index + 1, data[index] & 0x1F, data.Length);

        int length = longForm ? ReadBigEndian(data, index + 1, data[index] & 0x1F) : data[index];

        index = longForm ? index + (data[index] & 0x1F) + 1 : index + 1;

        // The content must lie inside data before it is copied, so truncated input raises
        // FormatException.
        CheckRange(index, length, data.Length);

        index += length;

        var input = new byte[index - start];

        Array.Copy(data, start, input, 0, index - start);

        // The node receives the whole TLV, and the third argument is the header size; for 30 03 02
        // 01 05 the length is 3, index ends at 5 and the content starts at offset 2.
        var node = new Asn1TreeNode(tag, length, index - length - start, input);

        nodes.Add(node);

        // Check whether the current element is constructed, i.e. whether it's a
        // collection of other elements.
        if (constructed)
          ParseNodes(node.Value, node.Children, depth + 1, maxDepth);

        // Reset the starting point.
        start = index;
      }
    }

    private static void CheckRange(int offset, int count, int end)
    {
      // Comparing against end - count keeps offset + count from overflowing; offset 10, count 5
      // and end 14 throw because 10 > 9.
      if (offset < 0 || count < 0 || offset > end - count)
        throw new FormatException("Malformed ASN.1 data.");
    }

    private static void CheckLengthBytes(int offset, int count, int end)
    {
      // More than four length octets would overflow an int in ReadBigEndian.
      if (count > 4)
        throw new FormatException("Malformed ASN.1 data.");

      CheckRange(offset, count, end);
    }

    /// <summary>
    /// Bytes 01 02 with b of 2 give (1 &lt;&lt; 8) | 2 = 258, and b of zero returns 0.
    /// </summary>
    internal static int ReadBigEndian(byte[] data, int index, int b)
    {
      int result = 0;

      for (int i = 0; i < b; i++)
        result = (result << 8) | data[index + i];

      return result;
    }

    internal static List<Asn1Object> ParseObjects(byte[] contentInfo)
    {
      var result = new List<Asn1Object>();

      ParseObjects(contentInfo, 0, contentInfo.Length, result);

      return result;
    }

    /// <summary>
    /// i and length bound the window being parsed, and every check uses end, so nested elements
    /// cannot run past their parent's content.
    /// </summary>
    internal static void ParseObjects(byte[] data, int i, int length, List<Asn1Object> asn1Objects)
    {
      CheckRange(i, length, data.Length);

      // Deeply nested input recurses once per level, so stack exhaustion becomes a FormatException
      // instead of ending the process.
      try { System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack(); }
      catch (InsufficientExecutionStackException) { throw new FormatException("Malformed ASN.1 data."); }

      int end = i + length;
      int index = i, start = i;

      while (index < i + length)
      {
        var constructed = (data[index] & 0x20) != 0;

        if ((data[index] & 0x1F) == 0x1F)
        {
          do
          {
            index++;
            CheckRange(index, 1, end);
          }
          while ((data[index] & 0x80) != 0);
        }

        index++;

        CheckRange(index, 1, end);

        var tag = (Asn1Tag)ReadBigEndian(data, start, index - start);

        // Clearing the constructed bit lets the switch match on the tag number; 30 becomes 0x10
        // and A3 becomes 0x83.
        if (constructed)
          tag &= (Asn1Tag)(~0x20);

        var longForm = (data[index] & 0x80) != 0;

        if (longForm)
          CheckLengthBytes(index + 1, data[index] & 0x1F, end);

        int l = longForm ? ReadBigEndian(data, index + 1, data[index] & 0x1F) : data[index];

        index = longForm ? index + (data[index] & 0x1F) + 1 : index + 1;

        CheckRange(index, l, end);

        int aidx = index;

        index += l;

        switch (tag)
        {
          case Asn1Tag.Sequence:
            var seq = new Asn1Sequence();
            asn1Objects.Add(seq);

            // A primitive element with the sequence tag number still yields an Asn1Sequence, but
            // its content is skipped.
            if (constructed)
              ParseObjects(data, aidx, l, seq.Items);

            break;
          case Asn1Tag.Set:
            var set = new Asn1Set();
            asn1Objects.Add(set);

            if (constructed)
              ParseObjects(data, aidx, l, set.Items);
            break;
          default:
            // Constructed context-specific elements keep the low four bits as their number, so A3
            // gives 3.
            if (constructed && ((tag & (Asn1Tag)0x80)) == ((Asn1Tag)0x80))
            {
              var seqOf = new Asn1ContextSpecificSequence((int)tag & 0x0F, true);
              asn1Objects.Add(seqOf);

              ParseObjects(data, aidx, l, seqOf.Items);
            }
            else
            {
              // Prepare the node and add it to the list.
              var tlv = new byte[index - start];

              // Every other element is stored as its complete TLV, header included.
              Array.Copy(data, start, tlv, 0, index - start);

              var stub = new Asn1EncodedData(tlv);
              asn1Objects.Add(stub);
            }
            break;
        }

        // Reset the starting point.
        start = index;
      }
    }

    /// <summary>
    /// Walks nodes produced by ParseNodes and appends one object per node to objs in the same
    /// order, recursing into the children of constructed nodes.
    /// </summary>
    internal static void CreateObjects(List<Asn1TreeNode> nodes, IList<Asn1Object> objs)
    {
      for (int i = 0; i < nodes.Count; i++)
      {
        var tag = nodes[i].Tag;

        var constructed = (tag & 0x20) != 0;

        // Only the tag number is kept here; class bits are checked separately for primitives below.
        var type = (Asn1Tag)(tag & 0x1F);

        if (constructed)
        {
          // Prepare the node and add it to the list.
          switch (type)
          {
            case Asn1Tag.Sequence:
              var seq = new Asn1Sequence();
              objs.Add(seq);
              CreateObjects(nodes[i].Children, seq);
              break;
            case Asn1Tag.Set:
              var set = new Asn1Set();
              objs.Add(set);
              CreateObjects(nodes[i].Children, set);
              break;
            default:
              // Any other constructed tag, context-specific ones included, becomes a container
              // carrying the full tag value rather than the masked number that ParseObjects
              // passes.
              var seqOf = new Asn1ContextSpecificSequence(tag, false);
              objs.Add(seqOf);
              CreateObjects(nodes[i].Children, seqOf);
              break;
          }
        }
        else
        {
          // Only universal-class primitives, whose top two bits are clear, are decoded by type,
          // and continue skips the fallback stub; 02 becomes an Asn1Integer, while a
          // context-specific primitive such as 80 falls through to raw data.
          if ((tag & 0xC0) == 0)
          switch (type)
          {
            case Asn1Tag.Null:
              var aNull = new Asn1Null();
              objs.Add(aNull);
              continue;
            case Asn1Tag.ObjectIdentifier:
              var aOid = new Asn1ObjectIdentifier(nodes[i].Value);
              objs.Add(aOid);
              continue;
            case Asn1Tag.Integer:
              var aInt = new Asn1Integer(nodes[i].Value);
              objs.Add(aInt);
              continue;
            case Asn1Tag.Utf8String:
              var utf8String = new Asn1Utf8String(nodes[i].Value);
              objs.Add(utf8String);
              continue;
            case Asn1Tag.IA5String:
              var ia5Str = new Asn1IA5String(nodes[i].Value);
              objs.Add(ia5Str);
              continue;
            case Asn1Tag.PrintableString:
              var a8Str = new Asn1PrintableString(nodes[i].Value);
              objs.Add(a8Str);
              continue;
            case Asn1Tag.Boolean:
              var aBool = new Asn1Boolean(nodes[i].Value);
              objs.Add(aBool);
              continue;
            case Asn1Tag.UtcTime:
              var utc = new Asn1UtcTime(nodes[i].Value);
              objs.Add(utc);
              continue;
            case Asn1Tag.OctetString:
              var str = new Asn1OctetString(nodes[i].Value);
              objs.Add(str);
              continue;
            case Asn1Tag.BitString:
              var bstr = new Asn1BitString(nodes[i].Value);
              objs.Add(bstr);
              continue;
            default:
              break;
          }

          // If none of the previous checks passed, just add the object "as-is",
          // no parsing of the data.
          var stub = new Asn1EncodedData(nodes[i].Data);
          objs.Add(stub);
        }
      }
    }

    #endregion
  }
}
