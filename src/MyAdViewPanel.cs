using UnityEngine;
using UnityEngine.UI;


public class MyAdViewPanel : MonoBehaviour
{
	
	private Image adImage;
	
	void Start ()
	{
		adImage = GetComponent<Image> ();
		adImage.enabled = false;	//Image is disabled by default.
		
	}
	/// <summary>
	/// Both buttons forward to MyCustomAdManager, so its instance must exist before either is
	/// clicked.
	/// </summary>
	public void MyAdClicked()
	{
		MyCustomAdManager.instance.MyAdClicked();
	}
	public void MyAdCancelled()
	{
		MyCustomAdManager.instance.MyAdCancelled();
	}
	void OnDisable()
	{
		
	}
	void OnEnable()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
