/*
 * Helpers the tests share: a scene loaded and run one frame, a ring's block found by tag, the last
 * effect clip's name, a private instance field read by reflection, a rotation's yaw, and a run of
 * frames.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Helpers
{
    public static Scene Started()
    {
        Scene scene = Scene.Load();
        scene.Frame();
        return scene;
    }

    public static GameObject BlockOf(GameObject ring, string tag)
    {
        return Enumerable.Range(0, ring.transform.childCount).Select(i => ring.transform.GetChild(i).gameObject).First(b => b.tag == tag);
    }

    public static string LastSound(Scene scene)
    {
        AudioClip clip = scene.effectPlayer.played.Last();
        // A null clip in the last slot gives null instead of throwing, which is how a sound that
        // failed to load shows up.
        return clip == null ? null : clip.name;
    }

    public static T Get<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    public static float Yaw(Quaternion rotation)
    {
        Vector3 front = rotation * new Vector3(0f, 0f, 1f);
        // Turns the forward axis and measures its heading about y in degrees, from -180 to 180; a
        // quarter turn that sends forward to (1, 0, 0) gives Atan2(1, 0), so 90.
        return MathF.Atan2(front.x, front.z) * 180f / MathF.PI;
    }

    public static void Frames(Scene scene, int count)
    {
        for (int i = 0; i < count; i++)
            scene.Frame();
    }
}
