using UnityEngine;

/// <summary>
/// Holds the UI camera that stays over every scene. Touches are turned into its world points,
/// and each scene's 3D camera takes its viewport rect so both cover the same part of the screen.
/// </summary>
public class GlobalCameraManager : SingletonCustom<GlobalCameraManager>
{
	public GameObject	mMainCamera;		// UIカメラ

	public GameObject GetMainCamera()
	{
		return mMainCamera;
	}

	public void SetCameraGlobalRect( Camera _camera )
	{
		_camera.rect = mMainCamera.camera.rect;
	}
}
