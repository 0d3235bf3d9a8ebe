/*
 * Base for camera post effects. It builds a material from the assigned shader on first access and
 * caches it, returning null when the shader is missing or unsupported.
 */
using UnityEngine;

[ExecuteInEditMode] 
[RequireComponent (typeof(Camera))]

public class PostEffectBase : MonoBehaviour
{
	public Shader shader;
	private Material _material;
	public Material _Material {
		get 
		{
									// A null result is not cached, so a later access tries again
									// once a usable shader is set.
									if(_material == null)
									{	
										_material = GenerateMaterial(shader);
									}
									return _material;
		}
	}
	protected Material GenerateMaterial(Shader shader)
		{
									if(shader == null)
									{
										return null;
									}
									if(shader.isSupported == false)
									{
										return null;
									}
									Material material = new Material(shader);
									material.hideFlags = HideFlags.DontSave;
									if(material)
									{
										return material;
									}
										return null;
		}

}
