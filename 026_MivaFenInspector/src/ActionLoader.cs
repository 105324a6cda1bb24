namespace MivaFen.Inspector
{
    /// <summary>
    /// Floyd-Steinberg error diffusion, the default way the one-bit bitmaps (BitmapStream,
    /// StreamType) turn grey levels into black and white: the weights sum to 16, 7/16 goes right,
    /// and 3, 5 and 1 sixteenths go to the line below, centred under the pixel.
    /// </summary>
    public class ActionLoader : PageToken
    {
        public ActionLoader()
            : base(new int[][] {
                new int[] { 7 },
                new int[] { 3, 5, 1 },
            })
        {
        }
    }
}
