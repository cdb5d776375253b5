/// <summary>
/// Menu subclass that adds no members, so all its behavior comes from Menu.
/// </summary>
public class CreditsMenu : Menu
{
}
