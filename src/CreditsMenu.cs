public class CreditsMenu : Menu
{
	public CreditsMenu()
	{
	}
}
