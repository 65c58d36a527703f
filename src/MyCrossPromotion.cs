/*
 * Fetches a cross-promotion XML feed at startup and turns each listed app other than the running
 * one into an AdItem with downloaded textures. It shows a random AdItem as a full-screen ad. Awake
 * fixes the orientation once and starts LoadXML. ShowFullScreenAd and GetInplayAdObject draw from
 * adItemsList, which fills while the feed is still being processed. The orientation chosen in
 * Awake decides both which big image is fetched and which panel later shows it.
 * currFullAdClickLink carries the shown ad's link to FullScreenAdClicked.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

public class MyCrossPromotion : MonoBehaviour
{
    private const string XML_PATH = "https://crosspromotion.example/MyCorssPromotionXML.xml";
    private const bool isAndroid = true;
    private const bool isiOS = false;
    private const string platform = "Android";
    /// <summary>
    /// Shared by ShowFullScreenAd and GetInplayAdObject; each random pick overwrites it.
    /// </summary>
    private int currAdItemIndex;
    private XmlDocument crossPromotionXMLDoc = new XmlDocument();
    public static MyCrossPromotion instance = null;
    public List<AdItem> adItemsList = new List<AdItem>();
    private bool isPortrait = true;

    public GameObject portraitAdGO;
    public GameObject landscapeAdGO;
    public Image portraitAdImage;
    public Image landscapeAdImage;
    /// <summary>
    /// Set only when ShowFullScreenAd actually displays an ad, so it holds the last shown ad's
    /// link.
    /// </summary>
    [HideInInspector]
    public string currFullAdClickLink;

    void Awake()
    {
        instance = this;
        // Orientation is read only here. Any other value, such as auto-rotation, leaves isPortrait
        // at its default of true.
        if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            isPortrait = true;
        }
        else if (Screen.orientation ==ScreenOrientation.Landscape || Screen.orientation ==ScreenOrientation.LandscapeLeft || Screen.orientation==ScreenOrientation.LandscapeRight)
        {
            isPortrait = false;
        }
        StartCoroutine(LoadXML());
    }
    IEnumerator LoadXML()
    {
        WWW www = new WWW(XML_PATH);
        yield return www;
        if (www.error == null)
        {
            Debug.LogError(www.data);
            // With no resolver, the parser does not fetch external resources that the feed
            // document refers to.
            crossPromotionXMLDoc.XmlResolver = null;
            crossPromotionXMLDoc.LoadXml(www.data);
            // Expects the root element MyCrossPromotion, then a child named by platform, holding
            // Item elements. If a node is missing, SelectSingleNode returns null and the next call
            // throws, which ends the coroutine.
            XmlNode androidNode = crossPromotionXMLDoc.SelectSingleNode("MyCrossPromotion").SelectSingleNode(platform);
            XmlNodeList xmlNodeItems = androidNode.SelectNodes("Item");
            foreach (XmlNode node in xmlNodeItems)
            {
                // Skips the entry whose BundleId matches the running app, so the app never
                // promotes itself.
                if (node.SelectSingleNode("BundleId").InnerText != Application.identifier)
                {
                    AdItem adItem = new AdItem();
                    adItem.areTexturesDownloaded = false;
                    adItem.bundleId = node.SelectSingleNode("BundleId").InnerText;
                    adItem.clickLink = node.SelectSingleNode("ClickLink").InnerText;
                    adItem.landscapeImageLink = node.SelectSingleNode("LandscapeImageLink").InnerText;
                    adItem.portraitImageLink = node.SelectSingleNode("PortraitImageLink").InnerText;
                    adItem.squareImageLink = node.SelectSingleNode("SquareImageLink").InnerText;
                    // int.Parse throws on a non-integer Percent, which stops the coroutine and
                    // leaves the remaining items unparsed.
                    adItem.percent = int.Parse(node.SelectSingleNode("Percent").InnerText);
                    // The item is listed before its pictures arrive. A pick made now finds
                    // areTexturesDownloaded false, and so does every pick if a picture fails.
                    adItemsList.Add(adItem);
                    // Only the big image for the current orientation is fetched. Each yield waits
                    // for its download, so items load one after another.
                    if (!isPortrait)
                    {
                        WWW landscapeImageWWW = new WWW(adItem.landscapeImageLink);
                        yield return landscapeImageWWW;
                        // continue also skips the square image, moving straight to the next Item.
                        if (landscapeImageWWW.error != null) continue;
                        adItem.bigImageWidth = landscapeImageWWW.texture.width;
                        adItem.bigImageHeight = landscapeImageWWW.texture.height;
                        adItem.landscapeImage = landscapeImageWWW.texture;
                    }
                    else
                    {
                        WWW portraitImageWWW = new WWW(adItem.portraitImageLink);
                        yield return portraitImageWWW;
                        if (portraitImageWWW.error != null) continue;
                        adItem.bigImageWidth = portraitImageWWW.texture.width;
                        adItem.bigImageHeight = portraitImageWWW.texture.height;
                        adItem.portraitImage = portraitImageWWW.texture;
                    }

                    // The square image is fetched for every item whatever the orientation, and its
                    // size is kept separately from the big image's.
                    WWW squareImageWWW = new WWW(adItem.squareImageLink);
                    yield return squareImageWWW;
                    if (squareImageWWW.error != null) continue;
                    adItem.iconImageWidth = squareImageWWW.texture.width;
                    adItem.iconImageHeight = squareImageWWW.texture.height;
                    adItem.squareImage = squareImageWWW.texture;

                    // An item counts as ready only after both of its images arrived.
                    adItem.areTexturesDownloaded = true;
                }
            }
        }
    }

    public void ShowFullScreenAd()
    {
        if (adItemsList.Count == 0)
        {
            return;
        }
        // The int overload excludes the upper bound: with 3 items the index is 0, 1 or 2.
        currAdItemIndex = UnityEngine.Random.Range(0, adItemsList.Count);
        // A pick that is not ready shows nothing; there is no second try at another item.
        if (adItemsList[currAdItemIndex].areTexturesDownloaded)
        {
            currFullAdClickLink = adItemsList[currAdItemIndex].clickLink;
            if (isPortrait)
            {
                // The rect covers the whole texture and the pivot is the bottom-left corner. The
                // stored size comes from the same orientation's download, so it matches the
                // texture.
                Sprite spr = Sprite.Create(adItemsList[currAdItemIndex].portraitImage, new Rect(0, 0, adItemsList[currAdItemIndex].bigImageWidth, adItemsList[currAdItemIndex].bigImageHeight), Vector2.zero);
                portraitAdImage.sprite = spr;
                portraitAdGO.SetActive(true);
            }
            else
            {
                Sprite spr = Sprite.Create(adItemsList[currAdItemIndex].landscapeImage, new Rect(0, 0, adItemsList[currAdItemIndex].bigImageWidth, adItemsList[currAdItemIndex].bigImageHeight), Vector2.zero);
                landscapeAdImage.sprite = spr;
                landscapeAdGO.SetActive(true);
            }

        }
    }

    public void FullScreenAdClicked()
    {
        // Both panels are hidden because the handler does not track which one is active.
        Application.OpenURL(currFullAdClickLink);
        portraitAdGO.SetActive(false);
        landscapeAdGO.SetActive(false);
    }
    public void RemoveFullScreenAd()
    {
        portraitAdGO.SetActive(false);
        landscapeAdGO.SetActive(false);
    }
    public AdItem GetInplayAdObject()
    {
        if (adItemsList.Count > 0)
        {
            // Unlike ShowFullScreenAd, this returns the pick whether or not its textures are
            // ready, so the caller must check areTexturesDownloaded.
            currAdItemIndex = UnityEngine.Random.Range(0, adItemsList.Count);
            return adItemsList[currAdItemIndex];
        }
        else
        {
            // With an empty list, the caller gets a fresh AdItem holding only a fixed click link
            // and no textures.
            return new AdItem { clickLink = "https://play.google.com/store/apps/details?id=air.SpeedCarRacing" };
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
