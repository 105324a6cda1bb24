/*
 * Holds version strings as constants and declares two small types. One is an attribute whose
 * constructor takes a string and stores nothing. The other is a PdfVisualOutlineItem subclass that
 * starts from a new PdfOutlineItem through the base parameterless constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Security;
using System.Security.Authentication;
using System.Security.Authentication.ExtendedProtection;
using System.Security.Cryptography;
using MivaFen.Actions;
using MivaFen.Content;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
	internal class QueueManager
	{
		private const string productVersion = "15.4.1";
		internal const string lastPath = "15.4.1.0";
		internal const string wrapperCount = "15.4.1";

		#region Constructors

		public QueueManager()
		{
		}



		#endregion
	}
	internal class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute(string str)
			: base()
		{
		}



	}

	internal class MenuSerializer : PdfVisualOutlineItem
	{
		internal MenuSerializer()
			: base()
		{
		}
	}
}
