// Stand-in for Rewired's mapping data: the game's actions and a default keyboard/joystick map per player.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    /// <summary>
    /// Only Keyboard and Joystick exist in this stub; Rewired's ControllerType also has Mouse and
    /// Custom.
    /// </summary>
    public enum ControllerType
    {
        Keyboard = 0,
        Joystick = 2
    }

    public sealed class InputAction
    {
        private readonly int actionId;
        private readonly string actionName;
        private readonly string actionDescriptiveName;

        internal InputAction(int id, string name, string descriptiveName)
        {
            actionId = id;
            actionName = name;
            actionDescriptiveName = descriptiveName;
        }

        public int id
        {
            get { return actionId; }
        }

        public string name
        {
            get { return actionName; }
        }

        public string descriptiveName
        {
            get { return actionDescriptiveName; }
        }
    }

    public sealed class ActionElementMap
    {
        private readonly ControllerType type;
        private readonly int mapActionId;
        private readonly KeyCode mapKeyCode;
        internal readonly bool isButtonElement;
        internal readonly bool negative;

        internal ActionElementMap(ControllerType controllerType, int actionId, KeyCode key, bool button, bool negativeContribution)
        {
            type = controllerType;
            mapActionId = actionId;
            mapKeyCode = key;
            isButtonElement = button;
            negative = negativeContribution;
        }

        internal ControllerType controllerType
        {
            get { return type; }
        }

        public int actionId
        {
            get { return mapActionId; }
        }

        // The keyboard key of the element; KeyCode.None for joystick elements.
        public KeyCode keyCode
        {
            get { return mapKeyCode; }
        }
    }

    // The game's input data: the actions its scripts read, by id, and the default maps built for each player.
    internal static class StandInInputData
    {
        private static readonly InputAction[] actions =
        {
            new InputAction(0, "MoveHorizontal", "Move Horizontal"),
            new InputAction(1, "MoveVertical", "Move Vertical"),
            new InputAction(2, "Jump", "Jump"),
            new InputAction(3, "Shoot", "Shoot"),
            new InputAction(4, "Bomb", "Bomb"),
            new InputAction(5, "WeaponA", "Weapon A"),
            new InputAction(6, "WeaponB", "Weapon B"),
            new InputAction(7, "Start", "Start"),
            new InputAction(8, "UISubmit", "Submit"),
            new InputAction(9, "UICancel", "Cancel"),
            new InputAction(10, "Cross", "Cross"),
            new InputAction(11, "Circle", "Circle"),
            new InputAction(12, "Square", "Square")
        };

        // Keyboard layouts: player 0 on the arrows and Z/X/C, player 1 on I/J/K/L and N/M/B; other players have none.
        private static readonly KeyCode[][] keyboardLayouts =
        {
            new[]
            {
                KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.Z, KeyCode.X, KeyCode.C,
                KeyCode.A, KeyCode.S, KeyCode.Return, KeyCode.Return, KeyCode.Escape, KeyCode.Z, KeyCode.X, KeyCode.C
            },
            new[]
            {
                KeyCode.L, KeyCode.J, KeyCode.I, KeyCode.K, KeyCode.N, KeyCode.M, KeyCode.B,
                KeyCode.U, KeyCode.O, KeyCode.Backspace, KeyCode.Backspace, KeyCode.P, KeyCode.N, KeyCode.M, KeyCode.B
            }
        };

        // Gamepad elements: id, name, whether it is a button, and the action ids it drives.
        private static readonly string[] joystickElementNames =
        {
            "Left Stick X", "Left Stick Y", "Bottom Face Button", "Left Face Button", "Right Face Button",
            "Left Shoulder", "Right Shoulder", "Start"
        };
        private static readonly int[][] joystickElementActions =
        {
            new[] { 0 }, new[] { 1 }, new[] { 2, 8, 10 }, new[] { 3, 12 }, new[] { 4, 9, 11 }, new[] { 5 }, new[] { 6 }, new[] { 7 }
        };

        private static readonly Dictionary<int, List<ActionElementMap>> mapsByPlayer = new Dictionary<int, List<ActionElementMap>>();

        internal static InputAction GetAction(int actionId)
        {
            return actionId >= 0 && actionId < actions.Length ? actions[actionId] : null;
        }

        internal static InputAction GetAction(string actionName)
        {
            for (int i = 0; i < actions.Length; i++)
            {
                if (actions[i].name == actionName)
                {
                    return actions[i];
                }
            }
            return null;
        }

        internal static List<ActionElementMap> GetMaps(int playerId)
        {
            List<ActionElementMap> maps;
            if (mapsByPlayer.TryGetValue(playerId, out maps))
            {
                return maps;
            }
            maps = new List<ActionElementMap>();
            if (playerId < keyboardLayouts.Length)
            {
                KeyCode[] keys = keyboardLayouts[playerId];
                // The first four keys are the positive and negative sides of the two move axes.
                maps.Add(KeyMap(0, keys[0], false));
                maps.Add(KeyMap(0, keys[1], true));
                maps.Add(KeyMap(1, keys[2], false));
                maps.Add(KeyMap(1, keys[3], true));
                for (int actionId = 2; actionId < actions.Length; actionId++)
                {
                    maps.Add(KeyMap(actionId, keys[actionId + 2], false));
                }
            }
            for (int element = 0; element < joystickElementNames.Length; element++)
            {
                bool button = element >= 2;
                foreach (int actionId in joystickElementActions[element])
                {
                    maps.Add(new ActionElementMap(ControllerType.Joystick, actionId, KeyCode.None, button, false));
                }
            }
            mapsByPlayer[playerId] = maps;
            return maps;
        }

        private static ActionElementMap KeyMap(int actionId, KeyCode key, bool negative)
        {
            return new ActionElementMap(ControllerType.Keyboard, actionId, key, true, negative);
        }
    }
}
