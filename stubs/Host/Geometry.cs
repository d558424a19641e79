// Stand-in for the CAD host's geometry namespace. The project imports it and uses none of its
// types; this one placeholder type makes the namespace exist.
namespace Autodesk.AutoCAD.Geometry
{
	public struct Point3d
	{
		public double X, Y, Z;
	}
}
