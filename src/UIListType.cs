/// <summary>
/// Text is 0 and the default value, and AccoutreWidget is 1.
/// </summary>
public enum UIListType
{
    Text,
    AccoutreWidget
}
