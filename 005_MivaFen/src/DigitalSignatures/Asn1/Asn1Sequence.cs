/*
 * Represents a constructed ASN.1 sequence as a list of child elements that callers edit through
 * IList. Encoding walks the children recursively: it writes the tag with the constructed bit, then
 * a length summed from each child's GetEncodedLength, then each child's own bytes.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.DigitalSignatures.Asn1;

public class Asn1Sequence : Asn1Object, IList<Asn1Object>, ICollection<Asn1Object>, IEnumerable<Asn1Object>, IEnumerable
{
    protected List<Asn1Object> items;

    internal List<Asn1Object> Items => items;

    public int Count => items.Count;

    /// <summary>
    /// Comes from List&lt;T&gt;, which reports false here.
    /// </summary>
    public bool IsReadOnly => ((ICollection<Asn1Object>)items).IsReadOnly;

    public Asn1Object this[int index]
    {
        get
        {
            return items[index];
        }
        set
        {
            items[index] = value;
        }
    }

    internal Asn1Sequence()
    {
        tag = Asn1Tag.Sequence;
        items = new List<Asn1Object>();
    }

    internal override void WriteTo(Stream stream)
    {
        // 0x20 marks the element as constructed, whatever tag a subclass set.
        stream.WriteByte((byte)((byte)tag | 0x20));
        // Computed fresh on every call, so WriteTo always reflects the current items, unlike the
        // cache that GetEncoded fills.
        int contentLength = GetContentLength();
        byte[] lengthBytes = EncodeLength(contentLength);
        stream.Write(lengthBytes, 0, lengthBytes.Length);
        foreach (Asn1Object item in items)
        {
            item.WriteTo(stream);
        }
    }

    internal override int GetEncodedLength()
    {
        int length = GetContentLength();
        // Adds the length field and one tag byte: a single Asn1Null child gives 2 + 1 + 1 = 4.
        length += EncodeLength(length).Length + 1;
        return length;
    }

    protected override void DerEncode()
    {
        // The exact size is passed as capacity, so the stream does not need to grow.
        MemoryStream memoryStream = new MemoryStream(GetEncodedLength());
        WriteTo(memoryStream);
        derEncoded = memoryStream.ToArray();
    }

    private int GetContentLength()
    {
        int length = 0;
        foreach (Asn1Object item in items)
        {
            length += item.GetEncodedLength();
        }
        return length;
    }

    public int IndexOf(Asn1Object item)
    {
        return items.IndexOf(item);
    }

    public void Insert(int index, Asn1Object item)
    {
        items.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
        items.RemoveAt(index);
    }

    public void Add(Asn1Object item)
    {
        items.Add(item);
    }

    public void Clear()
    {
        items.Clear();
    }

    public bool Contains(Asn1Object item)
    {
        return items.Contains(item);
    }

    public void CopyTo(Asn1Object[] array, int arrayIndex)
    {
        items.CopyTo(array, arrayIndex);
    }

    public bool Remove(Asn1Object item)
    {
        return items.Remove(item);
    }

    public IEnumerator<Asn1Object> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return ((IEnumerable)items).GetEnumerator();
    }
}
