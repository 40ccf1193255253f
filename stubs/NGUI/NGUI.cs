// Stand-in for the NGUI plug-in's widgets: components that hold their values. NGUI itself is not
// here; it delivers a press on a button to its object as the OnPress(bool) message, and the host
// (example/) does that part.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public UIFont font;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
    public UIAtlas atlas;
}

public class UISlicedSprite : UISprite { }

public class UIAtlas : MonoBehaviour { }

public class UIFont : MonoBehaviour { }
