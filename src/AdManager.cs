/*
 * Runs as a scene-persistent singleton that drives several ad SDKs from one place: i-mobile spots
 * (full-screen, banners, icons, native), an AdMob bottom banner and medium rectangle, Unity Ads,
 * AdColony and AppLovin videos, and Tapjoy offer-wall currency, plus sharing and a review prompt.
 * Awake calls Init once for the first instance, which registers, starts and preloads every SDK;
 * any later copy destroys its own GameObject. PlayVideoAd tries AppLovin, then AdColony, then
 * Unity Ads, and shows a fallback dialog if none is ready. Each of those providers' completion
 * paths ends in CompleteVideoAd, which grants points and saves a timestamp that
 * IsVideoAdsEffectively checks for a 60-second cooldown. Native slots take their UI references
 * from SetNativeAdInfo and are filled by i-mobile callbacks; ShowNativeAd prefers a loaded AdMob
 * rectangle and hides the bottom banner, and HideNativeAd reverses this.
 */
using UnityEngine;
using System;
using System.Collections;
using TapjoyUnity;
using UnityEngine.Advertisements;
using UnityEngine.Networking;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class AdManager : MonoBehaviour
{
    private const string PREF_NOW_MOVIE_AD_NO = "PREF_NOW_MOVIE_AD_NO";

    /// <summary>
    /// Only TOP and BOTTOM are handled by ShowBanner and ShowiMobileBanner; MAX or any other value
    /// falls through their switches and does nothing.
    /// </summary>
    public enum BANNER_POS : int
    {
        TOP = 0,
        BOTTOM,
        MAX,
    }

    /// <summary>
    /// The order matches the rows of IM_NATIVE_HOUSE_AD_URL, IM_NATIVE_HOUSE_AD_TITLE and
    /// IM_NATIVE_HOUSE_AD_DESC, which hold seven entries each, so a new game must be added at the
    /// same index in all of them.
    /// </summary>
    public enum NATIVE_HOUSE_AD_TYPE : int
    {
        ERASER_PARTY = 0,       // 消しゴムパーティ
        RULER_BATTLE,           // 定規バトル
        GOLF_ON_DESK,           // 机でGOLF
        TABLE_TENNIS_ON_DESK,   // 机で卓球
        CHALK_DASH_DX,          // チョークダッシュDX
        BASEBALL_ON_DESK,       // 机で野球
        SOCCER_ON_DESK,         // 机でサッカー
    }

    // Spot numbers for ShowiMobileTextPopUp and ShowInterstitial.
    public static class iMOBILE_POPUP_POS { public const int TITLE_START = 0; }
    public static class INTERSTITIAL_POS { public const int BACK_TO_TITLE = 0; }
    public static class FULLSCREEN { public const int RESULT1 = 1; }

    public enum I_MOBILE_NATIVE_DATA_LOAD_TYPE : int
    {
        NONE = 0,
        AD_REQUEST,
        SUCCESS,
        FAILED,
        AUTO_REFRESH,
        HIDE,
    }

    private enum MOVIE_AD_TYPE : int
    {
        UNITY_ADS = 0,
        APPLIPROMOTION,
        MAX,
    }

    /// <summary>
    /// Receives the positive Tapjoy balance that HandleGetCurrencyBalanceResponse is about to
    /// spend, so the caller can credit it.
    /// </summary>
    public delegate void TapjoyCallMethod(int _point);

    /// <summary>
    /// Store links indexed by house ad number. Init hands them to appQuitDialog, and
    /// SettingsAdHouseData pairs entry i with title, description and texture i.
    /// </summary>
    public static readonly string[] IM_NATIVE_HOUSE_AD_URL = new string[]{
        "market://details?id=jp.co.dravito.lormerio.eraserparty&hl=ja",
        "market://details?id=jp.co.dravito.lormerio.rulerbattle&hl=jp",
        "market://details?id=jp.co.dravito.lormerio.golfondesk&hl=jp",
        "market://details?id=jp.co.dravito.lormerio.tabletennisondesk&hl=jp",
        "market://details?id=com.lormerio.chalkdashdx&hl=jp",
        "market://details?id=jp.co.dravito.lormerio.baseballondesk&hl=ja",
        "market://details?id=jp.co.dravito.lormerio.soccerondesk&hl=ja",
    };

    private bool mMovieAdShowFlg;
    private MOVIE_AD_TYPE mMovieAdShowNo;

    private int mNowMovieCheckNo;

    #region imobile

    public string I_MOBILE_PUBLISHER_ID;
    public string I_MOBILE_MEDIA_ID;

    public string I_MOBILE_SPOT_IN_ID_0;
    public string I_MOBILE_SPOT_IN_ID_1;

    public string I_MOBILE_SPOT_BANNER_TOP_ID;
    public string I_MOBILE_SPOT_BANNER_BOTTOM_ID;

    public int I_MOBILE_PERCENTAGE;

    /// <summary>
    /// View ids returned by IMobileSdkAdsUnityPlugin.show; setVisibility takes these ids, so a
    /// banner can be toggled without being requested again.
    /// </summary>
    int miMobileBannerViewIdTop;
    int miMobileBannerViewIdBottom;

    public string I_MOBILE_SPOT_ICON_ID_0;
    public string I_MOBILE_SPOT_ICON_ID_1;
    public string I_MOBILE_SPOT_ICON_ID_2;
    public string I_MOBILE_SPOT_ICON_ID_3;

    /// <summary>
    /// Indexed by icon number 0 to 3; ShowIMobileIcon passes the entry to setVisibility, so a
    /// number outside that range throws IndexOutOfRangeException.
    /// </summary>
    int[] miMobileIconViewId = new int[4];
    int mIMobileIconSize;
    float mIMobileIconScale;
    bool[] mIsiMobileIcon = new bool[4];

    public string I_MOBILE_TEXTPOPUP_ID_0;
    public string I_MOBILE_TEXTPOPUP_ID_1;

    public string I_MOBILE_HOUSE_AD_MEDIA_ID;
    public string I_MOBILE_HOUSE_AD_BANNER_ID;

    /// <summary>
    /// Id of the house ad banner view, which Init creates and then hides at once.
    /// </summary>
    int iMobileHouseAdBannerViewId;

    public string I_MOBILE_NATIVE_WIDE_ID;
    public string I_MOBILE_RESULT_NATIVE_ID;
    public string I_MOBILE_FULLSCREEN_ID_0;
    public string I_MOBILE_FULLSCREEN_ID_1;

    /// <summary>
    /// Japanese and English artwork for the house ads. SettingsAdHouseData takes its index from the
    /// length of mNativeHouseAdEn and uses it in both arrays and in the title, description and URL
    /// tables, so all of their lengths must line up.
    /// </summary>
    public Texture2D[] mNativeHouseAd = new Texture2D[6];
    public Texture2D[] mNativeHouseAdEn = new Texture2D[6];
    /// <summary>
    /// Column 0 is read when Define.IsEnglishLanguage() is true and column 1 otherwise; the two
    /// columns currently hold the same text.
    /// </summary>
    string[,] IM_NATIVE_HOUSE_AD_TITLE = new string[,]{
                { "消しゴムパーティ", "消しゴムパーティ"},
                { "定規バトル", "定規バトル"},
                { "机でGOLF", "机でGOLF"},
                { "机で卓球", "机で卓球"},
                { "チョークダッシュDX", "チョークダッシュDX"},
                { "机で野球", "机で野球"},
                { "机でサッカー", "机でサッカー"},
            };
    string[,] IM_NATIVE_HOUSE_AD_DESC = new string[,]{
                { "あの大ヒットアプリ「消しゴム落とし」が今度はパーティー版になって帰ってきた！！"
                    + " 多人数プレイに特化した消しゴム落とし「消しゴムパーティー」ついに登場！",
                    "あの大ヒットアプリ「消しゴム落とし」が今度はパーティー版になって帰ってきた！！"
                    + " 多人数プレイに特化した消しゴム落とし「消しゴムパーティー」ついに登場！"},
                { "消しゴム落としのスピンオフ企画！ 定規戦争や定規落としがアプリに！"
                    + " 今度は定規でハチャメチャバトル！！",
                    "消しゴム落としのスピンオフ企画！ 定規戦争や定規落としがアプリに！"
                    + " 今度は定規でハチャメチャバトル！！",},
                { "懐かしい学校の机でのゴルフ遊びがスマホアプリになって登場！！",
                    "懐かしい学校の机でのゴルフ遊びがスマホアプリになって登場！！", },
                { "学校の机を使って卓球しよう！ ラケットはノートや黒板消し！さらにあんなものまで・・・。"
                    + " まったく新しい卓球アプリが新登場！！",
                    "学校の机を使って卓球しよう！ ラケットはノートや黒板消し！さらにあんなものまで・・・。"
                    + " まったく新しい卓球アプリが新登場！！",},
                { "あのチョークダッシュがデラックスになって帰ってきた！"
                    + " チョークで道を作る直感アクション！",
                    "あのチョークダッシュがデラックスになって帰ってきた！"
                    + " チョークで道を作る直感アクション！",},
                { "懐かしい学校の机での野球遊びがスマホアプリになって登場！"
                    + "ペンをバットに見立てて、机の上で野球しよう！",
                    "懐かしい学校の机での野球遊びがスマホアプリになって登場！"
                    + "ペンをバットに見立てて、机の上で野球しよう！",},
                { "みんなの机の上がサッカーグランドになった！"
                    + " ハチャメチャサッカーがキックオフ！",
                    "みんなの机の上がサッカーグランドになった！"
                    + " ハチャメチャサッカーがキックオフ！",},
            };

    /// <summary>
    /// UI references for one native ad slot. Because this is a struct, the code always writes
    /// through the fields miMobileNativeData and miMobileResultNativeData directly; changes made to
    /// a local copy would be lost. isInit becomes true once a real i-mobile ad has been applied,
    /// and from then on ShowNativeAd stops filling the slot with house ad data.
    /// </summary>
    public struct I_MOBILE_NATIVE_DATA
    {
        public Text mAdTitle;
        public Text mAdDescription;
        public Text mAdSponcered;
        public RawImage mAdImage;
        public GameObject[] mTouchArea;

        public GameObject mAdObj;

        public bool isInit;
    }

    /// <summary>
    /// The main slot, shown by ShowNativeAd(false), and the result slot, shown by
    /// ShowNativeAd(true).
    /// </summary>
    I_MOBILE_NATIVE_DATA miMobileNativeData;
    I_MOBILE_NATIVE_DATA miMobileResultNativeData;

    /// <summary>
    /// Keeps the last received ad object referenced after its callback returns; click listeners are
    /// attached to each touch area through it.
    /// </summary>
    IMobileNativeAdObject mCurrentNativeAdDataForGameObject;
    System.Action<IMobileNativeAdObject[]> miMobileNativeAdCallBack;

    IMobileNativeAdObject mCurrentResultNativeAdDataForGameObject;
    System.Action<IMobileNativeAdObject[]> miMobileResultNativeAdCallBack;
    #endregion

    #region AdMob

    /// <summary>
    /// NativeAd components assigned in the inspector. Init calls InitNativeAd on both, and
    /// ShowNativeAd gives them house ad data when no i-mobile ad has arrived.
    /// </summary>
    public NativeAd nativeAd;
    public NativeAd nativeResultAd;
    int imNativeHouseAdNo = 0;	        // ネイティブ広告 自社広告生成番号

    /// <summary>
    /// The bottom banner view is created on the first AdMobRequestBanner call and reused for every
    /// later load. isShowAdMobBannerViewBottom records whether ShowAdMobBanner last made it
    /// visible.
    /// </summary>
    private BannerView adMobBannerView;
    private bool isShowAdMobBannerViewBottom = false;
    /// <summary>
    /// Set by HideAdMobBanner so that the OnAdLoaded of the reload it starts hides the view again.
    /// </summary>
    private bool isHideAdMobBannerAfterLoad = false;
    // バナーのUNIT_ID
    public string FDP_UNIT_ID_ANDROID;
    public string FDP_UNIT_ID_IOS;

    // レクトアングルビュー
    private BannerView adMobRectangleViewBottom;
    private bool isLoadedAdMobRectangleViewBottom = false;
    private bool isShowAdMobRectangleViewBottom = false;

    public string FDP_UNIT_REC_BOTTOM_ID_ANDROID;
    public string FDP_UNIT_REC_BOTTOM_ID_IOS;

    #endregion

    #region FelloAd

    /// <summary>
    /// Taken from a child component in Init and switched on or off by FelloActive.
    /// </summary>
    private FelloAd mFelloAd;
    #endregion

    #region UnityAds
    public string UNITY_ADS_ID;
    public bool UNITY_ADS_TEST;
    #endregion

    private bool mUnityAdsRedyFlg;

    /// <summary>
    /// The first AdManager whose Init runs; it stays null until then.
    /// </summary>
    private static AdManager instance = null;

    /// <summary>
    /// Gets the house ad textures and URLs in Init and is opened by ShowAppQuitDialog.
    /// </summary>
    public AppQuitDialog appQuitDialog;

    #region AdColony
    /// <summary>
    /// Used by AdColony.Configure in Start and again in OnAdAvailabilityChange whenever the zone
    /// stops being available.
    /// </summary>
    public String APP_VERSION = "1.0.0";
    public String ADCOLONY_APP_ID = string.Empty;
    public String ADCOLONY_ZONE_ID = string.Empty;

    /// <summary>
    /// True only after AdColony reports ADCOLONY_ZONE_ID as available; PlayVideoAd and
    /// IsCanPlayVideAd require it together with IsVideoAvailable.
    /// </summary>
    bool mAdColonyReadyFlg;

    #endregion

    private AppLovin myApplovin;

    /// <summary>
    /// Fallback panel that ShowDialog opens when no video provider is ready; mDialogBack is
    /// switched on and off together with it.
    /// </summary>
    public GameObject mDialogObj;
    public GameObject mDialogBack;

    
    private bool mTopBannerInitFlg = false;
    private bool mBottomBannerInitFlg = false;

    IMobileIconParams mIconParams = new IMobileIconParams();

    bool[] mIsImIcon = new bool[4];

    /// <summary>
    /// Returns null until the first instance has run Init.
    /// </summary>
    public static AdManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Static, so other code can read the game screen size without holding an instance.
    /// </summary>
    private static float mGameScreenWidth;
    private static float mGameScreenHeight;

    public static void SetGameScreenWidth(float _width)
    {
        mGameScreenWidth = _width;
    }

    public static float GetGameScreenWidth()
    {
        return mGameScreenWidth;
    }

    public static void SetGameScreenHeight(float _height)
    {
        mGameScreenHeight = _height;
    }

    public static float GetGameScreenHeight()
    {
        return mGameScreenHeight;
    }

    /// <summary>
    /// Running Init in Awake sets Instance before other objects' Start methods can use it.
    /// </summary>
    void Awake()
    {
        Init();
    }

    /// <summary>
    /// PlayVideoAd stores these two values; CompleteVideoAd reads them later, when whichever
    /// provider played the ad reports completion.
    /// </summary>
    private bool isNoPointVideoAd;
    private Action callBackCompleteVideoAd;
    /// <summary>
    /// Set only by HandleOnConnectSuccess; the offer wall and balance requests do nothing until it
    /// is true.
    /// </summary>
    private bool mTaojoyConnectSuccess;
    private TapjoyCallMethod mTapjoyCallMethod;
    /// <summary>
    /// True from the moment a positive balance is granted until SpendCurrency answers; while it is
    /// set, GetRewardPoint skips new balance requests.
    /// </summary>
    private bool mTaojoyRewardPointRequestWait;

    private void Init()
    {
        // Only the first instance sets up the SDKs; the else branch removes duplicates that arrive
        // with later scenes.
        if (null == instance)
        {
            instance = this;

            // Keeps the manager and all of its SDK registrations alive across scene loads.
            DontDestroyOnLoad(gameObject);

            mTopBannerInitFlg = false;
            mBottomBannerInitFlg = false;

            #region i-mobile

            // Each spot is registered and then started. The register call depends on the spot
            // type: register for the spot-in ids, registerInline for banners, native ads and
            // icons, and registerFullScreen for text pop-ups and full-screen ads.
            IMobileSdkAdsUnityPlugin.register(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_IN_ID_0);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_IN_ID_0);

            IMobileSdkAdsUnityPlugin.register(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_IN_ID_1);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_IN_ID_1);

            IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_BANNER_TOP_ID);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_BANNER_TOP_ID);

            IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_BANNER_BOTTOM_ID);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_BANNER_BOTTOM_ID);

            IMobileSdkAdsUnityPlugin.registerFullScreen(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_TEXTPOPUP_ID_0);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_TEXTPOPUP_ID_0);

            IMobileSdkAdsUnityPlugin.registerFullScreen(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_TEXTPOPUP_ID_1);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_TEXTPOPUP_ID_1);

            //house ad banner
            IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_HOUSE_AD_MEDIA_ID, I_MOBILE_HOUSE_AD_BANNER_ID);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_HOUSE_AD_BANNER_ID);

            // Registers this GameObject's name as the target for SDK events, so the object name
            // must stay the same for the imobileSdkAds handlers to be reached.
            IMobileSdkAdsUnityPlugin.addObserver(gameObject.name);

            IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_NATIVE_WIDE_ID);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_NATIVE_WIDE_ID);

            IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_RESULT_NATIVE_ID);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_RESULT_NATIVE_ID);

            IMobileSdkAdsUnityPlugin.registerFullScreen(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_FULLSCREEN_ID_0);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_FULLSCREEN_ID_0);

            IMobileSdkAdsUnityPlugin.registerFullScreen(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_FULLSCREEN_ID_1);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_FULLSCREEN_ID_1);

            // The top banner is placed at once and hidden straight away; keeping its view id lets
            // ShowBanner and ShowiMobileBanner reveal it later with only a visibility change.
            miMobileBannerViewIdTop = IMobileSdkAdsUnityPlugin.show(
                I_MOBILE_SPOT_BANNER_TOP_ID,
                IMobileSdkAdsUnityPlugin.AdType.InlineBanner,
                IMobileSdkAdsUnityPlugin.AdAlignPosition.Center,
                IMobileSdkAdsUnityPlugin.AdValignPosition.Top,
                true);
            IMobileSdkAdsUnityPlugin.setVisibility(miMobileBannerViewIdTop, false);

            iMobileHouseAdBannerViewId = IMobileSdkAdsUnityPlugin.show(
                I_MOBILE_HOUSE_AD_BANNER_ID,
                IMobileSdkAdsUnityPlugin.AdType.InlineBanner,
                IMobileSdkAdsUnityPlugin.AdAlignPosition.Center,
                IMobileSdkAdsUnityPlugin.AdValignPosition.Top,
                true);

            IMobileSdkAdsUnityPlugin.setVisibility(iMobileHouseAdBannerViewId, false);

            IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_ICON_ID_0);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_ICON_ID_0);

            IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_ICON_ID_1);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_ICON_ID_1);

            IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_ICON_ID_2);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_ICON_ID_2);

            IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_ICON_ID_3);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_ICON_ID_3);

            #endregion

            #region Fello

            // The FelloAd must exist on this object or one of its children; otherwise the next
            // line throws a NullReferenceException.
            mFelloAd = GetComponentInChildren<FelloAd>();
            mFelloAd.SetAdEnabled(true);
            mFelloAd.SetNotificationsEnabled(true);


            #endregion

            #region UnityAds

            // Unity Ads
            if (Advertisement.isSupported)
            {
                Advertisement.allowPrecache = true;
                Advertisement.Initialize(UNITY_ADS_ID, UNITY_ADS_TEST);
            }
            else
            {
                Debug.Log("UnityAds Platform not supported");
            }

            #endregion

            #region imobile

            // Asks for a single native ad with its image; both native requests below share these
            // parameters.
            IMobileNativeAdParams miMobileNativeAdParam = new IMobileNativeAdParams();
            miMobileNativeAdParam.requestAdCount = 1;
            miMobileNativeAdParam.nativeImageGetFlag = true;

            // Both NativeAd components are initialised before any native callback or ShowNativeAd
            // can reach them.
            nativeAd.InitNativeAd();
            nativeResultAd.InitNativeAd();

            //リザルトのnative広告の信号を受け取る
            miMobileNativeAdCallBack = (adArray) => {
                Debug.Log("ネイティブ広告コールバック");
                IMobileNativeAdObject madData = adArray[0];

                if (miMobileNativeData.mAdTitle != null)
                {
                    miMobileNativeData.mAdTitle.text = madData.AdTitle + "：" + madData.AdDescription;
                }

                if (miMobileNativeData.mAdDescription != null)
                {
                    miMobileNativeData.mAdDescription.text = madData.AdTitle + "：" + madData.AdDescription;
                }

                if (miMobileNativeData.mAdSponcered != null)
                {
                    miMobileNativeData.mAdSponcered.text = madData.AdSponserd;
                }

                if (miMobileNativeData.mAdImage != null)
                {
                    miMobileNativeData.mAdImage.texture = madData.AdImage;
                }

                mCurrentNativeAdDataForGameObject = madData;

                for (int i = 0; i < miMobileNativeData.mTouchArea.Length; ++i)
                {
                    mCurrentNativeAdDataForGameObject.setClickListener(miMobileNativeData.mTouchArea[i]);
                }

                // From here on ShowNativeAd(false) shows this ad instead of a random house ad.
                miMobileNativeData.isInit = true;
            };

            //ゲームオーバーのnative広告の信号を受け取る
            miMobileResultNativeAdCallBack = (adArray) => {
                Debug.Log("ネイティブ広告コールバック");
                IMobileNativeAdObject mAdData = adArray[0];

                if (miMobileResultNativeData.mAdTitle != null)
                {
                    miMobileResultNativeData.mAdTitle.text = mAdData.AdTitle + "：" + mAdData.AdDescription;
                }

                if (miMobileResultNativeData.mAdDescription != null)
                {
                    miMobileResultNativeData.mAdDescription.text = mAdData.AdTitle + "：" + mAdData.AdDescription;
                }

                if (miMobileResultNativeData.mAdSponcered != null)
                {
                    miMobileResultNativeData.mAdSponcered.text = mAdData.AdSponserd;
                }

                if (miMobileResultNativeData.mAdImage != null)
                {
                    miMobileResultNativeData.mAdImage.texture = mAdData.AdImage;
                }

                mCurrentResultNativeAdDataForGameObject = mAdData;

                for (int i = 0; i < miMobileResultNativeData.mTouchArea.Length; ++i)
                {
                    mCurrentResultNativeAdDataForGameObject.setClickListener(miMobileResultNativeData.mTouchArea[i]);
                }

                miMobileResultNativeData.isInit = true;
            };

            // One request per slot; each response arrives through the callback built above.
            IMobileSdkAdsUnityPlugin.getNativeAdData(I_MOBILE_NATIVE_WIDE_ID, miMobileNativeAdParam, miMobileNativeAdCallBack, false);
            IMobileSdkAdsUnityPlugin.getNativeAdData(I_MOBILE_RESULT_NATIVE_ID, miMobileNativeAdParam, miMobileResultNativeAdCallBack, false);


            #endregion

            #region Tapjoy

            /**
            * Register Connect Notifications
            */
            Tapjoy.OnConnectSuccess += HandleOnConnectSuccess;

            Tapjoy.OnConnectFailure += HandleOnConnectFailure;

            /**
             Setup call-back notifications
            */

            Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
            Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
            Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
            Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
            #endregion


            #region AppLovin
            // The listener name routes AppLovin events to onAppLovinEventReceived, and the first
            // rewarded ad is preloaded so that PlayVideoAd can find it ready.
            AppLovin.InitializeSdk();
            AppLovin.SetUnityAdListener(gameObject.name);
            AppLovin.LoadRewardedInterstitial();

            #endregion

            #region AdMob

            // Starts the first loads of the bottom banner and the hidden rectangle.
            AdMobRequestBanner();
            AdMobRequestRectangle();


            #endregion

            appQuitDialog.SetHouseAdData(mNativeHouseAd, IM_NATIVE_HOUSE_AD_URL);
        }
        else
        {
            // A second manager, for example from a reloaded scene, removes itself so only one
            // instance is ever active.
            if (this != instance)
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Configures AdColony with the single zone id and attaches the availability and reward
    /// handlers, which OnAdAvailabilityChange sets again whenever it reconfigures.
    /// </summary>
    void Start()
    {
        AdColony.Configure(
            APP_VERSION,
            ADCOLONY_APP_ID,
            new String[1] { ADCOLONY_ZONE_ID });

        AdColony.OnAdAvailabilityChange = OnAdAvailabilityChange;
        AdColony.OnV4VCResult = UpdateCurrencyText;
    }

    #region i-mobile

    /// <summary>
    /// Only stores the value in I_MOBILE_PERCENTAGE.
    /// </summary>
    public void iMobileSetPercentage(int _percentage)
    {
        I_MOBILE_PERCENTAGE = _percentage;
    }

    /// <summary>
    /// Maps 0 to I_MOBILE_FULLSCREEN_ID_0 and 1 to I_MOBILE_FULLSCREEN_ID_1; any other number falls
    /// back to spot 0.
    /// </summary>
    public void ShowiMobileSpotIn(int _no = 0)
    {
        int no = _no;

        switch (no)
        {
            case 0:
                IMobileSdkAdsUnityPlugin.show(I_MOBILE_FULLSCREEN_ID_0);
                break;

            case 1:
                IMobileSdkAdsUnityPlugin.show(I_MOBILE_FULLSCREEN_ID_1);
                break;

            default:
                IMobileSdkAdsUnityPlugin.show(I_MOBILE_FULLSCREEN_ID_0);
                break;
        }
    }

    /// <summary>
    /// Changes visibility by view id only; unlike ShowBanner it skips the reachability check, and
    /// BOTTOM goes through i-mobile here rather than AdMob.
    /// </summary>
    public void ShowiMobileBanner(BANNER_POS _pos, bool _flg = true)
    {
        switch (_pos)
        {
            case BANNER_POS.TOP:
                IMobileSdkAdsUnityPlugin.setVisibility(miMobileBannerViewIdTop, _flg);
                break;

            case BANNER_POS.BOTTOM:
                IMobileSdkAdsUnityPlugin.setVisibility(miMobileBannerViewIdBottom, _flg);
                break;
        }
    }

    public void ShowiMobileSpotWall()
    {
    }

    /// <summary>
    /// Does nothing when offline; 0 and 1 select the two text pop-up spots, and any other number
    /// falls back to spot 0.
    /// </summary>
    public void ShowiMobileTextPopUp(int _no = 0)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        int no = _no;

        switch (no)
        {
            case 0:
                IMobileSdkAdsUnityPlugin.show(I_MOBILE_TEXTPOPUP_ID_0);
                break;

            case 1:
                IMobileSdkAdsUnityPlugin.show(I_MOBILE_TEXTPOPUP_ID_1);
                break;

            default:
                IMobileSdkAdsUnityPlugin.show(I_MOBILE_TEXTPOPUP_ID_0);
                break;
        }
    }

    /// <summary>
    /// Does nothing when offline. mIsImIcon records the visibility it set, which StopIMobileIcon
    /// checks later.
    /// </summary>
    public void ShowIMobileIcon(int _no, bool _flg)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        IMobileSdkAdsUnityPlugin.setVisibility(miMobileIconViewId[_no], _flg);

        mIsImIcon[_no] = _flg;
    }

    /// <summary>
    /// Stops the spot only if ShowIMobileIcon last marked it visible, then clears the mark so a
    /// second call does nothing; numbers above 3 pass the flag check but match no case.
    /// </summary>
    public void StopIMobileIcon(int _no)
    {
        if (mIsImIcon[_no])
        {
            switch (_no)
            {
                case 0:
                    IMobileSdkAdsUnityPlugin.stop(I_MOBILE_SPOT_ICON_ID_0);
                    break;
                case 1:
                    IMobileSdkAdsUnityPlugin.stop(I_MOBILE_SPOT_ICON_ID_1);
                    break;
                case 2:
                    IMobileSdkAdsUnityPlugin.stop(I_MOBILE_SPOT_ICON_ID_2);
                    break;
                case 3:
                    IMobileSdkAdsUnityPlugin.stop(I_MOBILE_SPOT_ICON_ID_3);
                    break;
            }

            mIsImIcon[_no] = false;
        }
    }

    public void ShowIMobileIcon(int _no, float _x, float _y, int _num = 1, int _size = 55)
    {
    }

    public void ShowiMobileNativeAd(Text _adTitle, RawImage _adImage, GameObject[] _touchArea, GameObject _adObj, bool _loadFlg, bool _isResult = false)
    {
    }

    /// <summary>
    /// These handlers only log the value the SDK passes them.
    /// </summary>
    void imobileSdkAdsSpotDidReady(string value)
    {
        Debug.Log("imobileSdkAdsSpotDidReady:" + value);
    }

    void imobileSdkAdsSpotDidFail(string value)
    {
        Debug.Log("imobileSdkAdsSpotDidFail:" + value);
    }

    void imobileSdkAdsSpotDidShow(string value)
    {
        Debug.Log("imobileSdkAdsSpotDidShow:" + value);
    }

    void imobileSdkAdsSpotDidClick(string value)
    {
        Debug.Log("imobileSdkAdsSpotDidClick:" + value);
    }

    void imobileSdkAdsSpotDidClose(string value)
    {
        Debug.Log("imobileSdkAdsSpotDidClose:" + value);
    }
    #endregion

    /// <summary>
    /// Stores the caller's UI references in the main or result slot. This must run before that
    /// slot's native callback arrives, because the callback loops over mTouchArea.
    /// </summary>
    public void SetNativeAdInfo(Text _adTitle, RawImage _adImage, GameObject[] _touchArea, GameObject _adObj, bool _isResult = false)
    {
        if (!_isResult)
        {
            miMobileNativeData.mAdTitle = _adTitle;
            miMobileNativeData.mAdImage = _adImage;
            miMobileNativeData.mTouchArea = _touchArea;
            miMobileNativeData.mAdObj = _adObj;
        }
        else
        {
            miMobileResultNativeData.mAdTitle = _adTitle;
            miMobileResultNativeData.mAdImage = _adImage;
            miMobileResultNativeData.mTouchArea = _touchArea;
            miMobileResultNativeData.mAdObj = _adObj;
        }
    }

	/// <summary>
	/// Result path: fill nativeResultAd with house ad data unless a real ad arrived, then show it.
	/// Main path: a loaded AdMob rectangle wins over the native view, and the bottom banner is
	/// hidden only here, not for results.
	/// </summary>
	public void ShowNativeAd(bool _isResult = false)
    {
        if (_isResult)
        {
            if (!miMobileResultNativeData.isInit)
            {
                SettingsAdHouseData(nativeResultAd, _isResult);
            }

            nativeResultAd.ShowNativeAd();
        }
        else
        {
            // Rectangle優先
            if (IsLoadedAdMobRectangle())
            {
				ShowAdMobRectangle();
			}
            else
            {
                if (!miMobileNativeData.isInit)
                {
                    SettingsAdHouseData(nativeAd, _isResult);
                }

                nativeAd.ShowNativeAd();
			}

            // Bannerは非表示
            ShowBanner(BANNER_POS.BOTTOM, false);
        }
    }

    /// <summary>
    /// Random.Range with int arguments excludes its upper bound, so with 6 English textures the
    /// index is 0 to 5. The same index selects the title, description, texture and URL, and the
    /// language chooses the column and texture array.
    /// </summary>
    void SettingsAdHouseData(
        NativeAd _nativeAd, 
        bool _result)
    {
        imNativeHouseAdNo = UnityEngine.Random.Range(0, mNativeHouseAdEn.Length);
        if (Define.IsEnglishLanguage())
        {
            Debug.Log("ネイティブ広告設定 : " + imNativeHouseAdNo);
            _nativeAd.SetHouseAdData(
                IM_NATIVE_HOUSE_AD_TITLE[imNativeHouseAdNo, 0],
                IM_NATIVE_HOUSE_AD_DESC[imNativeHouseAdNo, 0],
                mNativeHouseAdEn[imNativeHouseAdNo],
                IM_NATIVE_HOUSE_AD_URL[imNativeHouseAdNo]);
        }
        else
        {
            Debug.Log("ネイティブ広告設定 : " + imNativeHouseAdNo);
            _nativeAd.SetHouseAdData(
                IM_NATIVE_HOUSE_AD_TITLE[imNativeHouseAdNo, 1],
                IM_NATIVE_HOUSE_AD_DESC[imNativeHouseAdNo, 1],
                mNativeHouseAd[imNativeHouseAdNo],
                IM_NATIVE_HOUSE_AD_URL[imNativeHouseAdNo]);
        }
    }

    /// <summary>
    /// Result path: just hide nativeResultAd. Main path: hide the native view if it is showing,
    /// otherwise the rectangle, which also requests a new one. The bottom banner is then restored,
    /// undoing ShowNativeAd.
    /// </summary>
    public void HideNativeAd(bool _isResult = false)
    {
        if (_isResult)
        {
            nativeResultAd.HideNativeAd();
        }
        else
        {
			if (nativeAd.IsShowNativeAd())
            {
                nativeAd.HideNativeAd();
			}
            else
            {
                HideAdMobRectangle();
			}

            ShowBanner(BANNER_POS.BOTTOM, true);
        }
    }

    #region AdMob

    /// <summary>
	/// Requests the banner.
	/// </summary>
	public void AdMobRequestBanner()
    {
        // The view and its OnAdLoaded handler are created only once; every call, including the one
        // from HideAdMobBanner, starts a new load on that same view.
        if (adMobBannerView == null)
        {
            string unitId = FDP_UNIT_ID_ANDROID;
            adMobBannerView = new BannerView(unitId, AdSize.Banner, AdPosition.Bottom);
            adMobBannerView.OnAdLoaded += (object sender, EventArgs args) =>
            {
                // A load requested by HideAdMobBanner shows the view again, so keep it hidden
                // until ShowAdMobBanner.
                if (isHideAdMobBannerAfterLoad && !isShowAdMobBannerViewBottom)
                {
                    adMobBannerView.Hide();
                }
                // The flag is cleared after any load, so only the reload started by
                // HideAdMobBanner gets hidden.
                isHideAdMobBannerAfterLoad = false;
            };
        }

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        adMobBannerView.LoadAd(request);
    }

    /// <summary>
    /// Shows the AdMob Banner
    /// </summary>
    public void ShowAdMobBanner()
    {
        // Does nothing before the first request or while the banner is already marked shown.
        if (adMobBannerView != null &&
        !isShowAdMobBannerViewBottom)
        {
            adMobBannerView.Show();
            isShowAdMobBannerViewBottom = true;
        }
    }

    /// <summary>
    /// Hides the AdMob Banner
    /// </summary>
    public void HideAdMobBanner()
    {
        // After hiding, the banner is reloaded; isHideAdMobBannerAfterLoad makes the load handler
        // hide the result unless ShowAdMobBanner ran in the meantime.
        if (adMobBannerView != null &&
        isShowAdMobBannerViewBottom)
        {
            adMobBannerView.Hide();
            isShowAdMobBannerViewBottom = false;
            isHideAdMobBannerAfterLoad = true;
            AdMobRequestBanner();
        }
    }

    #region Rectangle

    private void AdMobRequestRectangle()
    {
        // Creating the view resets both flags; later calls only issue a new load on the existing
        // view.
        if (adMobRectangleViewBottom == null)
        {
            string unitId = FDP_UNIT_REC_BOTTOM_ID_ANDROID;
            adMobRectangleViewBottom = new BannerView(unitId, AdSize.MediumRectangle, AdPosition.Bottom);
            isLoadedAdMobRectangleViewBottom = false;
            isShowAdMobRectangleViewBottom = false;
            adMobRectangleViewBottom.OnAdLoaded += (object sender, EventArgs args) =>
            {
                // Only the first successful load hides the view; once the flag is true, later
                // loads leave its visibility alone.
                if (!isLoadedAdMobRectangleViewBottom)
                {
                    adMobRectangleViewBottom.Hide();
                }
                isLoadedAdMobRectangleViewBottom = true;
                Debug.Log("adMobRectangleViewBottom.OnAdLoaded");
            };
            adMobRectangleViewBottom.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs args) =>
            {
                Debug.Log("adMobRectangleViewBottom.OnAdFailedToLoad");
            };
        }

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        adMobRectangleViewBottom.LoadAd(request);
    }

    public void ShowAdMobRectangle()
    {
        // Does nothing until the first load has finished or while the rectangle is already shown,
        // so repeated calls never call Show twice.
        if (!IsLoadedAdMobRectangle())
        {
            return;
        }
        // すでに生成されていたら処理しない
        if (IsShowAdMobRectangle())
        {
            return;
        }
        if (adMobRectangleViewBottom != null)
        {
            isShowAdMobRectangleViewBottom = true;
            adMobRectangleViewBottom.Show();
        }
    }

    public void HideAdMobRectangle()
    {
        // Only a rectangle that is loaded and currently shown is hidden; it then asks for a fresh
        // ad on the same view.
        if (!IsLoadedAdMobRectangle())
        {
            return;
        }
        // すでに生成されていなかったら処理しない
        if (!IsShowAdMobRectangle())
        {
            return;
        }
        if (adMobRectangleViewBottom != null)
        {
            isShowAdMobRectangleViewBottom = false;
            adMobRectangleViewBottom.Hide();
        }

		AdMobRequestRectangle();
    }

    public bool IsLoadedAdMobRectangle()
    {
        return isLoadedAdMobRectangleViewBottom;
    }

    public bool IsShowAdMobRectangle()
    {
        return isShowAdMobRectangleViewBottom;
    }

    #endregion

    #endregion

    #region FelloAd

    #endregion

    #region UnityAds

    /// <summary>
    /// Pauses the game during playback. Only ShowResult.Finished leads to CompleteVideoAd, so
    /// skipped or failed videos grant nothing.
    /// </summary>
    public void PlayUnityAds()
    {
        // ロード完了済みなら表示、UnityAds初期化完了済みの場合のみ表示可能
        if (Advertisement.isReady() && Advertisement.isInitialized)
        {
            ShowOptions options = new ShowOptions();
            options.pause = true;
            options.resultCallback = (result) =>
            {
                if (result == ShowResult.Finished)
                {
                    Debug.Log("UnityAds 再生終了");
                    CompleteVideoAd();
                }
                else if (result == ShowResult.Skipped)
                {
                    Debug.Log("UnityAds 動画スキップ");
                }
                else if (result == ShowResult.Failed)
                {
                    Debug.Log("UnityAds 再生失敗");
                }
            };
            Advertisement.Show(options: options);
        }
    }

    #endregion

    public void ShowAppQuitDialog()
    {
        appQuitDialog.Show(true);
    }

    public void ShowBanner(BANNER_POS _pos, bool _flg = true)
    {
        // Does nothing when offline. TOP switches the i-mobile top banner, and BOTTOM shows or
        // hides the AdMob banner.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
        switch (_pos)
        {
            case BANNER_POS.TOP:
                IMobileSdkAdsUnityPlugin.setVisibility(miMobileBannerViewIdTop, _flg);
                break;

            case BANNER_POS.BOTTOM:
                if (_flg)
                {
                    ShowAdMobBanner();
                }
                else
                {
                    HideAdMobBanner();
                }
                break;
        }
    }

    /// <summary>
    /// インタースティシャル広告を表示する
    /// </summary>
    public void ShowInterstitial(int _no = 0)
    {
        // Does nothing when offline; 0 and 1 go to the matching full-screen spot, and any other
        // number goes to spot 0.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
        int no = _no;

        switch (no)
        {
            case 0:
                ShowiMobileSpotIn(0);
                break;

            case 1:
                ShowiMobileSpotIn(1);
                break;

            default:
                ShowiMobileSpotIn(0);
                break;
        }
    }

    /// <summary>
    /// ムービー広告を再生する
    /// </summary>
	public void PlayVideoAd(bool _isNoPoint = false, Action _callBack = null)
	{
        // Stored before a provider is chosen, because completion is reported later through a
        // callback that reads them in CompleteVideoAd.
        isNoPointVideoAd = _isNoPoint;
        callBackCompleteVideoAd = _callBack;

        // AppLovin is tried first, then AdColony, then Unity Ads; IsCanPlayVideAd checks the same
        // three conditions in the same order.
        if (AppLovin.IsIncentInterstitialReady() || AppLovin.IsPreloadedInterstitialVideo())
        {
            AppLovin.ShowRewardedInterstitial();
        }
        else if (AdColony.IsVideoAvailable(ADCOLONY_ZONE_ID) && mAdColonyReadyFlg)
        {
            Debug.Log(gameObject.name + " triggered playing a video ad.");
            AdColony.ShowV4VC(false, ADCOLONY_ZONE_ID);
        }
        // ロード完了済みなら表示、UnityAds初期化完了済みの場合のみ表示可能
        else if (Advertisement.isReady() && Advertisement.isInitialized)
        {
            PlayUnityAds();
        }
        else
        {
            ShowDialog();
        }
    }

    /// <summary>
    /// ムービー広告再生完了時にコールされる
    /// </summary>
    private void CompleteVideoAd()
    {
        // In normal mode this grants 100 points, plays the cut-in and saves MOVIE_AD_FLG with the
        // current time as a DateTime.ToBinary string for IsVideoAdsEffectively. In no-point mode
        // it only invokes the stored callback, if there is one.
        if (!isNoPointVideoAd)
        {
            GameSaveData.AddEraserPoint(100);
            SingletonCustom<CutInManager>.Instance.ShowCutIn(100);
            PlayerPrefs.SetInt("MOVIE_AD_FLG", 1);
            DateTime _wTime = DateTime.Now;
            PlayerPrefs.SetString("MOVIE_AD_SAVE_TIME", _wTime.ToBinary().ToString());
            PlayerPrefs.Save();

        }
        else
        {
            if (callBackCompleteVideoAd != null)
            {
                callBackCompleteVideoAd();
            }
        }
    }

    /// <summary>
    ///再生可能かを取得
    /// </summary>
    public bool IsCanPlayVideAd()
    {
        // True when any provider that PlayVideoAd would try is ready; false means PlayVideoAd
        // would open the fallback dialog.
        if (AppLovin.IsIncentInterstitialReady() || AppLovin.IsPreloadedInterstitialVideo())
        {
			return true;
		}
        else if (AdColony.IsVideoAvailable(ADCOLONY_ZONE_ID) && mAdColonyReadyFlg)
        {
			return true;
		}
        else if (Advertisement.isReady() && Advertisement.isInitialized)
        {
            return true;
        }

		return false;
	}

    public void ShowHouseAdBanner(bool _flg)
    {
    }

    /// <summary>
    /// SNS連携
    /// </summary>
    public void ShowShare(string _title, string _text)
    {
        // Starts an Android share intent with the title and text; the third argument is left
        // empty.
        AndroidSocialGate.StartShareIntent(_title, _text, string.Empty);
    }

    public void ShowShareLine(string _text)
    {
        // The text is URL-escaped as UTF-8 before it is appended to the message URL, so spaces and
        // Japanese characters survive.
        Application.OpenURL("http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL(_text, System.Text.Encoding.UTF8));
    }

    public void ShowShareTwitter(string _text)
    {
        Twitter.Post(_text, string.Empty, string.Empty);
    }

    /// <summary>
    /// Fello広告制御
    /// </summary>
    /// <param name="_flg">フラグ.</param>
    public void FelloActive(bool _flg)
    {
        // When offline it returns without changing the Fello state.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        mFelloAd.SetAdEnabled(_flg);
    }

    /// <summary>
    /// 画面サイズで文字を調整する
    /// @param size 文字の大きさ
    /// </summary>
    static int getDensitySize(int size)
    {
        AndroidJavaObject metrics = new AndroidJavaObject("android.util.DisplayMetrics");
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject wm = activity.Call<AndroidJavaObject>("getWindowManager");
        AndroidJavaObject display = wm.Call<AndroidJavaObject>("getDefaultDisplay");
        display.Call("getMetrics", metrics);

        float density = metrics.Get<float>("density");
        return (int)(size / density + 0.5f);
    }

    /// <summary>
    /// 動画広告が有効かを調べる
    /// </summary>
    public bool IsVideoAdsEffectively()
    {
        // With the flag set, the result is true only once at least 60 seconds have passed since
        // the saved time. At that point the flag is cleared, so later calls return true without
        // reading the time. At 45 seconds it returns false. With the flag 0 it returns true.
        if (PlayerPrefs.GetInt("MOVIE_AD_FLG") == 1)
        {
            DateTime _beforeTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("MOVIE_AD_SAVE_TIME")));
            TimeSpan _nowTime = DateTime.Now - _beforeTime;
            if (_nowTime.TotalSeconds >= 60)
            {
                PlayerPrefs.SetInt("MOVIE_AD_FLG", 0);
                PlayerPrefs.Save();
                return true;
            }
            return false;
        }
        return true;
    }

    public void ShowDialog()
    {
        // The dialog grows to scale 1 over 0.5 seconds with an overshooting ease; ClickDialog
        // reverses this.
        mDialogObj.SetActive(true);
        iTween.ScaleTo(mDialogObj, iTween.Hash(iTween.PARAM_LIST.X, 1f, iTween.PARAM_LIST.Y, 1f, iTween.PARAM_LIST.TIME, 0.5f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));

        mDialogBack.SetActive(true);
    }

    public void ClickDialog()
    {
        // The shrink tween and the coroutine wait both last 0.5 seconds, so the objects are
        // switched off only after the animation ends.
        iTween.ScaleTo(mDialogObj.gameObject, iTween.Hash(iTween.PARAM_LIST.X, 0f, iTween.PARAM_LIST.Y, 0f, iTween.PARAM_LIST.TIME, 0.5f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack));

        StartCoroutine(_DialogClose());
    }

    IEnumerator _DialogClose()
    {
        yield return new WaitForSeconds(0.5f);
        mDialogObj.SetActive(false);

        mDialogBack.SetActive(false);
    }

    #region Tapjoy

    /// <summary>
    /// Tapjoyのオファーウォールを表示
    /// </summary>
    public void ShowTapjoyOfferWall()
    {
        // Does nothing until Tapjoy has reported a successful connection.
        if (!mTaojoyConnectSuccess)
        {
            return;
        }

        Tapjoy.ShowOffers();
    }

    /// <summary>
    ///  Tapjoyのポイントを取得
    /// </summary>
    public void GetRewardPoint(TapjoyCallMethod _method)
    {
        // If a grant is still waiting for SpendCurrency, the new receiver is dropped and no
        // balance is requested.
        if (!mTaojoyConnectSuccess)
        {
            return;
        }

        //報酬ポイントの取得が完了する前に呼ばれると、2重でポイントを付与してしまう為、ガード処理を追加 2016/12/02
        if (!mTaojoyRewardPointRequestWait)
        {
            mTapjoyCallMethod = _method;
            Tapjoy.GetCurrencyBalance();
        }
    }
    #region コールバック

    /// <summary>
    /// Tapjoy 初期化成功時
    /// </summary>
    private void HandleOnConnectSuccess()
    {
        Debug.Log("HandleOnConnectSuccess");
        mTaojoyConnectSuccess = true;
    }

    /// <summary>
    /// Tapjoy 初期化失敗時
    /// </summary>
    private void HandleOnConnectFailure()
    {
        Debug.Log("HandleOnConnectFailure");
    }

    /// <summary>
    /// ポイントを取得した時
    /// </summary>
    /// <param name="currencyName">Currency name.</param>
    /// <param name="balance">Balance.</param>
    public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
    {
        Debug.Log("C#: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);
        if (!mTaojoyConnectSuccess)
        {
            return;
        }

        // A zero balance does nothing and leaves the receiver set for the next response. A
        // positive balance is credited once, the receiver is cleared and the whole amount is
        // spent, so the next balance no longer contains it. For example, a balance of 30 credits
        // 30, shows a 30-point cut-in and spends 30.
        if (balance > 0 && mTapjoyCallMethod != null)
        {
            mTaojoyRewardPointRequestWait = true;

            mTapjoyCallMethod(balance);

            Debug.Log("balance = " + balance + ", HavePoint = " + GameSaveData.GetEraserPoint());
            SingletonCustom<CutInManager>.Instance.ShowCutIn(balance);

            mTapjoyCallMethod = null;

            Tapjoy.SpendCurrency(balance);
        }
    }

    public void HandleGetCurrencyBalanceResponseFailure(string error)
    {
        Debug.Log("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
    }

    /// <summary>
    /// ポイントを消費した時
    /// </summary>
    /// <param name="currencyName">Currency name.</param>
    /// <param name="balance">Balance.</param>
    public void HandleSpendCurrencyResponse(string currencyName, int balance)
    {
        // Clearing the wait flag here lets GetRewardPoint request the balance again.
        Debug.Log("C#: HandleSpendCurrencyResponse: currencyName: " + currencyName + ", balance: " + balance);
        //ポイント消費前に新しい報酬ポイントが付与されてるか確認してたので、ガード処理解除
        mTaojoyRewardPointRequestWait = false;
    }

    public void HandleSpendCurrencyResponseFailure(string error)
    {
        Debug.Log("C#: HandleSpendCurrencyResponseFailure: " + error);
    }
    #endregion

    #endregion

    #region AdColony
    /// <summary>
    /// Only an available report for the configured zone marks AdColony ready. An unavailable
    /// report, or one for another zone, reconfigures the SDK, attaches the handlers again and
    /// clears the ready flag.
    /// </summary>
    public void OnAdAvailabilityChange(bool available, string zoneIdChanged)
    {
        if (available && ADCOLONY_ZONE_ID == zoneIdChanged)
        {
            mAdColonyReadyFlg = true;
            Debug.Log("OnAdAvailabilityChange : true;");
        }
        else
        {
            // 広告の表示に失敗したか、広告の在庫なし
            // 再生成
            AdColony.Configure(
            APP_VERSION,
            ADCOLONY_APP_ID,
            new String[1] { ADCOLONY_ZONE_ID });

            AdColony.OnAdAvailabilityChange = OnAdAvailabilityChange;
            AdColony.OnV4VCResult = UpdateCurrencyText;
            mAdColonyReadyFlg = false;

            Debug.Log("OnAdAvailabilityChange : false;");
        }
    }

    /// <summary>
    /// AdColony広告視聴完了時
    /// </summary>
    /// <param name="success">Success.</param>
    /// <param name="currencyName">Currency name.</param>
    /// <param name="currencyAwarded">Currency awarded.</param>
    public void UpdateCurrencyText(bool success, string currencyName, int currencyAwarded)
    {
        Debug.Log("OnV4VCResult WAS JUST TRIGGERED.");
        Debug.Log("Was Successful: " + success);
        Debug.Log("--------------------------------");
        CompleteVideoAd();
    }
    #endregion

    #region AppLovin
    /// <summary>
    /// Events are matched by substring and the first match wins. Only HIDDENREWARDED does anything:
    /// it preloads the next rewarded ad and then runs CompleteVideoAd.
    /// </summary>
    private void onAppLovinEventReceived(string ev)
    {
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {

        }
        else if (ev.Contains("LOADEDREWARDED"))
        {
        }
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {

            AppLovin.LoadRewardedInterstitial();
            CompleteVideoAd();
        }
    }
    #endregion

    #region レビュー促進ダイアログ
    /// <summary>
    /// QuestClear回数とQuestFail回数から、レビュー促進ダイアログを表示すべきか判断 & 処理
    /// </summary>
    public void ShowReviewDialog()
    {
        // While the review flag is 0, each call adds one to the counter and shows the prompt at 3
        // and at every multiple of 6. Counts 3, 6 and 12 show it, while 4 and 5 do not. Both keys
        // end with the integer value of MODE_CHALLENGE.
        if (PlayerPrefs.GetInt("SAVE_REVIEW_FLG" + (int)Define.GameMode.MODE_CHALLENGE) == 0)
        {
            //みんなのクリアしたミッション数を加算
            PlayerPrefs.SetInt("SAVE_CHALLENGE_REVIEW_COUNT" + (int)Define.GameMode.MODE_CHALLENGE,
                PlayerPrefs.GetInt("SAVE_CHALLENGE_REVIEW_COUNT" + (int)Define.GameMode.MODE_CHALLENGE) + 1);

            PlayerPrefs.Save();
            //チャレンジモードでクリアしたミッション数が3、または6の倍数になったら表示
            if (PlayerPrefs.GetInt("SAVE_CHALLENGE_REVIEW_COUNT" + (int)Define.GameMode.MODE_CHALLENGE) == 3 ||
                PlayerPrefs.GetInt("SAVE_CHALLENGE_REVIEW_COUNT" + (int)Define.GameMode.MODE_CHALLENGE) % 6 == 0)
            {
                ShowReview();
            }
        }
    }

    /// <summary>
    /// レビュー促進ダイアログの文章を定義
    /// </summary>
    private void ShowReview()
    {
        // The message and button labels follow the language. Only accepting opens the store page
        // and sets the flag that stops ShowReviewDialog; declining leaves it at 0, so the counter
        // keeps running.
        string str;
        if (Define.IsEnglishLanguage())
        {
            str = "If you enjoy playing DropEraser," + System.Environment.NewLine + "please take a moment to rate the app. Thank you for your support!";
        }
        else
        {
            str = "消しゴム落としをプレイしていただきありがとうございます！" + System.Environment.NewLine + System.Environment.NewLine + "アプリを楽しいと思っていただけましたら、"
                    + "評価にて☆5を付けてもらえると光栄です！";
        }

        if (Define.IsEnglishLanguage())
        {
            DialogManager.Instance.SetLabel("Rate Now", "Not now", "Close");
        }
        else
        {
            DialogManager.Instance.SetLabel("今すぐ評価！", "あとで", "Close");
        }

        DialogManager.Instance.ShowSelectDialog(str, delegate (bool result)
        {
            if (result)
            {
                Application.OpenURL("market://details?id=jp.co.dravito.lormerio.droperaser");

                //このフラグが0の限り、QuestClearのたびにこの処理が呼ばれる
                //1にすると二度とこのダイアログは出ない
                //2016/11/4現在、チャレンジモードにしか対応してない
                PlayerPrefs.SetInt("SAVE_REVIEW_FLG" + (int)Define.GameMode.MODE_CHALLENGE, 1);
                PlayerPrefs.Save();
            }
        });
    }
    #endregion
}
