// Stand-in for Rewired namespaces the scripts import without using any of their members: one type each so the namespace exists.
namespace Rewired.Integration.UnityUI
{
    public class RewiredStandaloneInputModule : UnityEngine.MonoBehaviour
    {
    }
}

namespace Rewired.ControllerExtensions
{
    public sealed class DualShock4Extension
    {
    }
}

namespace Rewired.Demos
{
    public class ControlRemappingDemo1 : UnityEngine.MonoBehaviour
    {
    }
}

namespace Rewired.Data.Mapping
{
    public sealed class HardwareJoystickMap
    {
    }
}

namespace Rewired.ComponentControls
{
    public class TouchButton : UnityEngine.MonoBehaviour
    {
    }
}
