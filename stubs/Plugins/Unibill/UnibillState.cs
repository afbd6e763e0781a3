// Stand-in for Unibill: UnibillState, how the biller's start went.
public enum UnibillState
{
	SUCCESS,
	SUCCESS_WITH_ERRORS,
	CRITICAL_ERROR,
}
