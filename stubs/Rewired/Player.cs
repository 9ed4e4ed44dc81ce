// Stand-in for Rewired's Player: actions read from StandIn.InputDevice by player id and action name, plus the player's keyboard keys.
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace Rewired
{
    public sealed class Player
    {
        private readonly int playerId;
        private readonly ControllerHelper controllerHelper;

        internal Player(int id)
        {
            playerId = id;
            controllerHelper = new ControllerHelper(this);
        }

        public ControllerHelper controllers
        {
            get { return controllerHelper; }
        }

        public bool GetButton(string actionName)
        {
            return HeldNow(actionName);
        }

        public bool GetButtonDown(string actionName)
        {
            return HeldNow(actionName) && !HeldLastFrame(actionName);
        }

        public bool GetButtonUp(string actionName)
        {
            return !HeldNow(actionName) && HeldLastFrame(actionName);
        }

        // The strongest of the device axis, the device button (as 1) and the keyboard keys (+1 / -1).
        public float GetAxisRaw(string actionName)
        {
            InputAction action = StandInInputData.GetAction(actionName);
            if (action == null)
            {
                return 0f;
            }
            float value = InputDevice.GetAxis(playerId, actionName);
            if (InputDevice.GetButton(playerId, actionName) && System.Math.Abs(value) < 1f)
            {
                value = 1f;
            }
            float keys = 0f;
            foreach (ActionElementMap map in KeyboardMaps(action.id))
            {
                if (InputDevice.GetKey(map.keyCode))
                {
                    keys += map.negative ? -1f : 1f;
                }
            }
            return System.Math.Abs(keys) > System.Math.Abs(value) ? keys : value;
        }

        private bool HeldNow(string actionName)
        {
            InputAction action = StandInInputData.GetAction(actionName);
            if (action == null)
            {
                return false;
            }
            if (InputDevice.GetButton(playerId, actionName))
            {
                return true;
            }
            foreach (ActionElementMap map in KeyboardMaps(action.id))
            {
                if (!map.negative && InputDevice.GetKey(map.keyCode))
                {
                    return true;
                }
            }
            return false;
        }

        // Undoes this frame's Down/Up edges to find whether any source held the action on the previous frame.
        private bool HeldLastFrame(string actionName)
        {
            InputAction action = StandInInputData.GetAction(actionName);
            if (action == null)
            {
                return false;
            }
            bool device = InputDevice.GetButton(playerId, actionName) ? !InputDevice.GetButtonDown(playerId, actionName) : InputDevice.GetButtonUp(playerId, actionName);
            if (device)
            {
                return true;
            }
            foreach (ActionElementMap map in KeyboardMaps(action.id))
            {
                if (map.negative)
                {
                    continue;
                }
                bool key = InputDevice.GetKey(map.keyCode) ? !InputDevice.GetKeyDown(map.keyCode) : InputDevice.GetKeyUp(map.keyCode);
                if (key)
                {
                    return true;
                }
            }
            return false;
        }

        private IEnumerable<ActionElementMap> KeyboardMaps(int actionId)
        {
            foreach (ActionElementMap map in StandInInputData.GetMaps(playerId))
            {
                if (map.controllerType == ControllerType.Keyboard && map.actionId == actionId)
                {
                    yield return map;
                }
            }
        }

        public sealed class ControllerHelper
        {
            private readonly MapHelper mapHelper;

            internal ControllerHelper(Player player)
            {
                mapHelper = new MapHelper(player);
            }

            public MapHelper maps
            {
                get { return mapHelper; }
            }

            public sealed class MapHelper
            {
                private readonly Player owner;

                internal MapHelper(Player player)
                {
                    owner = player;
                }

                // The button elements of the player's maps for this controller type that drive the named action.
                public IEnumerable<ActionElementMap> ButtonMapsWithAction(ControllerType controllerType, string actionName)
                {
                    InputAction action = StandInInputData.GetAction(actionName);
                    if (action == null)
                    {
                        yield break;
                    }
                    foreach (ActionElementMap map in StandInInputData.GetMaps(owner.playerId))
                    {
                        if (map.controllerType == controllerType && map.actionId == action.id && map.isButtonElement)
                        {
                            yield return map;
                        }
                    }
                }
            }
        }
    }
}
