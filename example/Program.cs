using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using TALVONIA.KinectLib;

/// <summary>
/// Reads raw 16-bit depth frames into a Filter2D and saves each of its images, and the scale bars,
/// as PNG files.
/// </summary>
static class Program
{
	static int Main(string[] args)
	{
		if(args.Length<4)
		{
			Console.WriteLine("usage: DepthExample WIDTH HEIGHT OUTDIR FRAME.raw [FRAME.raw ...]");
			return 1;
		}
		int w=int.Parse(args[0]),h=int.Parse(args[1]);
		string dir=args[2];
		Directory.CreateDirectory(dir);
		var f=new Filter2D();
		f.Initialize(w,h,5);
		for(int a=3;a<args.Length;a++)
		{
			// Each file holds the frame as little-endian UInt16 values, the layout of Buf.
			Buffer.BlockCopy(File.ReadAllBytes(args[a]),0,f.Buf,0,f.Buf.Length*2);
			f.Pixel_ShaderWithFrameFIFO();
		}
		Save(f,w,h,dir,"relief-avg.png");
		f.ConvertDepthImageDataAsMonochromeImage();
		Save(f,w,h,dir,"mono.png");
		f.ConvertDepthImageDataByColorLUT();
		Save(f,w,h,dir,"lut.png");
		// The shader leaves the border unwritten, so it is cleared rather than kept from the LUT image.
		Array.Clear(f.ARGB,0,f.ARGB.Length);
		f.Pixel_Shader();
		Save(f,w,h,dir,"relief.png");
		f.dBar.Bmp.Save(Path.Combine(dir,"depthbar.png"),ImageFormat.Png);
		new DepthBar().Initialize(true).Save(Path.Combine(dir,"depthbar-rev.png"),ImageFormat.Png);
		return 0;
	}

	static void Save(Filter2D f,int w,int h,string dir,string name)
	{
		var bmp=new Bitmap(w,h,PixelFormat.Format32bppRgb);
		BitmapData bd=bmp.LockBits(new Rectangle(0,0,w,h),ImageLockMode.WriteOnly,PixelFormat.Format32bppRgb);
		Marshal.Copy(f.ARGB,0,bd.Scan0,f.ARGB.Length);
		bmp.UnlockBits(bd);
		bmp.Save(Path.Combine(dir,name),ImageFormat.Png);
	}
}
