/*
 * A boot step that makes sure the Android expansion (OBB) file is present before loading
 * nextScene. In the editor, or with test_direct_flag, it loads the next scene at once. On Android,
 * OnGUI asks GooglePlayDownloader for the storage path. If the main OBB exists it starts
 * loadLevel; otherwise it shows a download notice, starts the fetch once and starts loadLevel.
 * loadLevel polls every second until the file appears, opens it through WWW, then loads nextScene.
 */
using System.Collections;
using UnityEngine;

public class Download_OBB : MonoBehaviour
{
    public string nextScene = "ThemeparkOnline_Main";
    private string expPath;
    private string logtxt;
    private bool alreadyLogged;
    private bool downloadStarted;
	public bool test_direct_flag;

    void Awake()
    {
		if(Application.platform == RuntimePlatform.WindowsEditor || test_direct_flag)
		{
			Application.LoadLevel(nextScene);
			Destroy(this.gameObject);
			return;
		}
    }
    private void log(string t)
    {
        logtxt += t + "\n";
        print("MYLOG " + t);
    }

	private bool down_load_flag;
    void OnGUI()
    {
        if (!GooglePlayDownloader.RunningOnAndroid())
        {
            GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "Use GooglePlayDownloader only on Android device!");
            return;
        }

        expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (expPath == null)
        {
            GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "External storage is not available!");
        }
        else
        {
            string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);

            // OnGUI can run several times per frame, so alreadyLogged and down_load_flag limit the
            // logging, the fetch and the coroutine starts to one each.
            if (!alreadyLogged)
            {
                alreadyLogged = true;
                log("expPath = " + expPath);
                log("Main = " + mainPath);
                if (mainPath != null)
                    log("Main = " + mainPath.Substring(expPath.Length));

                if (mainPath != null)
                    StartCoroutine(loadLevel());
            }

            if (mainPath == null)
			{
				GUI.Label(new Rect(Screen.width-600, Screen.height-230, 430, 60 ), "The game needs to download 200MB of game content. It's recommanded to use WIFI connexion.");
				if(!down_load_flag)
				{
					down_load_flag = true;
                	GooglePlayDownloader.FetchOBB();
                	StartCoroutine(loadLevel());
				}
			}
        }
    }

    protected IEnumerator loadLevel()
    {
        string mainPath;
        do
        {
            yield return new WaitForSeconds(1.0f);
            mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            log("waiting mainPath " + mainPath);
        } while (mainPath == null);

        // downloadStarted keeps the file from being opened twice if more than one loadLevel
        // coroutine is running.
        if (!downloadStarted)
        {
            downloadStarted = true;
            string uri = "file://" + mainPath;
            log("downloading " + uri);
            WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
            yield return www;

            if (www.error != null)
            {
                log("wwww error " + www.error);
            }
            else
            {
                Application.LoadLevel(nextScene);
            }
        }

    }
}
