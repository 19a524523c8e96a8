// Stand-in for the NGUI kit's widgets, which need the engine's renderer: each holds only the
// fields that the game's scripts set, and draws nothing.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UI2DSprite : MonoBehaviour
{
    public Sprite sprite2D;
    public float fillAmount;
}
