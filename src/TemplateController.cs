/*
 * Singleton that refreshes a template thumbnail in the collection menu: ShowTemplate waits one
 * frame, captures the template camera, and swaps the captured image into the matching slot's
 * Image.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TemplateController : MonoBehaviour {
	public static TemplateController Instance;
	public CollectionMenu CollectionMenu;
	public Transform BackgroundTran;
	private Camera templateCamera;
	private TemplateCamera templateCameraController;
	public Transform Body {
		get {
			return transform.Find("TemplateBody");
		}
	}

	private void Awake() {
		Instance = this;
	}

	private void Start() {
		templateCamera = transform.Find("Camera").GetComponent<Camera>();
		templateCameraController = templateCamera.GetComponent<TemplateCamera>();
	}

	public void ShowTemplate(int index) {
		StartCoroutine(DelayOneFrame(index));
	}

	private IEnumerator DelayOneFrame(int index) {
		yield return null;
		Texture2D pic = templateCameraController.CaptureCamera(templateCamera, templateCamera.pixelRect, index);
		string path = string.Format("TemplateMask{0}/TemplateBody", index);
		// The previous sprite and its texture are destroyed so repeated captures do not keep old
		// textures alive; index 2 targets TemplateMask2/TemplateBody and also saves
		// TemplatePic2.png.
		Destroy(CollectionMenu.Content.Find(path).GetComponent<Image>().sprite.texture);
		Destroy(CollectionMenu.Content.Find(path).GetComponent<Image>().sprite);
		CollectionMenu.Content.Find(path).GetComponent<Image>().sprite = Sprite.Create(pic, new Rect(0, 0, pic.width, pic.height), new Vector2(0.5f, 0.5f), 100);
	}
}
