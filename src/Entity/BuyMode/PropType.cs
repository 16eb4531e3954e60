/// <summary>
/// Prop kinds with explicit values; None is 10, not the next number.
/// </summary>
public enum PropType{
	Invincible = 0,
	Missile = 1,
	Nitrogen = 2,
	Lodestone = 3,
	Gold = 4,
	Emerald = 5,
	None = 10
}
