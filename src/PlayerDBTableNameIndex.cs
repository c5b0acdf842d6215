/// <summary>
/// Positional indexes run from user at 0 to player_challenge at 26. table_count comes last at 27,
/// which equals the number of members before it, so it can size an array indexed by the others.
/// </summary>
public enum PlayerDBTableNameIndex
{
    user,
    player,
    player_lansq_force,
    player_friend,
    player_pvp_rank,
    player_daily_task,
    player_main_task,
    player_daily_stats,
    player_decoration,
    player_stage_level,
    player_settings,
    player_money,
    player_force,
    player_team,
    player_consumable,
    player_material,
    player_fragment,
    player_weapon,
    player_lansq,
    player_module_status,
    player_avatar,
    player_signed,
    player_event_item,
    player_gve_stage,
    player_skill,
    player_achivement,
    player_challenge,
    table_count
}
