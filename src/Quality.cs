/// <summary>
/// Device quality tier; compared with &gt;= and &lt;, so the order matters.
/// </summary>
public enum Quality
{
    Worst,
    Low,
    Medium,
    High,
}
