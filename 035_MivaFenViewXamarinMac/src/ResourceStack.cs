/*
 * Holds one tile's rendered pixels as an int array and activeUrl, the zoom they were rendered at.
 * On first request, SearchImage flips the rows, optionally drops a one-pixel border and packs the
 * pixels into a CoreGraphics CGImage, then discards the int buffer. The image stays cached until
 * CleanNode disposes it.
 */
using CoreGraphics;
using System.Runtime.CompilerServices;

namespace MivaFen.View.Xamarin.Mac
{
    internal class ResourceStack 
    {		
    	private bool hasUserData;
    	private CGImage image;
        internal BuilderTable urlID;
        private int[] pixels;
        internal double activeUrl;
        internal ResourceStack(BuilderTable tile) 
        {
            this.urlID = tile;
        }
        
        internal CGImage SearchImage 
        {
        
            get
            {            	
                // Built only once. Afterwards pixels is null, so ProcessTemplate reads null and
                // later calls return the cached image.
                if (this.image== null)
                {
                    int widthSource = this.urlID.keywordsAvailable - this.urlID.nextLog;
                    int heightSource = this.urlID.containerList - this.urlID.currentVersion;

                    int width = widthSource;
                    int height = heightSource;

                    // When previousUri is false, the outer ring of source pixels is skipped, so a
                    // 258 by 258 source gives a 256 by 256 image.
                    if (this.urlID.previousUri == false)
                    {
                        width = widthSource - 2;
                        height = heightSource - 2;
                    }

                    int pixelTmp = 0;
                    int byteIndetifier = 0;
                    byte[] pixelBytes = new byte[width * height * 4];

                    CGImageAlphaInfo alphaInfo;
                    // hasUserData selects the byte order below: with it the int's low byte comes
                    // first and alpha is Last; without it the high byte comes first and alpha is
                    // First.
                    if (this.hasUserData)
                    {
                        alphaInfo = CGImageAlphaInfo.Last;
                    }
                    else
                    {
                        alphaInfo = CGImageAlphaInfo.First;
                    }

                    if (this.urlID.previousUri)
                    {
                        for (int i = 0; i < height ; i++)
                        {
                            for (int j = 0; j < width; j++)
                            {
                                // Source row i lands in output row height - 1 - i, so with height
                                // 3 row 0 ends up at row 2.
                                byteIndetifier = ((height - 1 - i) * width) + j;
                                pixelTmp = this.pixels[i * widthSource + j];
                                if (this.hasUserData)
                                {     
                                	pixelBytes[byteIndetifier * 4 + 3] = (byte)((pixelTmp >> 24) & 0xff);
                                    pixelBytes[byteIndetifier * 4 + 2] = (byte)((pixelTmp >> 16) & 0xff);
                                    pixelBytes[byteIndetifier * 4 + 1] = (byte)((pixelTmp >> 8) & 0xff);
                                    pixelBytes[byteIndetifier * 4] = (byte)((pixelTmp) & 0xff);
                                }
                                else
                                {    
                                	pixelBytes[byteIndetifier * 4] = (byte)((pixelTmp >> 24) & 0xff);
                                    pixelBytes[byteIndetifier * 4 + 1] = (byte)((pixelTmp >> 16) & 0xff);
                                    pixelBytes[byteIndetifier * 4 + 2] = (byte)((pixelTmp >> 8) & 0xff);
                                    pixelBytes[byteIndetifier * 4 + 3] = (byte)((pixelTmp) & 0xff);
                                }
                            }
             
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= height; i++ )
                        {
                            for (int j = 1; j <= width; j++)
                            {
                                // Here i and j start at 1 to skip the border. The source uses the
                                // full widthSource stride, and the output goes to row height - i,
                                // column j - 1.
                                byteIndetifier = ((height - i) * width) + j - 1;
                                pixelTmp = this.pixels[i * widthSource + j];
                                if (this.hasUserData)
                                {    
                                	pixelBytes[byteIndetifier * 4 + 3] = (byte)((pixelTmp >> 24) & 0xff);
                                    pixelBytes[byteIndetifier * 4 + 2] = (byte)((pixelTmp >> 16) & 0xff);
                                    pixelBytes[byteIndetifier * 4 + 1] = (byte)((pixelTmp >> 8) & 0xff);
                                    pixelBytes[byteIndetifier * 4] = (byte)((pixelTmp) & 0xff);
                                }
                                else
                                {                                  
                                    pixelBytes[byteIndetifier * 4] = (byte)((pixelTmp >> 24) & 0xff);
                                    pixelBytes[byteIndetifier * 4 + 1] = (byte)((pixelTmp >> 16) & 0xff);
                                    pixelBytes[byteIndetifier * 4 + 2] = (byte)((pixelTmp >> 8) & 0xff);
                                    pixelBytes[byteIndetifier * 4 + 3] = (byte)((pixelTmp) & 0xff);
                                }
                            }

                        }
                    }

                    CGDataProvider provider = new CGDataProvider(pixelBytes, 0, pixelBytes.Length);

                    // 8 bits per component, 32 bits per pixel and width * 4 bytes per row match
                    // the packed array.
                    this.image = new CGImage(width, height, 8, 32, width * 4, CGColorSpace.CreateDeviceRGB(),  alphaInfo, provider, null, false, CGColorRenderingIntent.Default);

                    this.pixels = null;
                }

                return this.image;
            }
        }
        internal void ToggleDockingPane(object[] userData)
        {
            // Only the first element counts; GroupSet passes its renderer factory there.
            this.hasUserData = (userData[0] != null);
        }
        internal void CleanNode()
        {
            if (this.image != null)
            {
                this.image.Dispose();
            }
        }
        internal int[] ProcessTemplate
        {
            set
            {
                this.pixels = value;
            }
            get
            {
                return this.pixels;
            }
        }

    }
}
