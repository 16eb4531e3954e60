/// <summary>
/// Lowercase members such as car and gold keep their case, and name comparisons are case sensitive.
/// </summary>
public enum GameObjectTagName {
  MotorAI,        // 控制摩托车的类
  Fire1,          // 摩托车尾部火焰
  Fire2,          // 摩托车尾部火焰
  car,            //交通工具
  gold,           //金币
  road,           //公路
  Daodan,         //导弹
  BossBoom,       //BOSS模式爆炸
}
