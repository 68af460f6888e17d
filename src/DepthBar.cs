/*
 * Builds an 8192-entry depth-to-color lookup table and a 3501×10 scale bitmap that shows its first
 * 3501 entries, one column per entry. Initialize clears the table to black and fills indices 500
 * to 3500 by chaining GenerateColors over twelve 250-wide gradients. It then writes each column
 * into a BGRx byte buffer and copies that buffer into the bitmap.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TALVONIA.KinectLib
{
	public class DepthBar
	{
		// create LUT,Bitmap
		public const int nColors=8192, ScaleWidth=3501, ScaleHeight=10;
		public Color[] LUT;
		public Bitmap  Bmp;
		public BitmapData BD;
		public Rectangle Rect;
		public byte[] XRGB;
		public bool fRev;
		public Bitmap Initialize(bool f)
		{
			fRev=f;
			LUT=new Color[nColors];
			for(int i=0;i<LUT.Length;i++) {LUT[i]=Color.FromArgb(0,0,0);}
			
			// Each segment starts on the previous segment's end color, so the shared index is
			// rewritten with that exact color. Entries outside 500..3500 stay black.
			GenerateColors(500,Color.White,     750,Color.Red);
			GenerateColors(750,Color.Red,1000,Color.DeepPink);
			GenerateColors(1000,Color.DeepPink,1250,Color.DarkOrange);
			GenerateColors(1250,Color.DarkOrange,1500,Color.Yellow);
			GenerateColors(1500,Color.Yellow,1750,Color.Green);
			GenerateColors(1750,Color.Green,2000,Color.DarkGreen);
			GenerateColors(2000,Color.DarkGreen,2250,Color.DeepSkyBlue);
			GenerateColors(2250,Color.DeepSkyBlue,2500,Color.Blue);
			GenerateColors(2500,Color.Blue,2750,Color.DarkBlue);
			GenerateColors(2750,Color.DarkBlue,3000,Color.Violet );
			GenerateColors(3000,Color.Violet,3250,Color.DarkViolet );
			GenerateColors(3250,Color.DarkViolet,3500,Color.LightGray);
			// generate depth bar image
			XRGB=new byte[ScaleWidth* ScaleHeight*4];
			for(int x=0;x<ScaleWidth;x++)
			{byte R,G,B;
				R=LUT[x].R;
				G=LUT[x].G;
				B=LUT[x].B;
				
				for(int y=0;y<ScaleHeight;y++)
				{int k=4*(x+y*ScaleWidth);
					XRGB[k]  =B;
					XRGB[k+1]=G;
					XRGB[k+2]=R;
					XRGB[k+3]=0;
				}
			}
			// Bitmap
			Rect=new Rectangle(0,0,ScaleWidth,ScaleHeight);
			Bmp=new Bitmap(ScaleWidth,ScaleHeight,PixelFormat.Format32bppRgb);
			BitmapData bd=Bmp.LockBits(Rect,ImageLockMode.WriteOnly,PixelFormat.Format32bppRgb);
			// A single bulk copy works because each 32-bit row is exactly ScaleWidth*4 bytes,
			// which matches the buffer layout.
			Marshal.Copy(XRGB,0,bd.Scan0,XRGB.Length);
			Bmp.UnlockBits(bd);
			
			if(fRev)
			{
				Bmp.RotateFlip(RotateFlipType.RotateNoneFlipX);
			}
			return Bmp;
		}

        public void GenerateColors(int i1, Color C1, int i2, Color C2)
        {
            float A1, R1, G1, B1;
            float df, A2, R2, G2, B2, dA, dR, dG, dB;

            // Colors step linearly by accumulated floats and are truncated on each write, over
            // i2-i1+1 entries. For example, White to Red on 500..750 lowers G and B by 1.02 per
            // index, so index 625 gets about 127.
            df = 1.0F / (i2 - i1);
            A1 = C1.A; R1 = C1.R; G1 = C1.G; B1 = C1.B;
            A2 = C2.A; R2 = C2.R; G2 = C2.G; B2 = C2.B;
            dA = df * (A2 - A1); dR = df * (R2 - R1); dG = df * (G2 - G1); dB = df * (B2 - B1);
 
            for (int x=i1; x <= i2; x++)
            {
                LUT[x] = Color.FromArgb((int)A1, (int)R1, (int)G1, (int)B1);
                A1 = A1 + dA; R1 = R1 + dR; G1 = G1 + dG; B1 = B1 + dB;
            }

        }
	}
}
