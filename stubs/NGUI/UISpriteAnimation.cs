// Stand-in for NGUI 2 UISpriteAnimation: a sprite's frame animation; the game only shows or hides its object.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
}
