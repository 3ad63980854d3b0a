/*
 * Shows update popups when ArgoManager raises its version events, which Init subscribes to.
 * Invalid-version and force-update events both lead to a popup that cannot be dismissed: its only
 * button opens the store page and then reopens the same popup. The update-available event leads to
 * an optional popup that can be closed in several ways. Both popups are given high priority and go
 * through PopUpManager.
 */
using PriraRen.Skeleton.Argo;
using IxvoVia.PopupManager;
using I2.Loc;
using UnityEngine;

public class ArgoPopUpHandler : AbstractPopUpHandlerInstance
{
    [SerializeField] private ProjectConfig m_projectConfig;
    [SerializeField] private ArgoManager m_argoManager;

    [SerializeField] private LocalizedString m_forceUpdateTitle;
    [SerializeField] private LocalizedString m_forceUpdateText;
    [SerializeField] private LocalizedString m_forceUpdateFirstButton;

    [SerializeField] private LocalizedString m_softUpdateTitle;
    [SerializeField] private LocalizedString m_softUpdateText;
    [SerializeField] private LocalizedString m_softUpdateFirstButton;
    [SerializeField] private LocalizedString m_softUpdateSecondButton;

    public override void Init()
    {
        // Two separate events share one handler, so an invalid version is treated exactly like a
        // forced update. Init has to run before ArgoManager raises these events, or they are
        // missed.
        m_argoManager.m_onInvalidVersion += OpenForceUpdatePopup;
        m_argoManager.m_onForceUpdate += OpenForceUpdatePopup;
        m_argoManager.m_onUpdateAvailable += OpenSoftUpdatePopup;
    }

    private void OpenForceUpdatePopup()
    {
        var popUpConfig = new PopUpConfig();
        popUpConfig.SetTitleText(m_forceUpdateTitle);
        popUpConfig.SetBodyText(m_forceUpdateText);

        popUpConfig.m_dressingType = PopupDressingType.APP_UPDATE_POPUP;

        // The decision buttons are the only way to close this popup, and its one button reopens it
        // through OpenAppStorePage, so the user can never get past it.
        popUpConfig.m_closingOptions = PopUpClosingOption.TAP_DECISION_BUTTONS;
        popUpConfig.m_priority = PopUpPriority.HIGH;
        popUpConfig.m_firstButton = new PopUpButtonConfig(m_forceUpdateFirstButton,
            OpenAppStorePage, PopUpButtonColor.GREEN);

        PopUpManager.Instance.OpenPopUp(popUpConfig, null);
    }

    private void OpenSoftUpdatePopup()
    {
        var popUpConfig = new PopUpConfig();
        popUpConfig.SetTitleText(m_softUpdateTitle);
        popUpConfig.SetBodyText(m_softUpdateText);
        
        popUpConfig.m_dressingType = PopupDressingType.GENERIC_SMALL_POPUP;

        // The flags are combined, so the close button, a tap outside, or either decision button
        // can each dismiss this popup.
        popUpConfig.m_closingOptions = PopUpClosingOption.TAP_CLOSE_BUTTON | PopUpClosingOption.TAP_OUTSIDE_POPUP |
                                       PopUpClosingOption.TAP_DECISION_BUTTONS;

        popUpConfig.m_priority = PopUpPriority.HIGH;
        // This opens the same store page as OpenAppStorePage, but without reopening the popup, so
        // the soft update stays optional.
        popUpConfig.m_firstButton =
            new PopUpButtonConfig(m_softUpdateFirstButton,
                () => AppStoreInteractions.OpenAppStorePage(m_projectConfig.IOSAppID, Application.identifier),
                PopUpButtonColor.GREEN);
        // This button has no callback, so tapping it only closes the popup, which
        // TAP_DECISION_BUTTONS allows.
        popUpConfig.m_secondButton =
            new PopUpButtonConfig(m_softUpdateSecondButton, null, PopUpButtonColor.GREEN);

        PopUpManager.Instance.OpenPopUp(popUpConfig, null);
    }

    private void OpenAppStorePage()
    {
        AppStoreInteractions.OpenAppStorePage(m_projectConfig.IOSAppID, Application.identifier);

        // Force update page is opened again to make sure that user can not close the popup.
        OpenForceUpdatePopup();
    }
}
