// Stand-in for the native SDK manager (Stores.YManager): start-up, leaving the app and rating it.
using UnityEngine;

namespace Stores
{
    public static class YManager
    {
        // подключение SDK: здесь только отметка в журнале
        public static void Create()
        {
            Debug.Log("sdk: YManager created");
        }

        // выход из приложения
        public static void AppTryExit()
        {
            Debug.Log("sdk: app exit");
            Application.Quit();
        }

        // открыть страницу приложения в магазине
        public static void RateApp()
        {
            Debug.Log("sdk: rate app");
            Application.OpenURL("market://details?id=" + Application.identifier);
        }
    }
}
