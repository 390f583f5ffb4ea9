// Stand-in for Vuforia's VuforiaRuntimeUtilities: whether Vuforia runs (true, as on a device; the
// host may turn it off, as the editor without Vuforia would).
namespace Vuforia
{
	public static class VuforiaRuntimeUtilities
	{
		public static bool VuforiaEnabled { get; set; } = true;

		public static bool IsVuforiaEnabled()
		{
			return VuforiaEnabled;
		}
	}
}
