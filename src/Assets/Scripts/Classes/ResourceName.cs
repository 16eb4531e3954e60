public enum ResourceName {
  /// <summary>
  /// Starts at 1, so default(ResourceName), which is 0, matches no member.
  /// </summary>
  ClosedCar = 1,    //封闭车
  PickupCar,        //皮卡车
  FreightCar,       //货车
  FireTruckCar,     //消防车
  PikaCar,          //Pika汽车
  SchoolBus,        //校车
  Boss1,            
  Boss2,
  Boss3,
  Boss4
}
