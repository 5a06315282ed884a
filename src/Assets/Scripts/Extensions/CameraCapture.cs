/*
 * Renders the attached camera's view into an offscreen texture of a set pixel size and writes it
 * as a PNG file when run from the component's context menu. A temporary camera copies the source
 * camera's settings and renders once into a new render texture. Its pixels are then read back into
 * a Texture2D and encoded. The render texture, the Texture2D and the temporary camera object are
 * destroyed after the write.
 */
using Terminus.Core.Helper;
using Terminus.Extensions;
using UnityEngine;

namespace Terminus.Assets.Scripts.Extensions
{
	public sealed class CameraCapture : MonoBehaviour
	{
		public string FilePath = "C:\\Users\\player\\Desktop\\screen.png";
		public Vector2 ScreenSize = new Vector2(1920, 1080);

		[ContextMenu("Capture")]
		private void CaptureScreenshot()
		{
			var sourceCamera = GetComponent<Camera>();
			IntVector2 screenSize = ScreenSize.RoundToInt();
			
			var renderCamera = new GameObject("Camera").AddComponent<Camera>();
			renderCamera.CopyFrom(sourceCamera);
			
			renderCamera.targetTexture = new RenderTexture(screenSize.x, screenSize.y, 24, RenderTextureFormat.ARGB32,
				RenderTextureReadWrite.Default);
			renderCamera.transform.position = sourceCamera.transform.position;
			renderCamera.Render();
			
			// ReadPixels reads from whichever render texture is active, so the camera's target is
			// made active for the read and the previous one is put back afterwards.
			RenderTexture oldRenderTexture = RenderTexture.active;
			RenderTexture.active = renderCamera.targetTexture;
			var texture2D = new Texture2D(screenSize.x, screenSize.y, TextureFormat.RGBA32, false);
			texture2D.ReadPixels(new Rect(Vector2.zero, ScreenSize), 0, 0);
			RenderTexture.active = oldRenderTexture;
			// Cleanup sits in finally so a failed file write still frees the textures and the
			// temporary camera.
			try
			{
				System.IO.File.WriteAllBytes(FilePath, texture2D.EncodeToPNG());
			}
			finally
			{
				DestroyImmediate(renderCamera.targetTexture);
				DestroyImmediate(texture2D);
				renderCamera.gameObject.Destroy(true);
			}
		}
	}
}
