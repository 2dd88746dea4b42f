// Stand-in for the TrialPay offer wall SDK: its interface is never open here.
public static class TrialPayManager
{
	public static bool IsInterfaceOpen
	{
		get { return false; }
	}
}
