using UnityEngine;

/// <summary>
/// This script applies a lightmap (texture) to a world object by projecting it from above
/// to allow for you to apply a lightmap to ground plane 
/// </summary>
public class ShaderLightMapProjection : MonoBehaviour
{
	#region Properties
    public string listenForGameObjectNamed = string.Empty;
    
    // Size of the light map projection. Best set to the same scale as the lightmap texture projection itself
    public Vector2 lightmapProjectionSize = Vector2.one;
    
    // How many times per second you want to update the shader. Less updates= less cpu time= better performance
    public float updateFrameRate = 30;
    
    const string WORLD_POS = "_WorldPos";
    const string WORLD_SIZE = "_WorldSize";
    const string LIGHT_TEX = "_LightTex";
    const string ROTATION = "_Rotation";
	
	private bool didGetInitialized;
	private Vector2 lightmapPosition;
	private Vector2 lightmapSize;
	private Renderer thisRenderer;
	private Transform thisTransform;
    private Matrix4x4 matrix;
	#endregion

	#region Mono Logic
	void OnEnable()
	{
		ShaderLightMapData.OnLightMapShaderInitialized += OnShaderDataReceived;
	}

    //When the script sender comes back, we want to re-initialize our values (in case the lightmap has been changed).
	void OnShaderDataReceived(GameObject sender, ShaderLMDataStructure data)
	{
        if(sender.name != listenForGameObjectNamed)
            return;
        
        //Caching these values improves performance a little.
		thisRenderer = GetComponent<Renderer>();
		thisTransform = transform;
		
		thisRenderer.material.SetTexture(LIGHT_TEX, data.lightmapTexture);
		thisRenderer.material.SetVector(WORLD_POS, data.lmWorldPos);
		thisRenderer.material.SetVector(WORLD_SIZE, data.lmWorldSize);
	    lightmapPosition = new Vector2(thisRenderer.material.GetVector(WORLD_POS).x, thisRenderer.material.GetVector(WORLD_POS).z);
	    lightmapSize = new Vector2(thisRenderer.material.GetVector(WORLD_SIZE).x, thisRenderer.material.GetVector(WORLD_SIZE).z);

        didGetInitialized = true;
	}
	#endregion

    #region Logic
	void UpdateShader()
	{
		thisRenderer.material.SetTextureOffset(LIGHT_TEX, 
			new Vector2( -(lightmapPosition.x - thisTransform.position.x - thisTransform.lossyScale.x * lightmapProjectionSize.x*0.5f)/lightmapSize.x, 
				-(lightmapPosition.y - thisTransform.position.z - thisTransform.lossyScale.z * lightmapProjectionSize.y*0.5f)/lightmapSize.y ));

	    GetComponent<Renderer>().material.SetTextureScale(LIGHT_TEX, new Vector2(
			-thisTransform.lossyScale.x * lightmapProjectionSize.x / lightmapSize.x, 
			-thisTransform.lossyScale.z * lightmapProjectionSize.y / lightmapSize.y));

        matrix = GetProjectionMatrix(lightmapProjectionSize, lightmapPosition, lightmapSize, thisTransform);
        thisRenderer.material.SetMatrix(ROTATION, matrix);
	}

    public static Matrix4x4 GetProjectionMatrix(Vector2 lmProjSize, Vector2 lmPos, Vector2 lmSize, Transform tr)
    {   
		Quaternion rot= Quaternion.Euler(0,0,-tr.eulerAngles.y);
		Matrix4x4 m1 = Matrix4x4.TRS(new Vector3(-0.5f,-0.5f,0), Quaternion.identity, new Vector3(1,1,1));
        Matrix4x4 m2 = Matrix4x4.TRS(new Vector3(0.5f,0.5f,0), Quaternion.identity, new Vector3(1,1,1));
        Matrix4x4 m3 = Matrix4x4.TRS(new Vector3((-lmPos.x + tr.position.x) / lmSize.x, (-lmPos.y + tr.position.z) / lmSize.y, 0), Quaternion.identity, new Vector3(1,1,1));
        Matrix4x4 m4 = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(-tr.lossyScale.x * lmProjSize.x / lmSize.x, -tr.lossyScale.z * lmProjSize.y / lmSize.y, 1));				
        Matrix4x4 m5 = Matrix4x4.TRS(Vector3.zero, rot, new Vector3(1,1,1));
		
        Matrix4x4 result = m1 * m3 * m2 * m5 * m4 * m1; 
		
        return result;
    }
	#endregion

	#region Mono Logic
	void OnBecameInvisible()
	{
		CancelInvoke("UpdateShader");
	}
	
	void OnBecameVisible()
	{
		if(!didGetInitialized)
			return;
		
        if(!IsInvoking("UpdateShader"))
        {   // Calling the UpdateShader with a random delay. this will content provide better performance since the cpu calculations are stacked over several frames more evenly
            float randomDelay = Random.Range(0.01f, 1f);
            InvokeRepeating("UpdateShader", randomDelay, 1f/updateFrameRate);
        }		
	}

	void OnDisable()
	{
		ShaderLightMapData.OnLightMapShaderInitialized -= OnShaderDataReceived;
		CancelInvoke("UpdateShader");
	}
	#endregion
}
