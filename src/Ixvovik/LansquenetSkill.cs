namespace Ixvovik
{
    // The skill of a lansquenet (hired soldier) an ActorData may carry (ActorData.lansSkill); no code reads it.
    public class LansquenetSkill
    {
    }
}
