/// <summary>
/// Format selectors h_m_s 0, d 1, d_h_m_s 2 and d_h_m 3.
/// </summary>
public enum TimeDisplayType
{
    h_m_s,
    d,
    d_h_m_s,
    d_h_m
}
