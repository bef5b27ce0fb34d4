/// <summary>
/// Sound ids; AudioManager finds the AudioSource at the same index as the id in soundIds.
/// </summary>
public enum SoundIds
{
    Bgm_game,
    Bgm_gameover,
    Bgm_ui,
    Game_bump,
    Game_cheer,
    Game_dribble,
    Game_dunk,
    Game_humming,
    Game_lose,
    Game_strat,
    Game_timeOut,
    Game_win,
    Ui_click,
    Ui_close,
    Ui_open,
    dunkCheer,
    jeerNew,
}
