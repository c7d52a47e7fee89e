/*
 * Switches between Title and Game scene objects and drives two loading sequences as per-frame
 * state machines in Update. SceneChange records the target scene in DataManager. It then either
 * toggles the scene objects at once or, with loadingFlag, sets eLoadState, so that Update shows
 * SceneLoadingObject and waits for the matching SceneBase to report mInitFlag. ChangeView runs a
 * separate sequence: it slides the two LoadingTweenPos sprites in. Timed by moveTime, Update then
 * calls mLoadDelegate, later slides the sprites back out, and finally calls mFinishedDelegate. The
 * instance property returns an existing manager or creates a persistent one.
 */
using UnityEngine;
using System.Collections;

public class HDSceneManager : MonoBehaviour {

	private static HDSceneManager _instance;

	/// <summary>
	/// Seconds spent in each of the FadeIn and Loading steps of the ChangeView sequence, so the
	/// load callback runs about 0.6 s after ChangeView and the slide-out starts about 1.2 s after
	/// it.
	/// </summary>
	const float MAX_TIME = 0.6f;

    //! GameScene Object
    public GameMain GameScene;
    public TitleScript TitleScene;

    //! Scene Load Page
    public GameObject LoadScene;

    //! SceneBase (Title, Game)
    public SceneBase[] SceneBases;
    //! Loading.prefab Background Wall
    public UISprite[] LoadingBackgrounds;

    private DataManager DM; 

	/// <summary>
	/// State of the SceneChange loading path, advanced by the first switch in Update.
	/// </summary>
	private DefineEnum.LoadingState eLoadState = DefineEnum.LoadingState.None;
	/// <summary>
	/// State of the ChangeView slide sequence, advanced by the second switch in Update.
	/// </summary>
	private DefineEnum.LoadingState eMoveDungeonState = DefineEnum.LoadingState.None;
	
	public GameObject TouchBlockingObject;
	public GameObject SceneLoadingObject;
	
	public GameObject LoadingParentObject;
	public TweenPosition[] LoadingTweenPos;

	public delegate void CallbackDelegate();
	public CallbackDelegate mLoadDelegate = null;
	public CallbackDelegate mFinishedDelegate = null;

	/// <summary>
	/// Reset to 0 on each ChangeView state change; it keeps growing every frame even while idle.
	/// </summary>
	private float moveTime = 0f;	
	public GameObject IndicatorBackground;

    public static HDSceneManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<HDSceneManager>();
                if (_instance == null)
                {
                    // A container created here persists across scene loads, but its serialized
                    // fields start unassigned.
                    GameObject container = new GameObject("HDSceneManager");
                    DontDestroyOnLoad(container);
                    _instance = container.AddComponent<HDSceneManager>();
                    
                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        DM = DataManager.instance;
        // Runs without loadingFlag, so the Title object is activated immediately.
        SceneChange(DefineEnum.SceneType.Title);
    }

    void Start()
    {
    }

    void Update()
    {
        switch (eLoadState)
        {
            case DefineEnum.LoadingState.LoadScreenFadeIn:
				SceneLoadingObject.SetActive(true);
                eLoadState = DefineEnum.LoadingState.Loading;
                break;

            case DefineEnum.LoadingState.Loading:
                switch (DM.mSceneState)
                {
                    case DefineEnum.SceneType.Title:
                        TitleScene.gameObject.SetActive(true);
                        break;
                    case DefineEnum.SceneType.Game:
                        TitleScene.gameObject.SetActive(false);
                        GameScene.gameObject.SetActive(true);
                        break;
                }
                // SceneBases is indexed by the SceneType value, so its element order must follow
                // the enum order; the state stays Loading until that scene sets mInitFlag.
                if( SceneBases[(int)DM.mSceneState].mInitFlag == true )
                    eLoadState = DefineEnum.LoadingState.LoadScreenFadeOut;
                break;

            case DefineEnum.LoadingState.LoadScreenFadeOut:
                break;

            case DefineEnum.LoadingState.Complete:
                break;

        }

		// Accumulated every frame whatever the states are.
		moveTime += Time.deltaTime;

		switch (eMoveDungeonState)
        {
            case DefineEnum.LoadingState.LoadScreenFadeIn:
                if(moveTime >= MAX_TIME)
				{
					eMoveDungeonState = DefineEnum.LoadingState.Loading;
					moveTime = 0f;
					// The load callback fires once the covering slide has had MAX_TIME to play.
					if(mLoadDelegate != null)
					{
						mLoadDelegate();
					}
				}
                break;

			case DefineEnum.LoadingState.Loading:
			if(moveTime >= MAX_TIME)
			{
                eMoveDungeonState = DefineEnum.LoadingState.LoadScreenFadeOut;
				moveTime = 0f;
			}
                break;

            case DefineEnum.LoadingState.LoadScreenFadeOut:

			// The tween ends are reassigned before reverse play, so sprite 0 returns from -width
			// to -2*width (for width 720: -720 to -1440) and sprite 1 heads back to width+1.
			LoadingTweenPos[0].from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width*2,0,0);
			LoadingTweenPos[0].to = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width,0,0);
			LoadingTweenPos[1].from = new Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1 ,0,0);
			LoadingTweenPos[0].Play(false);
			LoadingTweenPos[1].Play(false);
			moveTime = 0f;
			eMoveDungeonState = DefineEnum.LoadingState.Complete;
                break;

            case DefineEnum.LoadingState.Complete:
			// Fires 0.5 s after the slide-out, then clears the callback and returns to None; with
			// no callback set, the state stays Complete.
			if(moveTime >= 0.5f && mFinishedDelegate != null)
			{
				mFinishedDelegate();
				mFinishedDelegate = null;
				moveTime = 0f;
				eMoveDungeonState = DefineEnum.LoadingState.None;
			}
                break;

        }
    }

    /// <summary>
    /// With loadingFlag, the switch is deferred to Update; otherwise it happens here. Switching to
    /// Title only activates TitleScene and leaves GameScene as it is.
    /// </summary>
    public void SceneChange(DefineEnum.SceneType type, bool loadingFlag = false)
    {
        DM.mSceneState = type;    // 변경 Scene Seq 변경

        if (loadingFlag == true)
        {
            eLoadState = DefineEnum.LoadingState.LoadScreenFadeIn;
        }
        else
        {
            // Scene Change
            switch (DM.mSceneState)
            {
                case DefineEnum.SceneType.Title:
                    TitleScene.gameObject.SetActive(true);
                    break;
                case DefineEnum.SceneType.Game:
                    TitleScene.gameObject.SetActive(false);
                    GameScene.gameObject.SetActive(true);
                    break;
            }
        }
    }
	
	/// <summary>
	/// Waits one second, then plays both tweens in reverse from the edge positions without changing
	/// their to values.
	/// </summary>
	private IEnumerator FadeOutLoadingPage()
	{
		yield return new WaitForSeconds(1);
		LoadingTweenPos[0].from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width,0,0);
		LoadingTweenPos[1].from = new Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1,0,0);
		LoadingTweenPos[0].Play(false);
		LoadingTweenPos[1].Play(false);
	}

    /// <summary>
    /// Gives both backgrounds the same sprite: 0 dungeon, 1 town, 2 world; any other value leaves
    /// them unchanged.
    /// </summary>
    public void loadingWallSetting(int select)
    {
        switch (select)
        {
            case 0:
                LoadingBackgrounds[0].spriteName = "loading_dungeon";
                LoadingBackgrounds[1].spriteName = "loading_dungeon";
                break;
            case 1:
                LoadingBackgrounds[0].spriteName = "loading_town";
                LoadingBackgrounds[1].spriteName = "loading_town";
                break;
            case 2:
                LoadingBackgrounds[0].spriteName = "loading_world";
                LoadingBackgrounds[1].spriteName = "loading_world";
                break;
        }
    }

    /// <summary>
    /// Stores both callbacks, replacing any from an earlier call, and plays the tweens forward:
    /// sprite 0 from -2*width to -width (for width 720: -1440 to -720), sprite 1 from width+1.
    /// </summary>
    public void ChangeView(CallbackDelegate loadMethod = null,CallbackDelegate finishedMetod = null)
    {
        mLoadDelegate = loadMethod;
        mFinishedDelegate = finishedMetod;

		LoadingTweenPos[0].from = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width*2,0,0);
		LoadingTweenPos[0].to = new Vector3(-LoadingTweenPos[0].gameObject.GetComponent<UISprite>().width,0,0);
		LoadingTweenPos[1].from = new Vector3(LoadingTweenPos[1].gameObject.GetComponent<UISprite>().width + 1,0,0);
		LoadingTweenPos[0].Play(true);
		LoadingTweenPos[1].Play(true);
		
		LoadingParentObject.SetActive(true);
		moveTime = 0f;
		// Restarts the sequence at FadeIn even if a previous one is still running.
		eMoveDungeonState = DefineEnum.LoadingState.LoadScreenFadeIn;
    }
}
