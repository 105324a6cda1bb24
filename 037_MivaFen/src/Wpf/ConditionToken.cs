/*
 * Reads a leading value, then a count, then count minus one further values into NavigateServer.
 * The count includes the leading value, so a count of 3 is followed by 2 stored values.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class ConditionToken : OtfTable
	{
		private Int32 nameInitialized;
		private int[] rootPropStore;

		internal int DisconnectPage
		{
			get { return this.nameInitialized; }
			set { this.nameInitialized = value; }
		}

		internal int[] NavigateServer
		{
			get { return this.rootPropStore; }
			set { this.rootPropStore = value; }
		}

		internal static ConditionToken ViewDrive(Stream handlerHeader)
		{
			ConditionToken xmlValidator = new ConditionToken();
			xmlValidator.nameInitialized = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
			var bridge = OtfTable.IncreaseCommand(handlerHeader, ref xmlValidator.isValid);
			// The count includes the value already read into nameInitialized.
			xmlValidator.rootPropStore = new int[bridge - 1];
			OtfTable.AllocateMemory(handlerHeader, xmlValidator.rootPropStore, ref xmlValidator.isValid);
			return xmlValidator;
		}
	}
}
