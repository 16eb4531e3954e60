/// <summary>
/// Two currency origins, Gold then Emerald, with implicit values 0 and 1.
/// </summary>
public enum GameComeType {
  Gold,
  Emerald,
}
