/*
 * On Start, reassigns every particle material's shader to the one Shader.Find returns for its own
 * name. It does this for the ParticleSystem components under this object and, only if there are
 * none, for legacy ParticleRenderer components.
 */
using UnityEngine;

[System.Serializable]
public class RefreshShaderParticle : MonoBehaviour
{
	public virtual void Start() {
		Material[] materials = null;
		string[] shaders;
		
		var components = gameObject.GetComponentsInChildren(typeof(ParticleSystem));
		
		if (components == null)
			return;
		
		if (components.Length > 0) {
			foreach (var obj in components) {
				if ((ParticleSystem)obj == null) {
					continue;
				}
				
				// sharedMaterials are the material assets themselves, so the change reaches every
				// renderer using these materials.
				materials = ((ParticleSystem)obj).GetComponent<Renderer>().sharedMaterials;
				// All names are collected before any shader is replaced, then looked up by name in
				// a second pass.
				shaders  = new string[materials.Length];
				for (var i = 0 ; i < materials.Length ; i++) {
					shaders[i] = materials[i].shader.name;
				}
				for (var j = 0 ; j < materials.Length ; j++) {
					materials[j].shader = Shader.Find(shaders[j]);
				}
			}
			return;
		}
		
		components = gameObject.GetComponentsInChildren(typeof(ParticleRenderer));
		foreach (Component obj in components) {
			if ((ParticleRenderer)obj == null) {
				continue;
			}
			
			materials = ((Renderer)obj).sharedMaterials;
			shaders = new string[materials.Length];
			for (var i = 0 ; i < materials.Length ; i++) {
				shaders[i] = materials[i].shader.name;
			}
			for (var j = 0 ; j < materials.Length ; j++) {
				materials[j].shader = Shader.Find(shaders[j]);
			}
		}
	}
	
	public virtual void Update() {
	
	}
}
