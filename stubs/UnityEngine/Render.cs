// Stand-in for the Unity engine (not Unity itself): renderers, materials, shaders, particles and animators.
// Nothing is drawn; each keeps the state that the scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

		// Stands for the graphics card's answer; the host may set it.
		public bool isSupported = true;

		public static Shader Find(string name)
		{
			Shader shader;
			if (!known.TryGetValue(name, out shader))
			{
				known[name] = shader = new Shader { name = name };
			}
			return shader;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public void SetColor(string name, Color value) { colors[name] = value; }

		public Color GetColor(string name)
		{
			Color value;
			return colors.TryGetValue(name, out value) ? value : new Color(0, 0, 0);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool ownMaterial;

		// As in Unity, the first read makes this renderer's own copy of the shared material.
		public Material material
		{
			get
			{
				if (!ownMaterial && sharedMaterial != null)
				{
					sharedMaterial = new Material(sharedMaterial);
					ownMaterial = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				ownMaterial = true;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public float time;

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }

		public void Simulate(float t, bool withChildren, bool restart)
		{
			time = restart ? t : time + t;
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		internal override Component Clone()
		{
			var copy = (Animator)base.Clone();
			copy.parameters = new Dictionary<string, object>(parameters);
			return copy;
		}

		public void SetBool(string name, bool value) { parameters[name] = value; }

		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }

		public void SetInteger(string name, int value) { parameters[name] = value; }
	}
}
