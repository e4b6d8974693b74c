// Stand-ins for two asset-store helpers: Outline (a highlight around a mesh; only its enabled flag is
// used, nothing is drawn) and DebugExtension (editor gizmos; draws nothing).
using UnityEngine;

public class Outline : MonoBehaviour { }

public static class DebugExtension
{
    public static void DrawCircle(Vector3 position, Vector3 up, Color color, float radius) { }

    public static void DrawCircle(Vector3 position, Color color, float radius) { }
}
