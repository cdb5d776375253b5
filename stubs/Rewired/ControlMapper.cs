// Stand-in for Rewired's ControlMapper (Rewired.UI.ControlMapper): the in-game key rebinding window,
// reduced to its open/closed state; nothing is rebound, so Close(save) has nothing to save.
using UnityEngine;

namespace Rewired.UI.ControlMapper
{
	public class ControlMapper : MonoBehaviour
	{
		public bool isOpen { get; private set; }

		public void Open()
		{
			isOpen = true;
			Debug.Log("[ControlMapper] Open");
		}

		public void Close(bool save)
		{
			isOpen = false;
			Debug.Log("[ControlMapper] Close save=" + save);
		}
	}
}
