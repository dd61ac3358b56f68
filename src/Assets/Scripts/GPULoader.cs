/*
 * Renders each object in preloadArray once through gpuCam into a 32 by 32 render texture, one
 * object per frame, and restores each object's active state afterwards. It then frees the texture,
 * fires donePreloadingEvent and destroys its own GameObject. preloadGPULightweight does no
 * rendering: it activates each object briefly and reads its children's texture widths. A null or
 * empty array fires the event at once and leaves the object alive.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;

using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;

public class GPULoader : MonoBehaviour 
{
	public static Action donePreloadingEvent;

	public static GPULoader instance;

	public GameObject[] preloadArray;

	public Camera gpuCam;
	private RenderTexture rt;

	void Awake()
	{
		if (instance)
		{
			return;
		}
		instance = this;
		// Allocated once here. preloadGPU creates it on the GPU and releases it when the loop
		// ends.
		rt = new RenderTexture(32,32,16);
	}

	public IEnumerator preloadGPU()
	{
		if (preloadArray == null || preloadArray.Length <= 0)
		{
			instance.firePreloadingEvent();
			yield break;
		}
		rt.Create();
		gpuCam.targetTexture = rt;

		bool oldState = true;
		foreach (GameObject preObj in preloadArray)
		{
			oldState = preObj.activeSelf;
			preObj.SetActive(true);
			// Places the camera 20 units behind the object along its forward axis, then turns the
			// camera to face the object.
			gpuCam.transform.position = preObj.transform.position + preObj.transform.forward * -20f;
			gpuCam.transform.LookAt(preObj.transform);
			gpuCam.Render();
			preObj.SetActive(oldState);
			rt.DiscardContents();
			yield return new WaitForEndOfFrame();
		}
		RenderTexture.active = rt;
		gpuCam.targetTexture = null;
		RenderTexture.active = null; 
		rt.DiscardContents();
		rt.Release();
		preloadArray = null;
		instance.firePreloadingEvent();
		Destroy(this.gameObject);
	}

	public void preloadGPULightweight()
	{
		if (preloadArray == null || preloadArray.Length <= 0)
		{
			instance.firePreloadingEvent();
			return;
		}

		int width = 0;
		bool oldState = true;
		foreach (GameObject preObj in preloadArray)
		{
			oldState = preObj.activeSelf;
			preObj.SetActive(true);
			foreach (Transform child in preObj.transform)
			{
				if (child.renderer != null)
				{
					width = child.renderer.sharedMaterial.mainTexture.width;
				}
			}
			preObj.SetActive(oldState);
		}
		preloadArray = null;
		instance.firePreloadingEvent();
		Destroy(this.gameObject);
	}

	private void firePreloadingEvent()
	{
		if (donePreloadingEvent != null)
		{
			donePreloadingEvent();
		}
	}
}
