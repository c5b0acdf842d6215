// Error codes of the local services' replies ("ec"); the number is the localisation key of its message.
public enum ErrorCode
{
    common_1 = 1,
    login_2 = 2,
    common_701 = 701,
    common_702 = 702,
    common_705 = 705
}
