/*
 * Holds a typeface name, style and blend mode; new instances default to Normal blending, and
 * copies take the blend mode and a style built from the source's, but no name.
 */
using MivaFen.Graphics;
using System;

namespace SeldaZo
{
	internal class DeploymentList
	{
		internal String typefaceName;
		internal ActionDesigner typefaceStyle;
		internal PdfBlendMode blendMode;

		internal DeploymentList()
		{
			this.blendMode = PdfBlendMode.Normal;
		}

		internal DeploymentList(DeploymentList other)
		{
			this.typefaceStyle = new ActionDesigner(other.typefaceStyle);
			this.blendMode = other.blendMode;
		}
	}
}
