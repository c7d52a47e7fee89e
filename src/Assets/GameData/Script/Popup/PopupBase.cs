/*
 * Base popup component that plays the open and close tween animations and passes Unity's lifecycle
 * callbacks on to protected virtual hooks that subclasses override. Awake sets the default UpDown
 * animation type, calls InitializePopup and hides ActiveObjects. Opening waits for
 * m_bSettingComplete: the next LateUpdate plays the tweens forward and starts OpenCeremony, which
 * waits out the tween and then clears PopupManager's touch block flag. Closing plays the tweens in
 * reverse, and a coroutine waits AnimationPlayTime before it sets completion flags and, for
 * ClosePopup and the back key, hands the popup to PopupManager.DeletePopup. ePopupAniType must be
 * final before any animation call, because every step switches on it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 팝업 기본.
namespace DormeBex {

    public class PopupBase : MonoBehaviour
    {
        #region 프로퍼티 ( Property )

        // 팝업 타입.
        public DefineEnum.PopupAnimationType ePopupAniType;
        public DefineEnum.PopupType ePopupType;

        /// <summary>
        /// None of these references are looked up here; subclasses fill them in InitializePopup.
        /// Which ones must be non-null depends on ePopupAniType: m_TweenPosition for UpDown, DownUp
        /// and Left, and m_TweenScale plus m_TweenAlpha for Scale1 and Scale2.
        /// </summary>
        public TweenPosition m_TweenPosition;
        public TweenRotation m_TweenRotation;
        public TweenScale m_TweenScale;
        public TweenAlpha m_TweenAlpha;
        public UIPanel m_Panel;

        public GameObject m_MeObject;
        public GameObject BackgroundObject;
        public UISprite BackgroundSprite;
        /// <summary>
        /// Optional: every use is null-checked, so a popup without a fading background can leave
        /// this empty.
        /// </summary>
        public TweenAlpha m_BackTweenAlpha;
        public UIWidget MainBackgroundSprite;

        /// <summary>
        /// Awake deactivates every element, so each slot must be assigned; a null entry throws
        /// during Awake.
        /// </summary>
        public GameObject[] ActiveObjects;

        /// <summary>
        /// m_bShowInit and m_bSettingComplete form the open handshake. The opener sets
        /// m_bSettingComplete once the content is ready, LateUpdate plays the open animation once
        /// and sets m_bShowInit, and DeletePossible clears both so a reused instance opens again.
        /// </summary>
        public bool m_bShowInit;
        public bool m_bSettingComplete;
        /// <summary>
        /// These are set only by the close coroutines, after the close animation time has passed;
        /// nothing in this class clears them.
        /// </summary>
        public bool m_bDeletePossibleFlag;
        public bool m_bKeepCompleteFlag;
        public int PopupCreateNumber;

        /// <summary>
        /// True from ClosePopup until the object is enabled again; AndroidBackKeyPopup and
        /// KeepAndDeletePopup leave it as it is.
        /// </summary>
        public bool mCloseFlag;

        public bool mUnique;
        public bool mSizeFixInit;

        public delegate void CloseDelegate();
        public delegate void OpenDelegate();

        /// <summary>
        /// DeleteDelegate runs only from AndroidBackKeyPopup, before the close animation starts;
        /// OpenAfterDelegate runs only at the end of a Scale1 or Scale2 open.
        /// </summary>
        public CloseDelegate DeleteDelegate;
        public OpenDelegate OpenAfterDelegate;

        #endregion

        // Manager 에서 사용.
        #region 기본 메소드 ( Method ).

        protected virtual void UpdatePopup() { }
        protected virtual void LateUpdatePopup() { }
        protected virtual void InitializePopup() { }
        protected virtual void EnablePopup() { }
        protected virtual void DisablePopup() { }
        protected virtual void StartPopup() { }

        protected virtual void CreateInit() { }

        #endregion

        // ------------------------------------------

        #region 유니티 함수

        void Awake()
        {
            // This is set before InitializePopup, so a subclass hook that picks another type
            // overrides this default.
            ePopupAniType = DefineEnum.PopupAnimationType.UpDown;
            InitializePopup();

            for (int i = 0; i < ActiveObjects.Length; i++)
            {
                ActiveObjects[i].SetActive(false);
            }
        }

        void Start()
        {
            StartPopup();
        }

        void LateUpdate()
        {
            // The m_bShowInit guard makes the open animation start once per show, on the first
            // LateUpdate after m_bSettingComplete turns true.
            if (m_bShowInit == false)
            {
                if (m_bSettingComplete)
                {
                    AnimationPlay(true);
                    m_bShowInit = true;

                    StartCoroutine(OpenCeremony());
                }
            }

            LateUpdatePopup();
        }

        void Update()
        {
            UpdatePopup();
        }

        void OnEnable()
        {
            // This clears the flag left by an earlier ClosePopup, so a pooled popup that is
            // enabled again is not treated as closing.
            mCloseFlag = false;
            EnablePopup();
        }

        void OnDisable()
        {
            DisablePopup();
        }

        #endregion

        #region 기본 메소드

        // 팝업 타입 셋팅.
        public void SetAppearAnimationType(DefineEnum.PopupAnimationType type)
        {
            ePopupAniType = type;
        }

        // 클로즈 팝업
        public void ClosePopup()
        {
            // Touch input is blocked for the length of the close; DeletePossible releases it with
            // TouchBlock(false, false) after the popup is deleted.
            mCloseFlag = true;

            AnimationPlay(false);
            StartCoroutine(DeletePossible());

            DataManager.instance.TouchBlock(true, false);
        }

        // 클로즈 팝업
        public void AndroidBackKeyPopup()
        {
            // Unlike ClosePopup, this path runs DeleteDelegate and neither sets mCloseFlag nor
            // blocks touch, but DeletePossible still releases the block at its end.
            if (DeleteDelegate != null)
                DeleteDelegate();

            AnimationPlay(false);
            StartCoroutine(DeletePossible());
        }

        // 팝업은 닫지만 그 아래 큐에 있는 팝업은 살린다.
        public void KeepAndDeletePopup(bool isDelete = true)
        {
            // Neither branch calls PopupManager.DeletePopup; only m_bDeletePossibleFlag or
            // m_bKeepCompleteFlag changes once the animation time has passed.
            AnimationPlay(false);

            if (isDelete)
            {
                StartCoroutine(DeleteAfterPopup());
            }
            else
            {
                StartCoroutine(KeepAfterPopup());
            }
        }

        #endregion // 기본 메소드.

        #region 코루틴

        // 지우기 셋팅.
        IEnumerator DeletePossible()
        {
            HD.Patten.Singleton<HDModel.HDSound>.Instance.PlaySound(10, 1.0f);

            // The background fade-out is requested at the same moment the popup's own close
            // animation begins.
            PopupManager.instance.DeleteBackgroundAnimation();

            float time = 0.0f;
            // The wait counts frames and adds Time.fixedDeltaTime each frame. With a 0.02 fixed
            // step and a 0.32 play time, the loop yields 16 times. If AnimationPlayTime returns 0,
            // the loop never yields and the whole coroutine finishes inside StartCoroutine.
            while (time < AnimationPlayTime())
            {
                time += Time.fixedDeltaTime;
                yield return null;
            }

            m_bDeletePossibleFlag = true;
            m_bSettingComplete = false;
            m_bShowInit = false;
            // The reset flags are cleared before the popup is handed to the manager, so the
            // instance starts from the un-shown state if it is reused.
            PopupManager.instance.DeletePopup(this);

            DataManager.instance.TouchBlock(false, false);
        }

        // 지우기 셋팅.
        IEnumerator DeleteAfterPopup()
        {
            float time = 0.0f;
            while (time < AnimationPlayTime())
            {
                time += Time.fixedDeltaTime;
                yield return null;
            }
            m_bDeletePossibleFlag = true;
        }

        // 팝업 닫아도 큐에 있는 팝업은 놔둔다.
        IEnumerator KeepAfterPopup()
        {
            float time = 0.0f;
            while (time < AnimationPlayTime())
            {
                time += Time.fixedDeltaTime;
                yield return null;
            }
            m_bKeepCompleteFlag = true;
        }

        // 오픈 Sequence.
        IEnumerator OpenCeremony()
        {
            float time = 0.0f;
            switch (ePopupAniType)
            {
                case DefineEnum.PopupAnimationType.UpDown:
                    // Each case waits for the duration of the tween its type plays, using the same
                    // frame counting as the close coroutines.
                    while (time < m_TweenPosition.duration)
                    {
                        time += Time.fixedDeltaTime;
                        yield return null;
                    }
                    break;
                case DefineEnum.PopupAnimationType.DownUp:
                    while (time < m_TweenPosition.duration)
                    {
                        time += Time.fixedDeltaTime;
                        yield return null;
                    }
                    break;
                case DefineEnum.PopupAnimationType.Scale1:
                    while (time < m_TweenScale.duration)
                    {
                        time += Time.fixedDeltaTime;
                        yield return null;
                    }

                    // Only the two Scale types notify OpenAfterDelegate; the position-based opens
                    // end without a callback.
                    if(OpenAfterDelegate != null)
                        OpenAfterDelegate();
                    break;
                case DefineEnum.PopupAnimationType.Scale2:
                    while (time < m_TweenScale.duration)
                    {
                        time += Time.fixedDeltaTime;
                        yield return null;
                    }

                    if (OpenAfterDelegate != null)
                        OpenAfterDelegate();
                    break;
                case DefineEnum.PopupAnimationType.Left:
                    while (time < m_TweenPosition.duration)
                    {
                        time += Time.fixedDeltaTime;
                        yield return null;
                    }
                    break;
            }

            // This line runs for every type, including one the switch does not list, in which case
            // nothing is waited for.
            PopupManager.instance.PopupUseTouchImpossible = false;
        }

        #endregion // 코루틴.

        #region 기본 메소드

        /// <summary>
        /// This is the close wait length. The Scale types add 0.1 s: a Scale1 tween of 0.22 s gives
        /// 0.32 s. Any unlisted type returns 0.
        /// </summary>
        float AnimationPlayTime()
        {
            switch (ePopupAniType)
            {
                case DefineEnum.PopupAnimationType.UpDown:
                    return m_TweenPosition.duration;
                case DefineEnum.PopupAnimationType.DownUp:
                    return m_TweenPosition.duration;
                case DefineEnum.PopupAnimationType.Scale1:
                    return m_TweenScale.duration + 0.1f;
                case DefineEnum.PopupAnimationType.Scale2:
                    return m_TweenScale.duration + 0.1f;
                case DefineEnum.PopupAnimationType.Left:
                    return m_TweenPosition.duration;
            }

            return 0.0f;
        }

        // 오픈 클로즈 에니메이션 플레이.
        void AnimationPlay(bool forward)
        {
            // The same tween components serve open (forward true) and close (forward false). On
            // close, each tween is started in reverse and then ResetToBeginning is called on it.
            switch (ePopupAniType)
            {
                case DefineEnum.PopupAnimationType.UpDown:
                    m_TweenPosition.Play(forward);
                    if (!forward)
                    {
                        m_TweenPosition.ResetToBeginning();
                    }
                    break;
                case DefineEnum.PopupAnimationType.DownUp:
                    m_TweenPosition.Play(forward);
                    if (!forward)
                    {
                        m_TweenPosition.ResetToBeginning();
                    }
                    break;
                case DefineEnum.PopupAnimationType.Scale1:
                    m_TweenScale.Play(forward);
                    m_TweenAlpha.Play(forward);

                    if (m_BackTweenAlpha != null)
                        m_BackTweenAlpha.Play(forward);

                    if (!forward)
                    {
                        m_TweenScale.ResetToBeginning();
                        m_TweenAlpha.ResetToBeginning();

                        if (m_BackTweenAlpha != null)
                            m_BackTweenAlpha.ResetToBeginning();
                    }
                    break;
                case DefineEnum.PopupAnimationType.Scale2:
                    m_TweenScale.Play(forward);
                    m_TweenAlpha.Play(forward);

                    if (m_BackTweenAlpha != null)
                        m_BackTweenAlpha.Play(forward);

                    if (!forward)
                    {
                        m_TweenScale.ResetToBeginning();
                        m_TweenAlpha.ResetToBeginning();

                        if (m_BackTweenAlpha != null)
                            m_BackTweenAlpha.ResetToBeginning();
                    }
                    break;
                case DefineEnum.PopupAnimationType.Left:
                    m_TweenPosition.Play(forward);
                    if (!forward)
                    {
                        m_TweenPosition.ResetToBeginning();
                    }
                    break;
            }
        }

        // 팝업 오픈 클로즈 에니메이션 타입에 따른 초기화.
        public void PopupAnimationTypeSetting()
        {
            // This must run after the type is chosen and before the open animation, because it
            // writes the from/to values that AnimationPlay later plays.
            switch (ePopupAniType)
            {
                case DefineEnum.PopupAnimationType.UpDown:
                    // The root is placed at y = 800 and the tween runs from 0 to -800. If the
                    // tween sits on a child of this transform, the child ends at 800 + (-800) = 0
                    // relative to the parent's parent.
                    transform.localPosition = new Vector3(0, 800, 0);
                    m_TweenPosition.from = new Vector3(0.0f, 0.0f, 0.0f);
                    m_TweenPosition.to = new Vector3(0.0f, -800.0f, 0.0f);
                    m_TweenPosition.duration = 0.3f;
                    break;
                case DefineEnum.PopupAnimationType.DownUp:
                    // DownUp mirrors UpDown but sets no duration, so the tween keeps whatever
                    // duration it already had.
                    transform.localPosition = new Vector3(0, -800, 0);
                    m_TweenPosition.from = new Vector3(0.0f, 0.0f, 0.0f);
                    m_TweenPosition.to = new Vector3(0.0f, 800.0f, 0.0f);
                    break;
                case DefineEnum.PopupAnimationType.Scale1:
                    transform.localPosition = new Vector3(0, 0, 0);
                    // Scale1 grows from 0.9 to 1 while alpha goes from 0 to 1 over 0.22 s, and the
                    // optional background fades only to 0.5. Scale2 below uses 0.8 and 0.3 s.
                    m_TweenScale.from = new Vector3(0.9f, 0.9f, 0.9f);
                    m_TweenScale.to = new Vector3(1f, 1f, 1f);
                    m_TweenScale.duration = 0.22f;

                    m_TweenAlpha.from = 0f;
                    m_TweenAlpha.to = 1f;
                    m_TweenAlpha.duration = 0.22f;

                    if (m_BackTweenAlpha != null)
                    {
                        m_BackTweenAlpha.from = 0f;
                        m_BackTweenAlpha.to = 0.5f;
                        m_BackTweenAlpha.duration = 0.22f;
                    }
                    break;
                case DefineEnum.PopupAnimationType.Scale2:
                    transform.localPosition = new Vector3(0, 0, 0);
                    m_TweenScale.from = new Vector3(0.8f, 0.8f, 0.8f);
                    m_TweenScale.to = new Vector3(1f, 1f, 1f);
                    m_TweenScale.duration = 0.3f;

                    m_TweenAlpha.from = 0f;
                    m_TweenAlpha.to = 1f;
                    m_TweenAlpha.duration = 0.3f;

                    if (m_BackTweenAlpha != null)
                    {
                        m_BackTweenAlpha.from = 0f;
                        m_BackTweenAlpha.to = 0.5f;
                        m_BackTweenAlpha.duration = 0.3f;
                    }
                    break;
                case DefineEnum.PopupAnimationType.Left:
                    // Left slides in horizontally: the root starts at x = 720 and the tween offset
                    // runs from 0 to -720.
                    transform.localPosition = new Vector3(720, 0, 0);
                    m_TweenPosition.from = new Vector3(0.0f, 0.0f, 0.0f);
                    m_TweenPosition.to = new Vector3(-720f, 0.0f, 0.0f);
                    m_TweenPosition.duration = 0.3f;
                    break;
            }
        }
        #endregion // 기본 메소드.

        #region 사용자 메소드 ( Method )

        /// <summary>
        /// This is the public entry point to the CreateInit hook.
        /// </summary>
        public void CreateInitialize()
        {
            CreateInit();
        }

        #endregion
    }
}
