/*
 * Describes a named sheet size as a width and height pair and offers a fixed table of named
 * formats as public static instances. CopyAddin tests a width and height against that table
 * through DisablePane, in declaration order, using the shared tolerance fontSet. When no entry
 * matches, it falls back to a new instance named "Undefined". Equality and hashing look only at
 * the two dimensions, so formats with different names but equal sizes compare equal.
 */
using System;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Instances cannot change after construction: the three fields are set only in the constructor
	/// and are exposed read-only through DeployRegistry, CleanPage and ExitReference.
	/// </summary>
	public class CommandConverter
	{
		private string name;
		private double width;
		private double height;

		/// <summary>
		/// The arguments are the name, the width and the height, in that order. No range check is
		/// made, so zero or negative sizes are stored as given.
		/// </summary>
		public CommandConverter(string firstContainer, double activeAddress, double userDataDisposed)
		{
			this.name = firstContainer;
			this.width = activeAddress;
			this.height = userDataDisposed;
		}

		/// <summary>
		/// Every entry gives width before height, and the table mixes orientations. The DIN entries
		/// have a width smaller than their height, while entries such as Ledger and Letter have a
		/// larger width. Each DIN entry's height equals the next entry's width; for example, A4 is
		/// 210 by 297 and A5 is 148 by 210. Matching compares width with width and height with
		/// height, so a rotated size does not match its entry.
		/// </summary>
		public static CommandConverter currentNode = new CommandConverter("DIN A3", 297f, 420f);
		public static CommandConverter addressSet = new CommandConverter("DIN A4", 210f, 297f);
		public static CommandConverter queryHeader = new CommandConverter("DIN A5", 148f, 210f);
		public static CommandConverter addressMap = new CommandConverter("DIN A6", 105f, 148f);
		public static CommandConverter timer = new CommandConverter("DIN A7", 74f, 105f);
		public static CommandConverter managerInstance = new CommandConverter("DIN A8", 52f, 74f);
		public static CommandConverter previousContainer = new CommandConverter("DIN A9", 37f, 52f);
		public static CommandConverter generatorCache = new CommandConverter("DIN A10", 26f, 37f);
		public static CommandConverter userDataID = new CommandConverter("DIN A11", 18f, 26f);
		public static CommandConverter handler = new CommandConverter("DIN A12", 13f, 18f);
		public static CommandConverter lockAvailable = new CommandConverter("DIN A13", 9f, 13f);
		public static CommandConverter lastColor = new CommandConverter("DL", 11f, 22f);
		public static CommandConverter managerLength = new CommandConverter("Graph Paper", 30f, 40f);
		public static CommandConverter valuesPosition = new CommandConverter("Ledger", 432f, 279f);
		public static CommandConverter nameSet = new CommandConverter("Letter", 279f, 216f);
		public static CommandConverter outputLength = new CommandConverter("Quadruple", 864f, 559f);
		public static CommandConverter colorMap = new CommandConverter("Tabloid", 559f, 432f);
		public static CommandConverter parentFont = new CommandConverter("Bond", 1280f, 1080f);
		public static CommandConverter colorSet = new CommandConverter("Book Text", 1080f, 588f);
		public static CommandConverter queryMap = new CommandConverter("Book Demy", 840f, 540f);
		public static CommandConverter lastTimer = new CommandConverter("Book Royal", 780f, 480f);
		public static CommandConverter versionToken = new CommandConverter("Book Super Royal", 1020f, 540f);
		public static CommandConverter reasonInstance = new CommandConverter("Book Pott", 960f, 480f);
		public static CommandConverter userDataCount = new CommandConverter("Flysheet", 1800f, 960f);
		public static CommandConverter reasonHeader = new CommandConverter("Medium", 540f, 420f);
		public static CommandConverter childId = new CommandConverter("Post", 480f, 384f);
		public static CommandConverter variableInstance = new CommandConverter("Crown", 360f, 720f);
		public static CommandConverter log = new CommandConverter("Quad Crown", 540f, 720f);
		public static CommandConverter rootUserData = new CommandConverter("Large Post", 480f, 374f);
		public static CommandConverter timerID = new CommandConverter("Demy", 495f, 345f);
		public static CommandConverter lockDisposed = new CommandConverter("Royal", 610f, 354f);
		public static CommandConverter generatorCollection = new CommandConverter("Elephant", 2016f, 1728f);
		public static CommandConverter containerHandle = new CommandConverter("Imperial", 2088f, 1584f);
		public static CommandConverter currentLog = new CommandConverter("Antiquarian", 2232f, 1692f);
		public static CommandConverter cancelCache = new CommandConverter("Grand Eagle", 2484f, 1728f);
		public static CommandConverter currentFont = new CommandConverter("Double Elephant", 2880f, 1905f);
		public static CommandConverter nextData = new CommandConverter("Atlas", 2376f, 1512f);
		public static CommandConverter previousLock = new CommandConverter("Colombier", 2484f, 1620f);
		public static CommandConverter previousNode = new CommandConverter("Emperor", 3456f, 2890f);
		public static CommandConverter handlerCount = new CommandConverter("Super Emperor", 3726f, 2592f);
		public static CommandConverter nextNames = new CommandConverter("Smaller Emperor", 3276f, 2376f);
		/// <summary>
		/// This is the tolerance CopyAddin applies to both dimensions. It is a public mutable
		/// static, so changing it affects every later lookup.
		/// </summary>
		public static double fontSet = 0.01;
		public string DeployRegistry
		{
			get
			{
				return this.name;
			}
		}

		public double CleanPage
		{
			get
			{
				return this.width;
			}
		}

		public double ExitReference
		{
			get
			{
				return this.height;
			}
		}

		/// <summary>
		/// Joins the three values with semicolons, formatting the doubles with the current culture.
		/// DIN A4 gives "DIN A4;210;297", while fractional sizes may be written with a comma in
		/// some cultures.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0};{1};{2}", this.name, this.width, this.height);
		}

		/// <summary>
		/// Compares width and height exactly and ignores the name; a null argument, or one that is
		/// not a CommandConverter, returns false. This is stricter than DisablePane: two sizes
		/// 0.005 apart are not Equal, yet they still match within the default tolerance.
		/// </summary>
		public override bool Equals(object obj)
		{
			CommandConverter other = obj as CommandConverter;

			if (other == null)
			{
				return false;
			}

			return (this.width == other.width
				&& this.height == other.height);
		}

		/// <summary>
		/// Weights the two dimensions differently and truncates each product to int before adding
		/// them. Equal instances have identical dimensions and therefore identical hashes. For 210
		/// by 297 the result is 21210 + 161865 = 183075.
		/// </summary>
		public override int GetHashCode()
		{
			return (int)(this.width * 101) + (int)(this.height * 545);
		}

		/// <summary>
		/// A null format returns false; otherwise the comparison uses the other instance's width
		/// and height with the given tolerance.
		/// </summary>
		public bool DisablePane(CommandConverter firstContainer, double activeAddress)
		{
			if (firstContainer == null)
			{
				return false;
			}

			return this.DisablePane(firstContainer.width, firstContainer.height, activeAddress);
		}

		/// <summary>
		/// Returns true only when both the width difference and the height difference are at most
		/// the tolerance. The bound is inclusive, and a negative tolerance never matches.
		/// </summary>
		public bool DisablePane(double firstContainer, double activeAddress, double userDataDisposed)
		{
			return (System.Math.Abs(this.width - firstContainer) <= userDataDisposed)
				&& (System.Math.Abs(this.height - activeAddress) <= userDataDisposed);
		}

		/// <summary>
		/// Tries each table entry in the order listed and returns the shared static instance of the
		/// first entry within fontSet of both dimensions. For example, (210.005, 297) matches DIN
		/// A4 and returns addressSet itself. In contrast, (297, 210) matches nothing, because no
		/// entry is 297 wide by 210 high.
		/// </summary>
		public static CommandConverter CopyAddin(double firstContainer, double activeAddress)
		{
			if (currentNode.DisablePane(firstContainer, activeAddress, fontSet)) return currentNode;
			if (addressSet.DisablePane(firstContainer, activeAddress, fontSet)) return addressSet;
			if (queryHeader.DisablePane(firstContainer, activeAddress, fontSet)) return queryHeader;
			if (addressMap.DisablePane(firstContainer, activeAddress, fontSet)) return addressMap;
			if (timer.DisablePane(firstContainer, activeAddress, fontSet)) return timer;
			if (managerInstance.DisablePane(firstContainer, activeAddress, fontSet)) return managerInstance;
			if (previousContainer.DisablePane(firstContainer, activeAddress, fontSet)) return previousContainer;
			if (generatorCache.DisablePane(firstContainer, activeAddress, fontSet)) return generatorCache;
			if (userDataID.DisablePane(firstContainer, activeAddress, fontSet)) return userDataID;
			if (handler.DisablePane(firstContainer, activeAddress, fontSet)) return handler;
			if (lockAvailable.DisablePane(firstContainer, activeAddress, fontSet)) return lockAvailable;
			if (lastColor.DisablePane(firstContainer, activeAddress, fontSet)) return lastColor;
			if (managerLength.DisablePane(firstContainer, activeAddress, fontSet)) return managerLength;
			if (valuesPosition.DisablePane(firstContainer, activeAddress, fontSet)) return valuesPosition;
			if (nameSet.DisablePane(firstContainer, activeAddress, fontSet)) return nameSet;
			if (outputLength.DisablePane(firstContainer, activeAddress, fontSet)) return outputLength;
			if (colorMap.DisablePane(firstContainer, activeAddress, fontSet)) return colorMap;
			if (parentFont.DisablePane(firstContainer, activeAddress, fontSet)) return parentFont;
			if (colorSet.DisablePane(firstContainer, activeAddress, fontSet)) return colorSet;
			if (queryMap.DisablePane(firstContainer, activeAddress, fontSet)) return queryMap;
			if (lastTimer.DisablePane(firstContainer, activeAddress, fontSet)) return lastTimer;
			if (versionToken.DisablePane(firstContainer, activeAddress, fontSet)) return versionToken;
			if (reasonInstance.DisablePane(firstContainer, activeAddress, fontSet)) return reasonInstance;
			if (userDataCount.DisablePane(firstContainer, activeAddress, fontSet)) return userDataCount;
			if (reasonHeader.DisablePane(firstContainer, activeAddress, fontSet)) return reasonHeader;
			if (childId.DisablePane(firstContainer, activeAddress, fontSet)) return childId;
			if (variableInstance.DisablePane(firstContainer, activeAddress, fontSet)) return variableInstance;
			if (log.DisablePane(firstContainer, activeAddress, fontSet)) return log;
			if (rootUserData.DisablePane(firstContainer, activeAddress, fontSet)) return rootUserData;
			if (timerID.DisablePane(firstContainer, activeAddress, fontSet)) return timerID;
			if (lockDisposed.DisablePane(firstContainer, activeAddress, fontSet)) return lockDisposed;
			if (generatorCollection.DisablePane(firstContainer, activeAddress, fontSet)) return generatorCollection;
			if (containerHandle.DisablePane(firstContainer, activeAddress, fontSet)) return containerHandle;
			if (currentLog.DisablePane(firstContainer, activeAddress, fontSet)) return currentLog;
			if (cancelCache.DisablePane(firstContainer, activeAddress, fontSet)) return cancelCache;
			if (currentFont.DisablePane(firstContainer, activeAddress, fontSet)) return currentFont;
			if (nextData.DisablePane(firstContainer, activeAddress, fontSet)) return nextData;
			if (previousLock.DisablePane(firstContainer, activeAddress, fontSet)) return previousLock;
			if (previousNode.DisablePane(firstContainer, activeAddress, fontSet)) return previousNode;
			if (handlerCount.DisablePane(firstContainer, activeAddress, fontSet)) return handlerCount;
			if (nextNames.DisablePane(firstContainer, activeAddress, fontSet)) return nextNames;

			// When nothing matches, each call returns a new instance named "Undefined" that
			// carries the given width and height, so callers never receive null and can read back
			// the size they passed.
			return new CommandConverter("Undefined", firstContainer, activeAddress);
		}
	}
}
