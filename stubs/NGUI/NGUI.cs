// Stand-in for the NGUI widgets the game uses (UILabel, UIInput, UITexture): they keep what is
// set on them; UIInput's value is the text of the UILabel on its object.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UIInput : MonoBehaviour
{
    public string value
    {
        get { return GetComponent<UILabel>().text; }
        set { GetComponent<UILabel>().text = value; }
    }
}

public class UITexture : MonoBehaviour
{
    public class AnchorPoint
    {
        public float relative;
        public int absolute;
        public void Set(float relative, float absolute) { this.relative = relative; this.absolute = (int)absolute; }
    }

    public AnchorPoint topAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
}
