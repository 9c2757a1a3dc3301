// Stand-in for the Unity assets that the game's scripts name: NiceVibrations (a device, so it logs
// what it would do), ProtoShape2D, the soft-body SoftSprite and SoftObject (renderer and physics,
// not rebuilt), and the editor and tweening namespaces that are only named in usings.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes
    {
        LightImpact
    }

    public static class MMVibrationManager
    {
        public static bool HapticsSupported() => true;

        public static void Haptic(HapticTypes type) => Debug.Log($"Haptic: {type}");

        public static void Vibrate() => Debug.Log("Vibrate");
    }
}

public class ProtoShape2D : MonoBehaviour
{
    public Color color1, color2;
}

public class SoftSprite : MonoBehaviour
{
    public Color Color;
}

public class SoftObject : MonoBehaviour
{
}

namespace DG.Tweening
{
    internal class Namespace
    {
    }
}

namespace Sirenix.OdinInspector
{
    internal class Namespace
    {
    }
}

namespace Sirenix.Utilities
{
    internal class Namespace
    {
    }
}
