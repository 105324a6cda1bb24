/*
 * Text block subclass that carries one extra character, exposed as ListBuilder, alongside the
 * inherited text and font.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;


namespace MivaFen.Mono;

internal class MenuItemInvoker : PdfFormattedTextBlock
{
    internal MenuItemInvoker()
        : base("")
    {
    }

    internal MenuItemInvoker(string? text)
        : base(text)
    {
    }

    internal MenuItemInvoker(string? text, PdfFont? font)
        : base(text, font)
    {
    }

    internal MenuItemInvoker(MenuItemInvoker source)
        : base((PdfFormattedTextBlock)source)
    {
        _info = source._info;
    }

    internal char ListBuilder
    {
        get
        {
            return _info;
        }
        set
        {
            _info = value;
        }
    }

    /// <summary>
    /// Returns a MenuItemInvoker built from this block, so the extra character stays with each
    /// substring; startIndex and length follow Substring's range rules.
    /// </summary>
    internal override PdfFormattedTextBlock ExitActivity(int startIndex, int length)
    {
        return new MenuItemInvoker(this)
        {
            Text = Text.Substring(startIndex, length)
        };
    }

    private char _info;
}
