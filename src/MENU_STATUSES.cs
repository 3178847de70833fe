/// <summary>
/// Named MenuManager screen numbers; each value must match its case in MenuManager.SetRenderMenu.
/// </summary>
public static class MENU_STATUSES
{
	public const int battleSelectGameMode = 5;
	public const int shopWeapons = 8;
	public const int profileShips = 9;
	public const int profileAvatars = 10;
	public const int topTournament = 14;
	public const int gameresults = 15;
	public const int weaponsMenu = 23;
	public const int mainBillingMenu = 29;
	public const int battleWaitingRoom = 30;
}
