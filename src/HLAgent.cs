/// <summary>
/// Contract for types that are set up against an owning HObject through Init.
/// </summary>
public interface HLAgent
{
    void Init(HObject owner);
}
