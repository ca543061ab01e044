/*
 * Renders the face camera into a 256x256 PNG in the persistent data path and shows that file as
 * the player image's sprite. Awake hooks up the button and loads any saved PNG, so the last
 * capture appears before any click. Each click renders again and then reloads. RenderImage and
 * LoadFaceCapture share the file name, so both must change together.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class CaptureTest : MonoBehaviour
{
    [SerializeField] public Image playerImage;
    [SerializeField] public Button editAvatar;
    [SerializeField] public Camera faceCamera;

    private void Awake()
    {
        Debug.Log("test");

        editAvatar.onClick.AddListener(OpenAvatarEdit);
        LoadFaceCapture();
    }

    void OpenAvatarEdit(){
        
        Debug.Log("OK");
        RenderImage();
        LoadFaceCapture();
    }

    void RenderImage()
    {
        RenderTexture renderTexture = new RenderTexture(256, 256, 24);
        faceCamera.gameObject.SetActive(true);
        faceCamera.targetTexture = renderTexture;

        Texture2D tex = new Texture2D(256, 256, TextureFormat.RGB24, false);

        faceCamera.Render();

        // ReadPixels copies from RenderTexture.active, so the camera's target texture must be made
        // active before reading.
        RenderTexture.active = renderTexture;

        tex.ReadPixels(new Rect(0f, 0f, 256, 256), 0, 0);

        faceCamera.targetTexture = null;
        RenderTexture.active = null;

        Destroy(renderTexture);

        byte[] bytes = tex.EncodeToPNG();
        Destroy(tex);

        File.WriteAllBytes(Application.persistentDataPath + "/icon-face.png", bytes);
        faceCamera.gameObject.SetActive(false);

        

    }

    /// <summary>
    /// Load photo capture
    /// </summary>
    public void LoadFaceCapture()
    {
        string path = Application.persistentDataPath + "/icon-face.png";

        if (File.Exists(path))
        {
            byte[] bRead = File.ReadAllBytes(path);

            if (bRead != null && bRead.Length != 0)
            {
                // LoadImage resizes the texture to the PNG's own size, which is why the sprite
                // rect uses texture.width and texture.height rather than 256.
                Texture2D texture = new Texture2D(256, 256);
                texture.LoadImage(bRead);
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);

                if (sprite != null)
                {
                    playerImage.sprite = sprite;
                }
            }
        }
    }

}
