namespace _Scripts.UI._UIBase
{
    /// <summary>
    /// Header ids; 0 means no header, and ShellManager loads header 1 from "UI/Header/" + its name.
    /// </summary>
    public enum E_HeaderType
    {
        None = 0,
        ShopHeader = 1,
    }
}
