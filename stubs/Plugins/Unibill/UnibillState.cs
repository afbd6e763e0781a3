// Stand-in for Unibill: UnibillState, how the biller's start went.
public enum UnibillState
{
	SUCCESS,
	CRITICAL_ERROR,
}
