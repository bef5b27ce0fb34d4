namespace _Scripts.UI._UIBase
{
    /// <summary>
    /// Menu ids 0 to 6; ShellManager loads each menu from "UI/Menu/" + the member name.
    /// </summary>
    public enum E_MenuType
    {
        StartMenu,
        StartNewMenu,
        GameMenu,
        TopMenu,
        ShopBallMenu,
        ShopRoleMenu,
        ShopSceneMenu,
    }
}
