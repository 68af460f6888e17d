namespace TALVONIA.KinectLib
{
	/// <summary>Value types used by Filter2D: a 3-vector, an RGB triple and square matrices.</summary>
	public struct TALVONIAVector3 {public double X,Y,Z;}
	public struct NTLRGB {public double R,G,B;}
	public struct TALVONIAMatrix2x2 {public double m11,m12,m21,m22;}
	public struct TALVONIAMatrix3x3 {public double m11,m12,m13,m21,m22,m23,m31,m32,m33;}
	public struct TALVONIAMatrix4x4 {public double m11,m12,m13,m14,m21,m22,m23,m24,m31,m32,m33,m34,m41,m42,m43,m44;}
}
