using System;
using System.Collections.Generic;

namespace MivaFen.NetCore
{
	internal class DatabaseLayout
	{
		String fontName;
		String fullName;
		String familyName;
		String weight;
		double italicAngle;
		bool isFixedPitch;
		string characterSet;
		double[] fontBBox;
		double underlinePosition;
		double underlineThickness;
		string encodingScheme = "FontSpecific";
		double capHeight;
		double xHeight;
		double ascender;
		double descender;
		double stdHW;
		double stdVW;
		Dictionary<int, double> widths;
		double spaceWidth;
		double maxWidth;
		int firstChar;
		int lastChar;

		internal DatabaseLayout()
		{
			this.fontName = "";
			this.fullName = "";
			this.familyName = "";
			this.weight = "";
			this.italicAngle = 0;
			this.isFixedPitch = false;
			this.characterSet = "";
			this.fontBBox = new double[4] {-50, -200, 1000, 900};
			this.underlinePosition = -100;
			this.underlineThickness = 50;
			this.encodingScheme = "FontSpecific";
			this.capHeight = 700;
			this.xHeight = 480;
			this.ascender = 800;
			this.descender = -200;
			this.stdHW = 0;
			this.stdVW = 80;
			this.widths = new Dictionary<int, double>();
		}

		internal string EnableForm
		{
			get { return this.fontName; }
			set { this.fontName = value; }
		}

		internal string BuildCondition
		{
			get { return this.fullName; }
			set { this.fullName = value; }
		}

		internal string SortMethod
		{
			get { return this.familyName; }
			set { this.familyName = value; }
		}

		internal string FindDirectory
		{
			get { return this.weight; }
			set { this.weight = value; }
		}

		internal double GenerateStore
		{
			get { return this.italicAngle; }
			set { this.italicAngle = value; }
		}

		internal bool UnregisterNode
		{
			get { return this.isFixedPitch; }
			set { this.isFixedPitch = value; }
		}

		internal string ListLine
		{
			get { return this.characterSet; }
			set { this.characterSet = value; }
		}

		internal double[] PublishPackage
		{
			get { return this.fontBBox; }
			set { this.fontBBox = value; }
		}

		internal double UpdateTreeNode
		{
			get { return this.underlinePosition; }
			set { this.underlinePosition = value; }
		}

		internal double CopyOutline
		{
			get { return this.underlineThickness; }
			set { this.underlineThickness = value; }
		}

		internal string UncheckToolbar
		{
			get { return this.encodingScheme; }
			set { this.encodingScheme = value; }
		}

		internal double IncreaseIcon
		{
			get { return this.capHeight; }
			set { this.capHeight = value; }
		}

		internal double SplitPane
		{
			get { return this.xHeight; }
			set { this.xHeight = value; }
		}

		internal double DisposeStore
		{
			get
			{
				return this.ascender;
			}
			set
			{
				this.ascender = value;
			}
		}

		internal double SearchSolution
		{
			get { return this.descender; }
			set { this.descender = value; }
		}

		internal double FormatVector
		{
			get { return this.stdHW; }
			set { this.stdHW = value; }
		}

		internal double FreeOptions
		{
			get { return this.stdVW; }
			set { this.stdVW = value; }
		}

		internal Dictionary<int, double> OpenResource
		{
			get { return this.widths; }
		}

		internal int DeployAddin
		{
			get
			{
				int flags = 0;

				if (this.UnregisterNode) flags |= (1 << 0);

				if (this.UncheckToolbar == "AdobeStandardEncoding" || this.UncheckToolbar == "StandardEncoding")
					flags |= (1 << 5);
				else
					flags |= (1 << 2);

				if (this.GenerateStore < 0) flags |= (1 << 6);

				if (this.EnableForm.IndexOf("Caps") >= 0 || this.EnableForm.EndsWith("SC"))
					flags |= (1 << 17);

				if (this.FindDirectory == "Bold")
					flags |= ((int)Math.Pow(2, 18));

				return flags;
			}
		}

		internal double FindAssembly
		{
			get
			{
				return this.spaceWidth;
			}
			set
			{
				this.spaceWidth = value;
			}
		}

		internal double EnableNetwork
		{
			get
			{
				return this.maxWidth;
			}
			set
			{
				this.maxWidth = value;
			}
		}

		internal int ToggleTemplate
		{
			get
			{
				return this.firstChar;
			}
			set
			{
				this.firstChar = value;
			}
		}

		internal int ResolveTextFile
		{
			get
			{
				return this.lastChar;
			}
			set
			{
				this.lastChar = value;
			}
		}


	}
}
