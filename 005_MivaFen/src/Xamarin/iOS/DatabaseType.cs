/*
 * Collects short and int constants in a struct with no instance fields, so it acts only as a
 * holder for values read as compile-time constants.
 */
namespace MivaFen.Xamarin.iOS
{
	internal struct DatabaseType
	{
		/// <summary>
		/// The short constants are mostly negative; where an int is expected they widen to int with
		/// the same value.
		/// </summary>
		internal const short nodeInitialized = -173;
		internal const short nextData = -174;
		internal const short childId = -156;
		internal const short sessionLength = -157;
		internal const short containerSet = -39;
		internal const short syncObjectSet = -110;
		internal const short userDataHeader = 2;
		internal const int valuesEnabled = 2;
		internal const int parentCancel = 1;
		internal const int parentAddress = 38;
		/// <summary>
		/// filterAvailable, parentSession and userDataInstance are all 65535, the largest value a
		/// 16-bit unsigned field can hold.
		/// </summary>
		internal const int filterAvailable = 65535;
		internal const int parentSession = 65535;
		internal const short valuesList = -169;
		internal const short childNames = -168;
		internal const short logID = -161;
		internal const short rootNames = -160;
		internal const short lineHandle = -159;
		internal const int userDataInstance = 65535;
		internal const short currentCancel = -163;
		internal const short generatorID = -164;
		internal const short nodeID = 1;
		internal const short reason = -162;
		/// <summary>
		/// Several small int names share values, such as nodeDisposed, cancelID and currentNames at
		/// 0, so a value alone does not show which name produced it.
		/// </summary>
		internal const int nodeDisposed = 0;
		internal const int firstGenerator = 1;
		internal const int wrapperDisposed = 2;
		internal const int lineAvailable = 8;
		internal const int lockSet = 1;
		internal const int cancelHeader = 4;
		internal const int queryHeader = 2;
		internal const int addressToken = 16;
		internal const short managerEnabled = -175;
		internal const short activeMessage = -177;
		internal const short timerHandle = -109;
		internal const short activeData = -111;
		internal const short firstHandler = 6;
		internal const short queryPosition = -112;
		internal const int categoryList = 31;
		internal const int lineToken = 3;
		internal const int addressID = 7;
		internal const int wrapperCount = 5;
		internal const int cancelID = 0;
		internal const int fontDisposed = 1;
		internal const int fontToken = 2;
		internal const int currentNames = 0;
		internal const int urlDisposed = 7;
		internal const short rootWrapper = -171;
	}
}
