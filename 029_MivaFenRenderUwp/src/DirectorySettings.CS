namespace MivaFen.Render.Uwp
{
    internal class DirectorySettings : BookmarkDesigner
    {
        public DirectorySettings()
        {
        }

        internal override void ChangePage(int[] captionPosition, int syncObject, int nextTimer, int[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
        {
            unchecked
            {
                byte sourceRed, sourceGreen, sourceBlue, destinationAlpha, sourceAlpha, destinationRed, destinationGreen, destinationBlue;
                for (int i = 0; i < nextTimer; i++)
                {
                    if (uriList[activeQuery + i] != 0)
                    {
                        sourceAlpha = (byte)(wrapperCache[filterCache + i] >> 24 & 0xff);
                        sourceRed = (byte)(wrapperCache[filterCache + i] >> 16 & 0xff);
                        sourceGreen = (byte)(wrapperCache[filterCache + i] >> 8 & 0xff);
                        sourceBlue = (byte)(wrapperCache[filterCache + i] & 0xff);
                        if (uriList[activeQuery + i] < 255)
                        {
                            sourceAlpha = (byte)((sourceAlpha * uriList[activeQuery + i] + 255) >> 8);
                        }
                        if (sourceAlpha != 0)
                        {                           
                            destinationAlpha = (byte)(captionPosition[syncObject + i] >> 24 & 0xff);
                            destinationRed = (byte)(captionPosition[syncObject + i] >> 16 & 0xff);
                            destinationGreen = (byte)(captionPosition[syncObject + i] >> 8 & 0xff);
                            destinationBlue = (byte)(captionPosition[syncObject + i] & 0xff);
                            byte destinationAlphaRatio = (byte)(255 - destinationAlpha);
                            byte sourceAlphaRatio = (byte)(255 - sourceAlpha);
                            int sourceAlphaDestinationRed = destinationRed * sourceAlpha;
                            int sourceAlphaDestinationGreen = destinationGreen * sourceAlpha;
                            int sourceAlphaDestinationBlue = destinationBlue * sourceAlpha;
                            int destinationAlphaSourceRed = sourceRed * destinationAlpha;
                            int destinationAlphaSourceGreen = sourceGreen * destinationAlpha;
                            int destinationAlphaSourceBlue = sourceBlue * destinationAlpha;
                            int sourceAlphaDestinationAlpha = sourceAlpha * destinationAlpha;
                            destinationRed = (byte)(destinationAlphaSourceRed + sourceAlphaDestinationRed >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceRed * destinationAlphaRatio + destinationRed * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationRed / (255 - (sourceRed << 8) / sourceAlpha) + (sourceRed * destinationAlphaRatio + destinationRed * sourceAlphaRatio + 255 >> 8));
                            destinationGreen = (byte)(destinationAlphaSourceGreen + sourceAlphaDestinationGreen >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceGreen * destinationAlphaRatio + destinationGreen * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationGreen / (255 - (sourceGreen << 8) / sourceAlpha) + (sourceGreen * destinationAlphaRatio + destinationGreen * sourceAlphaRatio + 255 >> 8));
                            destinationBlue = (byte)(destinationAlphaSourceBlue + sourceAlphaDestinationBlue >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceBlue * destinationAlphaRatio + destinationBlue * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationBlue / (255 - (sourceBlue << 8) / sourceAlpha) + (sourceBlue * destinationAlphaRatio + destinationBlue * sourceAlphaRatio + 255 >> 8));
                            destinationAlpha = (byte)(sourceAlpha + destinationAlpha - (sourceAlpha * destinationAlpha + 255 >> 8));
                            captionPosition[syncObject + i] = (((((destinationAlpha << 8) + destinationRed) << 8) + destinationGreen) << 8) + destinationBlue;
                        }
                    }
                }
            }
        }

        internal override void ChangePage(int[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
        {
            unchecked
            {
                byte sourceRed, sourceGreen, sourceBlue, destinationAlpha, sourceAlpha, destinationRed, destinationGreen, destinationBlue;
                for (int i = 0; i < nextTimer; i++)
                {
                    if (filterCache[uriList + i] != 0)
                    {
                        sourceAlpha = (byte)(wrapperCache >> 24 & 0xff);
                        sourceRed = (byte)(wrapperCache >> 16 & 0xff);
                        sourceGreen = (byte)(wrapperCache >> 8 & 0xff);
                        sourceBlue = (byte)(wrapperCache & 0xff);
                        if (filterCache[uriList + i] < 255)
                        {
                            sourceAlpha = (byte)((sourceAlpha * filterCache[uriList + i] + 255) >> 8);
                        }
                        if (sourceAlpha != 0)
                        {                            
                            destinationAlpha = (byte)(captionPosition[syncObject + i] >> 24 & 0xff);
                            destinationRed = (byte)(captionPosition[syncObject + i] >> 16 & 0xff);
                            destinationGreen = (byte)(captionPosition[syncObject + i] >> 8 & 0xff);
                            destinationBlue = (byte)(captionPosition[syncObject + i] & 0xff);
                            byte destinationAlphaRatio = (byte)(255 - destinationAlpha);
                            byte sourceAlphaRatio = (byte)(255 - sourceAlpha);
                            int sourceAlphaDestinationRed = destinationRed * sourceAlpha;
                            int sourceAlphaDestinationGreen = destinationGreen * sourceAlpha;
                            int sourceAlphaDestinationBlue = destinationBlue * sourceAlpha;
                            int destinationAlphaSourceRed = sourceRed * destinationAlpha;
                            int destinationAlphaSourceGreen = sourceGreen * destinationAlpha;
                            int destinationAlphaSourceBlue = sourceBlue * destinationAlpha;
                            int sourceAlphaDestinationAlpha = sourceAlpha * destinationAlpha;
                            destinationRed = (byte)(destinationAlphaSourceRed + sourceAlphaDestinationRed >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceRed * destinationAlphaRatio + destinationRed * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationRed / (255 - (sourceRed << 8) / sourceAlpha) + (sourceRed * destinationAlphaRatio + destinationRed * sourceAlphaRatio + 255 >> 8));
                            destinationGreen = (byte)(destinationAlphaSourceGreen + sourceAlphaDestinationGreen >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceGreen * destinationAlphaRatio + destinationGreen * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationGreen / (255 - (sourceGreen << 8) / sourceAlpha) + (sourceGreen * destinationAlphaRatio + destinationGreen * sourceAlphaRatio + 255 >> 8));
                            destinationBlue = (byte)(destinationAlphaSourceBlue + sourceAlphaDestinationBlue >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceBlue * destinationAlphaRatio + destinationBlue * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationBlue / (255 - (sourceBlue << 8) / sourceAlpha) + (sourceBlue * destinationAlphaRatio + destinationBlue * sourceAlphaRatio + 255 >> 8));
                            destinationAlpha = (byte)(sourceAlpha + destinationAlpha - (sourceAlpha * destinationAlpha + 255 >> 8));
                            captionPosition[syncObject + i] = (((((destinationAlpha << 8) + destinationRed) << 8) + destinationGreen) << 8) + destinationBlue;
                        }
                    }
                }
            }
        }

        internal override void ChangePage(byte[] captionPosition, int syncObject, int nextTimer, byte[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
        {
            unchecked
            {
                byte sourceRed, sourceGreen, sourceBlue, destinationAlpha, sourceAlpha, destinationRed, destinationGreen, destinationBlue;
                for (int i = 0; i < nextTimer; i++)
                {
                    if (uriList[activeQuery + i] != 0)
                    {
                        sourceRed = wrapperCache[filterCache + 4 * i]; sourceGreen = wrapperCache[filterCache + 4 * i + 1]; sourceBlue = wrapperCache[filterCache + 4 * i + 2]; sourceAlpha = wrapperCache[filterCache + 4 * i + 3];
                        if (uriList[activeQuery + i] < 255)
                        {
                            sourceAlpha = (byte)((sourceAlpha * uriList[activeQuery + i] + 255) >> 8);
                        }
                        if (sourceAlpha != 0)
                        {                            
                            destinationRed = captionPosition[syncObject + 4 * i]; destinationGreen = captionPosition[syncObject + 4 * i + 1]; destinationBlue = captionPosition[syncObject + 4 * i + 2]; destinationAlpha = captionPosition[syncObject + 4 * i + 3];
                            byte destinationAlphaRatio = (byte)(255 - destinationAlpha);
                            byte sourceAlphaRatio = (byte)(255 - sourceAlpha);
                            int sourceAlphaDestinationRed = destinationRed * sourceAlpha;
                            int sourceAlphaDestinationGreen = destinationGreen * sourceAlpha;
                            int sourceAlphaDestinationBlue = destinationBlue * sourceAlpha;
                            int destinationAlphaSourceRed = sourceRed * destinationAlpha;
                            int destinationAlphaSourceGreen = sourceGreen * destinationAlpha;
                            int destinationAlphaSourceBlue = sourceBlue * destinationAlpha;
                            int sourceAlphaDestinationAlpha = sourceAlpha * destinationAlpha;
                            destinationRed = (byte)(destinationAlphaSourceRed + sourceAlphaDestinationRed >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceRed * destinationAlphaRatio + destinationRed * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationRed / (255 - (sourceRed << 8) / sourceAlpha) + (sourceRed * destinationAlphaRatio + destinationRed * sourceAlphaRatio + 255 >> 8));
                            destinationGreen = (byte)(destinationAlphaSourceGreen + sourceAlphaDestinationGreen >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceGreen * destinationAlphaRatio + destinationGreen * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationGreen / (255 - (sourceGreen << 8) / sourceAlpha) + (sourceGreen * destinationAlphaRatio + destinationGreen * sourceAlphaRatio + 255 >> 8));
                            destinationBlue = (byte)(destinationAlphaSourceBlue + sourceAlphaDestinationBlue >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceBlue * destinationAlphaRatio + destinationBlue * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationBlue / (255 - (sourceBlue << 8) / sourceAlpha) + (sourceBlue * destinationAlphaRatio + destinationBlue * sourceAlphaRatio + 255 >> 8));
                            destinationAlpha = (byte)(sourceAlpha + destinationAlpha - (sourceAlpha * destinationAlpha + 255 >> 8));
                            captionPosition[syncObject + 4 * i] = destinationRed; captionPosition[syncObject + 4 * i + 1] = destinationGreen; captionPosition[syncObject + 4 * i + 2] = destinationBlue; captionPosition[syncObject + 4 * i + 3] = destinationAlpha;
                        }
                    }
                }
            }
        }

        internal override void ChangePage(byte[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
        {
            unchecked
            {
                byte sourceRed, sourceGreen, sourceBlue, destinationAlpha, sourceAlpha, destinationRed, destinationGreen, destinationBlue;
                for (int i = 0; i < nextTimer; i++)
                {
                    if (filterCache[uriList + i] != 0)
                    {
                        sourceAlpha = (byte)(wrapperCache >> 24 & 0xff);
                        sourceRed = (byte)(wrapperCache >> 16 & 0xff);
                        sourceGreen = (byte)(wrapperCache >> 8 & 0xff);
                        sourceBlue = (byte)(wrapperCache & 0xff);
                        if (filterCache[uriList + i] < 255)
                        {
                            sourceAlpha = (byte)((sourceAlpha * filterCache[uriList + i] + 255) >> 8);
                        }
                        if (sourceAlpha != 0)
                        {                            
                            destinationRed = captionPosition[syncObject + 4 * i]; destinationGreen = captionPosition[syncObject + 4 * i + 1]; destinationBlue = captionPosition[syncObject + 4 * i + 2]; destinationAlpha = captionPosition[syncObject + 4 * i + 3];
                            byte destinationAlphaRatio = (byte)(255 - destinationAlpha);
                            byte sourceAlphaRatio = (byte)(255 - sourceAlpha);
                            int sourceAlphaDestinationRed = destinationRed * sourceAlpha;
                            int sourceAlphaDestinationGreen = destinationGreen * sourceAlpha;
                            int sourceAlphaDestinationBlue = destinationBlue * sourceAlpha;
                            int destinationAlphaSourceRed = sourceRed * destinationAlpha;
                            int destinationAlphaSourceGreen = sourceGreen * destinationAlpha;
                            int destinationAlphaSourceBlue = sourceBlue * destinationAlpha;
                            int sourceAlphaDestinationAlpha = sourceAlpha * destinationAlpha;
                            destinationRed = (byte)(destinationAlphaSourceRed + sourceAlphaDestinationRed >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceRed * destinationAlphaRatio + destinationRed * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationRed / (255 - (sourceRed << 8) / sourceAlpha) + (sourceRed * destinationAlphaRatio + destinationRed * sourceAlphaRatio + 255 >> 8));
                            destinationGreen = (byte)(destinationAlphaSourceGreen + sourceAlphaDestinationGreen >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceGreen * destinationAlphaRatio + destinationGreen * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationGreen / (255 - (sourceGreen << 8) / sourceAlpha) + (sourceGreen * destinationAlphaRatio + destinationGreen * sourceAlphaRatio + 255 >> 8));
                            destinationBlue = (byte)(destinationAlphaSourceBlue + sourceAlphaDestinationBlue >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceBlue * destinationAlphaRatio + destinationBlue * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationBlue / (255 - (sourceBlue << 8) / sourceAlpha) + (sourceBlue * destinationAlphaRatio + destinationBlue * sourceAlphaRatio + 255 >> 8));
                            destinationAlpha = (byte)(sourceAlpha + destinationAlpha - (sourceAlpha * destinationAlpha + 255 >> 8));
                            captionPosition[syncObject + 4 * i] = destinationRed; captionPosition[syncObject + 4 * i + 1] = destinationGreen; captionPosition[syncObject + 4 * i + 2] = destinationBlue; captionPosition[syncObject + 4 * i + 3] = destinationAlpha;                            
                        }
                    }
                }
            }
        }

        internal override void CleanActivator(byte[] captionPosition, int syncObject, int nextTimer, byte[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
        {

            byte destinationAlpha = 255;
            unchecked
            {
                byte sourceRed, sourceGreen, sourceBlue, sourceAlpha, destinationRed, destinationGreen, destinationBlue;
                for (int i = 0; i < nextTimer; i++)
                {
                    if (uriList[activeQuery + i] != 0)
                    {
                        sourceRed = wrapperCache[filterCache + 4 * i]; sourceGreen = wrapperCache[filterCache + 4 * i + 1]; sourceBlue = wrapperCache[filterCache + 4 * i + 2]; sourceAlpha = wrapperCache[filterCache + 4 * i + 3];
                        if (uriList[activeQuery + i] < 255)
                        {
                            sourceAlpha = (byte)((sourceAlpha * uriList[activeQuery + i] + 255) >> 8);
                        }
                        if (sourceAlpha != 0)
                        {                            
                            destinationRed = captionPosition[syncObject + 3 * i]; destinationGreen = captionPosition[syncObject + 3 * i + 1]; destinationBlue = captionPosition[syncObject + 3 * i + 2];
                            byte destinationAlphaRatio = (byte)(255 - destinationAlpha);
                            byte sourceAlphaRatio = (byte)(255 - sourceAlpha);
                            int sourceAlphaDestinationRed = destinationRed * sourceAlpha;
                            int sourceAlphaDestinationGreen = destinationGreen * sourceAlpha;
                            int sourceAlphaDestinationBlue = destinationBlue * sourceAlpha;
                            int destinationAlphaSourceRed = sourceRed * destinationAlpha;
                            int destinationAlphaSourceGreen = sourceGreen * destinationAlpha;
                            int destinationAlphaSourceBlue = sourceBlue * destinationAlpha;
                            int sourceAlphaDestinationAlpha = sourceAlpha * destinationAlpha;
                            destinationRed = (byte)(destinationAlphaSourceRed + sourceAlphaDestinationRed >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceRed * destinationAlphaRatio + destinationRed * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationRed / (255 - (sourceRed << 8) / sourceAlpha) + (sourceRed * destinationAlphaRatio + destinationRed * sourceAlphaRatio + 255 >> 8));
                            destinationGreen = (byte)(destinationAlphaSourceGreen + sourceAlphaDestinationGreen >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceGreen * destinationAlphaRatio + destinationGreen * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationGreen / (255 - (sourceGreen << 8) / sourceAlpha) + (sourceGreen * destinationAlphaRatio + destinationGreen * sourceAlphaRatio + 255 >> 8));
                            destinationBlue = (byte)(destinationAlphaSourceBlue + sourceAlphaDestinationBlue >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceBlue * destinationAlphaRatio + destinationBlue * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationBlue / (255 - (sourceBlue << 8) / sourceAlpha) + (sourceBlue * destinationAlphaRatio + destinationBlue * sourceAlphaRatio + 255 >> 8));
                            captionPosition[syncObject + 3 * i] = destinationRed; captionPosition[syncObject + 3 * i + 1] = destinationGreen; captionPosition[syncObject + 3 * i + 2] = destinationBlue;
                        }
                    }
                }
            }
        }

        internal override void CleanActivator(byte[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
        {

            byte destinationAlpha = 255;
            unchecked
            {
                byte sourceRed, sourceGreen, sourceBlue, sourceAlpha, destinationRed, destinationGreen, destinationBlue;
                for (int i = 0; i < nextTimer; i++)
                {
                    if (filterCache[uriList + i] != 0)
                    {
                        sourceAlpha = (byte)(wrapperCache >> 24 & 0xff);
                        sourceRed = (byte)(wrapperCache >> 16 & 0xff);
                        sourceGreen = (byte)(wrapperCache >> 8 & 0xff);
                        sourceBlue = (byte)(wrapperCache & 0xff);
                        if (filterCache[uriList + i] < 255)
                        {
                            sourceAlpha = (byte)((sourceAlpha * filterCache[uriList + i] + 255) >> 8);
                        }
                        if (sourceAlpha != 0)
                        {                            
                            destinationRed = captionPosition[syncObject + 3 * i]; destinationGreen = captionPosition[syncObject + 3 * i + 1]; destinationBlue = captionPosition[syncObject + 3 * i + 2];
                            byte destinationAlphaRatio = (byte)(255 - destinationAlpha);
                            byte sourceAlphaRatio = (byte)(255 - sourceAlpha);
                            int sourceAlphaDestinationRed = destinationRed * sourceAlpha;
                            int sourceAlphaDestinationGreen = destinationGreen * sourceAlpha;
                            int sourceAlphaDestinationBlue = destinationBlue * sourceAlpha;
                            int destinationAlphaSourceRed = sourceRed * destinationAlpha;
                            int destinationAlphaSourceGreen = sourceGreen * destinationAlpha;
                            int destinationAlphaSourceBlue = sourceBlue * destinationAlpha;
                            int sourceAlphaDestinationAlpha = sourceAlpha * destinationAlpha;
                            destinationRed = (byte)(destinationAlphaSourceRed + sourceAlphaDestinationRed >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceRed * destinationAlphaRatio + destinationRed * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationRed / (255 - (sourceRed << 8) / sourceAlpha) + (sourceRed * destinationAlphaRatio + destinationRed * sourceAlphaRatio + 255 >> 8));
                            destinationGreen = (byte)(destinationAlphaSourceGreen + sourceAlphaDestinationGreen >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceGreen * destinationAlphaRatio + destinationGreen * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationGreen / (255 - (sourceGreen << 8) / sourceAlpha) + (sourceGreen * destinationAlphaRatio + destinationGreen * sourceAlphaRatio + 255 >> 8));
                            destinationBlue = (byte)(destinationAlphaSourceBlue + sourceAlphaDestinationBlue >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceBlue * destinationAlphaRatio + destinationBlue * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationBlue / (255 - (sourceBlue << 8) / sourceAlpha) + (sourceBlue * destinationAlphaRatio + destinationBlue * sourceAlphaRatio + 255 >> 8));
                            captionPosition[syncObject + 3 * i] = destinationRed; captionPosition[syncObject + 3 * i + 1] = destinationGreen; captionPosition[syncObject + 3 * i + 2] = destinationBlue;                            
                        }
                    }
                }
            }
        }

        internal override void ChangePartition(byte[] captionPosition, int syncObject, int nextTimer, byte[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
        {

            byte destinationAlpha = 255;
            unchecked
            {
                byte destinationRed, sourceRed, sourceAlpha;
                for (int i = 0; i < nextTimer; i++)
                {
                    if (uriList[activeQuery + i] != 0)
                    {
                        sourceRed = wrapperCache[filterCache + 2 * i]; sourceAlpha = wrapperCache[filterCache + 2 * i + 1];
                        if (uriList[activeQuery + i] < 255)
                        {
                            sourceAlpha = (byte)((sourceAlpha * uriList[activeQuery + i] + 255) >> 8);
                        }
                        if (sourceAlpha != 0)
                        {                            
                            destinationRed = captionPosition[syncObject + i];
                            byte destinationAlphaRatio = (byte)(255 - destinationAlpha);
                            byte sourceAlphaRatio = (byte)(255 - sourceAlpha);
                            int sourceAlphaDestinationRed = destinationRed * sourceAlpha;
                            int destinationAlphaSourceRed = sourceRed * destinationAlpha;
                            int sourceAlphaDestinationAlpha = sourceAlpha * destinationAlpha;
                            destinationRed = (byte)(destinationAlphaSourceRed + sourceAlphaDestinationRed >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceRed * destinationAlphaRatio + destinationRed * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationRed / (255 - (sourceRed << 8) / sourceAlpha) + (sourceRed * destinationAlphaRatio + destinationRed * sourceAlphaRatio + 255 >> 8));
                            captionPosition[syncObject + i] = destinationRed;
                        }
                    }
                }
            }
        }

        internal override void ChangePartition(byte[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
        {
            byte destinationAlpha = 255;
            unchecked
            {
                byte destinationRed, sourceRed, sourceAlpha;
                for (int i = 0; i < nextTimer; i++)
                {
                    if (filterCache[uriList + i] != 0)
                    {
                        sourceAlpha = (byte)(wrapperCache >> 8 & 0xff);
                        sourceRed = (byte)(wrapperCache & 0xff);
                        if (filterCache[uriList + i] < 255)
                        {
                            sourceAlpha = (byte)((sourceAlpha * filterCache[uriList + i] + 255) >> 8);
                        }
                        if (sourceAlpha != 0)
                        {                            
                            destinationRed = captionPosition[syncObject + i];
                            byte destinationAlphaRatio = (byte)(255 - destinationAlpha);
                            byte sourceAlphaRatio = (byte)(255 - sourceAlpha);
                            int sourceAlphaDestinationRed = destinationRed * sourceAlpha;
                            int destinationAlphaSourceRed = sourceRed * destinationAlpha;
                            int sourceAlphaDestinationAlpha = sourceAlpha * destinationAlpha;
                            destinationRed = (byte)(destinationAlphaSourceRed + sourceAlphaDestinationRed >= sourceAlphaDestinationAlpha ? sourceAlphaDestinationAlpha + sourceRed * destinationAlphaRatio + destinationRed * sourceAlphaRatio + 255 >> 8 : sourceAlphaDestinationRed / (255 - (sourceRed << 8) / sourceAlpha) + (sourceRed * destinationAlphaRatio + destinationRed * sourceAlphaRatio + 255 >> 8));
                            captionPosition[syncObject + i] = destinationRed;
                        }
                    }
                }
            }
        }
    }
}
