/*
 * Drives the real-name authentication dialog. It validates the name and ID fields when focus
 * leaves them and stores the outcomes in the shared TAuthentication instance. On submit it sends
 * the field values through AuthenticationController. The static Singleton marks that a dialog
 * exists. Submit works only after both fields have been validated, and the Loading object stays
 * visible until OnRealNameAuthenticationResult receives the answer.
 */
using UnityEngine;

public class AuthenticationView : MonoBehaviour
{
    private static AuthenticationView _Singleton = null;

    public static AuthenticationView Singleton
    {
        get
        {
            return _Singleton;
        }
    }

    public UIInput NameInputField;
    public UIInput IdentificationInputField;

    public ShowGroup NameValidState;
    public ShowGroup IdentificationValidState;

    public GameObject Loading;

    void Awake()
    {
        Debug.Log("!!! AuthenticationView");
        _Singleton = this;
    }

    void Start()
    {
        // Escape closes the dialog.
        KeyEvent.Regist(
         new KeyEvent.ObjectKeyEvent(this.gameObject, KeyCode.Escape, delegate()
         {
             OnClose();
             return true;
         }));
    }

    UIInput LastInput = null;
    void Update()
    {
        // Polls the NGUI selection each frame to detect the end of editing: when focus moves away,
        // the previously selected field is validated, including when focus moves to nothing.
        if (UIInput.selection != LastInput)
        {
            if (LastInput == NameInputField)
            {
                OnEndEditName();
            }
            else if (LastInput == IdentificationInputField)
            {
                OnEndEditIdentification();
            }

            LastInput = UIInput.selection;
        }
    }

    void OnDestroy()
    {
        _Singleton = null;
    }

    public void OnRealNameAuthenticationResult(TAuthenticationReqResult result)
    {
        Debug.Log(string.Format("OnRealNameAuthenticationResult:{0}", result.ToString()));

        Loading.SetActive(false);
        if (result.Success)
        {
            ToastMgr.Show("您已实名认证成功");
            OnClose();
        }
        else
        {
            ToastMgr.Show(result.FailInfo);
        }
    }

    public void OnClose()
    {
        Destroy(this.gameObject);
    }

    public void OnAuthentication()
    {
        Debug.Log("!!! click Authentication button");

        // These flags are set only by OnEndEditName and OnEndEditIdentification, so a field that
        // was never focused and left keeps submission rejected.
        if (!TSingleton<TAuthentication>.Singleton.IsAllInputOk)
        {
            ToastMgr.Show("认证失败");
            Debug.Log("!!! real name or id input wrong");
            return;
        }

        if (NameInputField == null || IdentificationInputField == null)
        {
            ToastMgr.Show("认证失败");
            Debug.Log("!!! real name or id inputField null");
            return;
        }
        Loading.SetActive(true);
        // The values go into the shared instance, which is then passed as the request data.
        TSingleton<TAuthentication>.Singleton.Identification = IdentificationInputField.value;
        TSingleton<TAuthentication>.Singleton.Name = NameInputField.value;
        var taskType = AuthenticationController.TaskType.REQUEST_REAL_NAME_AUTHENTICATION;
        AuthenticationController.Singleton.DoTask(taskType, TSingleton<TAuthentication>.Singleton);

    }

    public void OnEndEditName()
    {
        Debug.Log("!!! OnEndEditName");
        if (NameInputField == null)
        {
            return;
        }
        var name = NameInputField.value;
        var nameState = UserInputValidator.ValidateRealName(name);
        SetValidState(NameValidState, nameState);
        TSingleton<TAuthentication>.Singleton.IsNameInputOk = nameState;
    }


    public void OnEndEditIdentification()
    {
        Debug.Log("!!! OnEndEditIdentification");
        if (IdentificationInputField == null)
        {
            return;
        }

        var identification = IdentificationInputField.value;

        var identificationState = UserInputValidator.ValidateIdentification(identification);

        SetValidState(IdentificationValidState, identificationState);

        TSingleton<TAuthentication>.Singleton.IsIdentificationInputOk = identificationState;
    }

    void SetValidState(ShowGroup validState, bool isValid)
    {
        // bool.ToString gives "True" or "False", so the ShowGroup's Chars must use those exact
        // keys.
        validState.ShowObject(isValid.ToString());
    }

}
