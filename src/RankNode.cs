/// <summary>
/// One entry of the fake ranking list: position or player id, and score.
/// </summary>
public class RankNode
{
    public int id;
    public int score;
}
