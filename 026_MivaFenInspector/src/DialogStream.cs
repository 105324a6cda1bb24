using System.Collections;

namespace MivaFen.Inspector;

/// <summary>
///  A collection of byte values that behaves like a C# array.
/// </summary>
public class DialogStream : CollectionBase
{
    /// <summary>
    ///  Initializes a new instance of the DialogStream class that is empty.
    /// </summary>
    public DialogStream()
    {
    }

    /// <summary>
    ///  Initializes a new instance of the DialogStream class that contains the specified array of byte values.
    /// </summary>
    /// <param name="value">
    ///  Array of byte values containing the values to copy into the newly created instance of DialogStream.
    /// </param>
    public DialogStream(byte[] value)
    {
        // A null array throws, because ArrayList.AddRange rejects a null collection.
        AddRange(value);
    }

    /// <summary>
    ///  Gets or sets the byte value at the specified zero-based index in the DialogStream.
    /// </summary>
    /// <param name="index">
    ///  Zero-based index of the value in the DialogStream to get or set.
    /// </param>
    /// <returns>
    ///  The byte value at the specified index in the DialogStream.
    /// </returns>
    [System.Runtime.CompilerServices.IndexerName("Item")]
    public byte this[int index]
    {
        // Getting a value unboxes it as byte. This works because every insertion path here adds
        // byte values.
        get => (byte)List[index]!; set => List[index] = value;
    }

    /// <summary>
    ///  Append a byte to current DialogStream
    /// </summary>
    /// <param name="value">
    ///  byte value to append
    /// </param>
    public void Add(byte value)
    {
        // Goes through List, so CollectionBase's OnInsert and OnValidate hooks run. The returned
        // index is not used.
        int dummy = List.Add(value);
    }

    /// <summary>
    ///  Adds the elements of an array to the end of this DialogStream.
    /// </summary>
    /// <param name="value">
    ///  Array of byte values to append to the DialogStream.
    /// </param>
    public void AddRange(byte[] value)
    {
        // Writes straight to InnerList, so CollectionBase's OnInsert hooks are not raised, unlike
        // in Add.
        InnerList.AddRange(value);
    }

    /// <summary>
    ///  Remove a byte from current DialogStream
    /// </summary>
    /// <param name="value">
    ///  byte value to remove
    /// </param>
    public void Remove(byte value)
    {
        // Removes only the first matching byte. CollectionBase throws if the value is not present.
        List.Remove(value);
    }

    /// <summary>
    ///  Removes a range of bytes from the DialogStream.
    /// </summary>
    /// <param name="index">
    ///  Zero-based index in the DialogStream where removal starts.
    /// </param>
    /// <param name="count">
    ///  Number of bytes to remove.
    /// </param>
    public void RemoveRange(int index, int count)
    {
        // Throws if index or count fall outside the list. The removal hooks are not raised.
        InnerList.RemoveRange(index, count);
    }

    /// <summary>
    ///  Inserts the elements of a byte array into the DialogStream at the specified index.
    /// </summary>
    /// <param name="index">
    ///  The zero-based index at which the new bytes should be inserted.
    /// </param>
    /// <param name="value">
    ///  Array of bytes containing the values to insert into the DialogStream.
    /// </param>
    public void InsertRange(int index, byte[] value)
    {
        InnerList.InsertRange(index, value);
    }

    /// <summary>
    ///  Copies the DialogStream into a new byte array
    /// </summary>
    /// <returns>
    ///  The DialogStream byte array
    /// </returns>
    public byte[] Clone()
    {
        // Copies all Count elements. Source and destination offsets both come from SaveLine.
        var clonedList = new byte[Count];
        InnerList.CopyTo(PaneManagerContextEditor.SaveLine(64), clonedList, PaneManagerContextEditor.SaveLine(68), clonedList.Length);
        return clonedList;
    }

    /// <summary>
    ///  Inserts a new byte into the DialogStream at the specified index.
    /// </summary>
    /// <param name="index">
    ///  Location for the byte, specified as a zero-based index.
    /// </param>
    /// <param name="value">
    ///  The byte to insert.
    /// </param>
    public void Insert(int index, byte value)
    {
        InnerList.Insert(index, value);
    }

    /// <summary>
    ///  Searches for the specified byte and returns the zero-based index of the first occurrence within the entire DialogStream.
    /// </summary>
    /// <param name="value">
    ///  The byte to locate within the DialogStream.
    /// </param>
    /// <returns>
    ///  The zero-based index of the first occurrence of the byte within the DialogStream, if found; otherwise, -1.
    /// </returns>
    public int IndexOf(byte value)
    {
        return InnerList.IndexOf(value);
    }

    /// <summary>
    ///  Determines whether a specified byte is in the DialogStream.
    /// </summary>
    /// <param name="value">
    ///  The byte to locate in the DialogStream
    /// </param>
    /// <returns>
    ///  true if the byte is found in the DialogStream; otherwise, false.
    /// </returns>
    public bool Contains(byte value)
    {
        return InnerList.Contains(value);
    }

    /// <summary>
    ///  Copies the entire DialogStream to a compatible one-dimensional byte array, starting at the specified index of the target array.
    /// </summary>
    /// <param name="array">
    ///  The one-dimensional byte array that is the destination of the values copied from DialogStream.
    /// </param>
    /// <param name="index">
    ///  The zero-based index in array at which copying begins.
    /// </param>
    public void CopyTo(byte[] array, int index)
    {
        InnerList.CopyTo(array, index);
    }

    /// <summary>
    ///  Copies the DialogStream into a new byte array
    /// </summary>
    /// <returns>
    ///  The DialogStream byte array
    /// </returns>
    public byte[] ToArray()
    {
        // Same result as Clone, but copies through the public CopyTo.
        var clonedList = new byte[Count];
        CopyTo(clonedList, PaneManagerContextEditor.SaveLine(72));
        return clonedList;
    }
}
