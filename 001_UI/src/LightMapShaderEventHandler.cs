using UnityEngine;

// Sent by ShaderLightMapData when the lightmap of the level is known
public delegate void LightMapShaderEventHandler(GameObject sender, ShaderLMDataStructure data);
