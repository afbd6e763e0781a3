/*
 * On devices, finds the player's country once and stores its short code under the COUNTRY
 * PlayerPrefs key. In the Windows editor, or when a code is already saved, it destroys itself at
 * once. The coroutine waits up to about 20 seconds for the location service and reads one
 * latitude/longitude fix. It then asks Google's reverse geocoding service for XML and scans the
 * first result for the country component. The object survives scene loads and destroys itself
 * after that scan; the early exits leave it in place.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

public class Device_LocationInfo : MonoBehaviour
{
    // needed to get the geolocation
    void Start()
    {

        if (Application.platform == RuntimePlatform.WindowsEditor) {
			Destroy (this.gameObject);
			return;
		}
        DontDestroyOnLoad(this.gameObject);
        string country = PlayerPrefs.GetString("COUNTRY");
        if (string.IsNullOrEmpty(country))
        {
            getGeographicalCoordinates();
        }
        else
        {
             // cout 所在國家取得
			Destroy(this.gameObject);
        }
    }

    void Update()
    {
    }


    public void getGeographicalCoordinates()
    {
        StartCoroutine(getGeographicalCoordinatesCoroutine());
    }

    private IEnumerator getGeographicalCoordinatesCoroutine()
    {
        Input.location.Start(); // start geolocation

        // Each pass of the loop below waits one second, so initialization gets at most about 20
        // seconds.
        int maximumWait = 20;   // give a limit of the time to get response

        while (Input.location.status == LocationServiceStatus.Initializing && maximumWait > 0)
        {
            yield return new WaitForSeconds(1);
            maximumWait--;
        }

        // maximumWait at 0 means the service was still initializing when the limit ran out.
        if (maximumWait < 1 || Input.location.status == LocationServiceStatus.Failed)
        {
            Input.location.Stop();
            yield break;

        }

        float latitude = Input.location.lastData.latitude;
        float longitude = Input.location.lastData.longitude;

        print("=================================");
        print("latitude: " + latitude);
        print("longitude: " + longitude);
        print("=================================");

        Input.location.Stop();  // stop geolocation

        // Google's Reverse Geocoding web service

        WWW www = new WWW("https://maps.googleapis.com/maps/api/geocode/xml?latlng=" + latitude + "," + longitude + "&sensor=true");
        yield return www;

        if (www.error != null)
            yield break;    // exit if any error in WWW is found out

        XmlDocument reverseGeocodeResult = new XmlDocument();
        // A null resolver stops the XML parser from fetching external resources such as DTDs.
        reverseGeocodeResult.XmlResolver = null;
        reverseGeocodeResult.LoadXml(www.text); // gets the xml response from Google

        // Reads the text of the first status element; any value other than OK ends the lookup
        // without saving anything.
        if (reverseGeocodeResult.GetElementsByTagName("status").Item(0).ChildNodes.Item(0).Value
            != "OK")
            yield break;

        // STATUS OK?

        string countryCode = null;
        bool countryFound = false;

        // Now a recursively processing of the answer

        foreach (XmlNode eachAdressComponent in reverseGeocodeResult
            .GetElementsByTagName("result").Item(0).ChildNodes)
        {
            if (eachAdressComponent.Name == "address_component")
            {
                foreach (XmlNode eachAddressAttribute in eachAdressComponent.ChildNodes)
                {
                    if (eachAddressAttribute.Name == "short_name")
                    {
                        // short_name is overwritten by every component visited, and the loop stops
                        // after the component typed country, so the code kept comes from that
                        // component.
                        countryCode = eachAddressAttribute.FirstChild.Value;
                    }
                    if (eachAddressAttribute.Name == "type"
                        && eachAddressAttribute.FirstChild.Value == "country")
                    {
                        countryFound = true;
                    }
                }
                if (countryFound)
                {
                    break;
                }
            }
        }

        // Saving only here means a later start that finds a stored code skips the whole lookup.
        if (countryFound && countryCode != null)
        {
            PlayerPrefs.SetString("COUNTRY", countryCode);
        }
        print("=================================");
        print("=======countryCode: " + countryCode);
        print("=================================");
		Destroy(this.gameObject);
    }
}
