#if !PDF_RENDER_COMPACT_OFF
#if PDF_RENDER || PDF_RENDER_COMPACT
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Fonts;
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Win
{
    internal class TextFileStack : StreamList
    {
        private AddinFactory parentVersion;

        protected byte[] currentLock;
        protected int filterHandle;
        protected int dataSet;
        protected int previousCaption = 14;

        internal TextFileStack(PdfVisualImage activeManager, DeviceInvoker dataPosition, ProjectCollection nextFilter, byte managerToken, AddinFactory parentVersion)
            : base(activeManager, dataPosition, nextFilter, managerToken)
        {
            versionCollection = 4;
            filterHandle = activeManager.Width;
            dataSet = activeManager.Height;

            this.parentVersion = parentVersion;

            currentLock = (activeManager.ImageStream as PdfImageStream).Strips[0];
        }

        internal override void ViewOutline(int[] activeManager, int dataPosition, int nextFilter, int managerToken, int parentVersion)
        {
            rootPath.BuildPage(nextFilter + rootUrl, managerToken + queryInstance, parentVersion);

            int[] rgba = new int[4];
            int fb = 0;
            int sourceFilter = dataPosition;
            #region consts
            uint whitepoint = uriDisposed.ExtractContext;
            int sScaleI2F = (int)whitepoint << 8;
            int halfx = (int)whitepoint * queryAvailable >> 1;
            int halfy = (int)whitepoint * queryDisposed >> 1;
            short[] table = uriDisposed.DisconnectToolbox;
            #endregion

            int[] alphaArray = new int[parentVersion];
            if (this.parentVersion != null)
            {
                this.parentVersion.ViewOutline(alphaArray, 0, nextFilter, managerToken, parentVersion);
            }

            do
            {
                rootPath.ClearAssembly(ref nextFilter, ref managerToken);
                nextFilter += captionID - halfx;
                managerToken += lastCancel - halfy;

                rgba[0] = rgba[1] = rgba[2] = rgba[3] = 8192;

                int xn = managerToken >> 8;
                int xw = (255 - (managerToken & 255)) * variableCount >> 8;
                int sx = 0;


                int yn = nextFilter >> 8;
                int yw = (255 - (nextFilter & 255)) * variablePosition >> 8;
                int ye = yw;


                int ysn = yn;
                int _i = xn;
                int ym = ysn;
                int y = _i;
                while (true)
                {
                    y = _i;
                    if (y < 0)
                    {
                        y = 0;
                    }
                    else if (y >= dataSet)
                    {
                        y = dataSet - 1;
                    }
                    int w = table[xw];
                    ye = yw;
                    while (true)
                    {
                        ym = ysn;
                        if (ym < 0)
                        {
                            ym = 0;
                        }
                        else if (ym >= filterHandle)
                        {
                            ym = filterHandle - 1;
                        }
                        fb = ((dataSet - y - 1) * filterHandle + ym) * versionCollection;
                        int xy = (w * table[ye] + 8192) >> previousCaption;
                        rgba[0] += currentLock[fb] * xy;
                        rgba[1] += currentLock[fb + 1] * xy;
                        rgba[2] += currentLock[fb + 2] * xy;
                        rgba[3] += currentLock[fb + 3] * xy;
                        sx += xy;
                        ye += variablePosition;
                        if (ye >= sScaleI2F)
                        {
                            break;
                        }
                        ysn += 1;
                    }
                    xw += variableCount;
                    if (xw >= sScaleI2F)
                    {
                        break;
                    }
                    ysn = yn;
                    _i += 1;
                }
                rgba[0] /= sx;
                rgba[1] /= sx;
                rgba[2] /= sx;
                rgba[3] /= sx;
                if (rgba[0] < 0)
                {
                    rgba[0] = 0;
                }
                if (rgba[1] < 0)
                {
                    rgba[1] = 0;
                }
                if (rgba[2] < 0)
                {
                    rgba[2] = 0;
                }
                if (rgba[3] < 0)
                {
                    rgba[3] = 0;
                }
                if (rgba[3] > 255)
                {
                    rgba[3] = 255;
                }
                if (rgba[0] > 255)
                {
                    rgba[0] = 255;
                }
                if (rgba[1] > 255)
                {
                    rgba[1] = 255;
                }
                if (rgba[2] > 255)
                {
                    rgba[2] = 255;
                }
                activeManager[dataPosition] = (((rgba[3] * firstGenerator + 255) >> 8) << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                dataPosition++;
                rootPath = DeviceInvoker.ShowReference(rootPath);
                parentVersion--;
            } while (parentVersion > 0);

            if (this.parentVersion != null)
            {
                for (int i = 0; i < alphaArray.Length; i++)
                {
                    activeManager[sourceFilter + i] = (activeManager[sourceFilter + i] & 16777215) + (((((alphaArray[i] & 255) * firstGenerator + 255) >> 8) << 24));
                }
            }
        }
    }
}
#endif
#endif
