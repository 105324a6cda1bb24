/*
 * Acts as the format-dispatching base for one kind of subtable. SearchAspect peeks at the leading
 * format number, rewinds, and hands the stream to the parser for format 1, 2 or 3. It then stamps
 * the result with that format and the supplied ToolboxAttribute, which ToolbarLayout later reads
 * through CloneTreeNode to find its lookups.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win;

internal class EditorSet : BuilderConverter
{
    protected ushort optionsToken;

    private ToolboxAttribute activeColor;

    internal ushort RemoveDatabase
    {
        get
        {
            return optionsToken;
        }
        set
        {
            optionsToken = value;
        }
    }

    protected ToolboxAttribute CloneTreeNode
    {
        get
        {
            return activeColor;
        }
        set
        {
            activeColor = value;
        }
    }

    public EditorSet()
    {
    }

    internal static EditorSet SearchAspect(Stream nextWrapper, ToolboxAttribute lockList)
    {
        _ = nextWrapper.Position;
        EditorSet editorSet = null;
        var valid = true;
        var format = AllocateOutline(nextWrapper, ref valid);
        if (valid)
        {
            // Rewinds the two bytes just read, so each format parser sees the format field at its
            // own start.
            _ = nextWrapper.Seek(-2L, SeekOrigin.Current);
            // Any format other than 1, 2 or 3, or a failed read, leaves the result null, and no
            // attribute or format is stamped.
            switch (format)
            {
                case 1:
                    editorSet = ToolbarSerializer.PrintAspect(nextWrapper);
                    break;
                case 2:
                    editorSet = ToolbarLayout.DeployDrive(nextWrapper);
                    break;
                case 3:
                    editorSet = MemoryConverter.ChangeTextFile(nextWrapper);
                    break;
            }
        }
        if (editorSet != null)
        {
            editorSet.activeColor = lockList;
            editorSet.optionsToken = format;
        }
        return editorSet;
    }

    /// <summary>
    /// The base version performs no substitution and returns null rather than the input; subclasses
    /// such as ToolbarLayout override it.
    /// </summary>
    internal override ushort[] ExtractQueue(params ushort[] nextWrapper)
    {
        return null;
    }

    public override string ToString()
    {
        return BitmapSet.OpenNode(163982);
    }
}
