// Stand-in for the NGUI kit's label and button: the text and sprite the scripts set, nothing drawn.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
}

public class UIButton : MonoBehaviour {
	public string normalSprite;
}
