/// <summary>
/// The result types PopupHSPResult shows after the sign-in flow's requests.
/// </summary>
public enum HspResultInfo
{
	TRANSFER = 1,
	ID_CREATE = 3,
}
