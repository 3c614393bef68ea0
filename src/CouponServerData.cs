/// <summary>
/// What the coupon server gives: compIdx is the reward kind (see CouponManager), compCnt its amount.
/// </summary>
public class CouponServerData
{
	public class Reward
	{
		public int compIdx;
		public int compCnt;
	}
}
