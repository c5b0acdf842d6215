/// <summary>
/// Explicit values are challenge 1, pk 2 and campaign 12, declared out of numeric order.
/// </summary>
public enum TaskSeriesType
{
    campaign = 12,
    challenge = 1,
    pk = 2
}
