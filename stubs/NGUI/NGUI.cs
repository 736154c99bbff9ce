// Stand-in for the NGUI user-interface library: the widgets and members the game's scripts call.
// Nothing is drawn; each widget keeps the values set on it, and the host's `show` prints them.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
}
