using UnityEngine;

/// <summary>
/// One cross-promotion entry read by MyCrossPromotion: its links and, once downloaded, its
/// pictures. The result screens use clickLink and squareImage for their game button.
/// </summary>
public class AdItem
{
    public string bundleId;
    public string clickLink;
    public string landscapeImageLink;
    public string portraitImageLink;
    public string squareImageLink;
    public int percent;

    public bool areTexturesDownloaded;
    public Texture2D landscapeImage;
    public Texture2D portraitImage;
    public Texture2D squareImage;
    public int bigImageWidth, bigImageHeight;
    public int iconImageWidth, iconImageHeight;
}
