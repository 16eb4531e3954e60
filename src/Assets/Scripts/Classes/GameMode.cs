/// <summary>
/// Play states held in Config.CurrentMode; TaskSystem spawns only during MainPlayMode.
/// </summary>
public enum GameMode {
  None,
  PauseMode,
  MainPlayMode,    //主游戏模式，摩托车加速行驶，场景切换
  GameOverMode,
}
