/*
 * Holds a rectangle as left (queryToken), top (dataInitialized), width (currentNames) and height
 * (nextTimer), plus three links to other nodes. DeployCommand moves it, InsertAction sets its size
 * and OrderVector adds to its size.
 */
namespace SeldaZo {
	class DialogFactory {
		internal int queryToken;
		internal int dataInitialized;
		internal int currentNames;
		internal int nextTimer;
		internal DialogFactory activeValues;
		internal DialogFactory parentNames;
		internal DialogFactory queryCount;
		internal DialogFactory(int left, int top, int width, int height) {
			queryToken = left;
			dataInitialized = top;
			nextTimer = height;
			currentNames = width;
		}
		internal void DetachTeltanex(int left, int top, int width, int height) {
			queryToken = left;
			dataInitialized = top;
			nextTimer = height;
			currentNames = width;
		}
		internal void DeployCommand(int left, int top) {
			queryToken = left;
			dataInitialized = top;
		}
		internal void InsertAction(int width, int height) {
			nextTimer = height;
			currentNames = width;
		}
		/// <summary>
		/// A width of 10 and height of 4, grown by (5, -2), become 15 and 2.
		/// </summary>
		internal void OrderVector(int width, int height) {
			nextTimer += height;
			currentNames += width;
		}
	}
}
