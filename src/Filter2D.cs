/*
 * Turns a UInt16 frame in Buf into a BGRA image in ARGB, shown as gray, as table colors, or as a
 * lit relief. Initialize must run first: it sizes every buffer and builds the DepthBar table, the
 * light and view vectors, and the list of interior pixels. It also builds the inverse of a
 * least-squares matrix for an n×n window. Pixel_ShaderWithFrameFIFO first averages each pixel over
 * the last seven frames. Then, like Pixel_Shader does on raw Buf, it fits every interior window to
 * get a smoothed value for the color and slopes for a surface normal. It shades that normal with
 * ambient, diffuse and specular terms.
 */
using System;
using System.Windows.Forms;

namespace TALVONIA.KinectLib
{
	public class Filter2D
	{
		public DepthBar dBar=new DepthBar();
		public UInt16[] Buf;
		public byte[]   ARGB;
		public int      LL;
		public const int  nFrame = 7;
		public int nFIFO=nFrame;
		public int pFIFO;
		/// <summary>
		/// Ring of the last nFrame frames. pFIFO marks the oldest slot, which the next frame
		/// overwrites, and fSum holds each pixel's total over all slots, so the average needs no
		/// re-summing.
		/// </summary>
		public UInt16[][] fFIFO;
		public Int64[]   fSum;
		public double nF1=1.0/nFrame;
		public double[] Depth;
		// 
		public int Nx,Ny,Nxy,Nx2mNy2m,Nxm,N2,n,m;
		public double Bx,By;
		//
		public TALVONIAMatrix3x3 B;
        public TALVONIAVector3 L,C;
		public NTLRGB Cf,Cd,Cs;
		public double Pow;
		/// <summary>
		/// Weights of the ambient, diffuse and specular terms.
		/// </summary>
		public const double K1= 0.7;   // 0.7
		public const double K2= 165.75; // 165.75
		public const double K3= 165.75; // 165.75
		
		public int W,W2m,Wm,H,H2m,W2mH2m;
		public int[] iXY,jX,jY;
		//------------------------------
		public void Initialize(int width,int height,int nPixels)
		{
			// Depth
			Nx = width;
			Ny = height;
			Nxy= Nx*Ny;
			// An even nPixels rounds down: 4 gives m=1 and n=3, a 3×3 window reaching m pixels
			// each way.
			m  =(nPixels-1)/2;
			n  =2*m+1;
			// frame FIFO
			pFIFO=0;
			fFIFO=new UInt16[nFrame][];
			for(int s=0;s<nFrame;s++)
			{
				fFIFO[s]=new UInt16[Nxy];
				for(int i=0;i<Nxy;i++){fFIFO[s][i]=0;}
			}
			fSum=new Int64[Nxy];
			Depth=new double[Nxy];
			for(int i=0;i<Nxy;i++){fSum[i]=0;Depth[i]=0.0;}
			Buf=new UInt16[Nxy];
			for(int i=0;i<Nxy;i++){Buf[i]=0;}
			ARGB=new byte[Nxy*4];
			for(int i=0;i<ARGB.Length;i++){ARGB[i]=0;}
			dBar.Initialize(false);
			LL=dBar.LUT.Length-1;
			//
            LightingInitialize(Nx,Ny,n);
			//
			Nx2mNy2m = (Nx-2*m)*(Ny-2*m);
			iXY= new int[Nx2mNy2m];
			Nxm = Nx-m;
			N2=n*n;
			jX=new int[N2];
			jY=new int[N2];
			int x=m,y=m;
			// iXY
			for(int j=0;j<Nx2mNy2m;j++)
			{
				iXY[j] = x+Nx*y;
				x++;
				if(x==Nxm){x=m;y++;}
			}
			// B
			double Sx4=0.0,Sx2=0.0,Sy4=0.0,Sy2=0.0;
			double x2,y2;
			var SxSy=0.0;
			
			// These are the normal-equation sums for fitting I ≈ a·x² + b·y² + c over the window
			// offsets. For a 3×3 window, Sx2=Sy2=Sx4=Sy4=6, SxSy=4 and N2=9. jX and jY keep the
			// offsets in row order for the shaders.
			int l=0;
			for(int iy=-m;iy<=m;iy++)
			{
				for(int ix=-m;ix<=m;ix++)
				{
					jX[l]=ix;jY[l]=iy;l++;
					x2=ix*ix;
					y2=iy*iy;
					Sx2 += x2;
					Sx4 += x2*x2;

					Sy2 += y2;
					Sy4 += y2*y2;
					
					SxSy+=x2*y2;
				}
			}
			// The least-squares slope along x is Σx·I/Σx², so Bx and By turn the shaders' Int_u
			// and Int_v into gradients. An nPixels below 3 leaves Sx2 at zero, which makes Bx
			// infinite.
			Bx=1.0/Sx2;
			By=1.0/Sy2;
			// gen B
            TALVONIAMatrix3x3 A = new TALVONIAMatrix3x3();
			A.m11 = Sx4;
			A.m12 = SxSy;
			A.m13 = Sx2;
			A.m21 = SxSy;
			A.m22 = Sy4;
			A.m23 = Sy2;
			A.m31 = Sx2;
			A.m32 = Sy2;
			A.m33 = N2;
			
			// The shaders read only B's third row, which yields c, the fitted value at the window
			// center.
			CreateInverseMatrix(ref A, ref B);
		}
        //-------------------------------
        private void LightingInitialize(int Width,int Height,int n)
        {
			// The viewer looks along +Z, and the light comes from (0,-1,1) normalized, about
			// (0,-0.707,0.707).
			C.X=0.0;C.Y=0.0;C.Z=1.0;
			C=VectorNormalize(C);
			//
			L.X=0.0;L.Y=-1.0;L.Z=1.0;
			L=VectorNormalize(L);
			//
			Cd.R=1.0;Cd.G=1.0;Cd.B=1.0;
			Cs.R=0.5;Cs.G=0.5;Cs.B=0.5;
			Pow=5.0;
			W = Width;H=Height;
			m=(n-1)/2;
			Wm=W-m;W2m=W-2*m;H2m=H-2*m;W2mH2m=W2m*H2m;
		}
        //-------------------------------
        public void ConvertDepthImageDataAsMonochromeImage()
		{
			System.Threading.Tasks.Parallel.For(0,Buf.Length,
			(int i) =>
			{
				// Only the low 8 bits are kept, so the gray pattern repeats every 256 units; 300
				// shows as 44.
				byte t=(byte)(Buf[i]&0xff);
				ARGB[4*i]  =t;
				ARGB[4*i+1]=t;
				ARGB[4*i+2]=t;
				ARGB[4*i+3]=0xff;
			}
			);
		}
        //-------------------------------
        public void ConvertDepthImageDataByColorLUT()
		{
			System.Threading.Tasks.Parallel.For(0,Buf.Length,
			(int i) =>
			{
				// Masking to 13 bits keeps the index inside the 8192-entry table. For example,
				// 1000 reads DeepPink, while values above 8191 wrap around.
				int t=Buf[i] & 0x1fff;
				ARGB[4*i]  =dBar.LUT[t].B;
				ARGB[4*i+1]=dBar.LUT[t].G;
				ARGB[4*i+2]=dBar.LUT[t].R;
				ARGB[4*i+3]=0xff;
			}
			);
		}
        //-------------------------------
        public void Pixel_ShaderWithFrameFIFO()
        {
			System.Threading.Tasks.Parallel.For(0,Nxy,
			(int i)=>
			{
				// The slot's old value is subtracted before being overwritten, which keeps fSum
				// equal to the sum of all seven slots. Slots start at zero, so for the first six
				// frames after Initialize the average includes zeros and reads low.
				fSum[i]   += Buf[i]-fFIFO[pFIFO][i];
				fFIFO[pFIFO][i]= Buf[i];
				
				Depth[i] = fSum[i] * nF1;
			}
			);
			// The slot advances only after the loop, so every pixel of this frame uses the same
			// slot.
			pFIFO=pFIFO+1;
			if(pFIFO==nFIFO){pFIFO=0;}
			//-----
			System.Threading.Tasks.Parallel.For(0,Nx2mNy2m,
			(int k) =>
			{double Int_u=0.0,Int_v=0.0;
				double SumI=0.0,SumX2I=0.0,SumY2I=0.0;
                double l,ll;
                
				int i0=iXY[k];
				int iy,ix;
				int j;
				
                TALVONIAVector3 N,R;
				NTLRGB   Rs,Rd,Rf;
				byte r,g,b;

				// 1,x,y ⊿I

				for(int l00=0;l00<N2;l00++)
				{
					ix=jX[l00];iy=jY[l00];

					l=Depth[i0+ix+Nx*iy];
					ll=ix*l;
					Int_u+=ll;
					SumX2I+=ix*ll;

					ll=iy*l;
					Int_v+=ll;
					SumY2I+=iy*ll;
					
					//
					SumI+=l;
				}
				// Corrct
				j=(int)(B.m31*SumX2I+B.m32*SumY2I+B.m33*SumI);
				// The value is truncated and clamped to 0..LL, so it always indexes the table.
				if(j<0){j=0;}
				if(j>=LL){j=LL;}

				//--- Fragment shader
				// NOrm
				N.X=-Bx * Int_u;
				N.Y=-By * Int_v;
				N.Z=1.0;
				// The negated x and y slopes with z set to 1 form the local surface normal; a flat
				// window gives (0,0,1).
				N=VectorNormalize(N);

				// Ambient
				Rf.R=K1*dBar.LUT[j].R;Rf.G=K1*dBar.LUT[j].G;Rf.B=K1*dBar.LUT[j].B;

				// Diffuse Reflection
				ll=(N.X*L.X+N.Y*L.Y+N.Z*L.Z);
				// Diffuse uses N·L clamped at zero, so faces turned away from the light get none.
				if(ll<0.0){ll=0.0;}ll*=K2;
				Rd.R=ll*Cd.R;Rd.G=ll*Cd.G;Rd.B=ll*Cd.B;

				// Specular Reflection
				ll=2.0*(L.X*N.X+L.Y*N.Y+L.Z*N.Z);
				// R is L reflected about N; its clamped dot with C, raised to Pow, scales the
				// specular color.
				R.X=ll*N.X-L.X;
				R.Y=ll*N.Y-L.Y;
				R.Z=ll*N.Z-L.Z;
				ll=(R.X*C.X+R.Y*C.Y+R.Z*C.Z);
				if(ll<0.0){ll=0.0;}	ll=K3*(float)Math.Pow(ll,Pow);
				Rs.R=ll*Cs.R;Rs.G=ll*Cs.G;Rs.B=ll*Cs.B;

				// Sum and clamp to 255
				// Blue
				ll=Rf.B+Rd.B+Rs.B;
				// Example: a flat window whose table color is Red (255,0,0) gets ambient R 178.5,
				// diffuse 117.2 and specular 14.65. R therefore clamps to 255, while G and B
				// become 131.
				if(ll>255.0){b=255;}else{b=(byte)ll;}
				// Green
				ll=Rf.G+Rd.G+Rs.G;
				if(ll>255.0){g=255;}else{g=(byte)ll;}
				// Red
				ll=Rf.R+Rd.R+Rs.R;
				if(ll>255.0){r=255;}else{r=(byte)ll;}
				
				// Each iteration writes only its own pixel's four bytes, and border pixels are
				// never written here.
				ARGB[4*i0]  =b;
				ARGB[4*i0+1]=g;
				ARGB[4*i0+2]=r;
				ARGB[4*i0+3]=0xff;
			}
			);
        }
		//----------------
        public void Pixel_Shader()
        {
			// Same fit and shading as above, but it reads the raw Buf of the current frame with no
			// temporal averaging.
			System.Threading.Tasks.Parallel.For(0,Nx2mNy2m,
			(int k) =>
			{double Int_u=0.0,Int_v=0.0;
				double SumI=0.0,SumX2I=0.0,SumY2I=0.0;
                double l,ll;
                
				int i0=iXY[k];
				int iy,ix;
				int j;
				
                TALVONIAVector3 N,R;
				NTLRGB   Rs,Rd,Rf;
				byte r,g,b;

				// 1,x,y ⊿I

				for(int l00=0;l00<N2;l00++)
				{
					ix=jX[l00];iy=jY[l00];

					l=Buf[i0+ix+Nx*iy];
					ll=ix*l;
					Int_u+=ll;
					SumX2I+=ix*ll;

					ll=iy*l;
					Int_v+=ll;
					SumY2I+=iy*ll;
					
					//
					SumI+=l;
				}
				// Corrct
				j=(int)(B.m31*SumX2I+B.m32*SumY2I+B.m33*SumI);
				if(j<0){j=0;}
				if(j>=LL){j=LL;}

				//--- Fragment shader
				// NOrm
				N.X=-Bx * Int_u;
				N.Y=-By * Int_v;
				N.Z=1.0;
				N=VectorNormalize(N);

				// Ambient
				Rf.R=K1*dBar.LUT[j].R;Rf.G=K1*dBar.LUT[j].G;Rf.B=K1*dBar.LUT[j].B;

				// Diffuse Reflection
				ll=(N.X*L.X+N.Y*L.Y+N.Z*L.Z);
				if(ll<0.0){ll=0.0;}ll*=K2;
				Rd.R=ll*Cd.R;Rd.G=ll*Cd.G;Rd.B=ll*Cd.B;

				// Specular Reflection
				ll=2.0*(L.X*N.X+L.Y*N.Y+L.Z*N.Z);
				R.X=ll*N.X-L.X;
				R.Y=ll*N.Y-L.Y;
				R.Z=ll*N.Z-L.Z;
				ll=(R.X*C.X+R.Y*C.Y+R.Z*C.Z);
				if(ll<0.0){ll=0.0;}	ll=K3*(float)Math.Pow(ll,Pow);
				Rs.R=ll*Cs.R;Rs.G=ll*Cs.G;Rs.B=ll*Cs.B;

				// Sum and clamp to 255
				// Blue
				ll=Rf.B+Rd.B+Rs.B;
				if(ll>255.0){b=255;}else{b=(byte)ll;}
				// Green
				ll=Rf.G+Rd.G+Rs.G;
				if(ll>255.0){g=255;}else{g=(byte)ll;}
				// Red
				ll=Rf.R+Rd.R+Rs.R;
				if(ll>255.0){r=255;}else{r=(byte)ll;}
				
				ARGB[4*i0]  =b;
				ARGB[4*i0+1]=g;
				ARGB[4*i0+2]=r;
				ARGB[4*i0+3]=0xff;
			}
			);
        }
        // ------------------------------
        #region Matrix stuff
		public void CreateInverseMatrix(ref TALVONIAMatrix2x2 A,ref TALVONIAMatrix2x2 B)
		{
			// The inverse is the adjugate times the reciprocal of the determinant.
			double det =1.0/(A.m11*A.m22-A.m12*A.m21);
			
			B.m11= det*A.m22;
			B.m12= det*(-A.m12);
			B.m21= det*(-A.m21);
			B.m22= det*A.m11;
		}
		//------------
		public void CreateInverseMatrix(ref TALVONIAMatrix3x3 A,ref TALVONIAMatrix3x3 B)
		{
			// Cofactor inverse; Initialize uses it for the least-squares matrix.
			double det=1.0/(A.m11*A.m22*A.m33+A.m21*A.m32*A.m13+A.m31*A.m12*A.m23
			               -A.m11*A.m32*A.m23-A.m31*A.m22*A.m13-A.m21*A.m12*A.m33);
			B.m11=det*(A.m22*A.m33-A.m23*A.m32);
			B.m12=det*(A.m13*A.m32-A.m12*A.m33);
			B.m13=det*(A.m12*A.m23-A.m13*A.m22);

			B.m21=det*(A.m23*A.m31-A.m21*A.m33);
			B.m22=det*(A.m11*A.m33-A.m13*A.m31);
			B.m23=det*(A.m13*A.m21-A.m11*A.m23);

			B.m31=det*(A.m21*A.m32-A.m22*A.m31);
			B.m32=det*(A.m12*A.m31-A.m11*A.m32);
			B.m33=det*(A.m11*A.m22-A.m12*A.m21);
		}
		//------------
		public void CreateInverseMatrix(ref TALVONIAMatrix4x4 A,ref TALVONIAMatrix4x4 B)
		{
			// The determinant is expanded over all 24 permutations, then inverted once.
			double det=A.m11*A.m22*A.m33*A.m44+A.m11*A.m23*A.m34*A.m42+A.m11*A.m24*A.m32*A.m43
				+A.m12*A.m21*A.m34*A.m43+A.m12*A.m23*A.m31*A.m44+A.m12*A.m24*A.m33*A.m41
				+A.m13*A.m21*A.m32*A.m44+A.m13*A.m22*A.m34*A.m41+A.m13*A.m24*A.m31*A.m42
				+A.m14*A.m21*A.m33*A.m42+A.m14*A.m22*A.m31*A.m43+A.m14*A.m23*A.m32*A.m41
				-A.m11*A.m22*A.m34*A.m43-A.m11*A.m23*A.m32*A.m44-A.m11*A.m24*A.m33*A.m42
				-A.m12*A.m21*A.m33*A.m44-A.m12*A.m23*A.m34*A.m41-A.m12*A.m24*A.m31*A.m43
				-A.m13*A.m21*A.m34*A.m42-A.m13*A.m22*A.m31*A.m44-A.m13*A.m24*A.m32*A.m41
				-A.m14*A.m21*A.m32*A.m43-A.m14*A.m22*A.m33*A.m41-A.m14*A.m23*A.m31*A.m42
				;
			det=1.0/det;
			//
			B.m11=det*(A.m22*A.m33*A.m44+A.m23*A.m34*A.m42+A.m24*A.m32*A.m43
			           -A.m22*A.m34*A.m43-A.m23*A.m32*A.m44-A.m24*A.m33*A.m42);
			B.m12=det*(A.m12*A.m34*A.m43+A.m13*A.m32*A.m44+A.m14*A.m33*A.m42
			           -A.m12*A.m33*A.m44-A.m13*A.m34*A.m42-A.m14*A.m32*A.m43);
			B.m13=det*(A.m12*A.m23*A.m44+A.m13*A.m24*A.m42+A.m14*A.m22*A.m43
			           -A.m12*A.m24*A.m43-A.m13*A.m22*A.m44-A.m14*A.m23*A.m42);
			B.m14=det*(A.m12*A.m24*A.m33+A.m13*A.m22*A.m34+A.m14*A.m23*A.m32
			           -A.m12*A.m23*A.m34-A.m13*A.m24*A.m32-A.m14*A.m22*A.m33);
			
			B.m21=det*(A.m21*A.m34*A.m43+A.m23*A.m31*A.m44+A.m24*A.m33*A.m41
			           -A.m21*A.m33*A.m44-A.m23*A.m34*A.m41-A.m24*A.m31*A.m43);
			B.m22=det*(A.m11*A.m33*A.m44+A.m13*A.m34*A.m41+A.m14*A.m31*A.m43
			           -A.m11*A.m34*A.m43-A.m13*A.m31*A.m44-A.m14*A.m33*A.m41);
			B.m23=det*(A.m11*A.m24*A.m43+A.m13*A.m21*A.m44+A.m14*A.m23*A.m41
			           -A.m11*A.m23*A.m44-A.m13*A.m24*A.m41-A.m14*A.m21*A.m43);
			B.m24=det*(A.m11*A.m23*A.m34+A.m13*A.m24*A.m31+A.m14*A.m21*A.m33
			           -A.m11*A.m24*A.m33-A.m13*A.m21*A.m34-A.m14*A.m23*A.m31);
			
			B.m31=det*(A.m21*A.m32*A.m44+A.m22*A.m34*A.m41+A.m24*A.m31*A.m42
			           -A.m21*A.m34*A.m42-A.m22*A.m31*A.m44-A.m24*A.m32*A.m41);
			B.m32=det*(A.m11*A.m34*A.m42+A.m12*A.m31*A.m44+A.m14*A.m32*A.m41
			           -A.m11*A.m32*A.m44-A.m12*A.m34*A.m41-A.m14*A.m31*A.m42);
			B.m33=det*(A.m11*A.m22*A.m44+A.m12*A.m24*A.m41+A.m14*A.m21*A.m42
			           -A.m11*A.m24*A.m42-A.m12*A.m21*A.m44-A.m14*A.m22*A.m41);
			B.m34=det*(A.m11*A.m24*A.m32+A.m12*A.m21*A.m34+A.m14*A.m22*A.m31
			           -A.m11*A.m22*A.m34-A.m12*A.m24*A.m31-A.m14*A.m21*A.m32);
			
			B.m41=det*(A.m21*A.m33*A.m42+A.m22*A.m31*A.m43+A.m23*A.m32*A.m41
			           -A.m21*A.m32*A.m43-A.m22*A.m33*A.m41-A.m23*A.m31*A.m42);
			B.m42=det*(A.m11*A.m32*A.m43+A.m12*A.m33*A.m41+A.m13*A.m31*A.m42
			           -A.m11*A.m33*A.m42-A.m12*A.m31*A.m43-A.m13*A.m32*A.m41);
			B.m43=det*(A.m11*A.m23*A.m42+A.m12*A.m21*A.m43+A.m13*A.m22*A.m41
			           -A.m11*A.m22*A.m43-A.m12*A.m23*A.m41-A.m13*A.m21*A.m42);
			B.m44=det*(A.m11*A.m22*A.m33+A.m12*A.m23*A.m31+A.m13*A.m21*A.m32
			           -A.m11*A.m23*A.m32-A.m12*A.m21*A.m33-A.m13*A.m22*A.m31);
		}
		//------------
		public TALVONIAVector3 VectorNormalize(TALVONIAVector3 v)
		{double i;
			// A zero vector is returned as is, and an exactly unit length skips the square root.
			i= v.X*v.X + v.Y*v.Y + v.Z*v.Z;
			if(i!=0.0)
			{
				if(i!=1.0)
				{
					i=1.0/Math.Sqrt(i);
					v.X*=i;v.Y*=i;v.Z*=i;
				}
			}
			return v;
		}
		// ----------------
		public void GetNormalizedColorVector(ref double[] R,ref double[] G,ref double[] B,ref TALVONIAVector3[] V)
		{TALVONIAVector3 v;
			// R, G and B need at least V.Length elements.
			for(int i=0;i<V.Length;i++)
			{
				v.X=R[i];v.Y=G[i];v.Z=B[i];
				V[i]=VectorNormalize(v);
			}
		}
		//-------------
		public void GetMaximizedColorVector(ref double[] R,ref double[] G,ref double[] B,ref TALVONIAVector3[] V)
		{TALVONIAVector3 v;double l;
			for(int i=0;i<V.Length;i++)
			{
				v.X=R[i];v.Y=G[i];v.Z=B[i];
				// Scales each vector so that its largest component becomes 255; for example,
				// (10,20,40) becomes (63.75,127.5,255).
				if(v.X>v.Y&&v.X>v.Z){l=v.X;}else{if(v.Y>v.Z){l=v.Y;}else{l=v.Z;}}
				l=255/l;
				V[i].X=l*v.X;V[i].Y=l*v.Y;V[i].Z=l*v.Z;
			}
		}
		//
		//-------------
		private double GetVectorLength(TALVONIAVector3 a,TALVONIAVector3 b)
		{
			double x,y,z;
			// Euclidean distance between a and b.
			x=a.X-b.X;
			y=a.Y-b.Y;
			z=a.Z-b.Z;
			return Math.Sqrt(x*x+y*y+z*z);
		}
		//--------------
		private TALVONIAVector3 GetNormalVector(TALVONIAVector3 a,TALVONIAVector3 b)
		{TALVONIAVector3 v;
			// The normalized cross product a×b.
			v.X=a.Y*b.Z-a.Z*b.Y;
			v.Y=a.Z*b.X-a.X*b.Z;
			v.Z=a.X*b.Y-a.Y*b.X;
			
			double i;
			i= v.X*v.X + v.Y*v.Y + v.Z*v.Z;
			if(i!=0.0)
			{
				if(i!=1.0)
				{
					i=1.0/Math.Sqrt(i);
					v.X*=i;v.Y*=i;v.Z*=i;
				}
			}
			return v;
		}
		//--------------
		private TALVONIAVector3 GetNormalVector(TALVONIAVector3 a,TALVONIAVector3 b,TALVONIAVector3 c)
		{TALVONIAVector3 v,vab,vbc;
			// The unit normal of triangle a, b, c, taken from (b-a)×(c-b).
			vab.X=b.X-a.X;vab.Y=b.Y-a.Y;vab.Z=b.Z-a.Z;
			vbc.X=c.X-b.X;vbc.Y=c.Y-b.Y;vbc.Z=c.Z-b.Z;
			v.X=vab.Y*vbc.Z-vab.Z*vbc.Y;
			v.Y=vab.Z*vbc.X-vab.X*vbc.Z;
			v.Z=vab.X*vbc.Y-vab.Y*vbc.X;
			
			double l=1.0/Math.Sqrt(v.X*v.X+v.Y*v.Y+v.Z*v.Z);
			v.X*=l;v.Y*=l;v.Z*=l;
			return v;
		}
		#endregion
	}
}
