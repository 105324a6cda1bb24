/*
 * Holds two float coordinates and an int value; both constructors are private, so only this class
 * creates instances.
 */
namespace SeldaZo
{
    internal class DialogToken
    {
        internal float cancelList;
        internal float wrapperID;
        internal int addressList;
        private DialogToken()
        {
        }

        private DialogToken(float x, float y, int value = 0)
        {
            this.cancelList = x;
            this.wrapperID = y;
            this.addressList = value;
        }
    }
}
