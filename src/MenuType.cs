/// <summary>
/// MenuManager screen numbers of the login flow.
/// </summary>
public static class MenuType
{
	public const int Login = 3;
	public const int EnterNameWithEmail = 4;
}
