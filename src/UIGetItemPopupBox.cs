/*
 * Sign-in reward popup for a prop, spawned as a child of the sign-in panel, which sets SignItem.
 * Confirm unlocks the prop by SignItem.Name (the menus match unlocks by id or name), signs in
 * today's slot (SignDays before SignIn raises it) and closes.
 */
using UnityEngine;

public class UIGetItemPopupBox : MonoBehaviour
{
    [HideInInspector]
    public SignItem SignItem;

    private UISigninPanel signinPanel;

    private void Awake()
    {
        signinPanel = transform.parent.GetComponent<UISigninPanel>();
    }

    public void OnConfirmBtnClick()
    {
        AudioManager.Instance.PlayAudioEffect("effect_button");

        DataManager.Instance.UnlockItem(SignItem.Name, null);
        signinPanel.SignIn(DataManager.Instance.DataUser.SignDays);

        Destroy(gameObject);
    }
}
