/*
 * Static integer colour math in which 0..255 stands for 0..1, as the FP8 comments note. Products
 * are scaled back by 256 (>> 8), or by 255 with rounding in EditComponent, which the blend helpers
 * PrintDockingPane, UpdateQueue and TestAction build on. RebuildIcon and DisconnectCommand work on
 * RGB triples with luminance weights 77/151/28, which sum to 256. FindDisk and OpenPackage chain
 * those two helpers.
 */
using System;
namespace MivaFen.Render.Xamarin.Android
{
    internal class NodeResolver
    {
        #region Positivise 
        internal static int ConnectForm(int X)
        {
            // Stretches 0..255 to 0..256 so a full value multiplies exactly: 255 gives 256, 128
            // gives 129, 127 stays 127.
            return X + (X >> 7);
        }
        #endregion  
        #region Multiply 
        internal static int ShowDomain(int X, int Y) // MultiplyFP8 
        {
            // Truncates: 255*255 = 65025 >> 8 = 254, not 255.
            return (X * Y) >> 8;
        }
        internal static int JoinImage(int X, int Y, int Z, int W) // DualMultiplyFP8 
        {
            return ((X * Y) >> 8) + ((Z * W) >> 8);
        }
        internal static int ReduceOutline(int X, int Y, int Z, int W)
        {
            // Unpacks four channels from bits 24..31 downward and weights X's channel by Y and Z's
            // by W. The byte cast wraps any sum above 255; e.g. 200 at Y=128 plus 100 at W=128
            // gives 100+50 = 150.
            byte R = (byte)(((((X >> 24) & 0xFF) * Y) >> 8) + ((((Z >> 24) & 0xFF) * W) >> 8));
            byte G = (byte)(((((X >> 16) & 0xFF) * Y) >> 8) + ((((Z >> 16) & 0xFF) * W) >> 8));
            byte B = (byte)(((((X >> 8) & 0xFF) * Y) >> 8) + ((((Z >> 8) & 0xFF) * W) >> 8));
            byte A = (byte)((((X & 0xFF) * Y) >> 8) + (((Z & 0xFF) * W) >> 8));
            // Fields do not overlap, so + acts like |; an R of 128 or more sets the sign bit.
            return (R << 24) + (G << 16) + (B << 8) + (A);
        }
        /// <summary>
        /// Computes the same per-channel weighted sum as ReduceOutline.
        /// </summary>
        internal static int ConnectServer(int X, int Y, int Z, int W)
        {
            byte R = (byte)(((((X >> 24) & 0xFF) * Y) >> 8) + ((((Z >> 24) & 0xFF) * W) >> 8));
            byte G = (byte)(((((X >> 16) & 0xFF) * Y) >> 8) + ((((Z >> 16) & 0xFF) * W) >> 8));
            byte B = (byte)(((((X >> 8) & 0xFF) * Y) >> 8) + ((((Z >> 8) & 0xFF) * W) >> 8));
            byte A = (byte)((((X & 0xFF) * Y) >> 8) + (((Z & 0xFF) * W) >> 8));
            return (R << 24) + (G << 16) + (B << 8) + (A);
        }
        #endregion  
        #region Fixed-Point Arithmetic 
        internal static int ChangePage(int X, int Y, int Z)
        {
            // Interpolates Y + (X-Y)*Z/256: X=200, Y=100, Z=128 gives (12800+25600) >> 8 = 150.
            return (((((X - Y) * Z) + (Y << 8))) >> 8);
        }
        internal static int EditComponent(int A, int B) // DivideFP8 
        {
            // Rounded A*B/255: for 255*255, 65153 >> 8 = 254, then 65153+254 = 65407 >> 8 = 255;
            // for 128*128 it gives 64.
            int R = A * B + 128;
            R += R >> 8;
            return (R >> 8);
        }
        internal static int PrintDockingPane(int X, int Y)
        {
            // Screen blend X+Y-XY/255: 128 and 128 give 256-64 = 192, and 255 with anything gives
            // 255.
            return X + Y - EditComponent(X, Y); // InverseMultiplyFP8 
        }
        internal static int UpdateQueue(int X, int Y)
        {
            // Y below 128 is doubled and multiplied, otherwise doubled less 255 and screened, so
            // the two halves meet near the middle.
            int R = Y << 1;
            // X=200, Y=64: EditComponent(200,128) = 100; with Y=192, PrintDockingPane(200,129) =
            // 329-101 = 228.
            if (Y <= 127) return EditComponent(X, R); // HalvingDivideFP8 
            else return PrintDockingPane(X, R - 255);
        }
        internal static int FindCommand(int X, int Y)
        {
            // After inverting Y, returns 0 for X=0 and 255 once X reaches Y, which also keeps Y=0
            // away from the division. Example: X=50, Y=155 gives Y=100, then 25600/200 = 128.
            Y = 255 - Y;
            if (X == 0) return 0; // to avoid underflow 
            if (X >= Y) return 255; // to avoid overflow 
            return ((510 * X) + Y) / (Y << 1);
        }
        internal static int PrintImage(int X, int Y)
        {
            // Mirror of FindCommand: X=205 gives X=50, and with Y=100 the result is 255-128 = 127;
            // Y=0 returns 0 before dividing.
            X = 255 - X;
            if (X == 0) return 255;
            if (X >= Y) return 0;
            return 255 - ((510 * X) + Y) / (Y << 1);
        }
        internal static int TestAction(int X, int Y)
        {
            if (Y < 128)
            {
                // Subtracts X*(255-2Y)/255*(255-X)/255 from X, so Y=0 darkens most and Y near 127
                // leaves X almost unchanged.
                return X - EditComponent(EditComponent(255 - (Y << 1), X), 255 - X);
            }
            else // (Y >= 128) 
            {
                int T;
                if (X < 64)
                {
                    // A polynomial stands in for sqrt(255X) below 64: at X=63 it gives 127 against
                    // sqrt of about 126.7, so the branches meet.
                    T = EditComponent((EditComponent(((X << 4) - 3060), X) + 1020), X);
                }
                else
                {
                    T = (int)Math.Sqrt(255d * X);
                }
                // Moves X toward T by (2Y-255)/255, so Y=255 gives T.
                return X + EditComponent(((Y << 1) - 255), T - X);
            }
        }
        #endregion  
        #region HSL Color Space  
        internal static void FindDisk(int X1, int Y1, int Z1, int W, int X2, int Y2, out int R, out int G, out int B) // HueSatLum 
        {
            // Returns the (W,X2,Y2) triple shifted to the luminance of (X1,Y1,Z1).
            RebuildIcon(W, X2, Y2, X1, Y1, Z1, out R, out G, out B);
        }
        internal static void OpenPackage(int X, int Y, int Z, int W1, int X2, int Y2, out int R, out int G, out int B)
        {
            int X1, Y1, Z1; //  TempRed, TempGreen, TempBlue, 
            // First gives (W1,X2,Y2) the luminance of (X,Y,Z), then rescales its spread to that of
            // (X,Y,Z).
            RebuildIcon(W1, X2, Y2, X, Y, Z, out X1, out Y1, out Z1);
            DisconnectCommand(X1, Y1, Z1, X, Y, Z, out R, out G, out B); // SatLumClip 
        }
        #endregion
        #region Low-level Calculations
        /// <summary>
        /// Adds to each R channel the luminance difference L of the G triple over the R triple,
        /// keeping the channel differences.
        /// </summary>
        internal static void RebuildIcon(int RX, int RY, int RZ, int GX, int GY, int GZ, out int X, out int Y, out int Z) // SetLum 
            {
            int Correct;
            {
                // = 0.299f * (GX - RX) + 0.587f * (GY - RY)  + 0.114f * (GZ - RZ);  
                int L = ((77 * (GX - RX)) + (151 * (GY - RY)) + (28 * (GZ - RZ)) + 128) >> 8;
                int TR = RX + L;
                int TG = RY + L;
                int TB = RZ + L;
                // Bit 8 flags values from -256 to -1 and from 256 to 511.
                if (((TR | TG | TB) & 0x00000100) != 0) // if (TR or TG or TB) < 0 or > 255 
                    {
                    int LRGB = ((77 * (GX)) + (151 * (GY)) + (28 * (GZ)) + 128) >> 8; // 0.299f*GX + 0.587f*GY + 0.114f*GZ;  

                    if (L > 0)
                    {
                        int MX = Math.Max(TR, Math.Max(TG, TB));
                        // A 16.16 factor that shrinks distances from LRGB so the largest channel
                        // lands on 255; the else branch puts the smallest on 0.
                        Correct = ((255 - LRGB) << 16) / (MX - LRGB);
                    }
                    else
                    {
                        int MN = Math.Min(TR, Math.Min(TG, TB));
                        Correct = ((LRGB) << 16) / (LRGB - MN);
                    }
                    // Adding 32768 rounds the 16.16 product to the nearest integer.
                    TR = LRGB + ((((TR - LRGB) * Correct) + 32768) >> 16);
                    TG = LRGB + ((((TG - LRGB) * Correct) + 32768) >> 16);
                    TB = LRGB + ((((TB - LRGB) * Correct) + 32768) >> 16);
                }
                X = TR;
                Y = TG;
                Z = TB;
            }
        }
        #endregion
        #region ClipChannel
        internal static void DisconnectCommand(int RX, int RY, int RZ, int GX, int GY, int GZ, out int X, out int Y, out int Z) // SatLumClip 
            {
            int MN = Math.Min(RX, Math.Min(RY, RZ)); // NOTE: MN is at least 0, because RX, RY, RZ >= 0 
            int MX = Math.Max(RX, Math.Max(RY, RZ));
            if (MN == MX) // if this would result in gray, then we are done 
                {
                X = RY; // if RX == RY == RZ then RY is gray in range 0..255 
                Y = RY;
                Z = RY;
                return;
            }
            int m = Math.Min(GX, Math.Min(GY, GZ));
            int M = Math.Max(GX, Math.Max(GY, GZ));
            // Ratio of the G triple's spread to the R triple's, in 16.16: spreads 100 and 50 give
            // 2 << 16.
            int Correct = ((M - m) << 16) / (MX - MN);
            int L;
            {
                L = ((77 * (RX)) + (151 * (RY)) + (28 * (RZ)) + 128) >> 8; // luminance of RX, RY, RZ  
            }
            int TR = L + (((RX - L) * Correct + 32768) >> 16);
            int TG = L + (((RY - L) * Correct + 32768) >> 16);
            int TB = L + (((RZ - L) * Correct + 32768) >> 16);
            if (((TR | TG | TB) & 0x00000100) != 0) // if TR, TG or TB < 0 or > 255 
                {
                int CorrectMN, CorrectMX;
                int NMN = Math.Min(TR, Math.Min(TG, TB));
                int NMX = Math.Max(TR, Math.Max(TG, TB));
                // NOTE: CorrectMN <= 1.0, because L >= NMN <=> L - NMN >= 0 <=> 1*(L - NMN) >= 0 
                // NOTE: CorrectMX <= 1.0, because NMX <= L <=> NMX - L <= 0 <=> 1*(NMX - L) <= 0 
                if (NMN < 0)
                {
                    CorrectMN = (((L) << 16) / ((L) - NMN)); // if (NMN < 0) then (L - MN) must be positive 
                }
                else
                {
                    CorrectMN = 1 << 16; /* ~ 1.0 */
                }
                if (NMX > 255)
                {
                    CorrectMX = (((255 - L) << 16) / ((NMX - L))); // if (NMX > 255) then (MX - L) must be positive 
                }
                else
                {
                    CorrectMX = 1 << 16; /* ~ 1.0 */
                }

                // The smaller factor keeps both the low and the high end inside 0..255.
                Correct = Math.Min(CorrectMN, CorrectMX);
                TR = L + ((((TR - L) * Correct) + 32768) >> 16);
                TG = L + ((((TG - L) * Correct) + 32768) >> 16);
                TB = L + ((((TB - L) * Correct) + 32768) >> 16);
            }
            X = TR;
            Y = TG;
            Z = TB;
        }
        #endregion  
    }
}
