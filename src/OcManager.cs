/*
 * Wraps native functions that are linked into the app binary, which is what "__Internal" means in
 * Unity's iOS builds. They save an encoded image to the photo album, share text with an image,
 * open another app or a browser URI, and open a URI. Each public method passes its arguments
 * through unchanged.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class OcManager : Singleton<OcManager> {
	[DllImport ("__Internal")]
	public static extern void _saveImgToAlbum(string encodedImg);

	[DllImport ("__Internal")]
	public static extern void _shareAction(string text, string encodedImg);

	[DllImport ("__Internal")]
	public static extern void _openOtherApp(string platform, string clientUri, string browserUri);

	[DllImport ("__Internal")]
	public static extern void _openUri(string uri);

	public void SaveImgToAlbum(string encodedImg) {
		_saveImgToAlbum(encodedImg);
	}

	public void ShareAction(string text, string encodedImg) {
		_shareAction(text, encodedImg);
	}

	public void OpenOtherApp(string platform, string clientUri, string browserUri) {
		_openOtherApp(platform, clientUri, browserUri);
	}

	public void OpenUri(string uri) {
		_openUri(uri);
	}
}
