/*
 * Static events that let platform code toggle AdDuplex or request a full-screen ad. Each method
 * raises its event with null sender and arguments, or does nothing without subscribers.
 */
using System;
using UnityEngine;

/// <summary>Unity interface to interop with the platform code.</summary>
public static class Interop {

    public static event EventHandler AdDuplexEnabled;

    public static event EventHandler AdDuplexDisabled;

    public static event EventHandler showFullScreen;

    public static void DisableAdDuplex() {
        if (AdDuplexDisabled != null) {
            AdDuplexDisabled(null, null);
        }
    }

    public static void EnableAdDuplex() {
        if (AdDuplexEnabled != null) {
            AdDuplexEnabled(null, null);
        }
    }

    public static void EnableFullScreen() {
        if (showFullScreen != null)
        {
            showFullScreen(null, null);
        }
    }

}
