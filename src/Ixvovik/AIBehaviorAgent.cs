namespace Ixvovik
{
    public class AIBehaviorAgent : AIAgent
    {
    }
}
