// Stand-in for the device's share sheet: keeps what it was asked to share and logs it.
using UnityEngine;

public static class ShareSheet
{
    public static string title;     // заголовок последнего репоста
    public static string message;   // текст последнего репоста

    public static void Share(string _title, string _message)
    {
        title = _title;
        message = _message;
        Debug.Log("share: " + _title + " | " + _message);
    }
}
