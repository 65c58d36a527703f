/*
 * Shows an in-house cross-promotion ad on the AdViewPanel, opens its link on click, and logs each
 * step to Google Analytics. ShowMyAd must run first, since it stores the ad item and image view
 * that MyAdClicked and MyAdCancelled use. Both of those hide the panel and hand control back to
 * GeneralManager to move on. IsMyAdReady lets callers check for a connection and at least one item
 * before showing an ad.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MyCustomAdManager : MonoBehaviour
{
    public static MyCustomAdManager instance = null;

    [HideInInspector]
    public Image myAdView;


    AdItem adItem;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
    }

    // Use this for initialization
    void Start()
    {

    }

    public void ShowMyAd()
    {
        // The item is kept so MyAdClicked can open its click link.
        adItem = MyCrossPromotion.instance.GetInplayAdObject();
        if (adItem.landscapeImage != null)
        {
            myAdView = GameObject.Find("AdViewPanel").GetComponent<Image>();
            GameObject.Find("AdViewPanel").transform.GetChild(0).gameObject.SetActive(true);
            myAdView.enabled = true;
            // The sprite covers the whole texture with its pivot at the bottom-left corner.
            Sprite adSprite = Sprite.Create(adItem.landscapeImage, new Rect(0, 0, adItem.landscapeImage.width, adItem.landscapeImage.height), Vector2.zero);
            myAdView.sprite = adSprite;
            GoogleAnalyticsV4.instance.LogScreen("MyCustomAd");
        }
    }

    public bool IsMyAdReady()
    {
        // True only when a network is reachable and MyCrossPromotion holds at least one item.
        if (Application.internetReachability != NetworkReachability.NotReachable)
            if (MyCrossPromotion.instance.adItemsList.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        else
        {
            return false;
        }
    }

    public void MyAdCancelled()
    {
        myAdView.enabled = false;
        myAdView = null;
        GameObject.Find("AdViewPanel").transform.GetChild(0).gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("MyCustomAdEvent", "Cancelled", string.Empty, 0);
        // Control returns to the game flow only after the panel is hidden and the event logged.
        GeneralManager.instance.ShowNextStateAfterAd();
    }

    public void MyAdClicked()
    {
        Application.OpenURL(adItem.clickLink);
        GoogleAnalyticsV4.instance.LogEvent("MyCrossPromotionPressed", "AdClicked", string.Empty, 0);
        myAdView.enabled = false;
        myAdView = null;
        GameObject.Find("AdViewPanel").transform.GetChild(0).gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("MyCustomAdEvent", "Clicked", string.Empty, 0);
        GeneralManager.instance.ShowNextStateAfterAd();
    }



    // Update is called once per frame
    void Update()
    {

    }

}
