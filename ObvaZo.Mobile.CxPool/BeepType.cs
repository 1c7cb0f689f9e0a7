/*
 * Two beep kinds, OK and NOK, passed to IPlatformService.Beep.
 */
namespace ObvaZo.Mobile.CxPool
{
	public enum BeepType
	{
		OK = 0,
		NOK
	};

}
