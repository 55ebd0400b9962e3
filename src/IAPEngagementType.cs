/// <summary>
/// Four IAP engagement kinds, with NONE first at value zero.
/// </summary>
public enum IAPEngagementType
{
	NONE,
	OVERLAY,
	END_CARD,
	AUTOMATIC
}
