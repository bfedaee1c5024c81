// Stand-in for the Unity engine, not the engine: time, input, screen, camera, saved values, what a player sees and
// hears (printed, one line each), 2D physics integration, scenes and the WWW request.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime, fixedTime, time, timeScale = 1, fixedDeltaTime = 0.02f;
		internal static float levelLoadTime;
		internal static int frameCount;
		public static float timeSinceLevelLoad => time - levelLoadTime;
		internal static void reset () { deltaTime = fixedTime = time = levelLoadTime = 0; timeScale = 1; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// The host sets the touches and the mouse button, as the device would.
	public static class Input
	{
		/// <summary>
		/// Here touches is a settable array that the host writes to, whereas in Unity it is a
		/// read-only property filled by the device.
		/// </summary>
		public static Touch[] touches = new Touch[0];
		public static bool mouseHeld;
		public static int touchCount => touches.Length;
		/// <summary>
		/// Only button 0 follows the host's mouse state, and any other button gives false, whereas
		/// Unity reports each real button.
		/// </summary>
		public static bool GetMouseButton (int button) => button == 0 && mouseHeld;
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1080 by 1920 pixels, whereas Unity reports the actual screen or
		/// window size.
		/// </summary>
		public static int width => 1080;
		public static int height => 1920;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		// An orthographic camera: screen pixels to world units around the camera's position.
		public Vector3 ScreenToWorldPoint (Vector3 p) => transform.position + new Vector3 (
			(p.x / Screen.width - 0.5f) * 2 * orthographicSize * Screen.width / Screen.height,
			(p.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z);
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object> ();
		public static bool HasKey (string key) => values.ContainsKey (key);
		public static int GetInt (string key) => values.TryGetValue (key, out object v) && v is int i ? i : 0;
		public static void SetInt (string key, int value) => values [key] = value;
		public static string GetString (string key) => values.TryGetValue (key, out object v) && v is string s ? s : "";
		public static void SetString (string key, string value) => values [key] = value;
		public static void DeleteAll () => values.Clear ();
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
		public static void LogError (object message) => Console.WriteLine ("Error: " + message);
	}

	public static class Application
	{
		public static void OpenURL (string url) => Console.WriteLine ("OpenURL " + url);
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1, pitch = 1;
		public AudioClip clip;
		public void Play () => heard ("Play", clip);
		/// <summary>
		/// In this stub Stop does nothing and Play prints a line instead of sounding, whereas in
		/// Unity Stop halts playback.
		/// </summary>
		public void Stop () { }
		public void PlayOneShot (AudioClip clip) => heard ("PlayOneShot", clip);
		void heard (string what, AudioClip clip) { if (volume > 0) Console.WriteLine (name + ": " + what + " " + clip?.name); }
	}

	public class Animator : Behaviour
	{
		public void SetTrigger (string name) => Console.WriteLine (this.name + ": SetTrigger " + name);
		public void ResetTrigger (string name) => Console.WriteLine (this.name + ": ResetTrigger " + name);
		public void SetBool (string name, bool value) => Console.WriteLine (this.name + ": SetBool " + name + " " + value);
		public void SetInteger (string name, int value) => Console.WriteLine (this.name + ": SetInteger " + name + " " + value);
	}

	public class ParticleSystem : Component
	{
		public void Play () => Console.WriteLine (name + ": ParticleSystem.Play");
		public void Stop () { }
	}

	public class Material : Object
	{
		public void SetTextureOffset (string name, Vector2 offset) { }
	}

	public class LineRenderer : Component
	{
		public bool enabled = true;
		public Material material = new Material ();
		public Vector3[] points = new Vector3[0];
		public int positionCount { get => points.Length; set => Array.Resize (ref points, value); }
		public void SetPosition (int index, Vector3 position) => points [index] = position;
		public void SetPositions (Vector3[] positions) => Array.Copy (positions, points, positions.Length);
	}

	public class SpriteRenderer : Component
	{
		/// <summary>
		/// These bounds have only a center at the object's position and no size, whereas in Unity
		/// the bounds enclose the sprite.
		/// </summary>
		public Bounds bounds => new Bounds { center = transform.position };
	}

	public class Sprite : Object { }

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine (Vector3 from, Vector3 to) { }
	}

	public enum ForceMode2D { Force, Impulse }

	public enum RigidbodyConstraints2D { None = 0, FreezeAll = 7 }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity, mass = 1, gravityScale = 1;
		public bool isKinematic;
		public RigidbodyConstraints2D constraints;
		Vector2 force;

		public void AddForce (Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse)
				velocity += force * (1 / mass);
			else
				this.force += force;
		}

		// One fixed step: forces and gravity into velocity, velocity into position, angular velocity about z.
		internal void step (float dt)
		{
			if (isKinematic || constraints == RigidbodyConstraints2D.FreezeAll)
				return;
			velocity += (force * (1 / mass) + Physics2D.gravity * gravityScale) * dt;
			force = Vector2.zero;
			transform.position += (Vector3)(velocity * dt);
			transform.rotation = Quaternion.Euler (0, 0, angularVelocity * dt) * transform.rotation;
		}
	}

	public class Collider2D : Behaviour { }

	public class Collision2D
	{
		public Collider2D collider;
	}

	// Contacts are not computed here: the host delivers them, and never pairs a figure's own parts.
	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2 (0, -9.81f);
		public static void IgnoreCollision (Collider2D a, Collider2D b) { }
	}

	// A real, synchronous HTTP GET that honours the http_proxy setting.
	public class WWW
	{
		public string error;

		public WWW (string url)
		{
			string proxy = Environment.GetEnvironmentVariable ("http_proxy");
			var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty (proxy), Proxy = string.IsNullOrEmpty (proxy) ? null : new WebProxy (proxy) };
			using var client = new HttpClient (handler) { Timeout = TimeSpan.FromSeconds (10) };
			try {
				client.GetAsync (url).Result.EnsureSuccessStatusCode ();
			} catch (Exception e) {
				error = e.GetBaseException ().Message;
			}
		}
	}

	[AttributeUsage (AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage (AttributeTargets.Field)] public class HideInInspector : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
	public class SpaceAttribute : Attribute { public SpaceAttribute (float height) { } }
	public class ContextMenu : Attribute { public ContextMenu (string itemName) { } }
	public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The host registers how each scene is built; a load happens at the end of the frame.
		public static void Register (string name, Action build) => Engine.scenes [name] = build;
		public static void LoadScene (string name) => Engine.sceneToLoad = name;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;
		void OnEnable () => current = this;
		// No UI raycaster here: the pointer is never over a UI object.
		public bool IsPointerOverGameObject () => false;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text = ""; }
	public class Image : Component { public Sprite sprite; public float fillAmount = 1; }
}

namespace UnityEngine.Video
{
	public class VideoClip : Object { }

	public class VideoPlayer : Behaviour
	{
		public VideoClip clip;
		public void SetDirectAudioVolume (ushort trackIndex, float volume) { }
		public void Play () => Console.WriteLine (name + ": VideoPlayer.Play " + clip?.name);
		public void Stop () => Console.WriteLine (name + ": VideoPlayer.Stop");
	}
}
