/// <summary>
/// One time event from the event server with its rewards.
/// </summary>
public class DataServerEvent
{
	public CouponServerData.Reward[] compList;
}
