// Stand-in for Rewired's ControlMapper screen (nothing is drawn; the default maps are not editable): open/close state and its closed event.
using System;
using UnityEngine;

namespace Rewired.UI.ControlMapper
{
    public class ControlMapper : MonoBehaviour
    {
        private bool screenOpen;

        public event Action ScreenClosedEvent;

        public bool isOpen
        {
            get { return screenOpen; }
        }

        public void Open()
        {
            screenOpen = true;
        }

        public void Close(bool save)
        {
            if (!screenOpen)
            {
                return;
            }
            screenOpen = false;
            if (ScreenClosedEvent != null)
            {
                ScreenClosedEvent();
            }
        }
    }
}
