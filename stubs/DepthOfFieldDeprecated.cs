// Stand-in for the Standard Assets' depth of field image effect: a renderer effect, kept as a plain
// value; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class DepthOfFieldDeprecated : MonoBehaviour
	{
		public Transform objectFocus;
	}
}
