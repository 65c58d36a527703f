/*
 * Shows a daily fortune and a cricket fact, each picked at random from the entries not yet shown
 * on this device. Awake loads both XML resources into parallel lists of ids and messages. OnEnable
 * compares the stored date with today. On the first run or a later day it stores today and shows
 * one new entry of each kind; otherwise it shows only the date message. Shown flags persist per id
 * in PlayerPrefs, and a list that runs out is reloaded with all its flags cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Xml;

public class FortunePanel : MonoBehaviour
{
    public static FortunePanel instance = null;
    public GameObject fortuneGO, cricketFactGO, dateMessageGO;
    public Text fortuneText, cricketFactText;
    /// <summary>
    /// Runs parallel to fortuneMessages: index i in both lists is one entry, so any removal must
    /// hit both lists at the same index.
    /// </summary>
    List<string> fortuneMessageIds;
    List<string> fortuneMessages;
    List<string> cricketMessageIds;
    List<string> cricketMessages;

    void Awake()
    {
        ReadFortuneXML();
        ReadCricketFactsXML();
    }

    public void ReadFortuneXML()
    {
        fortuneMessageIds = new List<string>();
        fortuneMessages = new List<string>();


        TextAsset textAsset = (TextAsset)Resources.Load("FortuneMessages", typeof(TextAsset));
        XmlDocument xmlDocument = new XmlDocument();
        // Resources.Load yields null for a missing asset, so .text then throws. LoadXml throws on
        // malformed XML.
        xmlDocument.LoadXml(textAsset.text);


        XmlNodeList messageNodes = xmlDocument.GetElementsByTagName("MessageObject");

        for (int i = 0; i < messageNodes.Count; i++)
        {

            XmlNode messageNode = messageNodes[i];

            // Each MessageObject needs Id and Message children. Otherwise SelectSingleNode returns
            // null and InnerText throws.
            fortuneMessageIds.Add(messageNode.SelectSingleNode("Id").InnerText);
            fortuneMessages.Add(messageNode.SelectSingleNode("Message").InnerText);
        }
    }

    public void ReadCricketFactsXML()
    {
        cricketMessageIds = new List<string>();
        cricketMessages = new List<string>();


        TextAsset textAsset = (TextAsset)Resources.Load("CricketFacts", typeof(TextAsset));
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.LoadXml(textAsset.text);


        XmlNodeList messageNodes = xmlDocument.GetElementsByTagName("Fact");

        for (int i = 0; i < messageNodes.Count; i++)
        {

            XmlNode messageNode = messageNodes[i];

            cricketMessageIds.Add(messageNode.SelectSingleNode("Id").InnerText);
            cricketMessages.Add(messageNode.SelectSingleNode("Message").InnerText);
        }
    }

    private void GetFortuneMessage()
    {
        PlayerPrefs.SetInt("FortuneScreenShownCounter", PlayerPrefs.GetInt("FortuneScreenShownCounter", 0) + 1);
        GoogleAnalyticsV4.instance.LogEvent("FortuneScreenShownCounter", PlayerPrefs.GetInt("FortuneScreenShownCounter", 0).ToString(), string.Empty, 0);
        while (true) {
            // Once every fortune has been shown on this device, they all start over.
            if (fortuneMessageIds.Count == 0) {
                ReadFortuneXML();
                foreach (string id in fortuneMessageIds) PlayerPrefs.SetInt("IsThisFortuneShown" + id, 0);
            }
            // The int overload of Random.Range excludes its top, so draws run from 1 to 9999
            // before the modulo. For example, a draw of 100 with 7 ids gives index 2. If the
            // resource has no entries, the count is zero and the modulo throws.
            int randomIndex = UnityEngine.Random.Range(1, 10000) % fortuneMessageIds.Count;
            string idString = fortuneMessageIds[randomIndex];
            if (PlayerPrefs.GetInt("IsThisFortuneShown" + idString, 0) == 1) {
                // An entry already shown is dropped for this session so it can't be drawn again.
                // Each pass either shows an entry or removes one, so the loop ends.
                fortuneMessageIds.RemoveAt(randomIndex);
                fortuneMessages.RemoveAt(randomIndex);
                continue;
            }
            else {
                fortuneText.text = fortuneMessages[randomIndex];
                // The flag is saved after display, so this id is skipped on later days until the
                // list is refilled.
                PlayerPrefs.SetInt("IsThisFortuneShown" + idString, 1);
                break;
            }
        }
    }

    private void GetCricketMessage()
    {
        while (true)
        {
            if (cricketMessageIds.Count == 0)
            {
                ReadCricketFactsXML();
                // Mirrors the fortune selection, using its own IsThisFactShown flags and Fact
                // elements.
                foreach (string id in cricketMessageIds) PlayerPrefs.SetInt("IsThisFactShown" + id, 0);
            }
            int randomIndex = UnityEngine.Random.Range(1, 10000) % cricketMessageIds.Count;
            string idString = cricketMessageIds[randomIndex];
            if (PlayerPrefs.GetInt("IsThisFactShown" + idString, 0) == 1)
            {
                cricketMessageIds.RemoveAt(randomIndex);
                cricketMessages.RemoveAt(randomIndex);
                continue;
            }
            else
            {
                cricketFactText.text = cricketMessages[randomIndex];
                PlayerPrefs.SetInt("IsThisFactShown" + idString, 1);
                break;
            }
        }
    }


    private void OnEnable()
    {
        if (!PlayerPrefs.HasKey("LaunchDate"))
        {
            // DateTime.ToString and Convert.ToDateTime both use the current culture, so the stored
            // date reads back only while that culture stays the same.
            PlayerPrefs.SetString("LaunchDate", DateTime.Now.Date.ToString());
            fortuneGO.SetActive(true);
            cricketFactGO.SetActive(true);
            dateMessageGO.SetActive(false);
            GetFortuneMessage();
            GetCricketMessage();
        }
        else {
            DateTime currentDate = DateTime.Now;
            DateTime lastSavedDate = System.Convert.ToDateTime(PlayerPrefs.GetString("LaunchDate"));
            // Only calendar dates are compared, so one minute after midnight already counts as a
            // new day. A date earlier than the stored one falls to the date message.
            if (DateTime.Now.Date > lastSavedDate.Date)
            {
                PlayerPrefs.SetString("LaunchDate", DateTime.Now.Date.ToString());
                Debug.Log("Welcome back, here's a prize for you!");
                fortuneGO.SetActive(true);
                cricketFactGO.SetActive(true);
                dateMessageGO.SetActive(false);
                GetFortuneMessage();
                GetCricketMessage();
            }
            else {
                fortuneGO.SetActive(false);
                cricketFactGO.SetActive(false);
                dateMessageGO.SetActive(true);
            }
        }
    }

    private void OnDisable()
    {
    }

    public void OKPressed()
    {
        // Hiding the panel means the next enable runs the date check again.
        gameObject.SetActive(false);
        SoundManager.instance.PlayButtonClickSFX();
    }

    void Update()
    {
    }


}
