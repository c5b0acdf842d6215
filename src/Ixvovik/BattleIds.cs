// The battle's side ids and hit body types.
namespace Ixvovik
{
    public enum GROUP_ID
    {
        Enemy, LocalPlayer, Player, Remote, Lansquenet, OfflinePlayer, OfflineTeamPlayer, Executioner,
        FriendlyForces, Hostage, AllPlayers
    }

    public enum BodyType { None, Head, Chest, Limb, Shield, Barrel, Bunker }
}
