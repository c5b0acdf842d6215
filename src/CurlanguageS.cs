/// <summary>
/// 多语言枚举
/// </summary>
public enum CurlanguageS
{
    /// <summary>
    /// en is 0, so it is the default language value.
    /// </summary>
    en,
    ch_s,
    ch_t,
    fr,
    de,
    jp,
    es,
    pt,
    be
}
