/*
 * Blits the camera image through graphicmat while show is true, and copies it unchanged otherwise.
 */
using UnityEngine;

[ExecuteInEditMode]

public class CamerBtEffectShader : MonoBehaviour {

	public Material graphicmat;
	public bool show = false;

	void OnRenderImage(RenderTexture sourceTexture,RenderTexture desTexture){
		if (show) {
			Graphics.Blit (sourceTexture, desTexture, graphicmat);
		} else {
			Graphics.Blit (sourceTexture, desTexture);
		}

	}
}
