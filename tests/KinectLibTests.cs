/*
 * Tests the DepthBar colour scale and the Filter2D depth filters on 9x9 frames by checking the
 * bytes each conversion writes into ARGB. Frame fills Buf from a depth function, and Px reads back
 * one pixel's four bytes, which the assertions treat as blue, green, red and alpha. Mat and
 * AssertInverse read matrix structs by their field names through reflection and require a matrix
 * times its computed inverse to give the identity.
 */
using System;
using System.Drawing;
using TALVONIA.KinectLib;
using Xunit;

public class KinectLibTests
{
	/// <summary>
	/// Masking off alpha compares colours by RGB alone, so LUT entries outside the scale compare as
	/// 0, meaning black.
	/// </summary>
	static int Rgb(Color c){return c.ToArgb()&0xffffff;}
	static void Near(double[] e,params double[] a)
	{
		Assert.Equal(e.Length,a.Length);
		for(int i=0;i<e.Length;i++){Assert.Equal(e[i],a[i],9);}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DepthBarBuildsLutAndScale(bool rev)
	{
		var d=new DepthBar();
		Bitmap bmp=d.Initialize(rev);
		Assert.Equal(Rgb(Color.White),Rgb(d.LUT[500]));
		Assert.Equal(Rgb(Color.DeepPink),Rgb(d.LUT[1000]));
		Assert.Equal(Rgb(Color.DarkViolet),Rgb(d.LUT[3250]));
		Assert.Equal(0,Rgb(d.LUT[499]));
		Assert.Equal(0,Rgb(d.LUT[3501]));
		Assert.Equal(new Size(3501,10),bmp.Size);
		foreach(int x in new[]{0,500,1000,2250,3500})
		{
			// The bar has one column per depth from 0 to 3500, and the reversed bar is mirrored,
			// so depth x sits at column 3500-x.
			Assert.Equal(Rgb(d.LUT[x]),Rgb(bmp.GetPixel(rev?3500-x:x,9)));
		}
	}

	static Filter2D Frame(Func<int,int,int> depth)
	{
		var f=new Filter2D();
		f.Initialize(9,9,5);
		// Buf is row-major, so pixel (x,y) is at index x+9*y.
		for(int y=0;y<9;y++){for(int x=0;x<9;x++){f.Buf[x+9*y]=(UInt16)depth(x,y);}}
		return f;
	}

	static int[] Px(Filter2D f,int x,int y)
	{int i=4*(x+9*y);
		return new int[]{f.ARGB[i],f.ARGB[i+1],f.ARGB[i+2],f.ARGB[i+3]};
	}

	[Fact]
	public void MonochromeShowsLowByte()
	{
		var f=Frame((x,y)=>0x1234);
		f.ConvertDepthImageDataAsMonochromeImage();
		// Depth 0x1234 shows its low byte 0x34 in all three colour bytes, with alpha 0xff.
		Assert.Equal(new[]{0x34,0x34,0x34,0xff},Px(f,8,8));
	}

	[Fact]
	public void ColorLutMapsDepthMasked()
	{
		// Depth 8192+500 is expected to look up like 500 (White), so bits from 8192 up are dropped
		// before the LUT.
		var f=Frame((x,y)=>x==0?1000:8192+500);
		f.ConvertDepthImageDataByColorLUT();
		Color p=Color.DeepPink;
		Assert.Equal(new int[]{p.B,p.G,p.R,0xff},Px(f,0,3));
		Assert.Equal(new[]{255,255,255,0xff},Px(f,1,3));
	}

	// Centre depth 1000 (DeepPink); a slope along y turns the normal toward the light (+1) or away
	// from it, where only the ambient term remains (-1).
	[Theory]
	[InlineData(0,234,145,255)]
	[InlineData(1,255,194,255)]
	[InlineData(-1,102,14,178)]
	public void PixelShaderLightsRelief(int s,int b,int g,int r)
	{
		var f=Frame((x,y)=>1000+s*(y-4));
		f.Pixel_Shader();
		Assert.Equal(new[]{b,g,r,0xff},Px(f,4,4));
		for(int y=0;y<9;y++)
		{
			for(int x=0;x<9;x++)
			{
				bool inner=x>=2&&x<7&&y>=2&&y<7;
				// Only the inner 5x5 block is written and the two-pixel border stays zero; on flat
				// input every inner pixel matches the centre.
				if(!inner){Assert.Equal(new int[4],Px(f,x,y));}
				else if(s==0){Assert.Equal(Px(f,4,4),Px(f,x,y));}
			}
		}
	}

	[Fact]
	public void FrameFifoAveragesLastSeven()
	{
		var f=Frame((x,y)=>1000);
		f.Pixel_ShaderWithFrameFIFO();
		// Depth[40] is the centre pixel (4+9*4); one frame of 1000 in a seven-frame average that
		// starts at zero gives 1000/7.
		Assert.Equal(1000/7.0,f.Depth[40],6);
		for(int k=1;k<7;k++){f.Pixel_ShaderWithFrameFIFO();}
		Assert.Equal(1000.0,f.Depth[40],6);
		Assert.Equal(new[]{234,145,255,0xff},Px(f,4,4));
		for(int i=0;i<81;i++){f.Buf[i]=1700;}
		f.Pixel_ShaderWithFrameFIFO();
		// Swapping one of seven 1000 frames for 1700 raises the mean by 700/7, from 1000 to 1100.
		Assert.Equal(1100.0,f.Depth[40],6);
	}

	static double[,] Mat(object M,int n)
	{var a=new double[n,n];
		for(int r=0;r<n;r++){for(int c=0;c<n;c++){a[r,c]=(double)M.GetType().GetField("m"+(r+1)+(c+1)).GetValue(M);}}
		return a;
	}

	static void AssertInverse(object A,object B,int n)
	{double[,] a=Mat(A,n),b=Mat(B,n);
		for(int r=0;r<n;r++)
		{
			for(int c=0;c<n;c++)
			{double s=0.0;
				for(int k=0;k<n;k++){s+=a[r,k]*b[k,c];}
				Assert.Equal(r==c?1.0:0.0,s,9);
			}
		}
	}

	[Fact]
	public void CreateInverseMatrixGivesIdentityProduct()
	{
		var f=new Filter2D();
		var A2=new TALVONIAMatrix2x2{m11=4,m12=7,m21=2,m22=6};
		var B2=new TALVONIAMatrix2x2();
		f.CreateInverseMatrix(ref A2,ref B2);
		AssertInverse(A2,B2,2);
		var A3=new TALVONIAMatrix3x3{m11=2,m12=-1,m13=0,m21=1,m22=3,m23=2,m31=0,m32=5,m33=4};
		var B3=new TALVONIAMatrix3x3();
		f.CreateInverseMatrix(ref A3,ref B3);
		AssertInverse(A3,B3,3);
		var A4=new TALVONIAMatrix4x4{m11=5,m12=2,m13=0,m14=1,m21=1,m22=4,m23=3,m24=0,
		                             m31=2,m32=0,m33=6,m34=1,m41=0,m42=1,m43=2,m44=3};
		var B4=new TALVONIAMatrix4x4();
		f.CreateInverseMatrix(ref A4,ref B4);
		AssertInverse(A4,B4,4);
	}

	[Fact]
	public void ColorVectorsNormalize()
	{
		var f=new Filter2D();
		var v=f.VectorNormalize(new TALVONIAVector3{X=3,Y=0,Z=4});
		Near(new[]{0.6,0.0,0.8},v.X,v.Y,v.Z);
		// The zero vector stays zero.
		v=f.VectorNormalize(new TALVONIAVector3());
		Near(new[]{0.0,0.0,0.0},v.X,v.Y,v.Z);
		double[] R={0,2},G={3,0},B={4,0};
		var V=new TALVONIAVector3[2];
		// V[i] is (R[i],G[i],B[i]) normalised, so (0,3,4) gives (0,0.6,0.8).
		f.GetNormalizedColorVector(ref R,ref G,ref B,ref V);
		Near(new[]{0.0,0.6,0.8,1.0,0.0,0.0},V[0].X,V[0].Y,V[0].Z,V[1].X,V[1].Y,V[1].Z);
	}

	[Fact]
	public void MaximizedColorVectorScalesLargestTo255()
	{
		var f=new Filter2D();
		double[] R={200,50,100},G={100,100,50},B={50,25,200};
		var V=new TALVONIAVector3[3];
		// Each vector is scaled so its largest part becomes 255, so (200,100,50) times 255/200
		// gives (255,127.5,63.75).
		f.GetMaximizedColorVector(ref R,ref G,ref B,ref V);
		Near(new[]{255,127.5,63.75},V[0].X,V[0].Y,V[0].Z);
		Near(new[]{127.5,255,63.75},V[1].X,V[1].Y,V[1].Z);
		Near(new[]{127.5,63.75,255},V[2].X,V[2].Y,V[2].Z);
	}
}
