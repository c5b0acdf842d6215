/*
 * Summoning skill: each cast spawns one object through TaskLevel for every SpawnItem in
 * spawnItems, in array order.
 */
using UnityEngine;
using Ixvovik;

public class SkillBorn : HSkillRoutine
{
    public SpawnItem[] spawnItems;

    public override void InitWithData(AIAgent owner, SkillBase skillBase, float skillPower, int sType)
    {
        base.InitWithData(owner, skillBase, skillPower, sType);
    }

    protected override void DoCast()
    {
        base.DoCast();

        SpawnZombie();
    }

    void SpawnZombie()
    {
        for (int i = 0; i < spawnItems.Length; i++)
        {
            var item = spawnItems[i];
            // The spawned object is not kept, and an empty array spawns nothing.
            GameObject zombie = TaskLevel.Instance.Spawn(item);
        }
    }
}
