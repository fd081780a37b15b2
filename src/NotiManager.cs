/*
 * Keeps one instance alive across scenes; it cancels scheduled notifications while the app is in
 * use and schedules a reminder three days out whenever the app is paused or quits.
 */
using System;
using UnityEngine;
using Assets.SimpleAndroidNotifications;

public class NotiManager : MonoBehaviour
{
    static NotiManager Instance;
    void Start()
    {
        // Later copies, such as one from reloading the scene that holds it, destroy themselves, so
        // only the first survives.
        if (Instance == null)
        {
            NotificationManager.CancelAll();
            DontDestroyOnLoad(this);
            Instance = this;
        }
        else
            Destroy(gameObject);
    }
    void OnApplicationPause(bool pause)
    {

        if (pause)
        {
            StartNoti();
        }

        else
        {
            // Returning to the app cancels the reminder scheduled on pause.
            NotificationManager.CancelAll();
        }
    }
    void OnApplicationQuit()
    {
        StartNoti();
    }

    void StartNoti()
    {
        NotificationManager.SendWithAppIcon(TimeSpan.FromDays(3), "2248!", "Get some fun and relax with 2248 Puzzle!"
        , new Color(0, .6f, 1), NotificationIcon.Bell);
    }
}
