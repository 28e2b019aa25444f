// Stand-in for Unity's built-in components and assets: Camera, Rigidbody, Collider, ParticleSystem,
// MeshRenderer, Canvas, RectTransformUtility, AudioSource, Material, Sprite, AudioClip, and the phone's
// parts (speaker, vibration), which print one line when used. Nothing is rendered and no physics runs.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Camera : Component
    {
        /// <summary>
        /// The first active camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                return Engine.objects.Where(go => go.tag == "MainCamera" && go.activeInHierarchy)
                    .Select(go => go.GetComponent<Camera>()).FirstOrDefault(camera => camera != null);
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;

        /// <summary>
        /// With no physics running there is no motion to stop.
        /// </summary>
        public void Sleep()
        {
        }
    }

    public class Collider : Component
    {
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Canvas : Component
    {
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Where screenPoint falls in rect's own plane, in its local units. A null camera is a
        /// Screen Space Overlay canvas, whose plane faces the screen.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint,
            Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            return true;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("speaker: " + clip.name + (loop ? " (looping)" : ""));
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Console.WriteLine("speaker: " + oneShot.name);
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Console.WriteLine("speaker: " + clip.name + " stops");
            }
            isPlaying = false;
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("phone: vibrates");
        }
    }
}
