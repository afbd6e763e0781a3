using UnityEngine;
using System.Collections;
using System.IO;

public class Screenshot : MonoBehaviour
{
	public void Start_ScreenShot()
	{
		StartCoroutine(ScreenshotEncode());
	}

    IEnumerator ScreenshotEncode()
    {
        Debug.Log("Start ScreenshotEncode======================================");

        // wait for graphics to render
        yield return new WaitForEndOfFrame(); 

        // create a texture to pass to encoding
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true); 

        // put buffer into texture
        tex.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
        tex.Apply();

        byte[] imageByte = tex.EncodeToPNG();
		//클래스에 의한 메모리 할당을피하기 위해 명시적인중파괴 DestroyImmediate를사용

        // 메모리를 정리해 주네..
        DestroyImmediate( tex );  

        // 플레이에 주머니에 저장
        string screenshotFilename = null;
        if(Application.platform == RuntimePlatform.OSXEditor)
        {
            screenshotFilename = Application.dataPath + "/" + Time.time.ToString() + ".png";
        }
        else
        {
            screenshotFilename = "mnt/sdcard/DCIM/Camera/Themepark_Online_" + Time.time.ToString() + ".png";
        }

        Debug.Log("screenshotFilename: " + screenshotFilename);

        File.WriteAllBytes(screenshotFilename, imageByte);
    }
}
