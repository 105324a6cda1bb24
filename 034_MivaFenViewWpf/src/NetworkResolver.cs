namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Converts layout span image stream to the current thumbnail image view size.
    /// </summary>
    internal class NetworkResolver : global::System.Windows.Data.IValueConverter
    {
        public NetworkResolver()
        {
        }
        /// <summary>
        /// Converts compressed layout span image stream to image with compressed size appropriate for thumbnail view.
        /// </summary>
        /// <param name="value">Image stream.</param>
        /// <param name="targetType">Image size type.</param>
        /// <param name="parameter">Layout page number.</param>
        /// <param name="culture">Language settings.</param>
        /// <returns>Returns converted image.</returns>
        public object Convert(object value, global::System.Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            TextFileConverter device = (TextFileConverter)value;
            if (device != null)
            {
                // Determine required precompressed image resolution based on zoom.
                double ratio = device.TestEmulator.ScreenDpi / 96.0;
                string resolution = PaneStream.EnableMenuItem(5607);
                int dpi = 192;
                if (ratio <= 1)
                {
                    resolution = PaneStream.EnableMenuItem(5612);
                    dpi = 96;
                }
                else if (ratio <= 1.5)
                {
                    resolution = PaneStream.EnableMenuItem(5617);
                    dpi = 144;
                }
                else if (ratio <= 2)
                {
                    resolution = PaneStream.EnableMenuItem(5607);
                    dpi = 192;
                }

                // Read extracted pages dimensions.
                global::System.IO.StreamReader reader = new global::System.IO.StreamReader(global::System.Windows.Application.GetResourceStream(new global::System.Uri(string.Format(PaneStream.EnableMenuItem(5622), parameter, resolution))).Stream);
                // The first two lines of the resource give the width and height in pixels. Parse
                // throws if either is missing or not a number.
                int width = int.Parse(reader.ReadLine());
                int height = int.Parse(reader.ReadLine());

                // Read extracted page image stream.
                global::System.Windows.Resources.StreamResourceInfo ibase = global::System.Windows.Application.GetResourceStream(new global::System.Uri(string.Format(PaneStream.EnableMenuItem(5826), parameter, resolution)));
                var data = new byte[ibase.Stream.Length];
                // A single Read may return fewer bytes than requested, and the number returned is
                // not checked.
                int bytes = ibase.Stream.Read(data, 0, data.Length);

                // Generate page image for thumbnail view from extracted page image stream.
                try
                {
                    global::System.Windows.Media.Imaging.WriteableBitmap image = new global::System.Windows.Media.Imaging.WriteableBitmap(width, height, dpi, dpi, global::System.Windows.Media.PixelFormats.Bgra32, null);
                    image.Lock();
                    // Copies the raw bytes as Bgra32 pixels. The length must equal width × height
                    // × 4, and any error is caught and ends in null.
                    global::System.Runtime.InteropServices.Marshal.Copy(data, 0, image.BackBuffer, data.Length);
                    image.AddDirtyRect(new global::System.Windows.Int32Rect(0, 0, width, height));
                    image.Unlock();
                    return image;
                }
                catch
                {
                    // Ignored.
                }
            }

            // A null value, or image data that cannot be used, gives no image.
            return null;
        }
        /// <summary>
        /// Conversion is not supported.
        /// </summary>
        public object ConvertBack(object value, global::System.Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            // Binding in one direction only.
            throw new global::System.NotSupportedException();
        }
    }
}
