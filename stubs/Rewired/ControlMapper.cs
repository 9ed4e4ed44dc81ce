// Stand-in for Rewired's ControlMapper screen (nothing is drawn; the default maps are not editable): open/close state and its canvas.
using UnityEngine;

namespace Rewired.UI.ControlMapper
{
    public class ControlMapper : MonoBehaviour
    {
        private bool screenOpen;

        // The screen's canvas (set by the scene): shown while open. The UI cancel action of any player closes the screen.
        public GameObject canvas;
        public string universalCancelAction = "UICancel";

        public bool isOpen
        {
            get { return screenOpen; }
        }

        public void Open()
        {
            screenOpen = true;
            if (canvas != null)
            {
                canvas.SetActive(true);
            }
        }

        private void Update()
        {
            if (screenOpen && (ReInput.players.GetPlayer(0).GetButtonDown(universalCancelAction) || ReInput.players.GetPlayer(1).GetButtonDown(universalCancelAction)))
            {
                Close(true);
            }
        }

        public void Close(bool save)
        {
            if (!screenOpen)
            {
                return;
            }
            screenOpen = false;
            if (canvas != null)
            {
                canvas.SetActive(false);
            }
        }
    }
}
