/*
 * Holds five unrelated values, a DialogSettings, a FunctionEventArgs, an unsigned integer, a
 * double and an int, behind internal read-write properties. Each property reads or writes exactly
 * one backing field, with no validation and no side effects. Callers therefore decide the order in
 * which values are set and what they mean.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
    internal class AssemblyHelper
    {
        /// <summary>
        /// Property names do not match field names: ChangeGroup wraps mImage, CloneXmlFile wraps
        /// m_Builder, HideActivity wraps m_StyleType, BatchBuildForm wraps m_GroupName and Build
        /// wraps m_ManifestPath.
        /// </summary>
        private DialogSettings mImage;
        private FunctionEventArgs m_Builder;
        private uint m_StyleType;
        private double m_GroupName;
        private int m_ManifestPath;

        internal AssemblyHelper()
        {
        }

        internal DialogSettings ChangeGroup
        {
            get
            {
                return this.mImage;
            }
            set
            {
                this.mImage = value;
            }
        }

        internal FunctionEventArgs CloneXmlFile
        {
            get
            {
                return this.m_Builder;
            }
            set
            {
                this.m_Builder = value;
            }
        }

        internal uint HideActivity
        {
            get
            {
                return this.m_StyleType;
            }
            set
            {
                this.m_StyleType = value;
            }
        }

        internal double BatchBuildForm
        {
            get
            {
                return this.m_GroupName;
            }
            set
            {
                this.m_GroupName = value;
            }
        }

        internal int Build
        {
            get
            {
                return this.m_ManifestPath;
            }
            set
            {
                this.m_ManifestPath = value;
            }
        }

    }
}
