/*
 * Applies brightness, saturation, contrast and per-channel correction to the camera image, using a
 * material built from myShader, in edit mode as well as play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Camereffects : MonoBehaviour {

	public Shader myShader;
	private Material graphicmat;

	[Header("屏幕亮度")]
	[Range(0.0f, 3.0f)]
	public float brightness = 1.0f;
	[Header("饱和度")]
	[Range(0.0f, 3.0f)]
	public float saturation = 1.0f;
	[Header("对比度")]
	[Range(0.0f, 3.0f)]
	public float contrast = 1.0f;
	[Header("对比度")]
	[Range(0.0f, 3.0f)]
	public float cR = 1.0f;
	[Header("对比度")]
	[Range(0.0f, 3.0f)]
	public float cG = 1.0f;
	[Header("对比度")]
	[Range(0.0f, 3.0f)]
	public float cb = 1.0f;



	// Use this for initialization
	void Start () {
		// The material exists only after Start, so OnRenderImage relies on Start having run.
		graphicmat = new Material (myShader);
		
	}

	void OnRenderImage(RenderTexture sourceTexture,RenderTexture desTexture){
			// Values are pushed every frame, so inspector changes within the 0 to 3 range show at
			// once.
			graphicmat.SetFloat("_Brightness",brightness);
			graphicmat.SetFloat("_Saturation",saturation);
			graphicmat.SetFloat("_Contrast",contrast);
			graphicmat.SetFloat ("_CorrectR", cR);
			graphicmat.SetFloat ("_CorrectG", cG);
			graphicmat.SetFloat ("_CorrectB", cb);
			Graphics.Blit (sourceTexture, desTexture, graphicmat);		
	}
	
}
