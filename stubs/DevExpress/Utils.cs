// Stand-in for the DevExpress WinForms utility library (DevExpress.Utils, Utils.Svg, Utils.Menu, LookAndFeel,
// Skins): appearances, image collections, popup-menu items and tooltips, as far as the Inspector (part 026)
// uses them, built on System.Drawing and Windows Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { False, Default }

    public enum WordWrap { Default, Wrap }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public WordWrap WordWrap { get; set; }
    }

    /// <summary>Colours and font of one element; applied to a control where Options says so.</summary>
    public class AppearanceObject
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

        internal void ApplyTo(Control control)
        {
            if (Options.UseBackColor) control.BackColor = BackColor;
            if (Options.UseForeColor) control.ForeColor = ForeColor;
            if (Options.UseFont && Font != null) control.Font = Font;
        }
    }

    /// <summary>An image strip stored in a form's resources: one bitmap whose width is a whole number of
    /// square images (this stand-in's format; the bytes are any image System.Drawing reads).</summary>
    [TypeConverter(typeof(ImageCollectionStreamerConverter))]
    public class ImageCollectionStreamer
    {
        internal readonly List<Image> Images = new List<Image>();

        internal ImageCollectionStreamer(byte[] data)
        {
            using (var strip = new Bitmap(new MemoryStream(data)))
            {
                int side = strip.Height;
                for (int x = 0; side > 0 && x + side <= strip.Width; x += side)
                    Images.Add(strip.Clone(new Rectangle(x, 0, side, side), strip.PixelFormat));
            }
        }
    }

    public class ImageCollectionStreamerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(byte[]) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value is byte[] data ? new ImageCollectionStreamer(data) : base.ConvertFrom(context, culture, value);
        }
    }

    public class Images : List<Image>
    {
        /// <summary>Names an image; the controls here look images up by index only.</summary>
        public void SetKeyName(int index, string name) { }
    }

    public class ImageCollection : Component, ISupportInitialize
    {
        internal ImageCollection() { }
        public ImageCollection(IContainer container) { container?.Add(this); }

        public Images Images { get; } = new Images();

        public ImageCollectionStreamer ImageStream
        {
            get { return null; }
            set { Images.Clear(); if (value != null) Images.AddRange(value.Images); }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class SharedImageCollection : Component, ISupportInitialize
    {
        public SharedImageCollection(IContainer container) { container?.Add(this); }

        public ImageCollection ImageSource { get; } = new ImageCollection();
        public Control ParentControl { get; set; }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>The images of a shared or plain image collection.</summary>
        internal static Images ImagesOf(object images)
        {
            return images is SharedImageCollection shared ? shared.ImageSource.Images : (images as ImageCollection)?.Images;
        }

        /// <summary>The images as a Windows Forms image list, for the controls that draw them.</summary>
        internal static ImageList ToImageList(object images)
        {
            var source = ImagesOf(images);
            if (source == null) return images as ImageList;
            var list = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
            if (source.Count > 0) list.ImageSize = source[0].Size;
            foreach (var image in source) list.Images.Add(image);
            return list;
        }
    }

    public class SvgImageCollection : Component, ISupportInitialize
    {
        public SvgImageCollection(IContainer container) { container?.Add(this); }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class ToolTipController : Component
    {
        readonly ToolTip toolTip = new ToolTip();

        public ToolTipController(IContainer container) { container?.Add(this); }

        /// <summary>Shows a hint next to the mouse pointer over the active form.</summary>
        public void ShowHint(string text)
        {
            var form = Form.ActiveForm;
            if (form == null) return;
            var at = form.PointToClient(Cursor.Position);
            toolTip.Show(text, form, at.X + 16, at.Y + 16);
            shownOn = form;
        }

        public void HideHint()
        {
            if (shownOn != null && !shownOn.IsDisposed) toolTip.Hide(shownOn);
            shownOn = null;
        }

        Form shownOn;

        protected override void Dispose(bool disposing)
        {
            if (disposing) toolTip.Dispose();
            base.Dispose(disposing);
        }
    }

    public class ImageOptions
    {
        public int ImageIndex { get; set; } = -1;
        public Image Image { get; set; }
        public Svg.SvgImage SvgImage { get; set; }
    }
}

namespace DevExpress.Utils.Svg
{
    /// <summary>An SVG picture as stored in a form's resources. Windows Forms does not draw SVG, so items
    /// show their indexed image instead.</summary>
    [TypeConverter(typeof(SvgImageConverter))]
    public class SvgImage
    {
        internal SvgImage(byte[] data) { }
    }

    public class SvgImageConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(byte[]) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value is byte[] data ? new SvgImage(data) : base.ConvertFrom(context, culture, value);
        }
    }
}

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        readonly EventHandler click;

        internal DXMenuItem() { }

        internal DXMenuItem(string caption) { Caption = caption; }

        public DXMenuItem(string caption, EventHandler click) : this(caption) { this.click = click; }

        internal string Caption { get; }
        public object Tag { get; set; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();

        /// <summary>The Windows Forms menu item that shows this item; clicking it raises Click with this
        /// item as the sender.</summary>
        internal virtual ToolStripMenuItem CreateMenuItem()
        {
            var item = new ToolStripMenuItem(Caption, ImageOptions.Image);
            item.Click += (s, e) => click?.Invoke(this, EventArgs.Empty);
            return item;
        }
    }

    public class DXMenuItemCollection : List<DXMenuItem>
    {
        public new int Add(DXMenuItem item)
        {
            base.Add(item);
            return Count - 1;
        }
    }

    public class DXSubMenuItem : DXMenuItem
    {
        internal DXSubMenuItem() { }
        public DXSubMenuItem(string caption) : base(caption) { }

        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

        internal override ToolStripMenuItem CreateMenuItem()
        {
            var item = base.CreateMenuItem();
            DXPopupMenu.AddItems(item.DropDownItems, Items);
            return item;
        }
    }

    public class DXPopupMenu : DXSubMenuItem
    {
        internal static void AddItems(ToolStripItemCollection target, IEnumerable<DXMenuItem> items)
        {
            foreach (var item in items) target.Add(item.CreateMenuItem());
        }

        /// <summary>Shows the items as a context menu at a point of a control.</summary>
        internal void ShowPopup(Control control, Point location)
        {
            var strip = new ContextMenuStrip();
            AddItems(strip.Items, Items);
            strip.Closed += (s, e) => control.BeginInvoke(new Action(strip.Dispose));
            strip.Show(control, location);
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public string SkinName { get; set; }
        public bool UseDefaultLookAndFeel { get; set; } = true;
    }

    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel(IContainer container) { container?.Add(this); }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }
}

namespace DevExpress.Skins
{
    public static class SkinManager
    {
        /// <summary>Asks for skinned form frames; Windows Forms keeps drawing the system's frames.</summary>
        public static void EnableFormSkins() { }
    }
}
