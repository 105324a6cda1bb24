/*
 * Wraps a DiskLayout that ReplaceBitmap creates and loads, then forwards the inherited lookups and
 * glyph reads to it. ReplaceBitmap must run first, because until then idInstance is null and every
 * forwarding member dereferences it.
 */
namespace MivaFen.Render.Xamarin.Android
{
internal class PathResolver : WindowCollection
{
    private DiskLayout idInstance;
    public PathResolver()
    {
    }
    
    internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] SelectPath
    {
        get
        {
            return idInstance.SelectPath;
        }
    }
    
    internal override string[] ReplaceGroup
    {
        get
        {
            return idInstance.ReplaceGroup;
        }
        set
        {
            idInstance.ReplaceGroup = value;
        }
    }
    
    /// <summary>
    /// Each call discards the previous layout. One name from the PageTable lookup is swapped for
    /// another lookup string before loading, and any other name is passed through unchanged.
    /// </summary>
    internal void ReplaceBitmap(string nextName)
    {
        idInstance = new DiskLayout();
        if (nextName == PageTable.ListMemory(44615))
        {
            idInstance.ReplaceBitmap(PageTable.ListMemory(44646));
        }
        else
        {
            idInstance.ReplaceBitmap(nextName);
        }
        // Replaces whatever ReplaceGroup the load produced with a fresh 256-slot array of nulls.
        idInstance.ReplaceGroup = new string[256];
        // Copies the loaded layout's values into inherited fields.
        syncObjectHandle = idInstance.CleanSymbol;
        namesHeader = idInstance.FormatTreeNode;
    }
    
    internal MenuItemService SplitComponent()
    {
        return null;
    }
    
    internal VectorTable UnregisterPage
    {
        get
        {
            return VectorTable.firstOutput;
        }
    }
    
    internal override int TestAssembly(string nextName)
    {
        return idInstance.TestAssembly(nextName);
    }
    
    internal override int DisableVector(int nextName)
    {
        return idInstance.DisableVector(nextName);
    }
    
    protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition DeleteEmulator(int nextName, double firstOutput, MivaFen.Rendering.Core.ExtensibleGraphicPath optionsHandle)
    {
        // A new ReferenceTable is built over the current layout on every call.
        ReferenceTable reader = new ReferenceTable(idInstance);
        MivaFen.Rendering.Core.Fonts.GlyphDefinition glyph = reader.ListMemory(nextName, optionsHandle);
        return glyph;
    }
}
}
