/*
 * Fills the key list for EncryptedPlayerPrefs, then downloads an XML info file. Each POINT element
 * found under a ROOM element is stored as the encrypted AUTO_POINT value.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class ServerInfo : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // The 11 keys are set before the coroutine starts, so they are in place before its SetInt
        // call.
        EncryptedPlayerPrefs.keys = new string[11];
        EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_1";
        EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_2";
        EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_3";
        EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_4";
        EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_5";
        EncryptedPlayerPrefs.keys[0 + 5] = "KEY_PLACEHOLDER_6";
        EncryptedPlayerPrefs.keys[1 + 5] = "KEY_PLACEHOLDER_7";
        EncryptedPlayerPrefs.keys[2 + 5] = "KEY_PLACEHOLDER_8";
        EncryptedPlayerPrefs.keys[3 + 5] = "KEY_PLACEHOLDER_9";
        EncryptedPlayerPrefs.keys[4 + 5] = "KEY_PLACEHOLDER_10";
        EncryptedPlayerPrefs.keys[0 + 10] = "KEY_PLACEHOLDER_11";

        StartCoroutine("StartLoadXML");
    }

    IEnumerator StartLoadXML()
    {
        string url = "http://www.themepark-info.example/ThemeparkOnline/ThemeparkOnline_Info.xml";

        WWW www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            Debug.Log("www.text: " + www.text);

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, no external resources are fetched while parsing.
            xmlDoc.XmlResolver = null;
            // Trimmed because whitespace before an XML declaration makes LoadXml throw.
            xmlDoc.LoadXml(www.text.Trim());
            XmlNodeList levelsList = xmlDoc.GetElementsByTagName("ROOM");
            Debug.Log("levelsList: " + levelsList);

            foreach (XmlNode levelInfo in levelsList)
            {
                XmlNodeList levelcontent = levelInfo.ChildNodes;
                foreach (XmlNode levelsItens in levelcontent)
                {
                    // 오토 포인트
                    if (levelsItens.Name == "POINT")
                    {
                        // ToInt32 throws on text that is not an integer; when there are several
                        // POINT elements, each overwrites the last, so the final one is kept.
                        int rev_data = System.Convert.ToInt32(levelsItens.InnerText);
                        EncryptedPlayerPrefs.SetInt("AUTO_POINT", rev_data);
                        Debug.Log("AUTO_POINT: " + rev_data);

                        // Waits one frame after storing each value.
                        yield return true;
                    }
                }
            }
        }
        else
        {
            // On a download error nothing is stored, so AUTO_POINT keeps whatever value it already
            // had.
            Debug.Log("ERROR: " + www.error);
        }
    }

}
