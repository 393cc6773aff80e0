/*
 * Login form that keeps the login in PlayerPrefs, and the password too when the save toggle is on.
 * Awake loads the stored values and hides the window, and the field and toggle callbacks copy UI
 * input into the fields. Closing the window saves and notifies ZRPlayer; opening it reloads the
 * stored values.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRWindowLogin : ZRWindow
{
    public static ZRWindowLogin instance;

    public string login = string.Empty;
    private string password = string.Empty;
    private bool save;

    public Toggle saveToggle;
    public InputField loginField;
    public InputField passwordField;

    public Button button;

    void Awake()
    {
        instance = this;
        Load();
        Show(false);
    }

    public void UpdateLogin()
    {
        login = loginField.text;
        // The confirm button appears only for logins of three or more characters.
        button.gameObject.SetActive(loginField.text.Length >= 3);
    }

    public void UpdatePassword()
    {
        password = passwordField.text;
    }

    public void UpdateSaver()
    {
        save = saveToggle.isOn;
    }

    public override void Show(bool value)
    {
        if (!value)
        {
            Save();
        }
        else
        {
            Load();
            UpdateLogin();
        }
        base.Show(value);
    }

    void Save()
    {
        if (save)
        {
            // Only a hash of the password is kept; one loaded from here is already hashed.
            PlayerPrefs.SetString("password", password == PlayerPrefs.GetString("password", string.Empty) ? password : Hash(password));
        }
        else
        {
            // With saving off, any stored password is cleared; the login and the save flag are
            // stored either way.
            PlayerPrefs.SetString("password", string.Empty);
        }
        PlayerPrefs.SetString("login", login);
        PlayerPrefs.SetInt("save", save ? 1 : 0);

        ZRPlayer.UpdateLogin();
    }

    void Load()
    {
        login = PlayerPrefs.GetString("login", string.Empty);
        password = PlayerPrefs.GetString("password", string.Empty);
        save = PlayerPrefs.GetInt("save", 0) == 1;

        loginField.text = login;
        // The password field is filled with the stored value, which is the hash whenever one was
        // saved.
        passwordField.text = password;
        saveToggle.isOn = save;
    }

    static string Hash(string text)
    {
        // SHA-256 over the UTF-8 bytes of the text, Base64-encoded.
        return System.Convert.ToBase64String(System.Security.Cryptography.SHA256.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(text)));
    }
}
