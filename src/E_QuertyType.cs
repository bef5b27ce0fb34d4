/// <summary>
/// Kind of DialogQuery; decides what its yes button does.
/// </summary>
public enum E_QuertyType
{
    Exit,
    Rate,
    QuitGame,
    GetRank,
}
