/// <summary>
/// Currency kinds: None 0, Gold 1, Diamond 2, then PKCoin 4 and ChlgCoin 5.
/// </summary>
public enum PriceType
{
    None,
    Gold,
    Diamond,
    PKCoin = 4,
    ChlgCoin
}
