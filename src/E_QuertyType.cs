/// <summary>
/// Kind of DialogQuery; decides what its yes button does.
/// </summary>
public enum E_QuertyType
{
    Exit,
    Rate,
    QuitGame,
    // The rate prompt is set as Rate and its yes button reads it as GetRank: one value.
    GetRank = Rate,
}
