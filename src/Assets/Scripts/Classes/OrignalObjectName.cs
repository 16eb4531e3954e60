/// <summary>
/// Boss1Pre is 6 and Boom1Pre is 10, so each explosion is four entries after its boss; that offset
/// holds only while both groups stay four long and side by side.
/// </summary>
public enum OrignalObjectName {
  CloseCarPre,    //封闭车预设物体名
  PickupCarPre,   //皮卡车预设物体名
  FreightCarPre,  //货车预设物体名
  FireTruckCarPre,//消防车预设物体名
  PikaCarPre,     //Pika汽车名
  SchoolBusPre,   //校车名
  Boss1Pre,       //boss1预设物体名
  Boss2Pre,       //boss2预设物体名
  Boss3Pre,       //boss3预设物体名
  Boss4Pre,       //boss4预设物体名
  Boom1Pre,       //boss1爆炸预设物体名
  Boom2Pre,       //boss2爆炸预设物体名
  Boom3Pre,       //boss3爆炸预设物体名
  Boom4Pre,       //boss4爆炸预设物体名
  Moto1,          //摩托车1
  Moto2,          //摩托车2
  Moto3,          //摩托车3
  Moto4,          //摩托车4
  Moto5,          //摩托车5
  Moto6,          //摩托车6
  MagnetGift,     //磁力
  NitrogenGift,   //氮气
  InvincibleGift, //无敌
  Jiasudai,       //加速
  Baoxiang,       //宝箱
  BigGold,        //大金币
  Emerald,        //宝石
  Road1,          //城市公路
  Road2,          //小镇公路
  Road3,          //废墟公路
  Road4,          //工厂公路
  Road5,          //沙漠公路
  MotoAnimation
}
