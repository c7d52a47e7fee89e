/*
 * Shows a yes/no dialog. After creating it, the caller sets the message and button captions with
 * TextSetting and the callbacks with CallbackSetting. The yes button runs the yes callback and
 * then closes the popup. The no button and the base class's delete delegate both go through
 * DeleteMethod, which runs the no callback if there is one and then closes.
 */
using UnityEngine;
using HDUI;
using HDResource;
using HDModel;
using HD.Popup;
using HD.UI;
using HD.Patten;

public class QuestionPopup : DormeBex.PopupBase
{
  public UILabel TextLabel;
  public UILabel OkLabel;
  public UILabel CancelLabel;

  bool bEnjoyfulFlag = false;
  public delegate void ButtonDelegate();
  public ButtonDelegate mYesDelegate = null;
  public ButtonDelegate mNoDelegate = null;

  protected override void InitializePopup ()
  {
    this.m_MeObject = this.gameObject;
    this.m_TweenPosition    = this.GetComponentInChildren<TweenPosition> ();
    this.m_TweenRotation    = this.GetComponentInChildren<TweenRotation> ();
    this.m_TweenScale       = this.GetComponentInChildren<TweenScale> ();
    this.m_TweenAlpha       = this.GetComponentInChildren<TweenAlpha> ();
    this.m_Panel = this.GetComponent<UIPanel>();

    this.BackgroundObject = m_MeObject.transform.Find("BackgroundPanel").gameObject;
    
    SetAppearAnimationType( DefineEnum.PopupAnimationType.Scale1 );

    // The language font is applied to all three labels at initialization, before TextSetting fills
    // in their text.
    HDTextLanguage.TextManager.instance.SetFont(TextLabel);
    HDTextLanguage.TextManager.instance.SetFont(OkLabel);
    HDTextLanguage.TextManager.instance.SetFont(CancelLabel);

    // Registers DeleteMethod as the base class's delete delegate, so any close the base triggers
    // through it also runs the no callback.
    this.DeleteDelegate= new DormeBex.PopupBase.CloseDelegate (DeleteMethod);
    
  }
  public void TextSetting(string Comment, string OkayButtonText, string CloseButtonText)
  {
    this.TextLabel.text = Comment;
    this.OkLabel.text = OkayButtonText;
    this.CancelLabel.text = CloseButtonText;
  }
  /// <summary>
  /// Both arguments default to null, so calling this with no arguments clears any callbacks set
  /// earlier. A null callback is simply skipped when its button is clicked.
  /// </summary>
  public void CallbackSetting(ButtonDelegate yes = null, ButtonDelegate no = null)
  {
    this.mYesDelegate = yes;
    this.mNoDelegate = no;
  }
  protected override void StartPopup ()
  {
      
  }
  protected override void EnablePopup ()
  {
      
  }
  protected override void DisablePopup ()
  {
      
  }
  protected override void UpdatePopup ()
  {
      
  }
  protected override void LateUpdatePopup ()
  {
      
  }
  
  /// <summary>
  /// The callback runs before ClosePopup, so it executes while the popup is still open.
  /// </summary>
  public void ClickYesButton()
  {
    if(mYesDelegate != null)
    {
      mYesDelegate();
    }
    this.ClosePopup();
  }
  public void ClickNoButton()
  {
    DeleteMethod();
  }
  /// <summary>
  /// Both branches close the popup. The only difference is whether the no callback runs first.
  /// </summary>
  void DeleteMethod()
  {
    if(mNoDelegate != null)
    {
      mNoDelegate();
      this.ClosePopup();
    }
    else
    {
      this.ClosePopup();
    }
  }
}
