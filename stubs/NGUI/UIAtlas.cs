// Replacement of the NGUI 3 plug-in: UIAtlas, the sprite set a UISprite draws from (the game only hands it from sprite to sprite).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
