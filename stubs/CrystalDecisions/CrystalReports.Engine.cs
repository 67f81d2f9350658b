// Stand-in for the CrystalDecisions.CrystalReports.Engine namespace of the Crystal Reports runtime,
// which Form1.cs imports but never uses: the namespace alone, so that the using directive resolves.
namespace CrystalDecisions.CrystalReports.Engine
{
}
