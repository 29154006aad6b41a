// Stand-in for the NGUI widgets the scripts use (UIWidget, UISprite, UILabel) and the UICamera
// component type; drawing is left out, the values a player would see are kept.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = new Color(1, 1, 1, 1);
    public int width = 100;
    public int depth;

    public float alpha
    {
        get { return color.a; }
        set { color = new Color(color.r, color.g, color.b, value); }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UICamera : MonoBehaviour
{
}
