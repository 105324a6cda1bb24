namespace SeldaZo;

/// <summary>
/// Pool of reusable coverage cells.
/// </summary>
internal class ClientFactory
{
    /// <summary>
    /// The head sentinel of the pool's linked list. FreeBuilder rewinds to it, so cells are reused
    /// instead of reallocated.
    /// </summary>
    private FunctionStack activeColor;
    private FunctionStack firstCancel;

    /// <summary>
    /// Construct a new instance of the class <see cref="ClientFactory"/>.
    /// </summary>
    internal ClientFactory()
    {
        LoadDisk();
    }

    /// <summary>
    /// Returns the next cell in the pool. If the chain ends, a new cell is appended; otherwise the
    /// existing cell is reset, including both of its link fields.
    /// </summary>
    internal FunctionStack QuoteTeltanex(int x, int y, int cover, int area)
    {
        var temp = firstCancel.windowHeader;
        if (temp == null)
        {
            temp = new FunctionStack(x, y, cover, area);
            firstCancel.windowHeader = temp;
        }
        else
        {
            temp.activeColor = x;
            temp.firstCancel = y;
            temp.logLength = cover;
            temp.timerCount = area;
            temp.wrapperInstance = null;
            temp.activeName = null;
        }
        // Moves the cursor onto the returned cell, so the next call hands out the cell after it.
        firstCancel = firstCancel.windowHeader;
        return temp;
    }

    internal void FreeBuilder()
    {
        // Existing cells stay linked and are overwritten by later QuoteTeltanex calls. Their old
        // contents must not be relied on.
        firstCancel = activeColor;
    }

    internal void LoadDisk()
    {
        // The sentinel is placed at (32767, 32767) with zero cover and area. LoadDisk drops every
        // cell that was pooled before.
        activeColor = firstCancel = new FunctionStack(32767, 32767, 0, 0);
    }
}

internal class FunctionStack
{
    /// <summary>
    /// The X coordinate of the cell.
    /// </summary>
    internal int activeColor;

    /// <summary>
    /// The Y coordinate of the cell.
    /// </summary>
    internal int firstCancel;

    /// <summary>
    /// The cover value of the cell.
    /// </summary>
    internal int logLength;

    /// <summary>
    /// The area value of the cell.
    /// </summary>
    internal int timerCount;

    /// <summary>
    /// Links to the next cell that has the same scan row in x order; the row loop in
    /// StoreCollection.DeployDirectory follows it.
    /// </summary>
    internal FunctionStack wrapperInstance;
    internal FunctionStack windowHeader;
    internal FunctionStack activeName;

    internal FunctionStack(int x, int y, int cover, int area)
    {
        this.activeColor = x;
        this.firstCancel = y;
        this.timerCount = area;
        this.logLength = cover;
    }

    internal void CloneCondition(int x, int y, int cover, int area)
    {
        this.activeColor = x;
        this.firstCancel = y;
        this.timerCount = area;
        this.logLength = cover;
    }

    internal void RemoveVector(int x, int y)
    {
        this.activeColor = x;
        this.firstCancel = y;
    }

    internal void ClearLine(int cover, int area)
    {
        this.timerCount = area;
        this.logLength = cover;
    }

    /// <summary>
    /// Adds to the cell instead of replacing it, so several edge pieces that hit the same cell add
    /// up.
    /// </summary>
    internal void OrderOutline(int cover, int area)
    {
        this.timerCount += area;
        this.logLength += cover;
    }
}
