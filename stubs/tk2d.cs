// Stand-in for 2D Toolkit (tk2d), which no registry serves: the members that the scripts call.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text;
}

public class tk2dClippedSprite : MonoBehaviour
{
	public Rect ClipRect;
}

public class tk2dUIItem : MonoBehaviour
{
	public GameObject SendMessageTarget;
	public string SendMessageOnClickMethodName;

	/// <summary>The host's click: sends the click method to the target, with this item as the value.</summary>
	public virtual void Click()
	{
		SendMessageTarget.SendMessage(SendMessageOnClickMethodName, this);
	}
}

public class tk2dUIToggleButton : tk2dUIItem
{
	public bool IsOn;

	public override void Click()
	{
		IsOn = !IsOn;
		base.Click();
	}
}
