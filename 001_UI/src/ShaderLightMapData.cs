using UnityEngine;

/// <summary>
/// This script will calculate the world position and size of the lightmap and share that info with the ShaderLightMapProjection.cs script
/// </summary>
public class ShaderLightMapData : MonoBehaviour
{
	#region Properties
    public string locatorStartName = string.Empty;
    public string locatorEndName = string.Empty;
    public string texturePath = string.Empty;
    public float eventSendDelay;
    
    public static event LightMapShaderEventHandler OnLightMapShaderInitialized;
	
	private Vector4 lmShaderWorldPosition;
    private Vector4 lmShaderWorldSize;
	private Texture2D texture;
	#endregion

	#region Mono Logic
	void Start()
	{
		texture = Resources.Load(texturePath, typeof(Texture2D)) as Texture2D;
		
	    Vector3 startPos = GameObject.Find(locatorStartName).transform.position;
	    Vector3 endPos = GameObject.Find(locatorEndName).transform.position;
		
	    lmShaderWorldPosition = new Vector4(startPos.x, 0, startPos.z, 0);
	    lmShaderWorldSize = new Vector4(Mathf.Abs(endPos.x - startPos.x), 0, Mathf.Abs(endPos.z - startPos.z), 0);
		
	    //Sends an initial event. To make sure this event goes through it can be delayed.
	    if(eventSendDelay > 0)
	        Invoke("NotifyGameObjectListeners", eventSendDelay);
	    else
	        NotifyGameObjectListeners();
	}
	#endregion

	#region Logic
	//Notifies all other gameobjects that this object's script exists.
	void NotifyGameObjectListeners()
	{
	    if(OnLightMapShaderInitialized!=null)
	        OnLightMapShaderInitialized(this.gameObject, new ShaderLMDataStructure(lmShaderWorldPosition, lmShaderWorldSize, texture));
	}
	#endregion
}

//A structure containing the world postion/size. 
public struct ShaderLMDataStructure
{
	public Vector4 lmWorldPos;
    public Vector4 lmWorldSize;
	public Texture2D lightmapTexture;

    public ShaderLMDataStructure(Vector4 lmWorldPos, Vector4 lmWorldSize, Texture2D lightmapTexture)
    {
        this.lmWorldPos = lmWorldPos;
        this.lmWorldSize = lmWorldSize;
		this.lightmapTexture = lightmapTexture;
    }
}
