/*
 * Renders a camera once into an off-screen texture, copies the pixels into a Texture2D and writes
 * them as a PNG under the persistent data folder.
 */
using System.IO;
using UnityEngine;

public class TemplateCamera : MonoBehaviour {
    private string filePath;

    public Texture2D CaptureCamera(Camera camera, Rect rect, int index) {
        RenderTexture originalRenderTexture = camera.targetTexture;//备份原有RT

        RenderTexture render = new RenderTexture((int)rect.width, (int)rect.height, 0);
        camera.targetTexture = render;
        camera.Render();

        RenderTexture.active = render;

        Texture2D result = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);

        // ReadPixels reads from RenderTexture.active, which is why render was made active above;
        // with RGB24 the image carries no alpha.
        result.ReadPixels(rect, 0, 0);
        result.Apply();

        camera.targetTexture = originalRenderTexture;//恢复原Tartet.实时渲染屏幕
        RenderTexture.active = null;
        Destroy(render);

        byte[] bytes = result.EncodeToPNG();//Texture2D转换成图片数组

        string fileName = string.Format("TemplatePic{0}.png", index);
        SaveTemplatePic(fileName, bytes);//保存图片数组到本地

        return result;
    }

    /// <summary>
    /// 保存图片数组到本地
    /// </summary>
    public void SaveTemplatePic(string fileName, byte[] picBytes) {
        filePath = Application.persistentDataPath + "/TemplatePics/" + fileName;

        // WriteAllBytes overwrites an existing file but does not create the TemplatePics folder,
        // which must already exist.
        File.WriteAllBytes(filePath, picBytes);
    }
}
