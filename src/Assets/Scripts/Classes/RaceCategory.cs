/// <summary>
/// Normal is zero, so an unset category reads as a normal team race.
/// </summary>
public enum RaceCategory {
  Normal, //普通组队比赛
  WholePeople, //全民竞速
  ElitePK, //精英PK
}
