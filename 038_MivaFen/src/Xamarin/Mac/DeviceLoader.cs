/*
 * Holds eight integers fixed at construction and exposes them through read-only properties. Four
 * further values are derived from them with integer arithmetic, and there is no other state or
 * behaviour.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class DeviceLoader
    {
        private int _BuilderTextureWidth;
        private int _BuilderTextureHeight;
        private int _AfterBuilderTextureWidth;
        private int _AfterBuilderTextureHeight;
        private int _BuilderTextureType;
        private int _BuilderTextureCode;
        private int _EffectPixelWidth;
        private int _EffectPixelHight;

        internal DeviceLoader(int _BuilderTextureWidth, int _BuilderTextureHeight, int _AfterBuilderTextureWidth, int _AfterBuilderTextureHeight, int _BuilderTextureType, int _BuilderTextureCode, int _EffectPixelWidth, int _EffectPixelHight)
        {
            this._BuilderTextureWidth = _BuilderTextureWidth;
            this._BuilderTextureHeight = _BuilderTextureHeight;
            this._AfterBuilderTextureWidth = _AfterBuilderTextureWidth;
            this._AfterBuilderTextureHeight = _AfterBuilderTextureHeight;
            this._BuilderTextureType = _BuilderTextureType;
            this._BuilderTextureCode = _BuilderTextureCode;
            this._EffectPixelWidth = _EffectPixelWidth;
            this._EffectPixelHight = _EffectPixelHight;
        }
        internal int DeleteProcess
        {
            get { return _BuilderTextureWidth; }
        }

        internal int ToggleNode
        {
            get { return _BuilderTextureHeight; }
        }

        /// <summary>
        /// Subtracts twice _AfterBuilderTextureHeight from the width and divides by it, truncating:
        /// width 100 with 10 gives (100 - 20) / 10 = 8. A zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        internal int QuoteBookmark
        {
            get
            {
                return (_BuilderTextureWidth - 2 * _AfterBuilderTextureHeight) / _AfterBuilderTextureHeight;
            }
        }

        /// <summary>
        /// Same formula on the height, but with _AfterBuilderTextureWidth as the divisor: height 75
        /// with 7 gives (75 - 14) / 7 = 8.
        /// </summary>
        internal int EditDomain
        {
            get
            {
                return (_BuilderTextureHeight - 2 * _AfterBuilderTextureWidth) / _AfterBuilderTextureWidth;
            }
        }

        internal int DeleteOptions
        {
            get { return _AfterBuilderTextureWidth; }
        }

        internal int LoadDevice
        {
            get { return _AfterBuilderTextureHeight; }
        }

        /// <summary>
        /// Multiplies QuoteBookmark back by its divisor, so the width 100 example gives 80, without
        /// the two borders and any remainder.
        /// </summary>
        internal int OrderView
        {
            get { return QuoteBookmark * _AfterBuilderTextureHeight; }
        }

        /// <summary>
        /// Same for EditDomain: the height 75 example gives 8 * 7 = 56.
        /// </summary>
        internal int DeleteFile
        {
            get { return EditDomain * _AfterBuilderTextureWidth; }
        }

        internal int SortToolbar
        {
            get { return _BuilderTextureType; }
        }

        internal int ListTemplate
        {
            get { return _BuilderTextureCode; }
        }
        internal int PublishVector
        {
            get { return _EffectPixelWidth; }
        }
        internal int ListTeltanex
        {
            get { return _EffectPixelHight; }
        }
    }
}
