// Stand-in for Unity's built-in components and assets: Camera (a plain orthographic mapping), colliders,
// ParticleSystem (adds up what it emits), AudioSource (a plain sound device that remembers what it played),
// AnimationCurve, TextAsset and the blank art placeholders Texture and AudioClip.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 1f;

		/// <summary>The first enabled camera active in the scene.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Runtime.SceneObjects())
				{
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled && go.activeInHierarchy)
						return camera;
				}
				return null;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float aspect = (rect.width * Screen.width) / (rect.height * Screen.height);
			Vector3 centre = transform.position;
			float nx = (position.x - centre.x) / (orthographicSize * aspect) * 0.5f + 0.5f;
			float ny = (position.y - centre.y) / orthographicSize * 0.5f + 0.5f;
			return new Vector3((rect.x + nx * rect.width) * Screen.width, (rect.y + ny * rect.height) * Screen.height, position.z - centre.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class ParticleSystem : Component
	{
		/// <summary>How many particles were emitted so far.</summary>
		public int emitted;
		public bool enableEmission = true;
		public Color startColor = Color.white;

		public void Emit(int count)
		{
			emitted += count;
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float pitch = 1f;
		public bool mute;
		public bool loop;
		public AudioClip clip;
		/// <summary>The names of the clips that were heard, in order (not while muted).</summary>
		public readonly List<string> played = new List<string>();

		public void Play()
		{
			Hear(clip);
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
		{
			Hear(oneShot);
		}

		private void Hear(AudioClip heard)
		{
			if (heard != null && !mute)
				played.Add(heard.name);
		}
	}

	public class AudioClip : Object { }

	public class Texture : Object { }

	public class TextAsset : Object
	{
		private readonly string content;

		public TextAsset(string text)
		{
			content = text;
		}

		public string text { get { return content; } }
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	/// <summary>Hermite curve through its keys, clamped at both ends; an empty curve gives 0.</summary>
	public class AnimationCurve
	{
		private Keyframe[] keyframes;

		public AnimationCurve(params Keyframe[] keys)
		{
			keyframes = keys ?? new Keyframe[0];
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, slope, slope), new Keyframe(timeEnd, valueEnd, slope, slope));
		}

		public float Evaluate(float time)
		{
			if (keyframes.Length == 0)
				return 0f;
			if (time <= keyframes[0].time)
				return keyframes[0].value;
			Keyframe last = keyframes[keyframes.Length - 1];
			if (time >= last.time)
				return last.value;
			int i = 1;
			while (keyframes[i].time < time)
				i++;
			Keyframe a = keyframes[i - 1], b = keyframes[i];
			float dt = b.time - a.time;
			float s = (time - a.time) / dt;
			float s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
				+ (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum TimeScope { Today, Week, AllTime }
}
