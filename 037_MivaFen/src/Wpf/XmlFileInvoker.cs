/*
 * Holds state only, with no logic of its own: flags, integers, a uint, eight ImageFactory
 * references, nine PaneSettings references, one CommandTable and a byte array.
 */
using MivaFen.Content;
using MivaFen.Fonts;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Core;

namespace MivaFen.Wpf
{
  internal class XmlFileInvoker
  {
    public XmlFileInvoker()
    {
    }

    internal bool isVisible;
    internal bool m_LookInInclude;
    internal bool typeSize;
    internal DeploymentQueue m_TextWriter;
    internal bool m_DefaultQueue;
    internal ViewHelper m_ChildControls;
    internal int m_TreeLocation;
    internal uint resolveFile;
    internal int sectionIndex;
    internal int downloadFtpFiles;
    /// <summary>
    /// The reference fields are null until something assigns them, because the constructor sets
    /// nothing.
    /// </summary>
    internal ImageFactory m_MonochromeFull;
    internal ImageFactory firstname;
    internal ImageFactory m_MonochromeHD;
    internal ImageFactory m_MonochromeHSV;
    internal ImageFactory m_MonochromeRGB;
    internal ImageFactory m_LookInDrives;
    internal ImageFactory firstStride;
    internal ImageFactory secondStride;
    internal PaneSettings m_BitsPerComponentSelected;
    internal PaneSettings m_BitsPerComponentFull;
    internal PaneSettings m_BitsPerComponentHD;
    internal PaneSettings m_BitsPerComponentHSV;
    /// <summary>
    /// This field is a CommandTable, not a PaneSettings like the fields around it.
    /// </summary>
    internal CommandTable m_BitsPerComponentRGB;
    internal PaneSettings m_MonochromeRGBGamma;
    internal PaneSettings versionNumber;
    internal PaneSettings firstResource;
    internal PaneSettings secondResource;
    internal PaneSettings lastResource;
    internal bool uninstallFile;
    /// <summary>
    /// Allocated with the object as four zero bytes.
    /// </summary>
    internal byte[] accessVersion = new byte[4];
  }
}
