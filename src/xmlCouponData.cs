/// <summary>
/// Coupon record whose three string fields start empty rather than null.
/// </summary>
public class xmlCouponData
{
    public string coupon_id = string.Empty;
    public string coupon_idx = string.Empty;
    public string coupon_name = string.Empty;
}
