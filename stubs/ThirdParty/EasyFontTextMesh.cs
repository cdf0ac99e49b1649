// Stand-in of the EasyFont 3D text asset (EasyFontTextMesh) for Kingdom Crossing: a component that holds its Text;
// no mesh is built or drawn.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	[SerializeField] string mText = "";

	public string Text
	{
		get { return mText; }
		set { mText = value; }
	}
}
