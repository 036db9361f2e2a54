/*
 * Shows a banner ad near the bottom of the screen. Start converts the pixel screen size to
 * density-scaled units and initializes the SDK. StartBanner, which needs Start to have run, then
 * builds and loads the banner, and StopBanner hides and destroys it.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class Admob : MonoBehaviour
{
    // 화면 높이
    private static readonly int Height = Screen.height;

    // 화면 너비
    private static readonly int Width = Screen.width;
    string AppId;
    string UnitId;

    BannerView bannerView;
    AdRequest request;

    int DpiHeight;
    int DpiWidth;
    private void Start()
    {
        // Example: 480 dpi gives a scale of 3. Below 320 dpi it is 1, which also keeps the
        // division safe.
        int scale = Mathf.Max(1, (int)(Screen.dpi / 160f));
        DpiHeight = Height / scale;
        DpiWidth = Width / scale;

        AppId = "YOUR_ADMOB_APP_ID";
        UnitId = "YOUR_ADMOB_BANNER_UNIT_ID";

        MobileAds.Initialize(AppId);
    }

    public void StartBanner(float size)
    {
        // Subtracting the 320-wide banner and halving centers it: 1080 px at scale 3 is 360, so x
        // = 20. y lifts the banner by the scaled size plus 50.
        bannerView = new BannerView(UnitId, AdSize.Banner, (DpiWidth - (320)) / 2, (int)(DpiHeight - (size/Mathf.Max(1, (int)(Screen.dpi / 160f)))-50));

        request = new AdRequest.Builder().Build();

        bannerView.LoadAd(request);
    }
    public void StopBanner()
    {
        // Needs StartBanner to have created bannerView first.
        bannerView.Hide();
        bannerView.Destroy();
    }
}
