/*
 * The end of a level: the win or the fail part, with its sound, and a button back to the menu.
 * StateCase is called right after the view is opened, before its Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class StateFinalView : BaseView
{
    #region 数据
    public GameObject WinPart;
    public GameObject FailPart;
    public Button BackButton;
    #endregion

    #region 回调
    internal override void StartCallBack()
    {
        BackButton.onClick.AddListener(OnBackClick);
    }
    #endregion

    #region 方法
    public void StateCase(bool is_win)
    {
        WinPart.SetActive(is_win);
        FailPart.SetActive(!is_win);
        SoundManager.Instance.PlayClip(is_win ? Eu_SoundEff.Win : Eu_SoundEff.Fail);
    }

    void OnBackClick()
    {
        ViewManager.SwitchView(Eu_ViewName.StateFinalView, Eu_ViewName.MenuView);
    }
    #endregion
}
