// Leaves a mini game for the main menu.
public static class PreLoadMainMenu
{
    public static void Load()
    {
        Menu.Instance.LoadMainMenu();
    }
}
